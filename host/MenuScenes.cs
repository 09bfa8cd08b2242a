// The scenes before the game, built in code: only the objects, names and wiring that their scripts
// look up. Main paths (for `show` and `tap`; "#N" is a parent's child at index N):
//   Start: CopyDB, LoadGame, Splash
//   Menu:  MainMenu; LeftMenu/SettingsButton|CustomizeButton; LeftMenu/MusicButton/StoreRoot/"Image Button";
//          PlayButton; BackButton; RightButtons/Parent/FacebookButton|GameCenterButton;
//          SettingsPage/Story|Credits|Videos|OtherGames|Reset/Button; Story/NextPage; Credits;
//          ResetMessage/Confirm|Cancel; ExitGameMessage/Quit; FinalGameMessage; Score/Score/ScoreLabel;
//          Devi/Character/Mouths; Devi/Skins/SkinItem; Worlds/WorldsPanel/WorldsHolder/<world name>;
//          Levels/WorldName; Levels/LevelsPanel/LevelsHolder1|LevelsHolder2/#N;
//          Shop/ShopItems/HatsIconsHolder|MoustachesIconsHolder|AccessoriesIconsHolder/#N; Devi/Character/HatsHolder...;
//          Shop/Tabs/SkinsButton|CustomButton; ShopMessage/Purchase|Cancel; NotEnoughCoinsPopup/Purchase|DontPurchase;
//          ShopPopup/Pack3000|Pack8000|Restore|Cancel; Skins/Preview; Skins/Slash|SexUgly|...|Badtrip
//   LoadingScene: LoadLevel, LoadingBackgrounds/Background1..5, LoadingDots, Tip, LoadingDevy/1..7
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the scenes before the game in code: Build picks a builder by scene name, and each builder
/// makes its object tree with Make.Tree, then looks objects up by path to wire fields, fill prefabs
/// and attach button messages. RegisterResources makes prefabs registered under names. Story,
/// Credits and Skins each occur both nested and as roots in the menu tree; a path's first name
/// matches a root first, so paths to the nested ones go through their parent.
/// </summary>
static class Scenes
{
	public static void Build(string name)
	{
		// A name with no case builds nothing.
		switch (name)
		{
			case "Start": Start(); break;
			case "Menu": Menu(); break;
			case "LoadingScene": Loading(); break;
			case "GameScene": GameScene.Build(); break;
		}
	}

	public static void RegisterResources()
	{
		// A bare prefab holding only the GameManager script.
		Engine.RegisterResource("GameManager", Make.Prefab("GameManager[GameManager]"));
		GameObject banner = Make.Prefab("AchievementBanner[AchievementBanner]{Panel{Title[UILabel];Description[UILabel];Points[UILabel];" +
			"!RedMushroom[UISprite];!OrangeMushroom[UISprite];!YellowMushroom[UISprite]}}");
		// Wire is scoped to the banner, so its fields match the banner's own children, not scene
		// objects.
		Engine.RegisterResource("AchievementBanner", Make.Wire(banner.GetComponent<AchievementBanner>(), banner).gameObject);
	}

	static void Start()
	{
		Make.Tree(null, "CopyDB[CopyDBFile];LoadGame[LoadGame]{Background[UISprite];Message[UILabel]};Splash[UISprite,RemoveSplash]");
		// Wire sets LoadGame's Message field from the Message child, and the loading text is
		// written to it.
		Make.Wire(Host.Resolve("LoadGame").GetComponent<LoadGame>()).Message.text = "Loading...";
	}

	/// <summary>
	/// Each skin becomes a slot under the Skins page, in this order; Shroom alone is priced 2000.
	/// </summary>
	static readonly string[] SkinNames = { "Slash", "SexUgly", "Anonymous", "Samurai", "Space", "Tribe", "Egg", "Watermelon", "Shroom", "Badtrip" };

	static void Menu()
	{
		// Expands to Story{Button[UIButton,BoxCollider]};Credits{Button[UIButton,BoxCollider]} and
		// so on for the five entries, each a holder with a clickable Button child.
		string settings = string.Join(";", new[] { "Story", "Credits", "Videos", "OtherGames", "Reset" }.Select(e => e + "{Button[UIButton,BoxCollider]}"));
		Make.Tree(null, "MainMenu[UIRoot,MainMenu];WorldsMenu[WorldsMenu];LevelsMenu[LevelsMenu];InAppPurchaseManager[InAppPurchaseManager];" +
			"LeftTreeBackground[Animation];RightTreeBackground[Animation];Bamboo[Animation];PlayButton[Animation];BackButton[Animation];" +
			"LeftMenu[Animation]{SettingsButton[Animation];CustomizeButton[Animation];" +
			"MusicButton[Animation]{StoreRoot{Image Button[UIImageButton]{Background[UISprite]}}}};" +
			"RightButtons{Parent[Animation]{FacebookButton[Animation];GameCenterButton[Animation]}};" +
			"Devi[Animation,DeviAnimationMenuController]{Character[UISprite]{HatsHolder;MoustachesHolder;AccessoriesHolder;" +
			"Mouths[RandomMouthController]{Smile[UISprite];Grin[UISprite];Open[UISprite];Tongue[UISprite]}};!Skins{SkinItem[UISprite]}};" +
			"SettingsPage[Animation]{" + settings + "};" +
			"!Story[StoryManager]{!Page1;!Page2;!Page3;NextPage};!Credits[Animation];" +
			"!ResetMessage{Confirm;Cancel};!ExitGameMessage{Quit};!FinalGameMessage;!Score[Animation]{Score{ScoreLabel[UILabel]}};" +
			"!WorldDragger;!LevelsDragger;!Worlds[Animation]{WorldsPanel[UIDraggablePanel]{WorldsHolder[UIGrid]}};" +
			"!Levels{WorldName[UILabel];LevelsPanel[Animation]{LevelsHolder1[UIGrid];LevelsHolder2[UIGrid]}};" +
			"Shop[Shop]{ShopItems[Animation]{HatsIconsHolder[UIGrid];MoustachesIconsHolder[UIGrid];AccessoriesIconsHolder[UIGrid]};" +
			"Tabs{SkinsButton[Animation,UICheckbox];CustomButton[Animation,UICheckbox]}};" +
			"!ShopMessage[ShopMessage]{price[UILabel];id[UILabel];Purchase;Cancel};!NotEnoughCoinsPopup{Purchase;DontPurchase};" +
			"!ShopPopup{Pack3000;Pack8000;Restore;Cancel};!Loading;!Skins[ShopSkins]{Preview[UISprite]};" +
			"Atlases[MenuAtlasOptimization]{MenuAtlasReference[UIAtlas];MenuAtlas[UIAtlas];LowMenuAtlas[UIAtlas];ShopAtlasReference[UIAtlas];" +
			"ShopAtlas[UIAtlas];LowShopAtlas[UIAtlas];WorldsAtlasReference[UIAtlas];WorldsAtlas[UIAtlas];LowWorldsAtlas[UIAtlas]}");
		// Roots are matched first, inactive ones included, so skins is the root ShopSkins page,
		// not Devi's inner Skins.
		GameObject menu = Host.Resolve("MainMenu"), shop = Host.Resolve("Shop"), iap = Host.Resolve("InAppPurchaseManager"), skins = Host.Resolve("Skins");
		Make.Wire(menu.GetComponent<MainMenu>()).root = menu.GetComponent<UIRoot>();
		Host.Resolve("LeftMenu/MusicButton/StoreRoot/Image Button/Background").GetComponent<UISprite>().spriteName = "Menu_Sound_On";
		// These five share a looping clip named Menu_ButtonCloud, 2 long, as each Animation's
		// default.
		foreach (string cloud in new[] { "LeftMenu/SettingsButton", "LeftMenu/CustomizeButton", "LeftMenu/MusicButton", "RightButtons/Parent/FacebookButton", "RightButtons/Parent/GameCenterButton" })
			Host.Resolve(cloud).animation.clip = new AnimationClip { name = "Menu_ButtonCloud", length = 2f, wrapMode = WrapMode.Loop };

		// The chained assignment puts the prefab both in WorldsItem and in world, so the setup
		// below changes the prefab WorldsMenu holds.
		GameObject world = Make.Wire(Host.Resolve("WorldsMenu").GetComponent<WorldsMenu>()).WorldsItem =
			Make.Prefab("WorldsItem[UIButtonMessage,BoxCollider,WorldItem]{Locked[UISprite];Shaded[UISprite];Sprite[UISprite];Title[UILabel]}");
		world.GetComponent<UIButtonMessage>().functionName = "OpenLevels";
		// Each level item's locked and completed backgrounds and its three star sprites start
		// inactive.
		Make.Wire(Host.Resolve("LevelsMenu").GetComponent<LevelsMenu>()).LevelItem = Make.Prefab("LevelItem[UIButtonMessage,BoxCollider]{LevelNumber[UILabel];" +
			"Level[UISprite];!BackgroundLocked[UISprite];!BackgroundCompleted[UISprite];Stars{!Mushroom[UISprite];!Time[UISprite];!Potion[UISprite]}}");

		Shop s = Make.Wire(shop.GetComponent<Shop>());
		s.HatItem = Make.Prefab("HatItem[CharacterItem,UISprite]");
		s.HatStoreItem = Make.Prefab("HatStoreItem[UICheckbox,UICheckboxControlledObject,CharacterItemIconItem,UIButtonMessage,BoxCollider]" +
			"{SpriteParent{Sprite[UISprite]};mushroom[UISprite];Price[UILabel];!Owned[UISprite]}");
		// A store item's checkbox may be cleared to none, and a click on the item sends
		// SaveShopSelection.
		s.HatStoreItem.GetComponent<UICheckbox>().optionCanBeNone = true;
		s.HatStoreItem.GetComponent<UIButtonMessage>().functionName = "SaveShopSelection";
		// Both tabs get Shop/Tabs as radio root, making SkinsButton and CustomButton one group,
		// with CustomButton checked at start.
		foreach (UICheckbox tab in Host.Resolve("Shop/Tabs").GetComponentsInChildren<UICheckbox>(true)) tab.radioButtonRoot = tab.transform.parent;
		Host.Resolve("Shop/Tabs/CustomButton").GetComponent<UICheckbox>().startsChecked = true;

		Make.Wire(iap.GetComponent<InAppPurchaseManager>());
		ShopSkins page = Make.Wire(skins.GetComponent<ShopSkins>());
		// Wire fills an unset field with the first same-named object, level by level, and the only
		// SkinItem in the tree is Devi/Skins/SkinItem; this points the field at the preview
		// sprite.
		page.SkinItem = Host.Resolve("Skins/Preview").GetComponent<UISprite>();
		foreach (string skin in SkinNames)
		{
			// Tree under skins returns the new slot, for example
			// Slash[UISprite]{Price[UILabel];!Owned[UISprite]}.
			GameObject slot = Make.Tree(skins, skin + "[UISprite]{Price[UILabel];!Owned[UISprite]}");
			slot.transform.Find("Price").GetComponent<UILabel>().text = skin == "Shroom" ? "2000" : "1500";
			page.slots.Add(slot);
			// A click on Skins/Slash sends Slash_Skin to the purchase manager.
			Make.Buttons(iap, "Skins/" + skin + "=" + skin + "_Skin");
		}
		StoryManager story = Host.Resolve("Story").GetComponent<StoryManager>();
		story.Menu = menu;
		// The pages resolve under the root Story, not SettingsPage/Story, and are added as Page1,
		// Page2, Page3.
		story.StoryPages.AddRange(new[] { "Page1", "Page2", "Page3" }.Select(p => Host.Resolve("Story/" + p)));
		Make.Wire(Host.Resolve("Atlases").GetComponent<MenuAtlasOptimization>());

		// Both shop tabs send OpenSkins; ResetMessage and ExitGameMessage resolve though they
		// start inactive, since roots are matched active or not.
		Make.Buttons(menu, "LeftMenu/SettingsButton=Settings", "LeftMenu/CustomizeButton=ShopCall", "PlayButton=playButtonPress",
			"BackButton=BackButtonCall", "SettingsPage/Story/Button=OpenStory", "SettingsPage/Credits/Button=OpenCredits",
			"SettingsPage/Videos/Button=Video", "SettingsPage/OtherGames/Button=OtherGames", "SettingsPage/Reset/Button=ResetGame",
			"RightButtons/Parent/FacebookButton=Facebook", "RightButtons/Parent/GameCenterButton=GameCenter",
			"LeftMenu/MusicButton/StoreRoot/Image Button=MusicButtonCall", "ResetMessage/Confirm=ResetGameCall",
			"ResetMessage/Cancel=CloseResetMessage", "ExitGameMessage/Quit=ExitGame", "Shop/Tabs/SkinsButton=OpenSkins", "Shop/Tabs/CustomButton=OpenSkins");
		// ShopPopup/Cancel goes to the shop, while the popup's other three buttons go to the
		// purchase manager below.
		Make.Buttons(shop, "ShopMessage/Purchase=PurchaseShopItem", "ShopMessage/Cancel=CloseShopMessage",
			"NotEnoughCoinsPopup/Purchase=purchase", "NotEnoughCoinsPopup/DontPurchase=dontpurchase", "ShopPopup/Cancel=cancelBuy");
		Make.Buttons(iap, "ShopPopup/Pack3000=Mushrooms3000", "ShopPopup/Pack8000=Mushrooms8000", "ShopPopup/Restore=RestorePurchases");
		// The path resolves under the root Story, the object holding StoryManager.
		Make.Buttons(Host.Resolve("Story"), "Story/NextPage=NextPage");
	}

	static void Loading()
	{
		// Only Devy frame 1 starts active; the five backgrounds and frames 2 to 7 start inactive.
		Make.Tree(null, "LoadLevel[LoadLevel];LoadingBackgrounds[LoadingBackgrounds]{!Background1;!Background2;!Background3;!Background4;!Background5};" +
			"LoadingDots[UILabel,LoadingDots];Tip[UILabel,TipsManager];LoadingDevy[ChangeLoadingDevy]{1;!2;!3;!4;!5;!6;!7}");
		// LoadingDevy is its own button: a tap on it gets a BoxCollider's hit and sends change to
		// itself.
		Make.Buttons(Host.Resolve("LoadingDevy"), "LoadingDevy=change");
	}
}
