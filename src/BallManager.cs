/*
 * MonoBehaviour whose Start and Update hooks are both empty.
 */
using UnityEngine;

public class BallManager : MonoBehaviour
{
	void Start ()
    {
	
	}

	void Update ()
    {
	
	}
}
