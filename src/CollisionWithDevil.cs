using UnityEngine;

/// <summary>
/// Only logs a message when particles hit this object.
/// </summary>
public class CollisionWithDevil : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
	void OnParticleCollision(GameObject other)
	{
	    Debug.Log("asdfaaaa");
	}
}
