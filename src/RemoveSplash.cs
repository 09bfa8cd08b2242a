using UnityEngine;

public class RemoveSplash : MonoBehaviour {
	


	// Use this for initialization
	void Start () {
	
		this.gameObject.SetActive(true);

		// Invoke finds deactivate by name; renaming the method stops the splash hiding.
		this.Invoke("deactivate", 2f);


	}

	void deactivate()
	{


		this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
