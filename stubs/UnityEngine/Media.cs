// Stand-in for Unity's animation, audio, particles and rendering (Unity is not rebuilt): state
// only, nothing is drawn or heard. Clips and sounds are art: blank placeholders with a name (and a
// length for clips). What plays, at which time and speed, is kept so that the host can show it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default, Once, Loop }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AnimationState
	{
		public string name;
		public float time;
		public float speed = 1f;
		public float length = 1f;
		public bool enabled;
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		[NonSerialized] Dictionary<string, AnimationState> states;

		// Any clip name gives a state: a clip added under that name, the default clip, or a blank one.
		public AnimationState this[string name]
		{
			get
			{
				states = states ?? new Dictionary<string, AnimationState>();
				if (!states.TryGetValue(name, out AnimationState s))
				{
					s = new AnimationState { name = name };
					if (clip != null && clip.name == name) { s.length = clip.length; s.wrapMode = clip.wrapMode; }
					states[name] = s;
				}
				return s;
			}
		}

		public IEnumerator GetEnumerator() => (states?.Values.ToList() ?? new List<AnimationState>()).GetEnumerator();
		public bool isPlaying => states != null && states.Values.Any(s => s.enabled);
		public bool IsPlaying(string name) => states != null && states.TryGetValue(name, out AnimationState s) && s.enabled;

		public bool Play() => clip != null && Play(clip.name);
		/// <summary>
		/// Unity returns false when there is no clip of that name, but here any name gets a blank
		/// state and the call always returns true.
		/// </summary>
		public bool Play(string animation)
		{
			foreach (AnimationState other in states?.Values.ToArray() ?? new AnimationState[0]) other.enabled = false;
			this[animation].enabled = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states?.Values.ToArray() ?? new AnimationState[0]) { s.enabled = false; s.time = 0; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			s.length = clip.length;
			s.wrapMode = clip.wrapMode;
		}

		internal void Advance(float dt)
		{
			if (states == null || !enabled) return;
			foreach (AnimationState s in states.Values.Where(x => x.enabled).ToArray())
			{
				s.time += dt * s.speed;
				if (s.time >= 0 && s.time <= s.length) continue;
				if (s.wrapMode == WrapMode.Loop) s.time = (s.time % s.length + s.length) % s.length;
				else { s.enabled = false; s.time = 0; }
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float spread;
		public bool loop;
		[NonSerialized] float left;

		public bool isPlaying => left > 0;
		/// <summary>
		/// With no clip, isPlaying still stays true for one second here, unlike Unity, where a
		/// source without a clip plays nothing.
		/// </summary>
		public void Play()
		{
			left = clip != null ? clip.length : 1f;
			Engine.RecordSound(clip, " on " + name);
		}
		public void Stop() => left = 0;
		internal void Advance(float dt) { if (!loop) left -= dt; }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public float startLifetime = 1f;
		public bool loop;
		public bool enableEmission = true;
		[NonSerialized] bool emitting;
		[NonSerialized] float time, stoppedAt = float.NegativeInfinity;

		public bool isPlaying => emitting;

		public void Play() => Play(true);
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Systems(withChildren)) { p.emitting = true; p.time = 0; }
		}
		public void Stop() => Stop(true);
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem p in Systems(withChildren)) if (p.emitting) { p.emitting = false; p.stoppedAt = p.time; }
		}
		// Alive while emitting and until the last particles' lifetime has passed.
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren) => Systems(withChildren).Any(p => p.emitting || p.time < p.stoppedAt + p.startLifetime);

		IEnumerable<ParticleSystem> Systems(bool withChildren) =>
			withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

		internal void Advance(float dt)
		{
			time += dt;
			if (emitting && !loop && time >= duration) { emitting = false; stoppedAt = time; }
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[NonSerialized] Material own;
		public Material material { get => own = own ?? new Material(); set => own = value; }
	}

	public class LineRenderer : Renderer
	{
		public float startWidth = 1f, endWidth = 1f;
		public Vector3[] positions = { Vector3.zero, Vector3.zero };
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
	}

	// Draws nothing: there is no renderer here.
	public static class GL
	{
		public const int LINES = 1;
		public static void Begin(int mode) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void End() { }
	}
}
