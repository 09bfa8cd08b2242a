using UnityEngine;
using DopplerInteractive.TidyTileMapper;
using DopplerInteractive.TidyTileMapper.Utilities;

/// <summary>
/// Collectible gem. After hit() sets gemTaken, the next Update puts an EmptyBlock in its cell.
/// </summary>
public class GemBlock : BlockInfo{

	bool gemTaken = false;
	private BlockLibrary blockLibrary;
	public bool finalGem = false, starGem = false;

	// Use this for initialization
	void Start () {
		blockLibrary = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
		// The gem kind comes from the GameObject name: Block45 becomes the final gem and Block59
		// the star gem.
		if (this.gameObject.name == "Block45") {
			finalGem = true;
			this.transform.localRotation = Quaternion.Euler(90, 0, 0);
			// A copy of the "lastgem" clip is made and given that name, so AddClip registers it
			// under the same name.
			AnimationClip clip = (AnimationClip) Instantiate(Resources.Load("lastgem"));
			clip.name = "lastgem";
			transform.FindChild("LevelFinish").FindChild("Sprite (level teleport)").animation.clip = clip;
			transform.FindChild("LevelFinish").FindChild("Sprite (level teleport)").animation.AddClip(clip, "lastgem");
			transform.FindChild("LevelFinish").FindChild("Sprite (level teleport)").animation.Play();
		} else if (this.gameObject.name == "Block59") {
			starGem = true;
		}
	}

	//Use this for update
	void Update () {
		// Both branches do the same swap, so the final gem and an ordinary gem leave the same
		// empty tile.
		if (gemTaken && finalGem)
		{
			string blockName = BlocksManager.ChangeName(name);
			
			int x = GetComponent<OrientedBlock>().x;
			int y = GetComponent<OrientedBlock>().y;
			BlockMap map = GetComponent<OrientedBlock>().blockMap;
			
			//create new block at the current location with the name of blockToBuildWith.
			Block blockToBuildWIth = blockLibrary.GetBlockByName("EmptyBlock");
			Block newBlock = Instantiate(blockToBuildWIth) as Block;
			newBlock.name = blockToBuildWIth.name;
			BoxCollider collider = (BoxCollider) newBlock.gameObject.GetComponent(typeof(BoxCollider));
			// The replacement tile is left without an active BoxCollider.
			collider.enabled = false;
			
			//remove the current block and swap with the new block.
			BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y, 0, true, true);
			GameObject.Find("LevelLoader").GetComponent<LevelLoader>().LevelFinished();
		} else if (gemTaken)
		{
			string blockName = BlocksManager.ChangeName(name);
			
			int x = GetComponent<OrientedBlock>().x;
			int y = GetComponent<OrientedBlock>().y;
			BlockMap map = GetComponent<OrientedBlock>().blockMap;
			
			//create new block at the current location with the name of blockToBuildWith.
			Block blockToBuildWIth = blockLibrary.GetBlockByName("EmptyBlock");
			Block newBlock = Instantiate(blockToBuildWIth) as Block;
			newBlock.name = blockToBuildWIth.name;
			BoxCollider collider = (BoxCollider) newBlock.gameObject.GetComponent(typeof(BoxCollider));
			collider.enabled = false;
			
			//remove the current block and swap with the new block.
			BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y, 0, true, true);
		}
	}


	public void hit(){
		gemTaken = true;
	}

}
