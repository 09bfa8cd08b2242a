/*
 * Runs the game through a Game object and checks the SQLite database kept in its data folder: the
 * copy made on first start, the switch to a newer bundled file with progress kept, what
 * DatabaseGetter and the managers read and write, and GameManager's settings, mushroom balance and
 * achievement banners. Most tests begin with "wait 2.1" or "wait 4.1" so the start-up scenes run
 * before they act. They then check the database through the game's own getters or straight from
 * the file with Read. Each test disposes its Game with using.
 */
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

// The database from the start (first start, upgrade), what DatabaseGetter and the
// look-ups read and write, and GameManager's balance and achievements.
public class DataTests
{
	/// <summary>
	/// Opens its own connection to the file and returns the first column of the first row, or null
	/// when no row matches. With Pooling=False, disposing the connection really closes the file, so
	/// it can later be deleted or replaced. INTEGER columns come back as long, which is why the
	/// asserts use 2L and 1L.
	/// </summary>
	static object Read(string db, string sql)
	{
		using SqliteConnection c = new SqliteConnection("Data Source=" + db + ";Pooling=False");
		c.Open();
		SqliteCommand q = c.CreateCommand();
		q.CommandText = sql;
		return q.ExecuteScalar();
	}

	[Fact]
	public void FirstStartCopiesTheDatabaseAndTheGameSceneSetsUpBlocksFromIt()
	{
		using Game g = new Game().Do("wait 2.1");
		string stored = Path.Combine(g.Data, "ParaDB.db");
		// Right after start, the stored ParaDB.db matches the bundled one in streamingAssetsPath
		// byte for byte.
		Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "ParaDB.db")), File.ReadAllBytes(stored));

		// With no stored copy, the game scene's SQLiteManager makes one and zeroes the play counters.
		File.Delete(stored);
		// A non-zero counter is set first so the assertion below can see it reset to 0.
		PlayerPrefs.SetInt("Wood_Destroyed", 7);
		GameManager.instance.currentLevel = 1;
		// With currentLevel 1, the loading scene leads on into the game scene, which makes the
		// copy again; 2.1 s covers the load.
		Application.LoadLevel("LoadingScene");
		g.Do("wait 2.1");
		Assert.True(File.Exists(stored));
		Assert.Equal(0, PlayerPrefs.GetInt("Wood_Destroyed"));
		Block rock = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>().GetBlockByName("Block3");
		Assert.Equal("RockObstacle", rock.tag);
		// NumberOfHits is a string, so it is compared with "2".
		Assert.Equal("2", rock.GetComponent<RockBlock>().NumberOfHits);
		Assert.Equal("Ball", GameObject.Find("BallLibrary").GetComponent<BallLibrary>().GetBallByName("BasicBall").tag);
	}

	[Fact]
	public void UpgradeCarriesProgressIntoTheNewerBundledDatabase()
	{
		using Game g = new Game().Do("wait 2.1");
		// Progress goes into the first file: world 2, item 2, skin 4, and a finished level 1 with
		// score 700 and time 21.5.
		DatabaseGetter.unlockWorld(2);
		DatabaseGetter.updateCharacterItems(2);
		DatabaseGetter.updateCharacterSkins(4);
		DatabaseGetter.updateNumberStars(1, 1, 1, 0, 700, 3, 21.5f, 0);
		// The newer bundle is a copy of the shipped file in its own folder, with VersionNumber
		// raised to 2 and world 1 renamed. That lets the asserts tell new content apart from
		// carried progress.
		string assets = Path.Combine(g.Data, "v2");
		Directory.CreateDirectory(assets);
		File.Copy(Path.Combine(Application.streamingAssetsPath, "ParaDB.db"), Path.Combine(assets, "ParaDB.db"));
		using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(assets, "ParaDB.db") + ";Pooling=False"))
		{
			c.Open();
			SqliteCommand q = c.CreateCommand();
			q.CommandText = "UPDATE Version SET VersionNumber = 2; UPDATE World SET Name = 'New World 1' WHERE WorldID = 1";
			q.ExecuteNonQuery();
		}
		// The game quits and CopyDB's open connection is closed, so nothing holds the stored file
		// when the second start, pointed at the v2 folder, replaces it.
		g.Do("quit");
		g.Obj("CopyDB").GetComponent<CopyDBFile>().db.Close();
		Host.Start(g.Data, assets);
		g.Do("wait 0.1");

		string stored = Path.Combine(g.Data, "ParaDB.db");
		// The version and world name come from the new bundle, while the lines after show every
		// flag, the time and the score carried across. UserTime is stored as text, so it reads
		// back as "21.5".
		Assert.Equal(2L, Read(stored, "SELECT VersionNumber FROM Version"));
		Assert.Equal("New World 1", Read(stored, "SELECT Name FROM World WHERE WorldID = 1"));
		Assert.Equal(1L, Read(stored, "SELECT Unlocked FROM World WHERE WorldID = 2"));
		Assert.Equal(1L, Read(stored, "SELECT unlocked FROM CharacterItems WHERE id = 2"));
		Assert.Equal(1L, Read(stored, "SELECT unlocked FROM CharacterSkins WHERE id = 4"));
		Assert.Equal("21.5", Read(stored, "SELECT UserTime FROM Levels WHERE LevelID = 1"));
		Assert.Equal(700L, Read(stored, "SELECT Score FROM Levels WHERE LevelID = 1"));
		Assert.Equal(1L, Read(stored, "SELECT Unlocked FROM Levels WHERE LevelID = 2"));
		// What is saved after the upgrade lands in the new file.
		DatabaseGetter.unlockLevel(3);
		Assert.Equal(1L, Read(stored, "SELECT Unlocked FROM Levels WHERE LevelID = 3"));
	}

	[Fact]
	public void SavingAFinishedLevelKeepsTheBestAndUnlocksWhatFollows()
	{
		using Game g = new Game().Do("wait 2.1");
		// The first save of level 1 returns false and credits 5 mushrooms to both the database and
		// GameManager.
		Assert.False(DatabaseGetter.updateNumberStars(1, 1, 0, 1, 500, 5, 20f, 1));
		Assert.Equal(5, GameManager.instance.mushrooms);
		// A weaker replay keeps the stored best and credits no mushrooms again.
		Assert.True(DatabaseGetter.updateNumberStars(1, 0, 1, 0, 300, 2, 25f, 0));
		// The stored level merges both runs: each of time, potion and mushroom stays 1 once
		// earned, and the score keeps 500 over 300.
		LevelInfo level = new LevelManager().getLevelByID(1);
		Assert.Equal((1, 1, 1, 500), (level.time, level.potion, level.mushroom, level.score));
		Assert.Equal(5, DatabaseGetter.getMushroomsNum());
		Assert.Equal(5, GameManager.instance.mushrooms);
		// Finishing level 1 also unlocks level 2, raises the levels counter to 1 and shows an
		// achievement banner.
		Assert.Equal(1, DatabaseGetter.isLevelUnlocked(2));
		Assert.Equal(1, PlayerPrefs.GetInt("levels"));
		Assert.NotNull(GameObject.Find("AchievementBanner(Clone)"));

		// Saving level 30 unlocks level 31 and world 2.
		DatabaseGetter.updateNumberStars(30, 0, 0, 0, 0, 0, 10f, 0);
		Assert.Equal(1, DatabaseGetter.isLevelUnlocked(31));
		Assert.Equal(1, new WorldManager().getWorldByID(2).Unlocked);
		// There is no level 151, since getLevelByID(151) is null in the look-up test, so saving
		// 150 opens nothing beyond it. The world counter stays at 1 through the replay of level
		// 30.
		DatabaseGetter.updateNumberStars(150, 0, 0, 0, 0, 0, 10f, 0);
		// Replaying level 30 closes no further world.
		DatabaseGetter.updateNumberStars(30, 0, 0, 0, 0, 0, 10f, 0);
		Assert.Equal(0, DatabaseGetter.isLevelUnlocked(151));
		Assert.Equal(1, PlayerPrefs.GetInt("world"));

		DatabaseGetter.updateNumberOfStars(1, 3);
		Assert.Equal(3, DatabaseGetter.getNumberOfStars(1));
		// resetGame leaves only level 1 open and the mushroom count at 0.
		DatabaseGetter.resetGame();
		Assert.Equal((1, 0), (DatabaseGetter.isLevelUnlocked(1), DatabaseGetter.isLevelUnlocked(2)));
		Assert.Equal(0, DatabaseGetter.getMushroomsNum());
	}

	[Fact]
	public void SettingsAndTheBalanceAreKeptAcrossARestart()
	{
		using Game g = new Game().Do("wait 2.1");
		// JoystickAndShootButton reads back as 1. The balance goes 120 − 20 = 100, and all four
		// values must survive Restart.
		GameManager.instance.SetControlsType((int)GameManager.ControllerType.JoystickAndShootButton);
		GameManager.instance.SetLanguage("Fran'cais");
		GameManager.instance.SetAudioSettings(false);
		GameManager.instance.updateMushrooms(120);
		GameManager.instance.updateMushrooms(-20);
		g.Restart().Do("wait 2.1");
		Assert.Equal(1, GameManager.instance.GetControlsType());
		Assert.Equal("Fran'cais", GameManager.instance.GetLanguage());
		Assert.False(GameManager.instance.GetAudioSettings());
		Assert.Equal(100, GameManager.instance.mushrooms);
	}

	[Fact]
	public void AnAchievementUnlocksOnceShowsItsBannerAndIsSaved()
	{
		using Game g = new Game().Do("wait 4.1");
		// A value of 0 shows nothing, 1 unlocks the ice achievement and shows its banner, and a
		// further call with 2 adds no second banner.
		GameManager.instance.checkAchievmentByName("ice", 0);
		Assert.Null(GameObject.Find("AchievementBanner(Clone)"));
		GameManager.instance.checkAchievmentByName("ice", 1);
		GameObject banner = GameObject.Find("AchievementBanner(Clone)");
		Assert.Equal("Break an ice block", banner.transform.Find("Panel/Title").GetComponent<UILabel>().text);
		Assert.True(GameManager.instance.showingAchievement);
		GameManager.instance.checkAchievmentByName("ice", 2);
		Assert.Single(Engine.Roots, r => r.name == "AchievementBanner(Clone)");
		// Unlocking only shows the banner; achievement 21 reaches the database when
		// updateAchievements runs.
		Assert.Equal(0, DatabaseGetter.isAchievementUnlocked(21));
		GameManager.instance.updateAchievements();
		Assert.Equal(1, DatabaseGetter.isAchievementUnlocked(21));
		// Another 4.1 s removes the banner and clears showingAchievement.
		g.Do("wait 4.1");
		Assert.Null(GameObject.Find("AchievementBanner(Clone)"));
		Assert.False(GameManager.instance.showingAchievement);
	}

	[Fact]
	public void ACounterAchievementShowsOneBannerAndIsSavedOnHome()
	{
		using Game g = new Game();
		// One destroyed block takes the wood counter from 99 to 100. The taps open world 1 and its
		// first level, and 2.5 s lets that level load before the Hit.
		PlayerPrefs.SetInt("Wood_Destroyed", 99);
		g.Do("wait 4.1", "tap PlayButton", "tap Worlds/WorldsPanel/WorldsHolder/\"World 1\"", "tap Levels/LevelsPanel/LevelsHolder1/#0",
			"wait 2.5", "send BlockMap/MapChunk0/Block1 Hit", "wait 0.1");
		Assert.Equal("Destroy 100 wood blocks", g.Label("AchievementBanner(Clone)/Panel/Title"));
		// After the first banner has gone, a second destroyed block shows no new one.
		g.Do("wait 4", "send BlockMap/MapChunk0/Block2 Hit", "wait 0.5");
		Assert.Null(GameObject.Find("AchievementBanner(Clone)"));
		// Escape opens the pause menu, and going home writes achievement 11 to the file.
		g.Do("key Escape", "wait 1", "tap PauseMenu/PauseHome", "wait 1.1");
		Assert.Equal(1L, Read(Path.Combine(g.Data, "ParaDB.db"), "SELECT Unlocked FROM Achievements WHERE AchievementID = 11"));
	}

	[Fact]
	public void LookUpsAnswerFromTheDatabase()
	{
		using Game g = new Game().Do("wait 0.1");
		// World 2 holds 30 levels; level 31 belongs to it with time 60, and level 1 has tutorial
		// 1. Ids past the data, level 151 and world 6, give null.
		LevelManager levels = new LevelManager();
		Assert.Equal(30, levels.getLevelsByWorldID(2).Count);
		Assert.Equal((2, 60, 1), (levels.getWorldIDByID(31), levels.getLevelTimeByID(31), levels.getTutorialIDByLevelID(1)));
		Assert.Null(levels.getLevelByID(151));
		WorldManager worlds = new WorldManager();
		Assert.Equal(3, worlds.getWorldByName("World 3").worldID);
		Assert.Null(worlds.getWorldByID(6));
		TutorialManager tutorials = new TutorialManager();
		Assert.Equal("Tutorial1", tutorials.getTutorialNameByID(tutorials.getTutorialByLevel(1).Single().tutorialID));
		CollectablesManager collectables = new CollectablesManager();
		CollectableInfo first = collectables.collectables.Single();
		Assert.Same(first, collectables.getCollectableByName(first.collectableName));
		Assert.Single(collectables.getCollectablesByWorldID(first.worldID));
		// checkAchievementByName returns the credits achievement on the first call and null on the
		// next. Setting the bombs counter to 50 makes CheckForAchievements return achievement 12.
		AchievementsManager achievements = new AchievementsManager();
		Assert.Equal(20, achievements.checkAchievementByName("credits", 1).achievementID);
		Assert.Null(achievements.checkAchievementByName("credits", 1));
		PlayerPrefs.SetInt("Bombs_Destroyed", 50);
		Assert.Equal(12, achievements.CheckForAchievements().achievementID);

		// There are three each of hats, moustaches and accessories, at least one accessory has a
		// red part above 0, and skin 4 costs the string "2000".
		Assert.Equal(new[] { 3, 3, 3 }, new[] { DatabaseGetter.getCharacterHats(), DatabaseGetter.getCharacterMoustaches(), DatabaseGetter.getCharacterAccessories() }.Select(l => l.Count));
		Assert.Contains(DatabaseGetter.getCharacterAccessories(), a => a.colorR > 0);
		Assert.Equal("2000", DatabaseGetter.getCharacterSkins().Single(s => s.id == 4).price);
		Assert.Equal("World 2", DatabaseGetter.getWorldById(2).worldName);
		Assert.Equal("gc.credits", DatabaseGetter.getAchievementGCIDByID(20));
	}
}
