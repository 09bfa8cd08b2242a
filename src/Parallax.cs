using UnityEngine;

public class Parallax : MonoBehaviour {

	public Transform camTrans;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
