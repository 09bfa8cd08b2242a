/*
 * Tests of the menu scene, driven like a player with taps, keys, waits and app pause, resume and
 * quit. AtMenu waits 4.1 s from start so the menu is ready, and Menu reads MainMenu, whose
 * CurrentPage is checked by number: 0 home, 1 settings, 2 worlds, 3 levels, 4 shop. The tests
 * check sprites and labels on screen, values kept in the database and PlayerPrefs, and Android
 * session calls, and Restart shows which of these last into a new run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The menu, driven through the program's commands as a player would.
public class MenuTests
{
	/// <summary>
	/// World and button names with spaces are quoted in host paths.
	/// </summary>
	const string Music = "LeftMenu/MusicButton/StoreRoot/\"Image Button\"", Levels1 = "Levels/LevelsPanel/LevelsHolder1";

	static Game AtMenu() => new Game().Do("wait 4.1");
	static MainMenu Menu(Game g) => g.Get<MainMenu>("MainMenu");

	[Fact]
	public void HomeShowsSoundBalanceCharacterMouthAndAnalytics()
	{
		using Game g = new Game();
		// Set before the menu has loaded, so the score label shows it.
		PlayerPrefs.SetInt("mushrooms", 1234);
		g.Do("wait 4.1");
		Assert.Equal("Menu_Sound_On", g.Get<UISprite>(Music + "/Background").spriteName);
		Assert.Equal("1234", g.Label("Score/Score/ScoreLabel"));
		Assert.True(g.Obj("Devi/Character").activeSelf);
		Assert.False(g.Obj("Devi/Skins").activeSelf);
		Assert.Single(g.Obj("Devi/Character/Mouths").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
		Assert.True(g.Get<Animation>("LeftMenu/MusicButton").IsPlaying("Menu_ButtonCloud"));
		// Pausing the app sends onEndSession and resuming sends onStartSession.
		Assert.Contains(Engine.AndroidCalls, c => c.Contains("onStartSession"));
		g.Do("pause");
		Assert.Contains("onEndSession", Engine.AndroidCalls.Last());
		g.Do("resume");
		Assert.Contains("onStartSession", Engine.AndroidCalls.Last());

		PlayerPrefs.SetInt("CurrentCharacter", 1);
		PlayerPrefs.SetInt("CurrentSkin", 2);
		// Character 1 with skin 2 shows the skin sprite whose image is read from the database.
		g.Restart().Do("wait 4.1");
		Assert.True(g.Obj("Devi/Skins").activeSelf);
		Assert.Equal(DatabaseGetter.getCharacterSkins()[2].image, g.Get<UISprite>("Devi/Skins/SkinItem").spriteName);
		g.Do("quit");
		// Quitting ends the session as well.
		Assert.Contains("onEndSession", Engine.AndroidCalls.Last());
	}

	[Fact]
	public void NavigationGoesToEachPageAndBack()
	{
		using Game g = AtMenu();
		MainMenu m = Menu(g);
		g.Do("tap LeftMenu/SettingsButton");
		Assert.Equal(1, m.CurrentPage);
		g.Do("tap BackButton");
		Assert.Equal(0, m.CurrentPage);

		g.Do("tap PlayButton", "tap Worlds/WorldsPanel/WorldsHolder/\"World 1\"");
		Assert.Equal(3, m.CurrentPage);
		Assert.True(g.Obj("Levels").activeSelf && !g.Obj("Worlds").activeSelf);
		g.Do("tap BackButton");
		Assert.Equal(2, m.CurrentPage);
		Assert.True(g.Obj("Worlds").activeSelf && !g.Obj("Levels").activeSelf);
		// A 0.1 s Escape from the levels page goes back one page, to worlds.
		g.Do("tap Worlds/WorldsPanel/WorldsHolder/\"World 1\"", "key Escape 0.1", "wait 0.5");
		Assert.Equal(2, m.CurrentPage);
		g.Do("tap BackButton", "wait 1.5");
		// A back tap from worlds returns to home and hides the worlds page after 1.5 s.
		Assert.Equal(0, m.CurrentPage);
		Assert.False(g.Obj("Worlds").activeSelf);

		g.Do("tap LeftMenu/CustomizeButton");
		Assert.Equal(4, m.CurrentPage);
		Assert.True(g.Obj("Shop").activeSelf);
		g.Do("tap BackButton");
		Assert.Equal(0, m.CurrentPage);

		g.Do("tap LeftMenu/SettingsButton", "tap SettingsPage/Credits/Button", "tap BackButton");
		Assert.Equal(1, m.CurrentPage);
		// Back from credits returns to the settings page, not to home.
		Assert.False(g.Obj("Credits").activeSelf);

		g.Do("key Escape");
		Assert.Equal(1, m.CurrentPage);
		g.Do("wait 0.3");
		// Escape on settings changes the page only after a short delay, by 0.3 s here.
		Assert.Equal(0, m.CurrentPage);
		g.Do("key Escape");
		Assert.True(g.Obj("ExitGameMessage").activeSelf);
		// The quit tap must reach its button, and then the engine records that it quit.
		Assert.DoesNotContain("no tap: ExitGameMessage/Quit", g.Do("tap ExitGameMessage/Quit").Lines);
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void SoundToggleIsKeptInTheDatabase()
	{
		using Game g = AtMenu();
		g.Do("tap " + Music);
		Assert.Equal("Menu_Sound_Off", g.Get<UISprite>(Music + "/Background").spriteName);
		// The tap changes both the shown sprite and the button's normal sprite.
		Assert.Equal("Menu_Sound_Off", g.Get<UIImageButton>(Music).normalSprite);
		Assert.False(DatabaseGetter.getSoundSettings());
		// The setting is kept in the database, so it still reads off after a restart.
		g.Restart().Do("wait 4.1");
		Assert.Equal("Menu_Sound_Off", g.Get<UISprite>(Music + "/Background").spriteName);
		g.Do("tap " + Music);
		Assert.Equal("Menu_Sound_On", g.Get<UISprite>(Music + "/Background").spriteName);
		Assert.True(DatabaseGetter.getSoundSettings());
	}

	[Fact]
	public void ResetAsksThenClearsProgress()
	{
		using Game g = AtMenu();
		DatabaseGetter.unlockLevel(2);
		g.Do("tap LeftMenu/SettingsButton", "tap SettingsPage/Reset/Button");
		Assert.True(g.Obj("ResetMessage").activeSelf);
		g.Do("tap SettingsPage/Videos/Button");
		// While the reset message is open, other settings buttons take no taps.
		Assert.Contains("no tap: SettingsPage/Videos/Button", g.Lines);
		g.Do("tap ResetMessage/Cancel");
		Assert.False(g.Obj("ResetMessage").activeSelf);
		// Cancel closes the message and turns the other buttons' colliders back on.
		Assert.True(g.Obj("SettingsPage/Videos/Button").collider.enabled);
		Assert.Equal(1, DatabaseGetter.isLevelUnlocked(2));
		g.Do("tap SettingsPage/Reset/Button", "tap ResetMessage/Confirm");
		Assert.False(g.Obj("ResetMessage").activeSelf);
		Assert.True(g.Obj("SettingsPage/Story/Button").collider.enabled);
		Assert.Equal(1, DatabaseGetter.isLevelUnlocked(1));
		// Confirm clears progress: only level 1 stays unlocked.
		Assert.Equal(0, DatabaseGetter.isLevelUnlocked(2));
	}

	[Fact]
	public void StoryTurnsPagesAndCreditsShowTheirAchievement()
	{
		using Game g = AtMenu();
		g.Do("tap LeftMenu/SettingsButton", "tap SettingsPage/Story/Button");
		Assert.True(g.Obj("Story/Page1").activeSelf);
		g.Do("tap Story/NextPage", "tap Story/NextPage");
		Assert.True(g.Obj("Story/Page3").activeSelf && !g.Obj("Story/Page1").activeSelf);
		g.Do("tap Story/NextPage");
		// Three pages; a fourth next closes the story.
		Assert.False(g.Obj("Story").activeSelf);
		g.Do("tap SettingsPage/Story/Button");
		// Opening the story again starts back at page 1.
		Assert.True(g.Obj("Story/Page1").activeSelf && !g.Obj("Story/Page3").activeSelf);
		g.Do("tap Story/NextPage", "tap Story/NextPage", "tap Story/NextPage");

		g.Do("tap SettingsPage/Credits/Button");
		Assert.True(g.Obj("Credits").activeSelf);
		// Opening the credits shows their achievement banner.
		Assert.Equal("Watch the credits", g.Label("AchievementBanner(Clone)/Panel/Title"));
		g.Do("tap BackButton", "wait 4.1");
		Assert.False(g.Obj("Credits").activeSelf);
		// After 4.1 s the banner is gone and the showing flag is cleared.
		Assert.Null(g.Obj("AchievementBanner(Clone)"));
		Assert.False(GameManager.instance.showingAchievement);
	}

	[Fact]
	public void LinksOpenTheirUrls()
	{
		using Game g = AtMenu();
		g.Do("tap RightButtons/Parent/FacebookButton", "tap LeftMenu/SettingsButton", "tap SettingsPage/Videos/Button", "tap SettingsPage/OtherGames/Button");
		string[] urls = g.Lines.Where(l => l.StartsWith("open url: ")).ToArray();
		// Three link taps print three urls, in the order tapped.
		Assert.Equal(3, urls.Length);
		Assert.Contains("facebook.com", urls[0]);
		Assert.Contains("youtube.com", urls[1]);
		Assert.Contains("play.google.com", urls[2]);
	}

	[Fact]
	public void WorldsComeFromTheDatabaseAndOnlyUnlockedOnesOpen()
	{
		using Game g = AtMenu();
		g.Do("tap PlayButton", "tap Worlds/WorldsPanel/WorldsHolder/\"World 2\"");
		var worlds = DatabaseGetter.getWorlds();
		// The world buttons are named, in order, after the database's worlds.
		Assert.Equal(worlds.Select(w => w.worldName), g.Obj("Worlds/WorldsPanel/WorldsHolder").transform.Cast<Transform>().Select(t => t.name));
		Assert.True(g.Obj("Worlds/WorldsPanel/WorldsHolder/World 2/Locked").activeSelf);
		// Tapping locked World 2 does not open the levels page.
		Assert.False(g.Obj("Levels").activeSelf);
		g.Do("tap Worlds/WorldsPanel/WorldsHolder/\"World 1\"");
		Assert.True(g.Obj("Levels").activeSelf);
		Assert.Equal("World 1", g.Label("Levels/WorldName"));
		// World 1's 30 levels are split over two holders.
		Assert.Equal(30, g.Obj(Levels1).transform.childCount + g.Obj("Levels/LevelsPanel/LevelsHolder2").transform.childCount);
	}

	[Fact]
	public void LevelsShowProgressStartAndComeBack()
	{
		using Game g = new Game().Do("wait 2.1");
		DatabaseGetter.updateNumberStars(1, 1, 1, 1, 500, 3, 20f, 1);
		DatabaseGetter.updateNumberStars(2, 1, 0, 0, 100, 0, 30f, 0);
		DatabaseGetter.unlockWorld(2);
		DatabaseGetter.unlockLevel(31);
		g.Do("wait 2", "tap PlayButton", "tap Worlds/WorldsPanel/WorldsHolder/\"World 1\"");
		Assert.True(g.Obj(Levels1 + "/#0/BackgroundCompleted").activeSelf);
		Assert.True(g.Obj(Levels1 + "/#1/Stars/Time").activeSelf && !g.Obj(Levels1 + "/#1/Stars/Potion").activeSelf);
		Assert.False(g.Obj(Levels1 + "/#1/BackgroundCompleted").activeSelf);
		// The sixth level is still locked; tapping it leaves the player on the menu.
		Assert.True(g.Obj(Levels1 + "/#5/BackgroundLocked").activeSelf);
		Assert.False(g.Obj(Levels1 + "/#5/LevelNumber").activeSelf);
		g.Do("tap " + Levels1 + "/#5", "wait 0.1");
		Assert.Equal("Menu", Application.loadedLevelName);

		g.Do("tap BackButton", "tap Worlds/WorldsPanel/WorldsHolder/\"World 2\"", "wait 0.1", "tap " + Levels1 + "/#0");
		// The first level of World 2 is level 31, and tapping it loads LoadingScene.
		Assert.Equal(31, GameManager.instance.currentLevel);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		g.Do("wait 0.1");

		foreach (int level in new[] { 45, 150 })
		{
			GameManager.instance.currentLevel = level;
			// BackFromInGame makes the menu open on the levels page of the current level's world,
			// then clears the flag.
			GameManager.instance.BackFromInGame = true;
			Application.LoadLevel("Menu");
			g.Do("wait 0.1");
			Assert.True(g.Obj("Levels").activeSelf);
			Assert.Equal(level == 45 ? "World 2" : "World 5", g.Label("Levels/WorldName"));
			Assert.Equal(3, Menu(g).CurrentPage);
			Assert.False(GameManager.instance.BackFromInGame);
			// Only level 150 also shows the final game message.
			Assert.Equal(level == 150, g.Obj("FinalGameMessage").activeSelf);
		}
	}
}
