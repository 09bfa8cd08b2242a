/*
 * A bomb block that, once triggered, plays a fuse sound and animation and explodes 1.5 s later.
 * The explosion shakes the camera, hits the player character if it is within 1.5 units, bumps a
 * bombs counter, releases the smoke effect and flags the block for clearing. Update then turns the
 * bomb's cell and its four side neighbours into EmptyBlocks through removeBlock, which lights a
 * neighbouring live bomb's fuse instead, so bombs chain. SideHit flags the clearing at once and
 * still explodes later.
 */
using UnityEngine;
using System.Collections;
using DopplerInteractive.TidyTileMapper.Utilities;

public class ExplosionBlock : BlockInfo {


    /// <summary>
    /// Set by explode or SideHit; while it is true and the object exists, each Update clears the
    /// five cells again.
    /// </summary>
    bool destroyObject = false;

    /// <summary>
    /// Read by other bombs' removeBlock: a bomb already marked destroyed is replaced like any block
    /// instead of having its fuse lit.
    /// </summary>
    public bool destroyed = false;
    public bool exploding = false;

    public GameObject child;
    GameObject devil;

    AnimationClip clip;

    public AudioClip BombTimer;
    public AudioClip BombExplode;

	// Use this for initialization
	protected override void Start () 
    {
        devil = GameObject.Find("Devy");

        child = transform.FindChild("Bomb").gameObject;
        // Moves the smoke effect under the Bomb child so explode finds it there through
        // child.transform.
        transform.FindChild("CFX_SmokeExplosionAlt").parent = child.transform;

        base.Start();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // A block with children sits in its map cell through OrientedBlock; with none, the cell
        // comes from the child's OCDPatrollingEntity and its parentMap.
        if (destroyObject && transform.childCount > 0)
        {
            int x = (int)GetComponent<OrientedBlock>().x;
            int y = (int)GetComponent<OrientedBlock>().y;
            BlockMap pMap = GetComponent<OrientedBlock>().blockMap;

            // Marked before clearing so the last call, on the bomb's own cell, replaces it instead
            // of relighting its fuse.
            destroyed = true;
            removeBlock(pMap, x + 1, y);
            removeBlock(pMap, x, y + 1);
            removeBlock(pMap, x - 1, y);
            removeBlock(pMap, x, y - 1);            
            removeBlock(pMap, x, y);
        }
        else if (destroyObject && transform.childCount == 0)
        {
            int x = (int)child.GetComponent<OCDPatrollingEntity>().x;
            int y = (int)child.GetComponent<OCDPatrollingEntity>().y;
            BlockMap pMap = child.GetComponent<OCDPatrollingEntity>().parentMap;

            destroyed = true;
            removeBlock(pMap, x + 1, y);
            removeBlock(pMap, x, y + 1);
            removeBlock(pMap, x - 1, y);
            removeBlock(pMap, x, y - 1);            
            removeBlock(pMap, x, y);
        }
       
	}

    void setDestroyed()
    {
        destroyed = true;
    }

    /// <summary>
    /// True only when the given bomb's child has an OCDPatrollingEntity that is enabled; a missing
    /// or disabled component gives false.
    /// </summary>
    bool isMoving(GameObject go)
    {

        if (!go.GetComponent<ExplosionBlock>().child.GetComponent<OCDPatrollingEntity>())
        {
            return false;
        }        

        if (!go.GetComponent<ExplosionBlock>().child.GetComponent<OCDPatrollingEntity>().enabled)
        {
            return false;
        }

        return true;
       
    }

    /// <summary>
    /// Clears one cell to an EmptyBlock. A neighbouring bomb not yet destroyed has its fuse lit
    /// instead and keeps its cell; MovingTwo cells are never cleared. An empty cell gets an
    /// EmptyBlock too; a cell past the map's edge is left alone.
    /// </summary>
    void removeBlock(BlockMap map, int x, int y)
    {
        Block victim = BlockUtilities.GetBlockAt(map, x, y, 0);

        if (victim)
        {
            if (victim.gameObject.tag == "ExplosionObstacle" && !victim.gameObject.GetComponent<ExplosionBlock>().destroyed)
            {
                victim.gameObject.GetComponent<ExplosionBlock>().Hit(true);
                return;
            }
            else if(victim.gameObject.tag == "MovingTwo")
            {
                return;
            }
            else if (victim.gameObject.tag == "NormalBlock")
            {
                // PlayerPrefs.GetInt returns 0 for a missing key, so the first blown-up normal
                // block stores 1 before the achievement check.
                PlayerPrefs.SetInt("explodenormal", PlayerPrefs.GetInt("explodenormal") + 1);
                GameManager.instance.checkAchievmentByName("explodenormal", PlayerPrefs.GetInt("explodenormal"));
            }
            else if (victim.gameObject.tag == "SpikeBlock")
            {
                PlayerPrefs.SetInt("explodespike", PlayerPrefs.GetInt("explodespike") + 1);
                GameManager.instance.checkAchievmentByName("explodespike", PlayerPrefs.GetInt("explodespike"));
            }

            // When the victim has no children, this bomb's own child object is destroyed, not the
            // victim's.
            if (victim.transform.childCount == 0)
            {
                Destroy(child);
            }

            BlockLibrary blockLibrary = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
            Block blockPrefab = blockLibrary.GetBlockByName("EmptyBlock");
            // The replacement is a fresh copy of the EmptyBlock prefab, renamed to drop the suffix
            // Unity adds to clones.
            Block newBlock = Instantiate(blockPrefab) as Block;
            newBlock.name = blockPrefab.name;
            map.SetBlockAt(x, y, 0, newBlock, true);
        }
        else
        {
            if (!BlockUtilities.IsWithinMapBounds(map, x, y, 0))
            {
                return;
            }

            BlockLibrary blockLibrary = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
            Block blockPrefab = blockLibrary.GetBlockByName("EmptyBlock");
            Block newBlock = Instantiate(blockPrefab) as Block;
            newBlock.name = blockPrefab.name;
            map.SetBlockAt(x, y, 0, newBlock, true);
        }    
    }

    void OnTriggerEnter(Collider collider)
    {
    }

    void explode()
    {
        transform.FindChild("Sounds").audio.clip = BombExplode;
        transform.FindChild("Sounds").audio.spread = 180;
        transform.FindChild("Sounds").audio.volume = .7f;
		if(GameManager.instance.GetAudioSettings() == true){
			transform.FindChild("Sounds").audio.Play();
		}
        transform.FindChild("Sounds").gameObject.GetComponent<Sounds3DDestroy>().Remove();
        // The Sounds object is detached from the bomb so the explosion sound can go on after the
        // bomb's objects are removed.
        transform.FindChild("Sounds").gameObject.transform.parent = null;

        devil.gameObject.transform.parent.gameObject.GetComponent<CameraShake>().shakeNow = true;

        // Every collider within 1.5 units of the bomb whose object is named Devy gets bombed(), so
        // several such colliders each trigger it.
        Collider[] collideArray = Physics.OverlapSphere(transform.position, 1.5f);
        foreach (Collider c in collideArray)
        {
            if (c.gameObject.name == "Devy")
            {
                c.gameObject.GetComponent<DevilCharacterController>().bombed();
            }
        }

        int count = PlayerPrefs.GetInt("Bombs_Destroyed");
        count++;
        PlayerPrefs.SetInt("Bombs_Destroyed", count);


        // The smoke is shown, started and detached only while the child still holds it; detaching
        // lets it outlive the child that removeBlock may destroy.
        if (child.transform.childCount > 0)
        {
            NGUITools.SetActive(child.transform.FindChild("CFX_SmokeExplosionAlt").gameObject, true);
            child.transform.FindChild("CFX_SmokeExplosionAlt").particleSystem.Play();
			child.transform.FindChild("CFX_SmokeExplosionAlt").gameObject.GetComponent<CFX_AutoDestructShuriken>().ParicleStart();
            child.transform.FindChild("CFX_SmokeExplosionAlt").parent = null;
        }

        destroyObject = true;

    }

    public void Hit(bool explode)
    {
        transform.FindChild("Sounds").audio.clip = BombTimer;
        transform.FindChild("Sounds").audio.spread = 180;
		if(GameManager.instance.GetAudioSettings() == true){
        transform.FindChild("Sounds").audio.Play();
		}
        child.animation.Play();
        // explode is invoked by name after 1.5 s, matching the fuse animation and timer sound
        // started here.
        Invoke("explode", 1.5f);
    }

    /// <summary>
    /// Unlike Hit, it plays no fuse sound and sets destroyObject now, so cells are cleared from the
    /// next Update, before the delayed explode.
    /// </summary>
    public void SideHit(bool explode)
    {
        child.animation.Play();

        destroyObject = true;
        Invoke("explode", 1.5f);
    }
    /// <summary>
    /// Polls every half second until the child's smoke effect and its sub-systems have stopped,
    /// then removes this block from its map cell and ends.
    /// </summary>
    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(.5f);

            if (!child.transform.FindChild("CFX_SmokeExplosionAlt").particleSystem.IsAlive(true))
            {
                int x = (int)GetComponent<OrientedBlock>().x;
                int y = (int)GetComponent<OrientedBlock>().y;
                BlockMap pMap = GetComponent<OrientedBlock>().blockMap;
                BlockUtilities.RemoveBlockFromMap(pMap, x, y, 0, true, true);
                break;
            }
        }
    }
}
