using UnityEngine;

/// <summary>
/// A BlockInfo whose Start, Update and Hit do nothing.
/// </summary>
public class BombBlock : BlockInfo {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Hit()
    {
    }
}
