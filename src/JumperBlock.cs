/*
 * Makes a jumper tile that vanishes after being hit. Hit sets a flag. The next Update plays the
 * top part's animation and schedules removeBlock half a second later. removeBlock deletes the tile
 * from the block map at its own grid cell.
 */
using DopplerInteractive.TidyTileMapper;
using DopplerInteractive.TidyTileMapper.Utilities;
using UnityEngine;

public class JumperBlock : BlockInfo {
	public GameObject child;
	private BlockLibrary blockLibrary;
	private bool changeBlock = false;
	private bool destroyObject = false;
    AnimationClip clip;	
     // Use this for initialization
     protected override void Start () {
        child = transform.FindChild("Jumper").FindChild("Topparent").gameObject;
    }
    
    // Update is called once per frame
    void Update () {
    	if(destroyObject){
    		child.animation.Play();
			// The flag is cleared in the same frame, so each hit plays the animation and schedules
			// removal only once.
			Invoke("removeBlock", 0.5f);
			destroyObject = false;
    	}
    }	

	void removeBlock(){
		int x = GetComponent<OrientedBlock>().x;
        int y = GetComponent<OrientedBlock>().y;
		BlockMap map = GetComponent<OrientedBlock>().blockMap;
    
		BlockUtilities.RemoveBlockFromMap(map, x , y, 0, true, true);
	}
    
    public void Hit(){
		changeBlock = true;
		destroyObject = true;
	}
}
