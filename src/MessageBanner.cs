using UnityEngine;

public class MessageBanner : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		// The banner is removed four seconds after Start. Invoke finds this class's parameterless
		// Destroy by name.
		Invoke("Destroy",4f);
	}

	void Destroy ()
	{
		Destroy(gameObject);
	}	

	// Update is called once per frame
	void Update () {	
		
	}
}
