/*
 * Drives effect, sound, banner, camera and control scripts on objects built with the add command,
 * then checks them against elapsed time. AtMenu starts a game at a chosen screen size and waits
 * past the 4 s menu opening. InLevel then picks level 1 and loads it through LoadingScene. Because
 * CFX_Demo_RotateCamera.rotating is static and lasts across tests, the test that clears it sets it
 * back. Most tests end with Clean, which fails if any output line began with "exception:".
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Effects, helpers and controls that no scene may hold, run through `add` (and `send`,
// `key`, `swipe`, `wait`); public fields that a scene file would hold are set after `add`.
public class EffectsTests
{
	// Objects added in the first scene would go when the menu opens (4 s): tests start at the menu.
	static Game AtMenu(int width = 960, int height = 640) => new Game(1, width, height).Do("wait 4.1");

	/// <summary>
	/// Level 1 is chosen before LoadingScene loads; the 2.1 s wait lets the level finish loading
	/// before the caller checks it.
	/// </summary>
	static Game InLevel(Game g)
	{
		GameManager.instance.currentLevel = 1;
		Application.LoadLevel("LoadingScene");
		return g.Do("wait 2.1");
	}

	static void Clean(Game g) => Assert.DoesNotContain(g.Lines, l => l.StartsWith("exception:"));

	[Fact]
	public void CfxScriptsRotateTranslateStopAndDestroy()
	{
		using Game g = AtMenu();
		// AutoRotate turns the object 40–41° about y in one second.
		g.Do("add Fx/Spin CFX2_AutoRotate", "wait 1");
		Assert.InRange(g.Obj("Fx/Spin").transform.eulerAngles.y, 40f, 41f);

		// All three scripts share one object. The mover tilts it about z only and carries it along
		// z. By 3 s the looped system has stopped and the mover is disabled, so z stays near 75
		// instead of growing.
		g.Do("add Fx/Loop ParticleSystem", "add Fx/Loop CFX3_Demo_Translate", "add Fx/Loop CFX3_AutoStopLoopedEffect");
		Transform loop = g.Obj("Fx/Loop").transform;
		ParticleSystem ps = loop.particleSystem;
		ps.loop = true;
		ps.Play();
		Vector3 angles = loop.localEulerAngles;
		Assert.True(angles.x == 0 && angles.y == 0 && angles.z > 0);
		g.Do("wait 2");
		Assert.True(ps.isPlaying);
		Assert.InRange(loop.position.z, 60f, 62f);
		g.Do("wait 1");
		Assert.False(ps.isPlaying);
		Assert.False(loop.GetComponent<CFX3_Demo_Translate>().enabled);
		Assert.InRange(loop.position.z, 75f, 76f);

		// Two random directions differ about y and leave x and z at 0.
		g.Do("add Fx/Dir1 CFX_Demo_RandomDir", "add Fx/Dir2 CFX_Demo_RandomDir");
		Vector3 d1 = g.Obj("Fx/Dir1").transform.eulerAngles, d2 = g.Obj("Fx/Dir2").transform.eulerAngles;
		Assert.True(d1.x == 0 && d1.z == 0 && d1.y != d2.y);

		// The holder stays while it has a child. Once the childless part gets the script too, the
		// holder is gone after one 0.02 s step.
		g.Do("add Fx/Holder/Part ParticleSystem", "add Fx/Holder CFX_AutodestructWhenNoChildren");
		Assert.NotNull(g.Obj("Fx/Holder"));
		g.Do("add Fx/Holder/Part CFX_AutodestructWhenNoChildren", "wait 0.02");
		Assert.Null(g.Obj("Fx/Holder"));
		Clean(g);
	}

	[Fact]
	public void CfxCameraOrbitsItsCentreWhileRotatingAndShurikenFixPlaysAfterOneFrame()
	{
		using Game g = AtMenu();
		CFX_Demo_RotateCamera.rotating = false;
		g.Do("add Centre BoxCollider", "add Cam CFX_Demo_RotateCamera");
		Transform cam = g.Obj("Cam").transform, centre = g.Obj("Centre").transform;
		cam.GetComponent<CFX_Demo_RotateCamera>().rotationCenter = centre;
		centre.position = new Vector3(5, 0, 0);
		cam.position = new Vector3(15, 0, 0);
		// With rotating off, the camera stays at x 15.
		g.Do("wait 1");
		Assert.Equal(15, cam.position.x);
		CFX_Demo_RotateCamera.rotating = true;
		g.Do("wait 1");
		CFX_Demo_RotateCamera.rotating = false;
		// In one second the camera orbits the centre 10 units away by 30°: x = 5 + 10·cos 30° ≈
		// 13.66 and z = −10·sin 30° = −5, and it faces y 30°.
		Assert.Equal(13.66f, cam.position.x, 2);
		Assert.Equal(-5f, cam.position.z, 2);
		Assert.Equal(30f, cam.eulerAngles.y, 1);
		CFX_Demo_RotateCamera.rotating = true;

		// On start, both child systems play with emission on.
		g.Do("add Fx/A ParticleSystem", "add Fx/B ParticleSystem", "add Fx CFX_ShurikenThreadFix");
		ParticleSystem[] systems = g.Obj("Fx").GetComponentsInChildren<ParticleSystem>();
		Assert.All(systems, p => Assert.True(p.isPlaying && p.enableEmission));
		// Enabled again (a reused effect): emission off for one frame, then all play.
		foreach (ParticleSystem p in systems) p.Stop();
		g.Obj("Fx").SetActive(false);
		g.Obj("Fx").SetActive(true);
		Assert.All(systems, p => Assert.False(p.isPlaying || p.enableEmission));
		g.Do("wait 0.02");
		Assert.All(systems, p => Assert.True(p.isPlaying && p.enableEmission));
		Clean(g);
	}

	[Fact]
	public void AudioFadesAmbientSoundsAndStarChimesFollowTheSoundSetting()
	{
		using Game g = InLevel(AtMenu());
		string[] ambient = { "Wind", "Owl", "Crow" };
		g.Do("wait 10");
		// Ten seconds into the level, exactly one of the three ambient clips has played.
		Assert.Single(Engine.Sounds, ambient.Contains);

		g.Do("add Music AudioSource", "add Music FadeAudio");
		AudioSource music = g.Get<AudioSource>("Music");
		// The first fade takes the volume to 0.5 by 2.1 s, passing 0.25 at about 1 s. The second
		// brings it to 0 by 1.1 s, passing 0.25 at about 0.5 s.
		FadeAudio.instance.Fader(2, 0, music);
		g.Do("wait 1");
		Assert.InRange(music.volume, 0.24f, 0.26f);
		g.Do("wait 1.1");
		Assert.Equal(0.5f, music.volume);
		FadeAudio.instance.Fader(1, 1, music);
		g.Do("wait 0.5");
		Assert.InRange(music.volume, 0.24f, 0.26f);
		g.Do("wait 0.6");
		Assert.Equal(0f, music.volume);

		g.Do("add Stars StarAnimationHandler");
		StarAnimationHandler stars = g.Get<StarAnimationHandler>("Stars");
		(stars.StarSound1, stars.StarSound2, stars.StarSound3) = (new AudioClip { name = "Star1" }, new AudioClip { name = "Star2" }, new AudioClip { name = "Star3" });
		Engine.Sounds.Clear();
		// The three chimes play at volume 0.7 with pitch rising 0.8, 0.9, 1.
		g.Do("send Stars PlayStarSound1", "send Stars PlayStarSound2", "send Stars PlayStarSound3");
		Assert.Equal(new[] { "sound: Star1 (volume 0.7, pitch 0.8)", "sound: Star2 (volume 0.7, pitch 0.9)", "sound: Star3 (volume 0.7, pitch 1)" },
			g.Lines.Where(l => l.StartsWith("sound: Star")));

		// With sound off, no chime or ambient clip plays over 20 s, yet Sound1 to Sound3 are still
		// the last three Sound lines of output.
		GameManager.instance.SetAudioSettings(false);
		Engine.Sounds.Clear();
		g.Do("send Stars PlayStarSound1", "send Stars PlayStarSound2", "send Stars PlayStarSound3", "wait 20");
		Assert.DoesNotContain(Engine.Sounds, s => s.StartsWith("Star") || ambient.Contains(s));
		Assert.Equal(new[] { "Sound1", "Sound2", "Sound3" }, g.Lines.Where(l => l.StartsWith("Sound")).TakeLast(3));
		Clean(g);
	}

	[Fact]
	public void BannersAndHelpersGoOnTimeAndFanTurns()
	{
		using Game g = AtMenu();
		// Remove is sent at once. Boom should be gone between 1.9 and 2 s later, and the message
		// banner between 3.9 and 4 s.
		g.Do("add Fx/Message MessageBanner", "add Fx/Boom Sounds3DDestroy", "send Fx/Boom Remove", "add Fx/Fan FanRotator");
		int frame = Time.frameCount;
		g.Do("wait 0.2");
		// The fan turns 10° per frame, counted as frames since frame was read plus one; if
		// frameCount rises by 10, y is 110°.
		Assert.Equal(10 * (Time.frameCount - frame + 1), g.Obj("Fx/Fan").transform.eulerAngles.y, 1);
		g.Do("wait 1.7");
		Assert.NotNull(g.Obj("Fx/Boom"));
		g.Do("wait 0.1");
		Assert.Null(g.Obj("Fx/Boom"));
		g.Do("wait 1.9");
		Assert.NotNull(g.Obj("Fx/Message"));
		g.Do("wait 0.1");
		Assert.Null(g.Obj("Fx/Message"));

		// Achievement values 1, 2 and 3 light no, the yellow, and the yellow and orange mushrooms.
		GameManager.instance.checkAchievmentByName("levels", 1);
		GameManager.instance.checkAchievmentByName("world", 1);
		GameManager.instance.checkAchievmentByName("world", 2);
		GameObject[] banners = Engine.Roots.Where(r => r.name == "AchievementBanner(Clone)").ToArray();
		// Lit names the active mushrooms in Red, Orange, Yellow order, so "OrangeYellow" means
		// those two are on and red is off.
		string Lit(GameObject b) => string.Concat(new[] { "Red", "Orange", "Yellow" }.Where(m => b.transform.Find("Panel/" + m + "Mushroom").gameObject.activeSelf));
		Assert.Equal(new[] { "", "Yellow", "OrangeYellow" }, banners.Select(Lit));
		g.Do("wait 3.9");
		// All three banners remain at 3.9 s and are gone by 4.1 s; a destroyed banner reads as
		// false and compares equal to null.
		Assert.True(banners.All(b => b));
		g.Do("wait 0.2");
		Assert.True(banners.All(b => b == null));
		Assert.False(GameManager.instance.showingAchievement);
		Clean(g);
	}

	[Fact]
	public void AtlasesAndCameraSizeFollowTheScreen()
	{
		// Menu and game scene take their Low atlases on a screen not above 960 wide; the scene camera
		// sizes by aspect.
		foreach ((int w, int h, float size) in new[] { (1024, 768, 7.4999995f), (960, 640, 6.6666665f) })
		{
			using Game g = AtMenu(w, h);
			// Each reference's replacement is the full atlas above 960 pixels wide and the Low one
			// at 960 or below; the game scene's block and win-screen references follow the same
			// split.
			foreach (string a in new[] { "Menu", "Shop", "Worlds" })
				Assert.Same(g.Get<UIAtlas>("Atlases/" + (w > 960 ? "" : "Low") + a + "Atlas"), g.Get<UIAtlas>("Atlases/" + a + "AtlasReference").replacement);
			InLevel(g);
			Assert.Same(g.Get<UIAtlas>("BlocksOptimizationGame/" + (w > 960 ? "NewBlockAtlas" : "LowBlockAtlas")), g.Get<UIAtlas>("BlocksOptimizationGame/BlockAtlasReference").replacement);
			Assert.Same(g.Get<UIAtlas>("BlocksOptimizationGame/" + (w > 960 ? "WinScreenHD" : "WinScreenLowRes")), g.Get<UIAtlas>("BlocksOptimizationGame/WinScreenReference").replacement);
			// The expected size is 10 over the aspect: 1024/768 = 4/3 gives 7.5, and 960/640 = 1.5
			// gives 6.67, both in float rounding.
			Assert.Equal(size, g.Get<Camera>("Main Camera").orthographicSize);
		}
		// The other codes: 16 (1.6, 1.67), 17 (1.77, 1.78), and 0 keeps the editor's size.
		foreach ((int w, int h, float size) in new[] { (1280, 800, 6.2499995f), (800, 480, 6.2499995f), (1024, 578, 5.625f), (1136, 640, 5.625f), (1000, 1000, 9f) })
		{
			using Game g = AtMenu(w, h).Do("add Cam Camera");
			// Size 9 is set before CameraController is added, so the square screen can be seen
			// keeping it. The others expect 10/1.6 = 6.25 for the 1.6 and 1.67 screens and
			// 10/(16/9) = 5.625 for 1.77 and 1.78.
			g.Get<Camera>("Cam").orthographicSize = 9;
			g.Do("add Cam CameraController");
			Assert.Equal(size, g.Get<Camera>("Cam").orthographicSize);
		}
	}

	[Fact]
	public void SwipeRotationTurnsNinetyDegreesByKeysAndSwipes()
	{
		using Game g = AtMenu().Do("add Turner SwipeRotation", "add Turner TweenRotation");
		g.Get<SwipeRotation>("Turner").tweenRotation = g.Get<TweenRotation>("Turner");
		Transform t = g.Obj("Turner").transform;
		// Turn runs one command, waits 1.1 s for the tween and returns y rounded. Q adds 90° and W
		// takes 90° away. A swipe, which starts at the screen centre and ends dx further one frame
		// later, takes 90° for +100 and adds 90° for −100, while 4 pixels is too short to turn.
		float Turn(string command) { g.Do(command, "wait 1.1"); return Mathf.Round(t.eulerAngles.y); }
		Assert.Equal(new[] { 90f, 180f, 90f, 0f, 90f, 90f }, new[] { "key Q", "key Q", "key W", "swipe 100", "swipe -100", "swipe 4" }.Select(Turn).ToArray());
		// Half a second into a Q from 90°, y lies between 130 and 140, partway to 180.
		g.Do("key Q", "wait 0.5");
		Assert.InRange(t.eulerAngles.y, 130f, 140f);
		// A turn during a turn goes on from where the running one ends.
		Assert.Equal(270f, Turn("key Q"));
		Clean(g);
	}
}
