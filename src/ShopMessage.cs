using UnityEngine;

public class ShopMessage : MonoBehaviour {

	public GameObject sender;

	// Use this for initialization
	void Start () {




	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
