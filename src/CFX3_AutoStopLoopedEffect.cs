/*
 * Counts down effectDuration from each enable, then stops the particle system and its children and
 * disables any CFX3_Demo_Translate on the object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX3_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f; //0 or less - do nothing
	float d;
	void OnEnable()
	{
		d = effectDuration;
	}
	void Update()
	{
		// Once d reaches zero it stays there until OnEnable resets it, so the stop runs only once
		// per enable.
		if (d > 0)
		{
			d -= Time.deltaTime;
			if (d <= 0)
			{
				particleSystem.Stop(true);


				CFX3_Demo_Translate tr = gameObject.GetComponent<CFX3_Demo_Translate>();
				if (tr != null)
					tr.enabled = false;
			}
		}
	}
}
