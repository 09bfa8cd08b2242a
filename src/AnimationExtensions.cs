using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Clip playback for coroutines that runs on real time, so it goes on while the game is paused
/// (timeScale 0). A missing clip counts as length 0: onDone is called at once.
/// </summary>
public static class AnimationExtensions {

	public static IEnumerator ReverseNonTimeScale(this Animation animation, AnimationClip clip)
	{
		return ReverseNonTimeScale(animation, clip, null);
	}

	public static IEnumerator ReverseNonTimeScale(this Animation animation, AnimationClip clip, Action onDone)
	{
		return PlayRealTime(animation, clip == null ? null : clip.name, true, onDone);
	}

	public static IEnumerator Play(this Animation animation, string name, bool reverse, Action onDone)
	{
		return PlayRealTime(animation, name, reverse, onDone);
	}

	// The state's time is set by hand each frame (speed 0, so game time does not move it too);
	// at the end the clip stops on its last frame.
	static IEnumerator PlayRealTime(Animation animation, string name, bool reverse, Action onDone)
	{
		AnimationState state = name == null ? null : animation[name];
		float length = state == null ? 0 : state.length;
		float start = Time.realtimeSinceStartup;
		if(state != null){
			state.speed = 0;
			animation.Play(name);
		}
		for(float t = 0; t < length; t = Time.realtimeSinceStartup - start){
			state.time = reverse ? length - t : t;
			yield return null;
		}
		if(state != null){
			state.time = reverse ? 0 : length;
			state.speed = 1;
			state.enabled = false;
		}
		if(onDone != null)
			onDone();
	}
}
