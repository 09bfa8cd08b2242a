/*
 * Acts as a switch block. hit marks it as pressed, plays the upper-part tweens and sets its
 * sprite. It then scans every block in every chunk of the BlockLibrary map and collects those
 * tagged WallBlock, excluding the block that owns this collider. After 0.3 s, RemoveWall
 * deactivates the collected walls and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchBlock : BlockInfo {

	public bool isHit = false;
	public GameObject child;
	private List<GameObject> walls = new List<GameObject>();
	
	protected override void Start()
	{
		child = transform.GetChild(0).gameObject;
		// In these two level numbers the block is turned 180° so it faces down.
		if(GameManager.instance.currentLevel == 173 || GameManager.instance.currentLevel == 186)
			transform.eulerAngles = new Vector3(0,0,180);
		base.Start();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	public void hit()
	{
    	isHit = true;
		child.transform.FindChild("Sprite (switch upper part)").GetComponent<TweenPosition>().enabled = true;
		child.transform.FindChild("Sprite (switch upper part)").GetComponent<TweenRotation>().enabled = true;
		child.transform.FindChild("Sprite (switch upper part)").GetComponent<UISprite>().spriteName = "switch upper part";
		BlockMap blockMap = GameObject.Find("BlockLibrary").gameObject.GetComponent<BlockLibrary>().map;
		int chunkCount = blockMap.transform.GetChildCount();
		for(int i = 0; i < chunkCount; i ++)
		{
			Transform chunk = blockMap.transform.GetChild(i);
			for(int j = 0; j < chunk.transform.GetChildCount(); j ++)
			{
				Transform block = chunk.transform.GetChild(j);
				if(block.tag == "WallBlock" && block != this.collider.transform)
				{
					walls.Add(block.gameObject);
					// Invoke runs once per wall found. The first call deactivates them all and
					// clears the list, so later calls find it empty.
					Invoke("RemoveWall", 0.3f);
				}
			}
		}
	}
	private void RemoveWall()
	{
		foreach(GameObject wall in walls)
			wall.SetActive(false);
		walls.Clear();
	}
}
