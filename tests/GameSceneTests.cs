/*
 * Tests of the game scene, driven through the Game helper's host commands. InLevel starts the
 * program, waits for the menu, sets the level and loads LoadingScene, then waits until GameScene
 * is up. Blocks are found by grid cell through the BlockLibrary's map, and Cell turns a cell into
 * the host path `send` needs: the block's index among MapChunk0's children. Each test sends hits
 * or contacts, moves time on with `wait`, and reads block names, tags, components, labels and
 * PlayerPrefs counters. Clean is called last, so any exception printed during the test fails it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game scene, run from the start; hits and contacts arrive through `send`.
public class GameSceneTests
{
	// From the menu, as a tapped level does: GameManager.currentLevel set, then LoadingScene.
	static Game InLevel(int level = 1, bool sound = true)
	{
		// 4.1 s from start is the same wait the menu tests use before tapping menu buttons.
		Game g = new Game().Do("wait 4.1");
		// Written before the level loads, so the scene reads it at start; with false, the pause
		// menu's music sprite starts as Menu_Sound_Off.
		DatabaseGetter.updateSoundSettings(sound);
		GameManager.instance.currentLevel = level;
		Application.LoadLevel("LoadingScene");
		// 2.1 s lets LoadingScene hand over to GameScene; the retry and next-level steps below use
		// the same wait.
		return g.Do("wait 2.1");
	}

	/// <summary>
	/// Looked up again on every call, because a scene reload replaces the BlockLibrary and a kept
	/// reference would point at the old map.
	/// </summary>
	static BlockMap Map => GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>().map;
	static Block At(int x, int y) => Map.GetBlockAt(x, y, 0);
	/// <summary>
	/// Null means the cell holds no block at all, as after "Hit true" at (10, 5); a cleared cell
	/// holds a block named "EmptyBlock" instead.
	/// </summary>
	static string Name(int x, int y) => At(x, y) == null ? null : At(x, y).name;
	static T Of<T>(int x, int y) where T : class => At(x, y).GetComponent<T>();
	// The host path of the block in a cell.
	static string Cell(int x, int y) => "BlockMap/MapChunk0/#" + Map.transform.Find("MapChunk0").Cast<Transform>().ToList().IndexOf(At(x, y).transform);
	static GameObject Part(int x, int y, string path) => At(x, y).transform.Find(path).gameObject;
	/// <summary>
	/// The message goes through unchanged, so "Hit", "Hit true", "Hit false", "hit" and "unHit"
	/// reach the block as different messages.
	/// </summary>
	static void Send(Game g, int x, int y, string message = "Hit") => g.Do($"send {Cell(x, y)} {message}");
	/// <summary>
	/// Every printed line is checked, so an exception logged at any point of the test fails it.
	/// </summary>
	static void Clean(Game g) => Assert.DoesNotContain(g.Lines, l => l.StartsWith("exception:"));

	[Fact]
	public void LevelIsBuiltFromMapBlocksWithEachKindsSettings()
	{
		using Game g = InLevel(1, sound: false);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(PortalBlock.PortalColor.Orange, Of<PortalBlock>(22, 5).portalColor);
		LaserBlock laser = Of<LaserBlock>(30, 14);
		// onTime and offTime of 1 s each show up in the beam test below: off after 1 s, warm-up
		// after 2 s, on again after 3 s.
		Assert.Equal((1f, 1f, 1f), (laser.onTime, laser.offTime, laser.heatTime));
		Assert.Equal((2, 2), (Of<AlphaBlock>(24, 8).onTime, Of<AlphaBlock>(24, 8).offTime));
		Assert.Equal((1f, 2f), (Of<FallingBlock>(20, 11).weight, Of<FallingBlock>(20, 11).cooldown));
		Assert.Equal(OneDirectionBlock.Direction.Up, Of<OneDirectionBlock>(12, 15).direction);
		// Checked to one decimal place: the Up block is turned 270 degrees about z.
		Assert.Equal(270, At(12, 15).transform.localEulerAngles.z, 1);
		// These range values match the moving ground in the timing test, which travels from about
		// -1 to 2 in local x.
		Assert.Equal((1, 2, false), (Of<BlockInfo>(2, 16).MovingLeft, Of<BlockInfo>(2, 16).MovingRight, Of<BlockInfo>(2, 16).Circular));
		Assert.True(Of<BlockInfo>(7, 16).Circular);
		Assert.Equal("WoodBlock", At(2, 5).tag);
		Assert.Equal("2", Of<BlockInfo>(4, 5).NumberOfHits);
		// Exactly one of the two gift blocks is active; the gift test picks it the same way
		// instead of fixing a cell.
		Assert.Single(new[] { At(18, 8), At(20, 8) }, b => b.gameObject.activeSelf);
		Assert.Equal(new Vector3(-20, 0, 0), g.Obj("DevyHolder/Devy").transform.position);
		Assert.Equal(-20, g.Obj("Main Camera").transform.position.x);
		Assert.Equal("1", g.Get<UILabel>("LevelNumberLabel").text);
		Assert.Equal("59", g.Get<UILabel>("TimerLabel").text);
		Assert.True(g.Obj("Main Camera/Backgrounds/Parallax/HD/Background1").activeSelf);
		Assert.Equal("Menu_Sound_Off", g.Get<UISprite>("PauseMenu/MusicButton/Background").spriteName);
		// Level 2 puts Devy at x 6: the camera stops at 3.
		GameManager.instance.currentLevel = 2;
		// restartLevel rebuilds in the same scene, so currentLevel must be set first for level 2
		// to be built.
		g.Do("send LevelLoader restartLevel");
		Assert.Equal(3, g.Obj("Main Camera").transform.position.x);
		Assert.Equal("2", g.Get<UILabel>("LevelNumberLabel").text);
		Clean(g);
	}

	[Fact]
	public void PauseResumeRestartHomeSoundAndNextLevel()
	{
		// Level start slides the pause menu out for 1 s, hiding it at the end.
		using Game g = InLevel().Do("wait 1");
		// The 1 s wait finishes the slide-in before the menu and the time scale are read.
		g.Do("tap UICenter/PauseButton", "wait 1");
		Assert.True(g.Obj("PauseMenu").activeSelf);
		Assert.Equal(0, Time.timeScale);
		g.Do("tap PauseMenu/PauseResume", "wait 1.1");
		Assert.False(g.Obj("PauseMenu").activeSelf);
		Assert.Equal(1, Time.timeScale);
		// A back key held for 0.5 s pauses once: the menu's slide-in is not started again each frame.
		g.Do("key Escape 0.5");
		Assert.True(g.Obj("PauseMenu").activeSelf);
		// Over 0.4 s into the animation after a 0.5 s hold means it was started once and kept
		// running, not restarted on each frame.
		Assert.True(g.Get<Animation>("PauseMenu/PauseResume")["PauseButtonAnimation"].time > 0.4f);
		g.Do("tap PauseMenu/PauseResume", "wait 1.1");

		// Leaving the app saves the ice achievement first, then pauses.
		Send(g, 8, 5);
		// 0.5 s lets the ice break, which takes about 0.45 s in the breaking test.
		g.Do("wait 0.5");
		// 0 before the app is paused, 1 after pause and resume.
		Assert.Equal(0, DatabaseGetter.isAchievementUnlocked(21));
		g.Do("pause", "resume");
		Assert.Equal(1, DatabaseGetter.isAchievementUnlocked(21));
		Assert.True(g.Obj("PauseMenu").activeSelf);

		// Restart rebuilds in place: one block a cell, Void colliders turned off, time going again.
		Send(g, 4, 2, "Hit true");
		Assert.Equal("Fire", At(3, 2).tag);
		// Kept from before the restart so the test can check that the old Void's collider was
		// turned off.
		Collider oldVoid = At(3, 12).collider;
		g.Do("tap PauseMenu/PauseRestart", "wait 1.1");
		Assert.False(oldVoid.enabled);
		Transform[] blocks = Map.transform.Find("MapChunk0").Cast<Transform>().ToArray();
		// Every child of MapChunk0 must be the block the map has at that child's own x and y, so
		// no stale copy is left over.
		Assert.All(blocks, b => Assert.Same(b.GetComponent<Block>(), At(b.GetComponent<OrientedBlock>().x, b.GetComponent<OrientedBlock>().y)));
		Assert.Equal(58, blocks.Length);
		// The burning oil cell is back to its built block after the restart.
		Assert.Equal("Block8", Name(3, 2));
		Assert.False(g.Obj("PauseMenu").activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.True(g.Obj("goLeft").activeSelf && g.Get<Animation>("UICenter/PauseButton")["PauseElementAnimation"].time > 0);

		// The sound button switches and is kept; once the level is won, retry reloads it.
		g.Do("tap UICenter/PauseButton", "tap PauseMenu/MusicButton");
		Assert.Equal("Menu_Sound_Off", g.Get<UISprite>("PauseMenu/MusicButton/Background").spriteName);
		Assert.False(GameManager.instance.GetAudioSettings());
		// "hit" on the final gem at (24, 5) wins the level and opens the win screen.
		Send(g, 24, 5, "hit");
		g.Do("tap WinScreen/Retry", "wait 2.1");
		Assert.Equal(1, GameManager.instance.currentLevel);
		// Two GameScene loads in all: the first from InLevel, the second from Retry.
		Assert.Equal(2, g.Lines.Count(l => l == "scene: GameScene"));
		Assert.Equal("Menu_Sound_Off", g.Get<UISprite>("PauseMenu/MusicButton/Background").spriteName);
		Send(g, 24, 5, "hit");
		g.Do("tap WinScreen/NextLevel", "wait 2.1");
		Assert.Equal(2, GameManager.instance.currentLevel);
		// Block32 at (28, 12) shows that level 2's map is now built.
		Assert.Equal("Block32", Name(28, 12));

		g.Do("tap UICenter/PauseButton", "tap PauseMenu/PauseHome", "wait 1.1");
		Assert.Equal("Menu", Application.loadedLevelName);
		// Home sets the time scale back to 1 even though it was pressed while paused.
		Assert.Equal(1, Time.timeScale);
		Assert.True(g.Obj("Levels").activeSelf);
		Clean(g);
	}

	[Fact]
	public void TimerCountsDownTicksTurnsRedAndGetsPowerUpBonus()
	{
		using Game g = InLevel();
		UILabel label = g.Get<UILabel>("TimerLabel");
		// "Hit true" at (16, 5) takes the power-up, which empties the cell and raises the level
		// time to 65.
		Send(g, 16, 5, "Hit true");
		Assert.Null(At(16, 5));
		Assert.Equal(65, g.Get<TimerLabelScript>("TimerLabel").originalTime);
		g.Do("wait 0.1");
		// 0.1 s after the bonus the label shows 64; 9.9 s later it shows 54.
		Assert.Equal("64", label.text);
		g.Do("wait 9.9");
		Assert.Equal("54", label.text);
		g.Do("wait 48.5");
		// At 58.5 s into the count no tick has sounded yet; by 63.5 s five have, one a second near
		// the end.
		Assert.DoesNotContain("TimerClick", Engine.Sounds);
		g.Do("wait 5");
		Assert.Equal(5, Engine.Sounds.Count(s => s == "TimerClick"));
		Assert.Equal(Color.white, label.color);
		g.Do("wait 3");
		// The count goes on below zero and the label colour changes once it passes zero.
		Assert.Equal("-1", label.text);
		Assert.NotEqual(Color.white, label.color);
		g.Do("wait 60");
		Assert.Equal("-60", label.text);
		// No more ticks while counting down below zero: still 5.
		Assert.Equal(5, Engine.Sounds.Count(s => s == "TimerClick"));
		// A restart starts the level's time again, and its ticks.
		g.Do("send LevelLoader restartLevel", "wait 55");
		Assert.Equal("4", label.text);
		// Engine.Sounds keeps the earlier 5 ticks, so 7 means two new ticks by the time the
		// restarted timer shows 4.
		Assert.Equal(7, Engine.Sounds.Count(s => s == "TimerClick"));
	}

	[Fact]
	public void WoodRockIceAndMetalBreak()
	{
		using Game g = InLevel();
		// One hit empties the wood cell at (2, 5) and turns off its collider.
		Send(g, 2, 5);
		Send(g, 4, 5);
		// "Hit false" still wears the block down: (6, 5) becomes Block4.
		Send(g, 6, 5, "Hit false");
		Send(g, 8, 5);
		// "Hit true" removes the block at (10, 5) entirely, leaving a null cell.
		Send(g, 10, 5, "Hit true");
		Assert.Equal("EmptyBlock", Name(2, 5));
		Assert.False(At(2, 5).collider.enabled);
		Assert.Equal((1, 3), (PlayerPrefs.GetInt("wood"), PlayerPrefs.GetInt("Wood_Destroyed")));
		Assert.Equal("Block3", Name(4, 5));
		Assert.Equal("Block4", Name(6, 5));
		Assert.Null(At(10, 5));
		// Ice breaks into shards that fall under gravity; the cell empties 0.45 s later.
		Assert.True(Part(8, 5, "Ice/Shard2").rigidbody.useGravity);
		Assert.Equal("Block5", Name(8, 5));
		g.Do("wait 0.45");
		Assert.Equal("EmptyBlock", Name(8, 5));
		Assert.Equal(1, PlayerPrefs.GetInt("ice"));
		Send(g, 6, 5, "Hit false");
		// (4, 5) goes Block3 to Block4 on its second hit, while (6, 5), already Block4, becomes
		// EmptyBlock.
		Send(g, 4, 5, "Hit false");
		Assert.Equal("EmptyBlock", Name(6, 5));
		Assert.Equal("Block4", Name(4, 5));
		Assert.Contains("sound: WoodSound on Devy", g.Lines);
		Clean(g);
	}

	[Fact]
	public void BombsChainAndBlastDevyOilSucksAndBurns()
	{
		using Game g = InLevel();
		Send(g, 16, 2, "Hit true");
		// At 1.4 s the bomb at (16, 2) is still standing; by 1.6 s it has gone off.
		g.Do("wait 1.4");
		Assert.Equal("Block7", Name(16, 2));
		g.Do("wait 0.2");
		Assert.True(g.Get<CameraShake>("DevyHolder").shakeNow);
		// Left, up, down and its own cell are cleared, but the right cell (17, 2) holds a second
		// bomb, which is lit instead of cleared.
		Assert.Equal(new[] { "EmptyBlock", "EmptyBlock", "EmptyBlock", "EmptyBlock", "Block7" },
			new[] { Name(16, 2), Name(15, 2), Name(16, 1), Name(16, 3), Name(17, 2) });
		g.Do("wait 1.5");
		// The second bomb goes off 1.5 s later and clears its own neighbours.
		Assert.Equal(new[] { "EmptyBlock", "EmptyBlock", "EmptyBlock" }, new[] { Name(17, 2), Name(18, 2), Name(17, 3) });
		Assert.Equal((2, 1, 1), (PlayerPrefs.GetInt("Bombs_Destroyed"), PlayerPrefs.GetInt("explodenormal"), PlayerPrefs.GetInt("explodespike")));
		// Devy was out of reach of both blasts, so the scene was not reloaded.
		Assert.Equal(1, g.Lines.Count(l => l == "scene: GameScene"));

		Send(g, 4, 2, "Hit false");
		// "Hit false" collects the oil in cells 3, 4 and 5: score and Oil_Collected go up by 3 and
		// the cells lose their tag.
		Assert.Equal("3", g.Get<UILabel>("ScoreLabel").text);
		Assert.Equal(3, PlayerPrefs.GetInt("Oil_Collected"));
		Assert.All(new[] { 3, 4, 5 }, x => Assert.Equal("Untagged", At(x, 2).tag));
		Transform box = Part(3, 2, "Oil/Sprite (oilcontainer)").transform;
		Assert.Equal((0, 0.64f), (box.childCount, box.localScale.x));
		Assert.Null(box.GetComponent<UISprite>());
		// Fire spreads along the oil and stops at an empty cell.
		g.Do("send LevelLoader restartLevel");
		// Emptying the cells on both sides of the oil row bounds how far the fire can spread.
		Map.SetBlockAt(6, 2, 0, null);
		Map.SetBlockAt(2, 2, 0, null);
		Send(g, 4, 2, "Hit true");
		Assert.All(new[] { 3, 4, 5 }, x => Assert.Equal("Fire", At(x, 2).tag));

		// Putting Devy one unit above the bomb at (22, 2) puts him in its blast.
		g.Obj("DevyHolder/Devy").transform.position = At(22, 2).transform.position + Vector3.up;
		Send(g, 22, 2, "Hit true");
		g.Do("wait 3.7");
		// The blast reloads GameScene, which puts Devy back at his start.
		Assert.Equal(2, g.Lines.Count(l => l == "scene: GameScene"));
		Assert.Equal(new Vector3(-20, 0, 0), g.Obj("DevyHolder/Devy").transform.position);
		Clean(g);
	}

	[Fact]
	public void BombBesideEmptyCellsOrAtTheEdgeClearsItsOwnCell()
	{
		using Game g = InLevel();
		// The bomb at (22, 2) has only empty cells around it, so all five cells end as EmptyBlock.
		Send(g, 22, 2, "Hit true");
		g.Do("wait 1.6");
		Assert.Equal(new[] { "EmptyBlock", "EmptyBlock", "EmptyBlock", "EmptyBlock", "EmptyBlock" },
			new[] { Name(22, 2), Name(21, 2), Name(23, 2), Name(22, 1), Name(22, 3) });
		// The bomb from (16, 2) is moved into the corner cell (31, 0); only the neighbours inside
		// the map, (30, 0) and (31, 1), are cleared with it.
		Map.SetBlockAt(31, 0, 0, At(16, 2));
		Send(g, 31, 0, "Hit true");
		g.Do("wait 1.6");
		Assert.Equal(new[] { "EmptyBlock", "EmptyBlock", "EmptyBlock" }, new[] { Name(31, 0), Name(30, 0), Name(31, 1) });
		Clean(g);
	}

	[Fact]
	public void OneDirectionJumperGemsGiftPortalNormalBlocks()
	{
		using Game g = InLevel();
		// The finish at (24, 5) plays "lastgem" from the start of the level.
		Assert.True(Part(24, 5, "LevelFinish/Sprite (level teleport)").animation.IsPlaying("lastgem"));
		Send(g, 12, 15);
		// Each hit moves the Up block one cell to a lower row; the waits let each move end before
		// the next hit.
		g.Do("wait 0.1");
		Assert.Equal("Block21", Name(12, 15));
		g.Do("wait 0.2");
		Send(g, 12, 14);
		g.Do("wait 0.3");
		Send(g, 12, 13);
		g.Do("wait 0.3");
		Assert.Equal("Block21", Name(12, 13));
		// Moved from row 15 to row 13, it leaves rows 14 and 15 without a block.
		Assert.Null(At(12, 14) ?? At(12, 15));

		Send(g, 12, 5);
		Assert.True(Part(12, 5, "Jumper/Topparent").animation.isPlaying);
		g.Do("wait 0.6");
		// The jumper's cell is empty 0.6 s after its animation starts.
		Assert.Null(At(12, 5));

		Send(g, 14, 5, "hit");
		Send(g, 24, 5, "hit");
		Assert.Equal(("EmptyBlock", "EmptyBlock"), (Name(14, 5), Name(24, 5)));

		Block gift = new[] { At(18, 8), At(20, 8) }.Single(b => b.gameObject.activeSelf);
		Send(g, gift.GetComponent<OrientedBlock>().x, 8);
		// The hit gift hides itself and leaves a BarrelObject under the map at its position.
		Assert.False(gift.gameObject.activeSelf);
		GameObject barrel = Map.transform.Cast<Transform>().Single(t => t.name.StartsWith("BarrelObject")).gameObject;
		Assert.Equal(gift.transform.position, barrel.transform.position);

		UISprite effect = Part(22, 5, "Portal/PortalEffect").GetComponent<UISprite>();
		Send(g, 22, 5);
		// The portal at (22, 5) turns off its collider while its activation plays.
		Assert.False(At(22, 5).collider.enabled);
		Assert.True(Part(22, 5, "Portal").animation.IsPlaying("PortalActivation"));
		g.Do("wait 0.65");
		// By 0.65 s the activation is playing backwards, at speed -1, and the effect has faded to
		// 0.2.
		Assert.Equal(-1, Part(22, 5, "Portal").animation["PortalActivation"].speed);
		Assert.Equal(0.2f, effect.alpha, 3);
		g.Do("wait 1.4");
		// 1.4 s later the collider is back on and the effect alpha is 255.
		Assert.True(At(22, 5).collider.enabled);
		Assert.Equal(255, effect.alpha);

		Send(g, 26, 2);
		Assert.True(Part(26, 2, "Cloud/Inner Glow").particleSystem.isPlaying);
		Assert.True(Part(26, 2, "Cloud").animation.IsPlaying("CloudBlockAnimation"));
		Clean(g);
	}

	[Fact]
	public void SwitchFlameDoorArrowAndOneStepFall()
	{
		using Game g = InLevel();
		Send(g, 2, 8, "hit");
		g.Do("wait 0.2");
		// At 0.2 s the switch's target at (4, 8) is still active and the switch's rotation tween
		// runs.
		Assert.True(At(4, 8).gameObject.activeSelf);
		Assert.True(Part(2, 8, "Switch/Sprite (switch upper part)").GetComponent<TweenRotation>().enabled);
		g.Do("wait 0.2");
		// By 0.4 s both targets, (4, 8) and (5, 8), are hidden.
		Assert.False(At(4, 8).gameObject.activeSelf || At(5, 8).gameObject.activeSelf);

		Send(g, 12, 8, "hit");
		Send(g, 13, 8, "hit");
		Send(g, 15, 8, "hit");
		Assert.Equal("switch upper part", Part(12, 8, "FlameSwitch/Sprite (switch upper part)").GetComponent<UISprite>().spriteName);
		Assert.True(Of<FlameSwitchBlock>(12, 8).isHit);
		Assert.All(Part(13, 8, "Flame/Sprite (uknowthisalready-D)").transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));
		Assert.False(Part(15, 8, "Door/mid1").activeSelf);

		ParticleSystem light = Part(20, 5, "Flower/CFXM3_ResurrectionLight_Circle_Looped").particleSystem;
		Send(g, 20, 5);
		Assert.True(light.isPlaying);
		// The flower plays a sound with no clip on Block47 as its light starts.
		Assert.Contains("sound: (no clip) on Block47", g.Lines);
		Send(g, 20, 5, "unHit");
		Assert.False(light.isPlaying);
		Assert.False(Part(20, 5, "Flower/Sprite (flower upper part)").GetComponent<TweenPosition>().enabled);

		float y = At(18, 5).transform.position.y;
		g.Do("wait 1");
		// Before it is hit, the block at (18, 5) does not move at all.
		Assert.Equal(y, At(18, 5).transform.position.y);
		Send(g, 18, 5, "hit");
		g.Do("wait 0.5");
		// After the hit it drops more than one unit in 0.5 s.
		Assert.True(At(18, 5).transform.position.y < y - 1);
		Clean(g);
	}

	[Fact]
	public void AlphaLaserGasFanBladesAndMovingBlocksRunOnTheirOwn()
	{
		using Game g = InLevel();
		UISprite alpha = Part(24, 8, "Transperant/Sprite").GetComponent<UISprite>();
		LineRenderer beam = At(30, 14).GetComponentsInChildren<LineRenderer>()[1];
		// The second LineRenderer is the beam; it ends 2.1 units along x.
		Assert.Equal(2.1f, beam.positions[1].x, 3);
		Assert.True(beam.enabled && beam.gameObject.activeSelf);
		g.Do("wait 1");
		Assert.False(beam.enabled || beam.gameObject.activeSelf);
		// After 1 s the alpha block is halfway through fading, between 0.5 and 0.99.
		Assert.InRange(alpha.alpha, 0.5f, 0.99f);
		g.Do("wait 1");
		Assert.True(Part(30, 14, "Laser/Sprite (laser)/Warmup").activeSelf);
		// The warm-up beam at 2 s is 0.075 wide, half the 0.15 width of the full beam at 3 s.
		Assert.Equal(0.075f, beam.startWidth);
		g.Do("wait 1");
		Assert.True(beam.enabled);
		Assert.Equal(0.15f, beam.startWidth);
		// At alpha 0 the alpha block's collider is off; it is back on at alpha 1.
		Assert.Equal(0, alpha.alpha);
		Assert.False(At(24, 8).collider.enabled);
		g.Do("wait 1");
		Assert.Equal(1, alpha.alpha);
		Assert.True(At(24, 8).collider.enabled);

		Assert.False(Of<NormalBlock>(10, 2).infected);
		g.Do("wait 1");
		// After 1 s the gas has infected both normal blocks, at (10, 2) and (12, 2).
		Assert.True(Of<NormalBlock>(10, 2).infected && Of<NormalBlock>(12, 2).infected);
		Assert.True(Part(12, 2, "Cloud/Skull").activeSelf && Part(12, 2, "Cloud/Fire").particleSystem.isPlaying);
		g.Do("wait 1.5");
		// 1.5 s later neither block is infected.
		Assert.False(Of<NormalBlock>(10, 2).infected || Of<NormalBlock>(12, 2).infected);

		Assert.True(Part(27, 8, "FanBlock").animation.IsPlaying("FanAnimation"));
		Assert.True(Part(27, 8, "zFan Particles Up").particleSystem.isPlaying && !Part(27, 8, "zFan Particles Right").particleSystem.isPlaying);
		// The fan at (27, 8) blows up, and its collider reaches 3.5 units along x.
		Assert.Equal(new Vector3(3.5f, 1, 1), ((BoxCollider)At(27, 8).collider).size);
		Assert.True(Part(10, 18, "MovingBomb/Blades").animation.IsPlaying("blades"));

		Transform moving = Part(2, 16, "Ground").transform, circular = Part(7, 16, "Ground").transform;
		// Twelve samples 0.5 s apart cover 6 s of moving ground at (2, 16) and circular ground at
		// (7, 16).
		var seen = Enumerable.Range(0, 12).Select(i => { g.Do("wait 0.5"); return (moving.localPosition.x, circular.localPosition); }).ToArray();
		// The ground at (2, 16) reaches about 2 on the right and -1 on the left, matching
		// MovingRight 2 and MovingLeft 1.
		Assert.InRange(seen.Max(p => p.x), 1.9f, 2.05f);
		Assert.InRange(seen.Min(p => p.x), -1.05f, -0.9f);
		// The circular ground passes through the lower right, where x is above 0.9 and y below
		// -0.9.
		Assert.Contains(seen, p => p.localPosition.x > 0.9f && p.localPosition.y < -0.9f);
		Clean(g);
	}

	[Fact]
	public void SpikeThrowerAndMagnets()
	{
		using Game g = InLevel();
		// The thrower under Block25 fires its first SpikeBullet about 1.6 s into the level.
		const string bullet = "BlockMap/MapChunk0/Block25/SpikeBullet(Clone)";
		Assert.Null(g.Obj(bullet));
		g.Do("wait 1.6");
		Assert.Equal(new Vector3(0, 4, 0), g.Obj(bullet).rigidbody.velocity);
		// Hitting Borders/Top destroys the bullet; another one is fired 1.6 s later.
		g.Do($"send {bullet} OnTriggerEnter Borders/Top");
		Assert.Null(g.Obj(bullet));
		g.Do("wait 1.6");
		Assert.NotNull(g.Obj(bullet));

		GameObject ball = g.Get<BallLibrary>("BallLibrary").availableBalls[0].gameObject;
		// Both balls are copies of the first available ball, with gravity turned off so only the
		// magnets move them.
		GameObject plus = (GameObject)Object.Instantiate(ball), minus = (GameObject)Object.Instantiate(ball);
		plus.transform.position = At(14, 18).transform.position + Vector3.up * 2;
		minus.transform.position = At(18, 18).transform.position + Vector3.up * 1.5f;
		plus.rigidbody.useGravity = minus.rigidbody.useGravity = false;
		plus.rigidbody.velocity = new Vector3(0, -2, 0);
		g.Do("wait 0.1");
		// The ball falling onto the plus magnet at (14, 18) is moving upward after 0.1 s.
		Assert.True(plus.rigidbody.velocity.y > 0);
		Assert.NotEqual(0, minus.rigidbody.velocity.x);
		g.Do("wait 0.5");
		// Pulled in by the minus magnet at (18, 18), the second ball settles between 0.5 and 2.5
		// units from it.
		Assert.InRange((minus.transform.position - At(18, 18).transform.position).magnitude, 0.5f, 2.5f);
		// A second ball captured by the minus magnet: the first one, now out of reach, is pulled no more.
		GameObject second = (GameObject)Object.Instantiate(ball);
		second.rigidbody.useGravity = false;
		second.transform.position = At(18, 18).transform.position + Vector3.down * 1.5f;
		minus.transform.position = At(18, 18).transform.position + Vector3.up * 3.5f;
		g.Do("wait 0.05");
		minus.rigidbody.velocity = Vector3.zero;
		g.Do("wait 0.1");
		// The ball moved 3.5 units above the magnet and stopped stays stopped, so the minus magnet
		// no longer pulls it.
		Assert.Equal(Vector3.zero, minus.rigidbody.velocity);
		// The plus magnet's push per game second is the same at twice the frames a game second.
		Vector3 Push(float scale)
		{
			plus.transform.position = At(14, 18).transform.position + Vector3.up * 2;
			plus.rigidbody.velocity = new Vector3(0, -2, 0);
			Time.timeScale = scale;
			// At time scale 0.5 the wait doubles to 0.2, so both runs cover 0.1 game seconds.
			g.Do("wait " + 0.1f / scale);
			// Put back to 1 so the rest of the test runs at normal speed.
			Time.timeScale = 1;
			return plus.rigidbody.velocity;
		}
		Assert.Equal(Push(1), Push(0.5f));

		g.Obj("DevyHolder/Devy").transform.position = g.Obj(bullet).transform.position + Vector3.right;
		g.Do($"send {bullet} OnTriggerEnter Borders/Top", "wait 2.1");
		// With Devy one unit beside the bullet, the scene reloads once within 2.1 s.
		Assert.Equal(2, g.Lines.Count(l => l == "scene: GameScene"));
		Clean(g);
	}

	[Fact]
	public void FallingSpikeDropsResetsAndDropsAgainOnContact()
	{
		using Game g = InLevel();
		Block falling = At(20, 11);
		float start = falling.transform.position.y;
		g.Do("wait 0.5");
		// The falling spike at (20, 11) starts to drop on its own, more than 0.5 units in 0.5 s.
		Assert.True(falling.transform.position.y < start - 0.5f);
		g.Do("wait 0.25");
		// By 0.75 s it is back up with gravity off, higher than one unit below where it started.
		Assert.False(falling.rigidbody.useGravity);
		Assert.True(falling.transform.position.y > start - 1);
		ParticleSystem hit = Part(20, 11, "FallingSpike/CFXM3_Hit_Light_A_Ground (Green)").particleSystem;
		g.Do($"send {Cell(20, 11)} OnCollisionEnter {Cell(20, 13)}");
		// A contact while it is back up and waiting plays no hit effect.
		Assert.False(hit.isPlaying);
		g.Do("wait 2");
		// After the 2 s wait, gravity is on again.
		Assert.True(falling.rigidbody.useGravity);
		int sounds = g.Lines.Count(l => l == "sound: (no clip) on Sound");
		g.Do($"send {Cell(20, 11)} OnCollisionEnter {Cell(20, 13)}");
		Assert.True(hit.isPlaying);
		// This contact plays the hit effect and adds one sound line.
		Assert.Equal(sounds + 1, g.Lines.Count(l => l == "sound: (no clip) on Sound"));
		g.Do("wait 0.75");
		Assert.False(falling.rigidbody.useGravity);
		// The contact stopped it: back in its cell (row 11, y -1), it stays there.
		g.Do("wait 1");
		Assert.Equal(-1, falling.transform.position.y, 3);
		Clean(g);
	}

	[Fact]
	public void TheFinalGemEndsTheLevelSavesTheRunAndOpensTheWinScreen()
	{
		using Game g = new Game().Do("wait 4.1", "tap PlayButton", "tap Worlds/WorldsPanel/WorldsHolder/\"World 1\"",
			"tap Levels/LevelsPanel/LevelsHolder1/#0", "wait 2.5", "tap WinScreen/NextLevel");
		// The host prints "no tap:" for a tap it could not deliver.
		Assert.Contains("no tap: WinScreen/NextLevel", g.Lines);
		// Collecting the oil first gives this run 3 points.
		Send(g, 4, 2, "Hit false");
		Send(g, 24, 5, "hit");
		Assert.True(g.Obj("WinScreen").activeSelf);
		Assert.False(g.Get<DevilCharacterController>("DevyHolder/Devy").CanPause);
		string time = g.Label("TimerLabel");
		g.Do("wait 1.5");
		// The timer stops on winning: 1.5 s later the label has not changed.
		Assert.Equal(time, g.Label("TimerLabel"));
		LevelInfo level = new LevelManager().getLevelByID(1);
		// Level 1 is saved with time 1 and score 3, and level 2 is marked unlocked.
		Assert.Equal((1, 3, 1), (level.time, level.score, new LevelManager().getLevelByID(2).unlocked));

		// A weaker second run keeps the better one, and the level's 3 mushrooms count once.
		g.Do("tap WinScreen/Retry", "wait 2.1");
		Send(g, 24, 5, "hit");
		// The retry collects no oil, yet the saved score stays at 3.
		Assert.Equal(3, new LevelManager().getLevelByID(1).score);
		g.Do("key Escape", "tap PauseMenu/PauseHome", "wait 1.1");
		// The menu total is 3: the mushrooms were counted once across both runs.
		Assert.Equal("3", g.Label("Score/Score/ScoreLabel"));
		g.Do("tap Levels/LevelsPanel/LevelsHolder1/#1", "wait 2.5");
		Assert.Equal((2, "GameScene"), (GameManager.instance.currentLevel, Application.loadedLevelName));
		Clean(g);
	}

	[Fact]
	public void SideButtonsMoveDevyWhileHeldAndTheMapLimitsPutItBack()
	{
		using Game g = InLevel();
		Transform devy = g.Obj("DevyHolder/Devy").transform;
		g.Do("hold goRight 1");
		// A 1 s hold on goRight moves Devy from -20 to about -17, and the camera follows.
		Assert.Equal(-17, devy.position.x, 0);
		Assert.True(g.Obj("Main Camera").transform.position.x > -18);
		g.Do("wait 1");
		// Once the button is let go, Devy comes almost to a stop within 1 s.
		Assert.InRange(devy.rigidbody.velocity.x, 0f, 0.05f);
		float x = devy.position.x;
		g.Do("hold goLeft 0.5");
		Assert.True(devy.position.x < x - 1);
		g.Do("send DevyHolder/Devy OnTriggerEnter MapLimits");
		// Touching MapLimits puts Devy back at his start with almost no velocity.
		Assert.Equal(new Vector3(-20, 0, 0), devy.position);
		Assert.InRange(devy.rigidbody.velocity.magnitude, 0f, 0.2f);
		g.Do("key Escape", "tap PauseMenu/PauseResume", "hold goRight 0.5");
		// After pause and resume the side buttons still move Devy.
		Assert.True(devy.position.x > -19);
		Clean(g);
	}

	[Fact]
	public void TheLevelsTutorialOpensAndItsButtonClosesIt()
	{
		using (Game g = InLevel())
		{
			Transform parent = g.Obj("TutorialParent").transform;
			// Level 1 adds a Tutorial1 clone whose button sends its message to Devy.
			Assert.Same(g.Obj("DevyHolder/Devy"), parent.Find("Tutorial1(Clone)/Button").GetComponent<UIButtonMessage>().target);
			g.Do("tap TutorialParent/Tutorial1(Clone)/Button");
			// Tapping the button removes the tutorial.
			Assert.Equal(0, parent.childCount);
		}
		using (Game g = InLevel(2))
			Assert.Equal(0, g.Obj("TutorialParent").transform.childCount);
	}

	[Fact]
	public void CameraPicksBackgroundFollowsDevyWithParallaxAndSizes()
	{
		using Game g = InLevel(31);
		Transform camera = g.Obj("Main Camera").transform, devy = g.Obj("DevyHolder/Devy").transform;
		// Level 31 uses Background2 instead of Background1.
		Assert.True(g.Obj("Main Camera/Backgrounds/Parallax/HD/Background2").activeSelf);
		Assert.False(g.Obj("Main Camera/Backgrounds/Parallax/HD/Background1").activeSelf);
		Assert.Equal(0.1f, g.Get<UISprite>("Main Camera/Backgrounds/Parallax/HD/TimeShade").color.a, 3);
		Assert.Equal(6.6666665f, camera.GetComponent<Camera>().orthographicSize);
		Transform mid = g.Obj("Main Camera/Backgrounds/Parallax/HD/Background2/Mid").transform;
		float x0 = camera.position.x, mid0 = mid.position.x;
		devy.position = new Vector3(x0 - 15, 0, 0);
		g.Do("wait 1");
		// Within 1 s the camera catches up with Devy moved 15 units left, while the Mid layer
		// moves only 0.5 units.
		Assert.Equal(x0 - 15, camera.position.x, 1);
		Assert.Equal(mid0 + 0.5f, mid.position.x, 2);
		devy.position = new Vector3(20, 0, 0);
		g.Do("wait 1");
		// To the right the camera stops at x 3, whatever Devy's position.
		Assert.Equal(3, camera.position.x, 1);
		devy.position = new Vector3(-40, 0, 0);
		g.Do("wait 1");
		// To the left it stops at x -26.
		Assert.Equal(-26, camera.position.x, 1);
		Clean(g);
	}
}
