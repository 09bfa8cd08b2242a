// The start: does the engine's part and no more. It builds each scene's objects in code (Scenes),
// runs frames (60 a second of game time) from the first scene, and reads commands, one a line:
//   wait S | tap PATH | hold PATH S | key KEY [S] | swipe DX | send PATH METHOD [ARG] | add PATH SCRIPT
//   pause | resume | show PATH [all] | quit
// tap, send and add are followed by the frame they happen in; key and swipe by two frames (key KEY S: the
// key held S seconds of frames, then its release's frame); hold presses, runs S seconds of frames,
// releases, and runs the release's frame.
// A PATH is object names separated by '/', a name with spaces quoted ("Image Button"), or #N: a child by index.
// It prints what the scripts log and what a player would see (scene loads, `show`).
// Settings: --data DIR, --assets DIR, --screen WxH, --seed N (or HOST_DATA, HOST_ASSETS, HOST_SCREEN, HOST_SEED).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Host
{
	public static void Start(string dataPath, string assetsPath, int width = 960, int height = 640, int? seed = null)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		Application.persistentDataPath = dataPath;
		Application.streamingAssetsPath = assetsPath;
		Screen.SetResolution(width, height, true);
		if (seed != null) UnityEngine.Random.seed = seed.Value;
		Engine.SceneBuilder = name => { Engine.Print("scene: " + name); Scenes.Build(name); };
		Scenes.RegisterResources();
		GameScene.RegisterResources();
		Engine.LoadScene("Start");
	}

	// Runs one command; false once the program has quit.
	public static bool Execute(string line)
	{
		string[] w = Regex.Matches(line, "(?:\"[^\"]*\"|[^\\s\"])+").Select(m => m.Value).ToArray();
		if (w.Length == 0 || w[0].StartsWith("#")) return !Engine.HasQuit;
		string arg(int i) => i < w.Length ? w[i] : null;
		GameObject g;
		switch (w[0])
		{
			case "wait": Engine.Run(float.Parse(w[1])); break;
			case "tap":
				g = Resolve(w[1]);
				if (g == null || !UICamera.Click(g)) Engine.Print("no tap: " + w[1]);
				Engine.Step();
				break;
			case "hold":
				g = Resolve(w[1]);
				if (g == null || !UICamera.Press(g, true)) { Engine.Print("no press: " + w[1]); break; }
				Engine.Run(float.Parse(w[2]));
				UICamera.Press(g, false);
				Engine.Step();
				break;
			case "key":
				int n = arg(2) == null ? 1 : Math.Max(1, (int)Math.Round(float.Parse(w[2]) * 60));
				Input.PressKey(Enum.Parse<KeyCode>(w[1], true), n);
				Engine.Run((n + 1) / 60f);
				break;
			case "swipe": Input.Swipe(float.Parse(w[1])); Engine.Run(2 / 60f); break;
			case "send":
				g = Resolve(w[1]);
				if (g == null) { Engine.Print("not found: " + w[1]); break; }
				if (arg(3) == null) g.SendMessage(w[2]); else g.SendMessage(w[2], Convert(g, w[2], w[3]));
				Engine.Step();
				break;
			case "add": Place(w[1]).AddComponent(w[2]); Engine.Step(); break;
			case "pause": Engine.Pause(true); break;
			case "resume": Engine.Pause(false); break;
			case "show":
				g = Resolve(w[1]);
				if (g == null) Engine.Print("not found: " + w[1]); else Show(g, 0, arg(2) == "all");
				break;
			case "quit": Application.Quit(); break;
			default: Engine.Print("unknown command"); break;
		}
		return !Engine.HasQuit;
	}

	static string[] Names(string path) => Regex.Matches(path, "(?:\"[^\"]*\"|[^/\"])+").Select(m => m.Value.Trim('"')).ToArray();

	// The first name is a scene root (active or not), or else any active object of that name;
	// the rest are children by name, inactive ones included, or "#N": the child at index N.
	public static GameObject Resolve(string path)
	{
		string[] names = Names(path);
		GameObject g = Engine.Roots.FirstOrDefault(r => r.name == names[0]) ?? GameObject.Find(names[0]);
		foreach (string n in names.Skip(1))
			g = g == null ? null : n.StartsWith("#") ? (int.Parse(n.Substring(1)) < g.transform.childCount ? g.transform.GetChild(int.Parse(n.Substring(1))).gameObject : null)
				: g.transform.Find(n)?.gameObject;
		return g;
	}

	// The object at the path, made (as a scene root, then children) where missing.
	static GameObject Place(string path)
	{
		string[] names = Names(path);
		GameObject g = Resolve(names[0]) ?? new GameObject(names[0]);
		foreach (string n in names.Skip(1)) g = g.transform.Find(n)?.gameObject ?? Engine.Child(g, n);
		return g;
	}

	// The argument as the handler's parameter type, found on the object's scripts.
	static object Convert(GameObject g, string method, string text)
	{
		Type t = g.GetComponents<MonoBehaviour>().SelectMany(mb => mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(m => m.Name == method && m.GetParameters().Length == 1).Select(m => m.GetParameters()[0].ParameterType).FirstOrDefault() ?? typeof(string);
		if (t == typeof(GameObject)) return Resolve(text);
		if (t == typeof(Collider)) return Resolve(text)?.collider;
		if (t == typeof(Collision)) return new Collision(g, Resolve(text));
		return t == typeof(object) ? text : System.Convert.ChangeType(text.Trim('"'), t);
	}

	static void Show(GameObject g, int depth, bool all)
	{
		Engine.Print(new string(' ', depth * 2) + Describe(g));
		if (depth == 0 || all) foreach (Transform c in g.transform) Show(c.gameObject, depth + 1, all);
	}

	static string Describe(GameObject g)
	{
		Vector3 p = g.transform.localPosition;
		string s = $"{g.name} {(g.activeSelf ? "active" : "inactive")} ({p.x:0.##}, {p.y:0.##}, {p.z:0.##})";
		if (g.GetComponent<UILabel>() is UILabel l) s += $" label \"{l.text}\"";
		if (g.GetComponent<UISprite>() is UISprite sp && sp.spriteName != null) s += " sprite " + sp.spriteName + (sp.alpha < 1 ? $" alpha {sp.alpha:0.##}" : "");
		if (g.GetComponent<UICheckbox>() is UICheckbox c) s += c.isChecked ? " checked" : " unchecked";
		if (g.GetComponent<Collider>() is Collider col && !col.enabled) s += " disabled";
		if (g.GetComponent<OrientedBlock>() is OrientedBlock b) s += $" cell ({b.x},{b.y})";
		if (g.GetComponent<Animation>() is Animation a && a.isPlaying)
			s += " playing " + a.Cast<AnimationState>().First(x => x.enabled).name;
		return s;
	}

	static int Main(string[] args)
	{
		string Setting(string flag, string env, string fallback)
		{
			int i = Array.IndexOf(args, flag);
			return i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable(env) ?? fallback;
		}
		string data = Path.GetFullPath(Setting("--data", "HOST_DATA", "data"));
		Directory.CreateDirectory(data);
		string[] screen = Setting("--screen", "HOST_SCREEN", "960x640").Split('x');
		string seed = Setting("--seed", "HOST_SEED", null);
		Engine.Output = Console.WriteLine;
		Start(data, Setting("--assets", "HOST_ASSETS", Path.Combine(AppContext.BaseDirectory, "StreamingAssets")),
			int.Parse(screen[0]), int.Parse(screen[1]), seed == null ? (int?)null : int.Parse(seed));
		for (string line; !Engine.HasQuit && (line = Console.ReadLine()) != null;)
		{
			if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line);
			try { Execute(line); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		Engine.Quit();
		return 0;
	}
}
