using UnityEngine;

public class IceBlock : BlockInfo {
	private bool destroyObject = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Acts on the frame after a melting hit. Both shards start falling under gravity, and the
		// flag resets so this runs once per hit.
		if(destroyObject){
			transform.GetChild(0).GetChild(0).rigidbody.useGravity = true;
			transform.GetChild(0).GetChild(1).rigidbody.useGravity = true;
			destroyObject = false;
		}
	}

	public void Hit(bool melt){
		destroyObject = melt;
	}
}
