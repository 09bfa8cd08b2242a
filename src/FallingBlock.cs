/*
 * A spike that drops under gravity, lands, and is reset to its start position in a loop. fallDown
 * holds the spike in place with gravity off, then releases it, and a landing in OnCollisionEnter
 * plays a particle hit and sound and starts fallDown again. With cooldown 3 the first drop begins
 * 3.7 s after start.
 */
using UnityEngine;
using System.Collections;

public class FallingBlock : BlockInfo {

    Vector3 originalPos; //Original Pos of Spikes Object
    public GameObject child;

    public float weight = 1.0f;
    public float cooldown = 3;
	
	// Use this for initialization
	protected override void Start () {

        child = transform.FindChild("FallingSpike").gameObject;

        originalPos = transform.position;

        rigidbody.mass = weight;

        //Begin Falling Coroutine
        StartCoroutine("fallDown");

        base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// StopCoroutine by name ends this loop after gravity is back on, so one pass runs per landing
    /// and the next pass is started by OnCollisionEnter.
    /// </summary>
    IEnumerator fallDown()
    {
        while (true)
        {
            yield return new WaitForSeconds(.7f);
            rigidbody.useGravity = false;
            transform.position = originalPos;
            yield return new WaitForSeconds(cooldown);
            rigidbody.useGravity = true;
            StopCoroutine("fallDown");
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (child == null)
        {
            return;
        }

        // Collisions while gravity is off, during the reset, are ignored so only a real landing
        // restarts the cycle.
        if (!rigidbody.useGravity)
        {           
            return;
        }

        // turn on particles
        if (child.transform.childCount > 0)
        {
            child.transform.FindChild("CFXM3_Hit_Light_A_Ground (Green)").particleSystem.Play();
        }

        //turn on sound
        transform.FindChild("Sound").audio.spread = 180;
		if(GameManager.instance.GetAudioSettings() == true){
        transform.FindChild("Sound").audio.Play();
		}

        StartCoroutine("fallDown");
    }
}
