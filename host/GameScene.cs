// The game scene, built in code: only the objects and wiring that its scripts look up. Main paths:
//   SQLiteManager; BlockLibrary; BlockMap/MapChunk0/<block> (cell (x,y) at world (x-28, 10-y)); BallLibrary;
//   DevyHolder/Devy; SphereSpawn; "Main Camera"/Backgrounds/Parallax/HD/Background1..5|TimeShade, .../Low/TimeShade;
//   LevelLoader; UICenter/PauseButton; UIRight; LevelNumberLabel; TimerLabel; ScoreLabel;
//   PauseMenu/MusicButton|PauseResume|PauseRestart|PauseHome; WinScreen/NextLevel|Retry; goLeft; goRight;
//   TutorialParent/<tutorial>(Clone)/Button; BlocksOptimizationGame; RandomSoundEffects; Borders/Top|Bottom|Left|Right; MapLimits
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the game scene in code from spec strings, then fills in the references, positions and
/// settings its scripts need. RegisterResources makes prefabs and clips registered under names.
/// Build first makes the scene tree, then turns each row of Kinds into a block prefab through
/// BlockPrefab and hands them to BlockLibrary. It then wires the character, camera, level loader
/// and buttons, and frames the map with colliders. Both BlockPrefab and Build finish with Clips,
/// which gives an Animation lacking a clip an empty one named from ClipNames or after its object.
/// </summary>
static class GameScene
{
	// Block kinds of the database's Block table: name, scripts after BlockInfo (the kind's own script
	// where SQLiteManager's switch doesn't add one), children. Child 0 is the part BlockInfo takes.
	static readonly string[][] Kinds =
	{
		new[] { "EmptyBlock", "", "Empty" },
		new[] { "Void", "", "Void" },
		new[] { "Fire", "", "Flames[ParticleSystem]" },
		new[] { "Block1", "", "Wood[UISprite]" },
		new[] { "Block2", "", "Wood[UISprite]" },
		new[] { "Block3", "", "Rock[UISprite]" },
		new[] { "Block4", "", "Rock[UISprite]" },
		new[] { "Block5", "AudioSource", "Ice{Shard1[Rigidbody];Shard2[Rigidbody];Shard3[Rigidbody]}" },
		new[] { "Block6", "", "Metal[UISprite]" },
		new[] { "Block7", "", "Bomb[Animation];!CFX_SmokeExplosionAlt[ParticleSystem,CFX_AutoDestructShuriken];Sounds[AudioSource,Sounds3DDestroy]" },
		new[] { "Block8", "", "Oil[BoxCollider]{Sprite (oilcontainer)[UISprite]{Drop[UISprite]};Character[Rigidbody]}" },
		new[] { "Block9", "NormalBlock", "Cloud[Animation]{Inner Glow[ParticleSystem];Sprite (1)[UISprite];Sprite (cloud back)[UISprite];" +
			"Sprite (cloud blue)[UISprite];!Sprite (InfectedCloudFront)[UISprite];!Sprite (InfectedCloudBack)[UISprite];!Skull[Animation];Fire[ParticleSystem]}" },
		new[] { "Block10", "", "Jumper{Topparent[Animation]}" },
		new[] { "Block11", "GemBlock", "Gem[UISprite]" },
		new[] { "Block12", "GiftBlock", "Gift[UISprite]" },
		new[] { "Block13", "", "Portal[Animation]{Portal1[UISprite];PortalEffect[UISprite]}" },
		new[] { "Block14", "", "PowerUp[UISprite]" },
		new[] { "Block15", "SwitchBlock", "Switch{Sprite (switch upper part)[UISprite,TweenPosition,TweenRotation]}" },
		new[] { "Block16", "", "Wall[UISprite]" },
		new[] { "Block17", "FlameSwitchBlock", "FlameSwitch{Sprite (switch upper part)[UISprite,TweenPosition,TweenRotation]}" },
		new[] { "Block18", "FlameBlock", "Flame{Sprite (uknowthisalready-D)[UISprite]{Flames[ParticleSystem];Glow[UISprite]}}" },
		new[] { "Block19", "DoorBlock", "Door{mid1[UISprite]}" },
		new[] { "Block20", "OneStepFallBlock,Rigidbody", "Block[UISprite]" },
		new[] { "Block21", "OneDirectionBlock", "MoveYouMove{Arrow[UISprite]}" },
		new[] { "Block22", "AlphaBlock", "Transperant{Sprite[UISprite]}" },
		new[] { "Block23", "", "Laser{Sprite (laser)[UISprite]};LaserCollision;LaserBeam[LineRenderer,BoxCollider];LaserBeam2[LineRenderer];Warmup;Shooting;Particles" },
		new[] { "Block24", "", "Spikes[UISprite]" },
		new[] { "Block25", "SpikesThrower", "Launcher{block46[UISprite,TweenRotation,TweenScale]};Sound[AudioSource]" },
		new[] { "Block26", "FallingBlock,Rigidbody", "FallingSpike{CFXM3_Hit_Light_A_Ground (Green)[ParticleSystem]};Sound[AudioSource]" },
		new[] { "Block27", "GasBlock", "Gas{Sprite (gas)[Animation]{GasExplosion[ParticleSystem];CFX2_PoisonCloud[ParticleSystem];CFXM3_Fireball_A[ParticleSystem]}}" },
		new[] { "Block28", "", "Magnet[UISprite]" },
		new[] { "Block29", "", "Magnet[UISprite]" },
		new[] { "Block30", "", "FanBlock[Animation];zFan Particles Right[ParticleSystem];zFan Particles Down[ParticleSystem];" +
			"zFan Particles Left[ParticleSystem];zFan Particles Up[ParticleSystem]" },
		new[] { "Block31", "BladesBlock", "MovingBomb{Blades[Animation]}" },
		new[] { "Block32", "", "Ground[UISprite]" },
		new[] { "Block45", "GemBlock", "LevelFinish{Sprite (level teleport)[Animation]}" },
		new[] { "Block47", "ArrowBlock,AudioSource", Flower },
		new[] { "Block48", "ArrowBlock,AudioSource", Flower },
	};
	/// <summary>
	/// A const is a compile-time constant, so Kinds can use it in its initializer though it is
	/// declared later; the two flower kinds share this child tree.
	/// </summary>
	const string Flower = "Flower{Sprite (flower upper part)[UISprite,TweenPosition];CFXM3_ResurrectionLight_Circle_Looped[ParticleSystem]}";

	// The clip each animated object plays by default (the name it's played by); others get "<name>Animation".
	static readonly Dictionary<string, string> ClipNames = new Dictionary<string, string>
	{
		{ "UICenter", "PauseUIAnimation" }, { "UIRight", "PauseUIAnimation" }, { "MusicButton", "PauseMusicButton" },
		{ "PauseResume", "PauseButtonAnimation" }, { "PauseRestart", "PauseButtonAnimation" }, { "PauseHome", "PauseButtonAnimation" },
		{ "PauseButton", "PauseElementAnimation" }, { "LevelNumberLabel", "PauseLevelNumberAnimation" },
		{ "Cloud", "CloudBlockAnimation" }, { "Skull", "CloudSkullAnimation" }, { "Portal", "PortalActivation" },
		{ "Sprite (gas)", "GasExplosionAnimation" },
	};

	public static void RegisterResources()
	{
		// Barrel prefabs BarrelObject1 to BarrelObject5, each a sprite with a box collider,
		// registered under its own name.
		for (int i = 1; i <= 5; i++)
			Engine.RegisterResource("BarrelObject" + i, Make.Prefab("BarrelObject" + i + "[UISprite,BoxCollider]"));
		// The bullet's body has gravity off, so it doesn't drop under gravity.
		GameObject bullet = Make.Prefab("SpikeBullet[Rigidbody,BoxCollider,BulletCollision]");
		bullet.rigidbody.useGravity = false;
		Engine.RegisterResource("SpikeBullet", bullet);
		// The tutorial's button sends closeTutorial, and the prefab is registered under the path
		// Tutorials/Tutorial1.
		GameObject tutorial = Make.Prefab("Tutorial1{Button[UIButtonMessage,BoxCollider]}");
		tutorial.transform.Find("Button").GetComponent<UIButtonMessage>().functionName = "closeTutorial";
		Engine.RegisterResource("Tutorials/Tutorial1", tutorial);
		// These clips hold no curves: only their names and looping wrap mode are set.
		foreach (string clip in new[] { "blades", "FanAnimation", "lastgem" })
			Engine.RegisterResource(clip, new AnimationClip { name = clip, wrapMode = WrapMode.Loop });
	}

	public static void Build()
	{
		// Expands to Background1{Front;Mid;Back}; up to Background5{Front;Mid;Back}; with a
		// trailing ';', spliced into HD before TimeShade; a doubled brace in an interpolated
		// string is one literal brace.
		string backgrounds = string.Concat(Enumerable.Range(1, 5).Select(i => $"Background{i}{{Front;Mid;Back}};"));
		// SQLiteManager first and the camera before LevelLoader: their Starts run in this order.
		Make.Tree(null, "SQLiteManager[SQLiteManager];BlockLibrary[BlockLibrary];BlockMap[BlockMap];BallLibrary[BallLibrary];" +
			"DevyHolder[CameraShake]{Devy[DevilCharacterController,AudioSource,SphereCollider,Rigidbody,SphereController]};SphereSpawn;" +
			"Main Camera[Camera,SmoothFollow,TweenPosition,CameraController,CameraHueController,CC_HueJoe]{Backgrounds{Parallax{" +
			$"HD{{{backgrounds}TimeShade[UISprite]}};Low{{TimeShade[UISprite]}}}}}}}};" +
			"TimerLabel[UILabel,TimerLabelScript];ScoreLabel[UILabel,ScoreLabelScript];LevelNumberLabel[UILabel,LevelNumberLabel,Animation];" +
			"UICenter[Animation]{PauseButton[UISprite,Animation]};UIRight[Animation];goLeft[BoxCollider];goRight[BoxCollider];" +
			"!PauseMenu{MusicButton[UIImageButton,Animation]{Background[UISprite]};PauseResume[Animation];PauseRestart[Animation];PauseHome[Animation]};" +
			"!WinScreen[WinScreen]{NextLevel[UISprite];Retry[UISprite]};TutorialParent[Tutorials];" +
			"BlocksOptimizationGame[BlocksOptimizationGame]{BlockAtlasReference[UIAtlas];NewBlockAtlas[UIAtlas];LowBlockAtlas[UIAtlas];" +
			"WinScreenReference[UIAtlas];WinScreenHD[UIAtlas];WinScreenLowRes[UIAtlas]};RandomSoundEffects[RandomSoundEffects];" +
			"Borders{Top[BoxCollider];Bottom[BoxCollider];Left[BoxCollider];Right[BoxCollider]};MapLimits[BoxCollider];LevelLoader[LevelLoader]");

		GameObject map = Host.Resolve("BlockMap"), devy = Host.Resolve("DevyHolder/Devy"), camera = Host.Resolve("Main Camera");
		// With the root here, cell (0,0) sits at world (-28, 10) and cell (5,3) at (-23, 7).
		map.transform.position = new Vector3(-28, 10, 0);
		BlockLibrary library = Host.Resolve("BlockLibrary").GetComponent<BlockLibrary>();
		library.map = map.GetComponent<BlockMap>();
		// One prefab per Kinds row, in the same order, so a kind's index in availableBlocks is its
		// row in Kinds.
		library.availableBlocks = Kinds.Select(k => BlockPrefab(k[0], k[1], k[2]).GetComponent<OrientedBlock>()).ToArray();
		Host.Resolve("BallLibrary").GetComponent<BallLibrary>().availableBalls =
			new[] { Make.Prefab("BasicBall[BallInfo,Rigidbody,SphereCollider]").GetComponent<BallInfo>() };
		devy.GetComponent<DevilCharacterController>().WoodSound = Make.Sound("WoodSound");
		// Devy rolls on the map's blocks, which don't hold a body here: no gravity. It respawns at level 1's start place.
		devy.rigidbody.useGravity = false;
		Host.Resolve("SphereSpawn").transform.position = new Vector3(-20, 0, 0);
		devy.GetComponent<SphereController>().SphereSpawn = Host.Resolve("SphereSpawn");
		// The side buttons move Devy while held.
		foreach (string side in new[] { "Left", "Right" })
			foreach ((UIButtonMessage.Trigger trigger, string function) in new[] { (UIButtonMessage.Trigger.OnPress, "Go"), (UIButtonMessage.Trigger.OnRelease, "Stop") })
			{
				// Each AddComponent adds a separate message, two per side: goLeft sends GoLeft to
				// Devy on press and StopLeft on release, and goRight sends GoRight and StopRight.
				UIButtonMessage m = Host.Resolve("go" + side).AddComponent<UIButtonMessage>();
				(m.target, m.trigger, m.functionName) = (devy, trigger, function + side);
			}

		// A z of -10 puts the camera in front of the z = 0 plane where the map and borders are
		// placed.
		camera.transform.position = new Vector3(0, 0, -10);
		SmoothFollow follow = camera.GetComponent<SmoothFollow>();
		follow.target = devy.transform;
		follow.map = map.transform;
		// Disabled, so NGUI doesn't run this tween until something enables it.
		camera.GetComponent<TweenPosition>().enabled = false;

		// Wire fills LevelLoader's unset object fields from same-named scene objects; no object in
		// the tree is named maincamera or Devil, so those two are set by hand.
		LevelLoader loader = Make.Wire(Host.Resolve("LevelLoader").GetComponent<LevelLoader>());
		loader.maincamera = camera;
		loader.Devil = devy;
		Host.Resolve("PauseMenu/MusicButton/Background").GetComponent<UISprite>().spriteName = "Menu_Sound_On";
		// None of these objects gets a collider in the tree, so Buttons adds a BoxCollider to each
		// before its message to the loader's object.
		Make.Buttons(loader.gameObject, "UICenter/PauseButton=PauseGame", "PauseMenu/MusicButton=MusicButtonCall", "PauseMenu/PauseResume=ResumeGame",
			"PauseMenu/PauseRestart=restartLevel", "PauseMenu/PauseHome=HomeButton", "WinScreen/NextLevel=nextLevel", "WinScreen/Retry=GoRestart");
		Host.Resolve("TimerLabel").GetComponent<TimerLabelScript>().TimerClick = Make.Sound("TimerClick");
		// Scoped to its own object, so the atlas fields are matched level by level among
		// BlocksOptimizationGame and its children, not across the scene.
		Make.Wire(Host.Resolve("BlocksOptimizationGame").GetComponent<BlocksOptimizationGame>(), Host.Resolve("BlocksOptimizationGame"));
		RandomSoundEffects effects = Host.Resolve("RandomSoundEffects").GetComponent<RandomSoundEffects>();
		effects.sounds = new[] { "Wind", "Owl", "Crow" }.Select(Make.Sound).ToList();
		effects.min = 5;
		effects.max = 10;

		// The map's cells span x -28.5..3.5 and y 10.5..-11.5: borders round it, the limits below.
		Place("Borders/Top", "Borders", new Vector3(-12.5f, 11, 0), new Vector3(34, 1, 1));
		// Each border is 1 thick and lies half a unit outside the cells: Top spans x -29.5..4.5 at
		// y 10.5..11.5, Left spans y -12.5..11.5 at x -29.5..-28.5, so the four boxes meet at the
		// corners.
		Place("Borders/Bottom", "Borders", new Vector3(-12.5f, -12, 0), new Vector3(34, 1, 1));
		Place("Borders/Left", "Borders", new Vector3(-29, -0.5f, 0), new Vector3(1, 24, 1));
		Place("Borders/Right", "Borders", new Vector3(4, -0.5f, 0), new Vector3(1, 24, 1));
		// A trigger, not a wall, spanning x -32.5..7.5 and y -16..-14: 1.5 below the bottom border
		// and 3 wider on each side.
		Place("MapLimits", "MapLimits", new Vector3(-12.5f, -15, 0), new Vector3(40, 2, 1)).isTrigger = true;
		// Runs once all scene objects exist, so scene Animations that no code gave a clip get
		// their default names.
		foreach (GameObject root in Engine.Roots) Clips(root);
	}

	/// <summary>
	/// Tags the object, moves it to a world position and resizes its BoxCollider, returning the
	/// collider so a caller can change more, as MapLimits does with isTrigger.
	/// </summary>
	static BoxCollider Place(string path, string tag, Vector3 position, Vector3 size)
	{
		GameObject g = Host.Resolve(path);
		g.tag = tag;
		g.transform.position = position;
		BoxCollider box = g.GetComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	// A block prefab: OrientedBlock, a plain BlockInfo (SQLiteManager swaps it for its tag's script),
	// the kind's own scripts, a BoxCollider, and its children.
	static GameObject BlockPrefab(string name, string scripts, string children)
	{
		// For Block20 this gives
		// Block20[OrientedBlock,BlockInfo,OneStepFallBlock,Rigidbody,BoxCollider]{Block[UISprite]};
		// a kind with no scripts leaves an empty entry between commas, which Make skips.
		GameObject g = Make.Prefab($"{name}[OrientedBlock,BlockInfo,{scripts},BoxCollider]{{{children}}}");
		// Tweens, on inactive children too, are switched off so none runs until a script enables
		// it.
		foreach (UITweener t in g.GetComponentsInChildren<UITweener>(true)) t.enabled = false;
		// Nothing stops a falling body here: parts that wait for a hit float until then.
		if (name != "Block26")
			foreach (Rigidbody r in g.GetComponentsInChildren<Rigidbody>(true)) r.useGravity = false;
		// Block20's own body is also kinematic, so physics forces don't move it.
		if (name == "Block20") g.rigidbody.isKinematic = true;
		// Fans, flames and the looped light keep playing until stopped.
		foreach (ParticleSystem p in g.GetComponentsInChildren<ParticleSystem>(true))
			p.loop = p.name.StartsWith("zFan") || p.name.EndsWith("Looped") || p.name == "Fire" || p.name == "Flames";
		// The laser's own parts are on layer 1, which its raycast skips.
		if (name == "Block23")
			foreach (Transform t in g.GetComponentsInChildren<Transform>(true)) if (t != g.transform) t.gameObject.layer = 1;
		// The prefab's Animations get their default clips here.
		Clips(g);
		return g;
	}

	/// <summary>
	/// Only an Animation with no clip is filled, so a clip set beforehand is kept.
	/// </summary>
	static void Clips(GameObject root)
	{
		// Inactive children are included and the new clip carries only a name: Bomb gets
		// BombAnimation, Cloud gets CloudBlockAnimation from ClipNames.
		foreach (Animation a in root.GetComponentsInChildren<Animation>(true))
			if (a.clip == null) a.clip = new AnimationClip { name = ClipNames.TryGetValue(a.name, out string clip) ? clip : a.name + "Animation" };
	}
}
