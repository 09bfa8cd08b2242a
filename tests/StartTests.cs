/*
 * Follows the first scene's timing from a fresh Game: the splash, the GameManager, the copied
 * database, and the handover to the menu. It then loads the loading scene directly and checks its
 * background, tip, tap response and the move on to the game scene.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The start runs the first scene, which copies the database, makes the GameManager and opens the menu.
public class StartTests
{
	[Fact]
	public void FirstSceneKeepsGameManagerAndOpensMenuAfterAbout4s()
	{
		using Game g = new Game();
		Assert.Equal("Start", Application.loadedLevelName);
		Assert.True(g.Obj("Splash").activeSelf);
		// By 2.1 seconds the splash is hidden, a GameManager exists and ParaDB.db has been copied
		// into g.Data.
		g.Do("wait 2.1");
		Assert.False(g.Obj("Splash").activeSelf);
		GameObject manager = GameObject.Find("GameManager");
		Assert.NotNull(manager);
		Assert.True(File.Exists(Path.Combine(g.Data, "ParaDB.db")));
		// At 3.9 seconds the Start scene is still loaded and at 4.1 seconds the Menu is. The same
		// GameManager object survives the scene change and is the instance.
		g.Do("wait 1.8");
		Assert.Equal("Start", Application.loadedLevelName);
		g.Do("wait 0.2");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Contains("scene: Menu", g.Lines);
		Assert.Same(manager, GameObject.Find("GameManager"));
		Assert.Same(manager.GetComponent<GameManager>(), GameManager.instance);
		Assert.NotNull(g.Obj("MainMenu"));
		Assert.Null(g.Obj("LoadGame"));
	}

	[Fact]
	public void LoadingSceneShowsTipDotsAndBackgroundThenTheLevel()
	{
		using Game g = new Game().Do("wait 4.1");
		GameManager.instance.currentLevel = 31;
		Application.LoadLevel("LoadingScene");
		g.Do("wait 0.1");
		// With currentLevel 31, Background2 is expected, not Background1.
		Assert.True(g.Obj("LoadingBackgrounds/Background2").activeSelf && !g.Obj("LoadingBackgrounds/Background1").activeSelf);
		Assert.Contains(g.Get<UILabel>("Tip").text, g.Get<TipsManager>("Tip").Tips);
		// Two taps advance LoadingDevy from child 1 to child 3.
		g.Do("tap LoadingDevy", "tap LoadingDevy");
		Assert.True(g.Obj("LoadingDevy/3").activeSelf && !g.Obj("LoadingDevy/1").activeSelf);
		// At 1.6 seconds the label reads "Loading..." and the scene is unchanged. By 2.1 seconds
		// GameScene has loaded.
		g.Do("wait 1.5");
		Assert.Equal("Loading...", g.Get<UILabel>("LoadingDots").text);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		g.Do("wait 0.5");
		Assert.Equal("GameScene", Application.loadedLevelName);
	}
}
