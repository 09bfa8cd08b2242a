using DopplerInteractive.TidyTileMapper;
using DopplerInteractive.TidyTileMapper.Utilities;
using UnityEngine;

/// <summary>
/// Lava tile with no behaviour of its own in this class; Hit does nothing here.
/// </summary>
public class LavaBlock : BlockInfo{
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Hit(){

	}
}
