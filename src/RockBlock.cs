/*
 * Rock block that wears down when hit. Hit records whether the hit was fire and flags the block.
 * Update then replaces the block in its map cell, either with an EmptyBlock or with the block
 * named by BlocksManager.ChangeName, which gets a fresh RockBlock component.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;

public class RockBlock : BlockInfo {

	private BlockLibrary blockLibrary;
	private bool destroyObject;
    private bool onfire;
    public GameObject child;


    protected override void Start(){

        child = transform.GetChild(0).gameObject;
        blockLibrary = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
        base.Start();


        					
     }
   
	void Update () //2 hits to destroy a RockBlock
	{
		if(destroyObject)
		{
			string nextName = BlocksManager.ChangeName(this.name); 
			int x = GetComponent<OrientedBlock>().x;
			int y = GetComponent<OrientedBlock>().y;
		
			BlockMap map = GetComponent<OrientedBlock>().blockMap;
			// NumberOfHits is compared as a string. A block with "1" left, or any fire hit,
			// becomes an EmptyBlock.
			if (GetComponent<BlockInfo>().NumberOfHits == "1" || onfire)
			{
				// The wood sound plays only when GetAudioSettings returns true.
				if (GameManager.instance.GetAudioSettings()){
					GameObject.Find("Devy").gameObject.GetComponent<DevilCharacterController>().PlayWoodSound();
				}
                Block blockPrefab = blockLibrary.GetBlockByName("EmptyBlock");
                Block newBlock = Instantiate(blockPrefab) as Block;
                newBlock.name = blockPrefab.name;
                BoxCollider bc = (BoxCollider) newBlock.gameObject.GetComponent(typeof(BoxCollider));
                // The empty replacement's BoxCollider is disabled, so it takes no collisions.
                bc.enabled = false;
                BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y);
			}
			else
			{
                Block blockPrefab = blockLibrary.GetBlockByName(nextName);
				Block newBlock = Instantiate(blockPrefab) as Block;
 				newBlock.name = blockPrefab.name;
                // RockBlock is added by name, so the next stage reacts to hits in the same way.
                newBlock.gameObject.AddComponent("RockBlock");
				if (GameManager.instance.GetAudioSettings()){
					GameObject.Find("Devy").gameObject.GetComponent<DevilCharacterController>().PlayWoodSound();
				}
				BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y);
			}
		
		}
	}
	

    
	public void Hit(bool onFire){
		onfire = onFire;
		destroyObject = true;
		if (GameManager.instance.GetAudioSettings()){
			GameObject.Find("Devy").gameObject.GetComponent<DevilCharacterController>().PlayWoodSound();
		}
	}

}
