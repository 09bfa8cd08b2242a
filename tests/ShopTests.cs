/*
 * Drives the shop and skins pages the way a player would, through scripted taps, waits and key
 * presses on a Game, then checks scene objects, labels, checkbox states and PlayerPrefs. Each test
 * builds its own Game in a using block. Values stored through PlayerPrefs or DatabaseGetter
 * between commands feed the screens that are built afterwards. Most tests wait a little over four
 * seconds, which StartTests shows is long enough for the start scene to hand over to the menu, and
 * only then tap the customize button that opens the shop.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The shop and the skins, driven through the program's commands as a player would.
public class ShopTests
{
	/// <summary>
	/// Both are prefixes: shop icons are reached by adding "/#index", and worn models by adding the
	/// item's name.
	/// </summary>
	const string Hats = "Shop/ShopItems/HatsIconsHolder", Worn = "Devi/Character/HatsHolder";

	/// <summary>
	/// This reads activeSelf, so an object under an inactive parent still reports its own flag.
	/// </summary>
	static bool On(Game g, string path) => g.Obj(path).activeSelf;
	static bool Checked(Game g, string path) => g.Get<UICheckbox>(path).isChecked;

	[Fact]
	public void ShopIsBuiltFromTheDatabaseWithTheWornItemOn()
	{
		using Game g = new Game();
		// The hat is stored before the menu loads, so the character starts the test wearing hat 1,
		// the top hat.
		PlayerPrefs.SetInt("CurrentHat", 1);
		g.Do("wait 4.1");
		Assert.True(On(g, Worn + "/Top hat"));
		g.Do("tap LeftMenu/CustomizeButton");
		foreach (string kind in new[] { "Hats", "Moustaches", "Accessories" })
			Assert.Equal(3, g.Obj("Shop/ShopItems/" + kind + "IconsHolder").transform.childCount);
		// The exact local positions pin the layout of worn models and shop icons.
		Assert.Equal(new Vector3(0, 55, -100), g.Obj(Worn + "/Cap").transform.localPosition);
		Assert.Equal(new Vector3(200, 0, -100), g.Obj(Hats + "/#1").transform.localPosition);
		// Hat #0 is the worn one, so its checkbox is ticked while its Owned marker stays hidden.
		Assert.True(Checked(g, Hats + "/#0") && !On(g, Hats + "/#0/Owned"));
		Assert.Equal(1f, g.Get<UISprite>(Hats + "/#0/SpriteParent/Sprite").color.r);
		Assert.False(On(g, Worn + "/Cap"));
		// Locked hat #1 shows its price and mushroom icon instead of "owned".
		Assert.Equal("300", g.Label(Hats + "/#1/Price"));
		Assert.True(On(g, Hats + "/#1/mushroom"));
		const string curly = "Shop/ShopItems/MoustachesIconsHolder/#0";
		Assert.Equal(("owned", true, false), (g.Label(curly + "/Price"), On(g, curly + "/Owned"), On(g, curly + "/mushroom")));
		// Sprite colours are compared as exact floats, so any change to a stored tint fails these
		// asserts.
		Assert.Equal(0.4f, g.Get<UISprite>(curly + "/SpriteParent/Sprite").color.r);
		Assert.Equal(200 / 255f, g.Get<UISprite>("Devi/Character/AccessoriesHolder/Bow tie").color.r);
		Assert.Equal(30 / 255f, g.Get<UISprite>("Shop/ShopItems/AccessoriesIconsHolder/#1/SpriteParent/Sprite").color.g);
	}

	[Fact]
	public void OwnedItemsAreWornOneOfAKindAndTakenOff()
	{
		using Game g = new Game().Do("wait 2.1");
		// After this update, tapping hat #1 wears it at once and sets CurrentHat to 2, instead of
		// opening the purchase message seen in the locked-item test.
		DatabaseGetter.updateCharacterItems(2);
		g.Do("wait 2", "tap LeftMenu/CustomizeButton", "tap " + Hats + "/#0");
		// Icon #0 stores hat id 1, and #1 stores 2: the id is the icon index plus one.
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentHat"));
		Assert.True(On(g, Worn + "/Top hat"));
		g.Do("tap " + Hats + "/#1", "tap Shop/ShopItems/MoustachesIconsHolder/#0");
		Assert.Equal((2, 4), (PlayerPrefs.GetInt("CurrentHat"), PlayerPrefs.GetInt("CurrentMoustache")));
		// Only one hat is worn at a time: wearing the cap hides the top hat and unticks its icon.
		Assert.True(On(g, Worn + "/Cap") && !On(g, Worn + "/Top hat") && !Checked(g, Hats + "/#0"));
		// Tapping the worn hat again takes it off. CurrentHat drops to 0, every child of the hats
		// holder goes inactive, and the moustache stays on.
		g.Do("tap " + Hats + "/#1");
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentHat"));
		Assert.DoesNotContain(g.Obj(Worn).transform.Cast<Transform>(), t => t.gameObject.activeSelf);
		Assert.True(On(g, "Devi/Character/MoustachesHolder/Curly"));
	}

	[Fact]
	public void LockedItemIsBoughtOnlyWithEnoughMushroomsOrCancelled()
	{
		using Game g = new Game().Do("wait 4.1", "tap LeftMenu/CustomizeButton", "tap " + Hats + "/#1");
		// Tapping a locked item turns its price label into "Get it?" and opens ShopMessage, which
		// carries price 300 and id "2".
		Assert.Equal("Get it?", g.Label(Hats + "/#1/Price"));
		Assert.True(On(g, "ShopMessage"));
		Assert.Equal(("300", "2"), (g.Label("ShopMessage/price"), g.Label("ShopMessage/id")));

		// The player has too few mushrooms here, so Purchase opens NotEnoughCoinsPopup, and that
		// popup's Purchase leads on to ShopPopup.
		g.Do("tap ShopMessage/Purchase");
		Assert.True(On(g, "NotEnoughCoinsPopup"));
		g.Do("tap NotEnoughCoinsPopup/Purchase");
		Assert.True(On(g, "ShopPopup") && !On(g, "NotEnoughCoinsPopup"));
		g.Do("tap ShopPopup/Cancel", "tap ShopMessage/Purchase", "tap NotEnoughCoinsPopup/DontPurchase");
		Assert.False(On(g, "ShopPopup") || On(g, "NotEnoughCoinsPopup"));
		// Cancelling puts the price and mushroom icon back, leaves the checkbox unticked and keeps
		// unlocked at 0.
		g.Do("tap ShopMessage/Cancel");
		Assert.False(On(g, "ShopMessage") || Checked(g, Hats + "/#1"));
		Assert.Equal("300", g.Label(Hats + "/#1/Price"));
		Assert.True(On(g, Hats + "/#1/mushroom"));
		Assert.Equal(0, DatabaseGetter.getCharacterHats()[1].unlocked);

		// After updateMushrooms(1000), buying the 300 item leaves 700, both in GameManager and in
		// the score label.
		GameManager.instance.updateMushrooms(1000);
		g.Do("tap " + Hats + "/#1", "tap ShopMessage/Purchase");
		Assert.False(On(g, "ShopMessage") || On(g, "NotEnoughCoinsPopup"));
		Assert.Equal(1, DatabaseGetter.getCharacterHats()[1].unlocked);
		Assert.Equal((700, "700"), (GameManager.instance.mushrooms, g.Label("Score/Score/ScoreLabel")));
		// Buying an item also wears it.
		Assert.Equal(("owned", 2), (g.Label(Hats + "/#1/Price"), PlayerPrefs.GetInt("CurrentHat")));
		Assert.True(On(g, Worn + "/Cap"));
	}

	[Fact]
	public void SkinsPageBuysASkinThatStaysOwnedAndIsWornOnlyWhenOwned()
	{
		using Game g = new Game();
		// Both values are stored before the first wait, so the skins page opens with 3100
		// mushrooms and skin 2 current.
		PlayerPrefs.SetInt("mushrooms", 3100);
		PlayerPrefs.SetInt("CurrentSkin", 2);
		const string open = "tap Shop/Tabs/SkinsButton", egg = "Skins/Egg";
		g.Do("wait 4.1", "tap LeftMenu/CustomizeButton", open, "wait 1");
		string skin = DatabaseGetter.getCharacterSkins()[2].image;
		// The skins page swaps the character for the skin display, which shows the current skin's
		// image from the database.
		Assert.True(On(g, "Skins") && On(g, "Devi/Skins") && !On(g, "Devi/Character"));
		Assert.Equal((skin, skin), (g.Get<UISprite>("Skins/Preview").spriteName, g.Get<UISprite>("Devi/Skins/SkinItem").spriteName));
		g.Do("key Escape", "wait 2");
		Assert.True(On(g, "Devi/Character") && !On(g, "Devi/Skins"));

		// Tapping Egg buys it: 3100 falls to 1600, which is a cost of 1500.
		g.Do("tap LeftMenu/CustomizeButton", open, "wait 1", "tap " + egg);
		Assert.Equal(("owned", true), (g.Label(egg + "/Price"), On(g, egg + "/Owned")));
		Assert.Equal((1600, "1600"), (GameManager.instance.mushrooms, g.Label("Score/Score/ScoreLabel")));
		// With 1600 left, tapping Shroom only opens NotEnoughCoinsPopup, and the skin stays
		// locked.
		g.Do("tap Skins/Shroom");
		Assert.True(On(g, "NotEnoughCoinsPopup"));
		Assert.Equal(0, DatabaseGetter.getCharacterSkins().Single(s => s.name == "Shroom").unlocked);

		g.Do("tap NotEnoughCoinsPopup/DontPurchase", "key Escape", "wait 0.4");
		// Ownership survives a restart. Tapping Egg again wears it with no charge, since mushrooms
		// stay at 1600.
		g.Restart().Do("wait 4.1", "tap LeftMenu/CustomizeButton", open, "wait 1");
		Assert.Equal(("owned", true), (g.Label(egg + "/Price"), On(g, egg + "/Owned")));
		g.Do("tap " + egg, "key Escape", "wait 0.4");
		Assert.Equal((1600, "skin_egg"), (GameManager.instance.mushrooms, g.Get<UISprite>("Skins/Preview").spriteName));
		Assert.True(On(g, "Devi/Skins") && !On(g, "Devi/Character") && !On(g, "NotEnoughCoinsPopup"));
		Assert.Equal("skin_egg", g.Get<UISprite>("Devi/Skins/SkinItem").spriteName);

		// With a skin worn, the customize button reopens on the Skins tab. Switching to the Custom
		// tab brings back the character and stores CurrentCharacter 0.
		g.Restart().Do("wait 4.1", "tap LeftMenu/CustomizeButton", "wait 0.6");
		Assert.True(Checked(g, "Shop/Tabs/SkinsButton") && On(g, "Skins"));
		g.Do("tap Shop/Tabs/CustomButton", "key Escape", "wait 0.4");
		Assert.True(On(g, "Devi/Character") && !On(g, "Devi/Skins"));
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentCharacter"));
	}
}
