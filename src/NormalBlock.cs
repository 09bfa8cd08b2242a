/*
 * Plays a glow particle and a cloud animation when the block is hit while standing still. It can
 * also turn itself into another library block: Update starts the wiggle coroutine, which shows a
 * Flame child, waits, and then places the replacement in the same map cell. Start must run first,
 * because it caches the first child and the BlockLibrary found by name.
 */
using UnityEngine;
using System.Collections;
using DopplerInteractive.TidyTileMapper.Utilities;
  

public class NormalBlock : BlockInfo {
	
	private BlockLibrary blockLibrary;
    private Vector3 position;
    public GameObject child;
    public int coinsCount;

    public bool infected;
    private float speed = 1;
    private Vector3 range = new Vector3(1, 1, 1);
    private bool changeBlock;
    



    // Use this for initialization
    protected override void Start()
    {
        infected = false;
       
       position = transform.position;
       speed = 1;
       coinsCount = 10;
        range = new Vector3(0f,-0.15f,0f);
        child = transform.GetChild(0).gameObject;
        blockLibrary = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
        base.Start();
      
    }

    // Update is called once per frame
    void Update()
    {
        // The coroutine is started by its string name, so renaming wiggle breaks this call.
        // changeBlock is cleared right away, so only one coroutine starts per request.
        if (changeBlock && MovingLeft == 0 && MovingRight == 0)
        {

            StartCoroutine("wiggle");
            changeBlock = false;
        }
    }


    IEnumerator wiggle(){
        // A block without a Flame child skips the whole replacement.
        if (child.transform.FindChild("Flame") != null)
        {
            child.transform.FindChild("Flame").gameObject.SetActive(true);
            yield return new WaitForSeconds(0.41f);

            string nextName = "Block9";//to change to a different block

            int x = GetComponent<OrientedBlock>().x;
            int y = GetComponent<OrientedBlock>().y;
            BlockMap map = GetComponent<OrientedBlock>().blockMap;

            
        //create the new block with the new name
            Block blockPrefab = blockLibrary.GetBlockByName(nextName);
        	// The copy takes the prefab's name and the NormalBlock tag, then goes into this
        	// block's own x, y cell on layer 0.
        	Block newBlock = Instantiate(blockPrefab) as Block;
 			newBlock.name = blockPrefab.name;
            newBlock.tag = "NormalBlock";
			BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y);
    	

        }

    }

    public void Hit()
    {

        // The effects play only when both MovingLeft and MovingRight are zero, that is, while the
        // block is not sliding.
        if (MovingLeft == 0 && MovingRight == 0)
        {
            child.transform.FindChild("Inner Glow").particleSystem.Play();
            child.animation.Play("CloudBlockAnimation");
            
        }
    }

}
