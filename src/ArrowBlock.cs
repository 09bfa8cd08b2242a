/*
 * Turns an arrow block to one of four directions on start. Hit plays a sound when audio is
 * enabled, starts a light effect and enables the upper sprite's tween, and unHit stops both.
 * changeSprite, while running, swaps the block every second between two library prefabs that keep
 * its direction.
 */
using UnityEngine;
using System.Collections;
using DopplerInteractive.TidyTileMapper;
using DopplerInteractive.TidyTileMapper.Utilities;

public class ArrowBlock : BlockInfo {

    public enum ArrowRotaion
    {
        Up,
        Down,
        Left,
        Right
    }

    BlockLibrary blockLibrary;

    public GameObject child;

    public ArrowRotaion arrowRotation;

	// Use this for initialization
	protected override void Start () {

        child = transform.GetChild(0).gameObject;
        blockLibrary = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();

        // The enum sets a z rotation for the whole block: Up 0, Right 90, Down 180 and Left 270
        // degrees.
        switch (arrowRotation)
        {
            case ArrowRotaion.Up:
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
            case ArrowRotaion.Down:
                transform.localRotation = Quaternion.Euler(0, 0, 180);
                break;
            case ArrowRotaion.Left:
                transform.localRotation = Quaternion.Euler(0, 0, 270);
                break;
            case ArrowRotaion.Right:
                transform.localRotation = Quaternion.Euler(0, 0, 90);
                break;
        }

        child = transform.GetChild(0).gameObject;

        base.Start();
	}

    /// <summary>
    /// Each second it builds a replacement block and places it at this block's map coordinates,
    /// read from OrientedBlock and cast to int.
    /// </summary>
    IEnumerator changeSprite()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);

            string nextName = BlocksManager.ChangeName(name);

            int x = (int)GetComponent<OrientedBlock>().x;
            int y = (int)GetComponent<OrientedBlock>().y;
            BlockMap map = GetComponent<OrientedBlock>().blockMap;

            Block blockPrefab = null;
            Block newBlock = null;

            // Block47 becomes Block48 and any other name becomes Block47, so repeated swaps
            // alternate between the two.
            if (gameObject.name == "Block47")
            {
                blockPrefab = blockLibrary.GetBlockByName("Block48");
                newBlock = Instantiate(blockPrefab) as Block;
                newBlock.name = blockPrefab.name;
                // arrowRotation is copied before placement so the new block's Start applies the
                // same rotation.
                newBlock.GetComponent<ArrowBlock>().arrowRotation = arrowRotation;
            }
            else
            {
                blockPrefab = blockLibrary.GetBlockByName("Block47");
                newBlock = Instantiate(blockPrefab) as Block;
                newBlock.name = blockPrefab.name;
                newBlock.GetComponent<ArrowBlock>().arrowRotation = arrowRotation;
            }

            BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y, 0, true, true);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void unHit()
    {
        // Mathf.Lerp clamps its t to 0..1, and t here is Time.time, so after the first second of
        // play the sprite's local y is set to 0.1874199 with x and z at 0.
        child.transform.FindChild("Sprite (flower upper part)").transform.localPosition = new Vector3(0,Mathf.Lerp(child.transform.FindChild("Sprite (flower upper part)").transform.localPosition.x,0.1874199f, Time.time),0);
        child.transform.FindChild("Sprite (flower upper part)").GetComponent<TweenPosition>().enabled = false;

        child.transform.FindChild("CFXM3_ResurrectionLight_Circle_Looped").particleSystem.Stop();
    }

	public void Hit()
    {
		// The sound plays only when the audio setting is on; the effect and tween start either
		// way, which unHit later undoes.
		if(GameManager.instance.GetAudioSettings() == true){
		audio.Play();
		}
        child.transform.FindChild("CFXM3_ResurrectionLight_Circle_Looped").particleSystem.Play();
        child.transform.FindChild("Sprite (flower upper part)").GetComponent<TweenPosition>().enabled = true;
    }
}
