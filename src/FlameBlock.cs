using UnityEngine;

public class FlameBlock : BlockInfo {

    public bool turnedOff = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Marks the flame off and deactivates the children of its flame sprite; the sprite object
    /// itself stays active.
    /// </summary>
    public void hit()
    {
        turnedOff = true;
        NGUITools.SetActiveChildren(transform.GetChild(0).FindChild("Sprite (uknowthisalready-D)").gameObject, false); 
    }
}
