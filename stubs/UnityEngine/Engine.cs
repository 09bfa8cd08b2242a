// Stand-in for the Unity engine's player loop (Unity is not rebuilt). Unity has no such public
// class: Engine is the host's handle on the stand-in. Engine.Step() runs one frame: Start for new
// scripts, FixedUpdate and physics at fixed steps, Update, Invoke and coroutines, LateUpdate, then
// destruction at frame end and scene loading. Scripts' methods are found by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal int frame;
		internal float resumeAt;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } = true; }

	public static class Engine
	{
		internal sealed class Invocation { internal MonoBehaviour owner; internal string method; internal float time; }

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int deferring;
		static string pendingScene, asyncScene;
		static AsyncOperation loading;
		static float loadingDone;
		/// <summary>How long a scene takes to load in the background (LoadLevelAsync).</summary>
		const float LoadSeconds = 2f;
		static float fixedClock;

		/// <summary>Every line the stand-ins print (logs, sounds, links, calls) goes here.</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>Builds the named scene's objects; Application.LoadLevel hands on to it.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>New GameObjects are assets (prefabs: outside the scene, no life cycle) while set.</summary>
		public static bool MakingAssets;
		public static readonly List<string> Sounds = new List<string>();
		public static readonly List<string> AndroidCalls = new List<string>();
		public static bool HasQuit { get; private set; }
		/// <summary>The scene's root objects, inactive ones included.</summary>
		public static IReadOnlyList<GameObject> Roots => roots.ToArray();

		public static void Print(string line) => Output?.Invoke(line);

		public static GameObject Child(GameObject parent, string name)
		{
			GameObject g = new GameObject(name, parent.asset);
			Reparent(g.transform, parent.transform);
			return g;
		}
		public static void RegisterResource(string path, Object asset) => resources[path] = asset;
		public static void PlaySound(AudioClip clip, float volume, float pitch) =>
			RecordSound(clip, string.Format(System.Globalization.CultureInfo.InvariantCulture, " (volume {0}, pitch {1})", volume, pitch));

		// Records the clip's name in Sounds and prints it, with what is said of where or how it plays.
		internal static void RecordSound(AudioClip clip, string detail)
		{
			string name = clip != null ? clip.name : "(no clip)";
			Sounds.Add(name);
			Print("sound: " + name + detail);
		}

		public static void Reset()
		{
			roots.Clear(); invokes.Clear(); coroutines.Clear(); starting.Clear(); doomed.Clear();
			resources.Clear(); Sounds.Clear(); AndroidCalls.Clear();
			pendingScene = null; loading = null; HasQuit = false; fixedClock = 0; deferring = 0; MakingAssets = false;
			Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); Application.loadedLevelName = "";
		}

		/// <summary>Loads a scene at once (the first scene, as the engine does at start).</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject g in roots.ToArray()) if (!g.keep) DestroyNow(g);
			Application.loadedLevelName = name;
			deferring++;
			try { SceneBuilder?.Invoke(name); }
			finally { deferring--; }
			foreach (GameObject g in roots.ToArray()) ActivateTree(g);
		}

		internal static void RequestScene(string name)
		{
			pendingScene = name;
			loading = null;
		}
		/// <summary>
		/// Unlike Unity, whose background load lasts as long as loading takes, the scene here
		/// always loads at the end of the first Step that comes two real-time seconds after the
		/// request.
		/// </summary>
		internal static AsyncOperation RequestSceneAsync(string name)
		{
			loading = new AsyncOperation { isDone = false };
			loadingDone = Time.realtimeSinceStartup + LoadSeconds;
			pendingScene = null;
			asyncScene = name;
			return loading;
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds * 60); n > 0 && !HasQuit; n--) Step();
		}

		/// <summary>
		/// Every frame here lasts exactly 1/60 s, and realtimeSinceStartup moves by that step
		/// rather than by the clock as in Unity; deltaTime is that step times timeScale.
		/// </summary>
		public static void Step()
		{
			const float dt = 1f / 60f;
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			RunStarts();
			fixedClock += Time.deltaTime;
			while (fixedClock >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedClock -= Time.fixedDeltaTime;
				FixedStep();
			}
			CallAll("Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (GameObject g in ActiveObjects())
				foreach (Component c in g.components.ToArray())
					if (c is Animation a) a.Advance(Time.deltaTime);
					else if (c is ParticleSystem p) p.Advance(Time.deltaTime);
					else if (c is AudioSource s) s.Advance(Time.deltaTime);
			CallAll("LateUpdate");
			float now = Time.time;
			foreach (var d in doomed.ToArray())
				if (d.Value <= now) { doomed.Remove(d); DestroyNow(d.Key); }
			if (pendingScene == null && loading != null && Time.realtimeSinceStartup >= loadingDone)
			{
				loading.isDone = true;
				loading = null;
				pendingScene = asyncScene;
			}
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
			Input.EndFrame();
		}

		static void FixedStep()
		{
			float keep = Time.deltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			CallAll("FixedUpdate");
			foreach (GameObject g in ActiveObjects())
				g.GetComponent<Rigidbody>()?.Integrate(Time.fixedDeltaTime);
			RunCoroutines(true);
			Time.deltaTime = keep;
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in ActiveBehaviours()) CallMessage(mb, "OnApplicationPause", paused);
			if (paused) PlayerPrefs.Save();
		}

		public static void Quit()
		{
			if (HasQuit) return;
			foreach (MonoBehaviour mb in ActiveBehaviours()) CallMessage(mb, "OnApplicationQuit", null);
			PlayerPrefs.Save();
			HasQuit = true;
		}

		// ---- objects and the life cycle ----

		internal static void Walk(GameObject g, bool includeInactive, Action<GameObject> visit)
		{
			if (g.destroyed || (!includeInactive && !g.activeSelfState)) return;
			visit(g);
			foreach (Transform t in g.transform.children.ToArray()) Walk(t.gameObject, includeInactive, visit);
		}

		internal static List<GameObject> ActiveObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) Walk(root, false, all.Add);
			return all;
		}

		static IEnumerable<MonoBehaviour> ActiveBehaviours() =>
			ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in ActiveBehaviours())
				if (mb.started && mb.enabledState && !mb.destroyed && mb.gameObject.activeInHierarchy)
					CallMethod(mb, method, null, false);
		}

		internal static void Reparent(Transform t, Transform parent)
		{
			GameObject g = t.gameObject;
			if (t.parentTransform != null) t.parentTransform.children.Remove(t); else roots.Remove(g);
			t.parentTransform = parent;
			if (parent != null) parent.children.Add(t); else if (!g.asset) roots.Add(g);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb && !c.gameObject.asset && deferring == 0 && c.gameObject.activeInHierarchy) Activate(mb);
		}

		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; CallMethod(mb, "Awake", null, false); }
			if (mb.destroyed || !mb.enabledState || !mb.gameObject.activeInHierarchy) return;
			if (!mb.onEnableCalled) { mb.onEnableCalled = true; CallMethod(mb, "OnEnable", null, false); }
			if (!mb.started && !mb.startQueued) { mb.startQueued = true; starting.Add(mb); }
		}

		internal static void Deactivate(MonoBehaviour mb, bool objectGoesInactive)
		{
			if (mb.onEnableCalled) { mb.onEnableCalled = false; CallMethod(mb, "OnDisable", null, false); }
			if (objectGoesInactive) foreach (Coroutine c in coroutines) if (c.owner == mb) c.done = true;
		}

		static void ActivateTree(GameObject g) =>
			Walk(g, false, o => { foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToArray()) Activate(mb); });

		internal static void ActiveChanged(GameObject g, bool before)
		{
			if (g.asset || deferring > 0 || before == g.activeInHierarchy) return;
			if (!before) { ActivateTree(g); return; }
			bool keep = g.activeSelfState;
			g.activeSelfState = true;
			List<GameObject> sub = new List<GameObject>();
			Walk(g, false, sub.Add);
			g.activeSelfState = keep;
			foreach (GameObject o in sub)
				foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToArray()) Deactivate(mb, true);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10 && starting.Count > 0; pass++)
			{
				MonoBehaviour[] batch = starting.ToArray();
				starting.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					if (mb.destroyed || mb.started) continue;
					if (!mb.enabledState || !mb.gameObject.activeInHierarchy) { mb.startQueued = false; continue; }
					mb.started = true;
					if (CallMethod(mb, "Start", null, false) is IEnumerator routine) StartCoroutine(mb, routine, null);
				}
			}
		}

		internal static void QueueDestroy(Object obj, float delay) => doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				bool wasActive = g.activeInHierarchy && !g.asset;
				List<GameObject> sub = new List<GameObject>();
				Walk(g, true, sub.Add);
				foreach (GameObject o in sub)
					foreach (Component c in o.components.ToArray()) Unhook(c, wasActive && o.activeInHierarchy);
				foreach (GameObject o in sub) o.destroyed = true;
				if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
				roots.Remove(g);
			}
			else if (obj is Component c && !(c is Transform))
			{
				Unhook(c, !c.gameObject.asset && c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else if (!(obj is Transform)) obj.destroyed = true;
		}

		static void Unhook(Component c, bool active)
		{
			if (c is MonoBehaviour mb)
			{
				if (active) Deactivate(mb, true);
				if (mb.awoken) CallMethod(mb, "OnDestroy", null, false);
				invokes.RemoveAll(i => i.owner == mb);
				foreach (Coroutine co in coroutines) if (co.owner == mb) co.done = true;
			}
			c.destroyed = true;
		}

		// ---- Invoke and coroutines ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay) =>
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay });

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.time > Time.time || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (!i.owner.destroyed) CallMethod(i.owner, i.method, null, false);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				Report(e);
				c.done = true;
				return;
			}
			c.wait = c.routine.Current;
			c.frame = Time.frameCount;
			if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
		}

		static void RunCoroutines(bool fixedStep)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				// Any other yielded value, an AsyncOperation from LoadLevelAsync included, resumes
				// on the next frame, unlike Unity, which waits there until the load ends.
				bool ready = c.wait switch
				{
					WaitForFixedUpdate _ => fixedStep,
					WaitForSeconds _ => !fixedStep && Time.time >= c.resumeAt,
					Coroutine inner => !fixedStep && inner.done,
					_ => !fixedStep && Time.frameCount > c.frame,
				};
				if (ready) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- calling the scripts ----

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				MethodInfo[] named = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod).ToArray();
				found = named.FirstOrDefault(m => m.GetParameters().Length == args) ?? named.FirstOrDefault();
			}
			return methods[(type, name, args)] = found;
		}

		internal static object CallMethod(MonoBehaviour mb, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, arg != null || withArg ? 1 : 0);
			if (m == null) return null;
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new[] { arg ?? Default(m.GetParameters()[0].ParameterType) };
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		internal static bool CallMessage(MonoBehaviour mb, string name, object arg)
		{
			if (FindMethod(mb.GetType(), name, arg != null ? 1 : 0) == null) return false;
			CallMethod(mb, name, arg, arg != null);
			return true;
		}

		static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

		static void Report(Exception e)
		{
			MethodBase where = new System.Diagnostics.StackTrace(e).GetFrames().FirstOrDefault(f => f.GetMethod()?.DeclaringType?.Assembly != typeof(Engine).Assembly)?.GetMethod()
				?? new System.Diagnostics.StackTrace(e).GetFrame(0)?.GetMethod();
			Print("exception: " + e.GetType().Name + ": " + e.Message + (where != null ? " (at " + where.DeclaringType?.Name + "." + where.Name + ")" : ""));
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (!types.TryGetValue(name, out Type t))
				types[name] = t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(x => x != null)
					?? Type.GetType(name + ", Assembly-CSharp");
			return t;
		}

		// ---- Instantiate: a deep copy of the object tree ----

		internal static Object Clone(Object original)
		{
			if (!(original is GameObject) && !(original is Component))
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			deferring++;
			GameObject root;
			try
			{
				root = CopyTree(source, null, map);
				root.name = source.name + "(Clone)";
				foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
					CopyFields(pair.Key, pair.Value, map);
			}
			finally { deferring--; }
			ActivateTree(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, activeSelfState = source.activeSelfState };
			if (parent != null) Reparent(copy.transform, parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				made.owner = copy;
				copy.components.Add(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabledState = b.enabledState;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool ours = t.Assembly == typeof(Engine).Assembly;
					if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType) || !(f.IsPublic || ours)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array array)
			{
				Array made = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) made.SetValue(Remap(array.GetValue(i), map), i);
				return made;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList made = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) made.Add(Remap(item, map));
				return made;
			}
			// Any other value, a plain class instance included, is shared between the original and
			// the copy, while Unity gives a clone its own copy of a [Serializable] class.
			return value;
		}
	}
}
