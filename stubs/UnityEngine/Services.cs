// Stand-in for Unity's services (Unity is not rebuilt): Time, Input, Screen, Application,
// PlayerPrefs, WWW, Resources and Debug. Input, the screen size and the two data paths are set by
// the host (or a test); PlayerPrefs are kept in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, Q, W }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public static class SleepTimeout { public const int NeverSleep = -1; }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
	}

	public static class Input
	{
		static readonly Queue<Action> frames = new Queue<Action>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static int touchCount => current.Length;
		public static Touch[] touches => current.ToArray();

		// Host-only: a key held for some frames (one by default), released on the next.
		public static void PressKey(KeyCode key, int heldFrames = 1)
		{
			frames.Enqueue(() => { held.Add(key); down.Add(key); });
			for (int n = 1; n < heldFrames; n++) frames.Enqueue(() => { });
			frames.Enqueue(() => { held.Remove(key); up.Add(key); });
		}

		// Host-only: a quick horizontal swipe of one finger, dx pixels over one frame.
		public static void Swipe(float dx)
		{
			Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
			frames.Enqueue(() => current = new[] { new Touch { position = start, phase = TouchPhase.Began } });
			frames.Enqueue(() => current = new[] { new Touch { position = new Vector2(start.x + dx, start.y), phase = TouchPhase.Ended } });
		}

		internal static void BeginFrame() { if (frames.Count > 0) frames.Dequeue()(); }
		internal static void EndFrame() { down.Clear(); up.Clear(); current = new Touch[0]; }
		internal static void Reset() { frames.Clear(); held.Clear(); EndFrame(); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 640;
		public static int sleepTimeout { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Application
	{
		// Set by the host or a test (the engine reads them from the device).
		public static string persistentDataPath { get; set; } = ".";
		public static string streamingAssetsPath { get; set; } = "StreamingAssets";
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; }

		public static void LoadLevel(string name) => Engine.RequestScene(name);
		// In the background: the scene loads LoadSeconds later (real time), at a frame's end.
		public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestSceneAsync(name);
		public static void OpenURL(string url) => Engine.Print("open url: " + url);
		public static void Quit() { Engine.Print("quit"); Engine.Quit(); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (System.IO.File.Exists(File))
						foreach (string line in System.IO.File.ReadAllLines(File))
						{
							int tab = line.LastIndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void Save() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
		internal static void Reset() => values = null;
	}

	public sealed class WWW : YieldInstruction, IDisposable
	{
		public readonly byte[] bytes;
		// The file is read whole in the constructor, so the request is done at once.
		public bool isDone => true;

		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			bytes = File.Exists(path) ? File.ReadAllBytes(path) : null;
		}
		public void Dispose() { }
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.resources.TryGetValue(path, out Object o) ? o : null;
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Engine.Print("warning: " + message);
		public static void LogError(object message) => Engine.Print("error: " + message);
	}
}
