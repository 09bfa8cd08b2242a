/*
 * On each enable, turns off emission on this object's and its children's particle systems, then
 * restarts them a frame later.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;

	void OnEnable()
	{
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in systems)
		{
			ps.enableEmission = false;
		}

		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame()
	{
		// Resumes on the next frame, so the systems stay silent for exactly one frame.
		yield return null;
		foreach (ParticleSystem ps in systems)
		{
			ps.enableEmission = true;
			ps.Play(true);
		}
	}
}
