using UnityEngine;

/// <summary>
/// Stores a map id and an int lock flag on a level button.
/// </summary>
public class LevelButtonData : MonoBehaviour {
    public int MapID;
    public int isLocked;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
