/*
 * Handles a breakable block. Hit counts the hit in PlayerPrefs, plays the wood sound unless the
 * child is named "Ice", and sets destroyObject. The next Update then does the work. With
 * NumberOfHits "1", an ice block drops its three shards and removeIce fills the cell 0.4 s later.
 * A wood block instead counts itself and puts an EmptyBlock in its cell. Otherwise the cell gets
 * the rock block named by BlocksManager.ChangeName, with RockBlock added.
 */
using UnityEngine;

public class WoodBlock : BlockInfo {
	BlockLibrary blockLibrary;
	/// <summary>
	/// Set by Hit and read each frame in Update; the ice path clears it, so the shards and sound
	/// happen once.
	/// </summary>
	bool destroyObject = false;
	public GameObject child;
	public AudioClip IceSound;
	public AudioClip WoodSound;

	protected override void Start()
	{
		child = transform.GetChild(0).gameObject;
		blockLibrary = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
		base.Start();
	}

	// Update is called once per frame
	void Update () 
	{
		if(destroyObject)
		{
			string blockRockName = BlocksManager.ChangeName(this.name);
			int x = GetComponent<OrientedBlock>().x;
			int y = GetComponent<OrientedBlock>().y;
			BlockMap map = GetComponent<OrientedBlock>().blockMap;
			if(GetComponent<BlockInfo>().NumberOfHits == "1")
			{
				if(child.name.Equals("Ice"))
				{
					// PlayerPrefs.GetInt returns 0 for a missing key, so the first ice block
					// counts as 1, and the achievement check sees the new count.
					int iceCount = PlayerPrefs.GetInt("ice");
					iceCount++;
					PlayerPrefs.SetInt("ice", iceCount);
					GameManager.instance.checkAchievmentByName("ice", iceCount);
					transform.GetChild(0).GetChild(0).rigidbody.useGravity = true;
					transform.GetChild(0).GetChild(1).rigidbody.useGravity = true;
					transform.GetChild(0).GetChild(2).rigidbody.useGravity = true;
					// Integer Random.Range excludes the maximum, so each value is in -30..29. With
					// r1 = 10, shard 0 gets force (10, 0, 0) applied at (10, 10, 0).
					int r1 = Random.Range(-30, 30);
					int r2 = Random.Range(-30, 30);
					int r3 = Random.Range(-30, 30);
					transform.GetChild(0).GetChild(0).rigidbody.AddForceAtPosition(new Vector3(r1,0,0), new Vector3(r1,r1,0));
					transform.GetChild(0).GetChild(1).rigidbody.AddForceAtPosition(new Vector3(r2,0,0), new Vector3(r2,r2,0));
					transform.GetChild(0).GetChild(2).rigidbody.AddForceAtPosition(new Vector3(r3,0,0), new Vector3(r3,r3,0));
					if(GameManager.instance.GetAudioSettings())
					{
						audio.clip = IceSound;
						audio.pitch = Random.Range(0.8f,1.2f);
						audio.Play();
					}
					destroyObject = false;
					// The delay lets the shards fall before removeIce replaces the cell.
					Invoke("removeIce", 0.4f);
					return;
				}
				int woodCount = PlayerPrefs.GetInt("wood");
				woodCount++;
				PlayerPrefs.SetInt("wood", woodCount);
				Block block = blockLibrary.GetBlockByName("EmptyBlock");
				Block newBlock = Instantiate(block) as Block;
				newBlock.name = block.name;
				BoxCollider collider = newBlock.gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;
				// The EmptyBlock's collider is switched off so the cleared cell blocks nothing.
				collider.enabled = false;
				// The new block goes to this block's own x, y cell in the same map.
				DopplerInteractive.TidyTileMapper.Utilities.BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y, 0, true, true);
			}
			else
			{
				Block blockRock = blockLibrary.GetBlockByName(blockRockName);
				Block newBlockRock = Instantiate(blockRock) as Block;
				newBlockRock.name = blockRock.name;
				// RockBlock is added by its string name to the rock copy before it is placed.
				newBlockRock.gameObject.AddComponent("RockBlock");
				DopplerInteractive.TidyTileMapper.Utilities.BlockUtilities.AddBlockToMap(map, newBlockRock, false, 0, false, x, y, 0, true, true);
			}
		}
	}
	void removeIce()
	{
		string blockRockName = BlocksManager.ChangeName(this.name);
		int x = GetComponent<OrientedBlock>().x;
		int y = GetComponent<OrientedBlock>().y;
		BlockMap map = GetComponent<OrientedBlock>().blockMap;
		// This repeats the wood path's EmptyBlock placement and runs after the ice shards have had
		// time to fall.
		Block block = blockLibrary.GetBlockByName("EmptyBlock");
		Block newBlock = Instantiate(block) as Block;
		newBlock.name = block.name;
		BoxCollider collider = newBlock.gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;
		collider.enabled = false;
		DopplerInteractive.TidyTileMapper.Utilities.BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y, 0, true, true);
	}
	public void Hit()
	{
		if(!child.name.Equals("Ice") && GameManager.instance.GetAudioSettings())
		{
			GameObject.Find("Devy").gameObject.GetComponent<DevilCharacterController>().PlayWoodSound();
		}
		// Every hit adds to Wood_Destroyed, ice included, whatever NumberOfHits is.
		int destroyedCount = PlayerPrefs.GetInt("Wood_Destroyed");
		destroyedCount++;
		PlayerPrefs.SetInt("Wood_Destroyed", destroyedCount);
		destroyObject = true;
	}
}
