using UnityEngine;

/// <summary>
/// Calls the thrower's explode when this object touches anything tagged "Borders".
/// </summary>
public class BulletCollision : MonoBehaviour
{
    public SpikesThrower thrower;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Both trigger and solid contacts are handled, so the collider can be set up either way.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Borders")
        {
            thrower.explode();

        }

    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Borders")
        {
            thrower.explode();

        }
    }

}
