using UnityEngine;

/// <summary>
/// Marker block type with no behaviour of its own beyond BlockInfo.
/// </summary>
public class StickyBlock : BlockInfo {
  

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
