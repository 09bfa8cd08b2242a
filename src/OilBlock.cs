/*
 * Handles oil blocks that either catch fire or get collected when hit. Hit records the hit column
 * and sets one of two flags. The next Update consumes that flag and calls ConvertOilToFire or
 * SuckOil with blockChild's collider. Both routines spread along the row: ConvertOilToFire swaps
 * neighbouring Oil-tagged blocks for Fire blocks. SuckOil collects adjacent oil that has not been
 * collected yet, adding to a saved counter and to the on-screen score for each block.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;

public class OilBlock : BlockInfo {

    /// <summary>
    /// Set once this block has been collected. Neighbours check it, so the sideways spread never
    /// collects the same block twice.
    /// </summary>
    public bool suckedOil;
    private bool destroyObject;
    private bool setOnFire;
    public TweenScale scaleBoxTween;
    public TweenScale scaleOil;
    private GameObject scoreLabel;
    BlockMap map;
    /// <summary>
    /// Column where the hit happened, set in Hit. ConvertOilToFire rewinds to it before scanning
    /// leftward.
    /// </summary>
    private int originalX;
    public GameObject child;

    // Use this for initialization
    protected override void Start()
    {
        
        child = transform.GetChild(0).gameObject;
        scoreLabel = UnityEngine.GameObject.Find("ScoreLabel");
        base.Start();

    }

    // Update is called once per frame
    void Update()
    {
	
		// Hit sets the two flags as opposites, so only one branch runs per hit, and its flag is
		// cleared afterwards.
		if (setOnFire)
        {
            ConvertOilToFire(blockChild.collider);
          
        setOnFire = false;
        }

        else if (destroyObject)
        {

            SuckOil(blockChild.collider);
              
						
			destroyObject = false;

        }
    }


    void ConvertOilToFire(Collider col)
    {

        // The collider's parent carries the OrientedBlock whose x and y locate the cell to
        // replace.
        int x = col.transform.parent.gameObject.GetComponent<OrientedBlock>().x;
        int y = col.transform.parent.gameObject.GetComponent<OrientedBlock>().y;
        map = col.transform.parent.gameObject.GetComponent<OrientedBlock>().blockMap;



        BlockLibrary blockLibrary = UnityEngine.GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();

        Block blockPrefab = blockLibrary.GetBlockByName("Fire");


        Block newBlock = Instantiate(blockPrefab) as Block;

        BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y);

        Block fireBlock = BlockUtilities.GetBlockAt(map, x, y , 0);
        // Scans rightward while the newly placed block is tagged Fire. Each Oil neighbour is set
        // on fire by recursion, which spreads further from that block, and the first cell without
        // oil ends the scan.
        while (fireBlock.gameObject.tag == "Fire")
        {
            x++;
            Block rightBlock = BlockUtilities.GetBlockAt(map, x, y, 0);
            if (rightBlock && rightBlock.gameObject.tag == "Oil")
            {

                ConvertOilToFire(rightBlock.transform.GetComponent<OilBlock>().blockChild.transform.collider);

            }

            else
            {
                break;
            }
        
            
        }
        // Recursive calls run on this same instance, so every one of them rewinds x to the
        // original hit column before scanning left.
        x = originalX;
        while (fireBlock.gameObject.tag == "Fire")
        {
            x--;
            Block leftBlock = BlockUtilities.GetBlockAt(map, x, y, 0);
            if (leftBlock && leftBlock.gameObject.tag == "Oil")
            {
                ConvertOilToFire(leftBlock.transform.GetComponent<OilBlock>().blockChild.transform.collider);

            }

            else
            {
                break;
            }
        

        } 


    }

    void destroyChildren(GameManager sprite)
    {

    }
	
	void SuckOil(Collider col)
	{
        //Add 1 to total Oil
        int tot = PlayerPrefs.GetInt("Oil_Collected");
        tot++;
        PlayerPrefs.SetInt("Oil_Collected",tot);

		Transform parent = blockChild.transform;

        UISprite brokenBox = parent.FindChild("Sprite (oilcontainer)").gameObject.GetComponent<UISprite>();
        
        brokenBox.spriteName = "oilcontainerbroken";
        brokenBox.transform.localScale = new Vector3(0.64f, 0.64f, 1.0f);

        // Destroy removes only the UISprite component and is deferred to the end of the frame, so
        // brokenBox.transform is still usable below. Its child objects are destroyed separately.
        Destroy(brokenBox);  //delete box component

        foreach (Transform child in brokenBox.transform)
        {
            Destroy(child.gameObject);
        }
        
        
        // The blast origin is offset by up to one unit in x and y, so the Character piece is
        // pushed at a varying angle.
        Vector3 explosionPos = new Vector3(parent.position.x + Random.Range(-1f, 1f), parent.position.y + Random.Range(-1f, 1f), parent.position.z);

        parent.FindChild("Character").rigidbody.AddExplosionForce(200, explosionPos, 50);
        
        // Marked before the spread below, so a neighbour that looks back at this block sees it as
        // already collected and stops.
        suckedOil = true;;

        scoreLabel.GetComponent<ScoreLabelScript>().totalScore++;

        int x = this.gameObject.GetComponent<OrientedBlock>().x;
        int y = this.gameObject.GetComponent<OrientedBlock>().y;



        map = this.gameObject.GetComponent<OrientedBlock>().blockMap;


        
        Block oilBlock = BlockUtilities.GetBlockAt(map, x, y , 0);
        // Collects rightward oil by recursion while the neighbour exists, is not a null block, is
        // tagged Oil and is not yet sucked. Example: oil at columns 4, 5 and 6, hit at 5. Block 5
        // collects 6; block 6 finds no oil at 7 and sees 5 already sucked. Back at 5, the second
        // look at 6 finds it collected, so the loop breaks.
        while(oilBlock.gameObject.tag == "Oil")
        {
            int rightX = this.gameObject.GetComponent<OrientedBlock>().x + 1;
            int rightY = this.gameObject.GetComponent<OrientedBlock>().y;

            map = this.gameObject.GetComponent<OrientedBlock>().blockMap;

            Block rightBlock = BlockUtilities.GetBlockAt(map, rightX, rightY, 0);
            if(rightBlock){
                if(!rightBlock.isNullBlock){
                    OilBlock oilBlockScript = (OilBlock)rightBlock.gameObject.GetComponent(typeof(OilBlock));
                    if(rightBlock.gameObject.tag == "Oil" && !oilBlockScript.suckedOil){
                        rightBlock.gameObject.GetComponent<OilBlock>().SuckOil(rightBlock.transform.GetChild(0).transform.collider);
                    }else
                    {
                        break;
                    }
                }else{
                    break;
                }
            }else
            {
                break;
            }
        }

        // Runs the same scan toward lower columns.
        while (oilBlock.gameObject.tag == "Oil")
        {
            int leftX = this.gameObject.GetComponent<OrientedBlock>().x - 1;
            int leftY = this.gameObject.GetComponent<OrientedBlock>().y;

            map = this.gameObject.GetComponent<OrientedBlock>().blockMap;
            
            Block leftBlock = BlockUtilities.GetBlockAt(map, leftX, leftY, 0);
            if (leftBlock)
            {
                if (!leftBlock.isNullBlock)
                {
                    OilBlock oilBlockScript = (OilBlock)leftBlock.gameObject.GetComponent(typeof(OilBlock));
                    if (leftBlock.gameObject.tag == "Oil" && !oilBlockScript.suckedOil)
                    {
                        leftBlock.gameObject.GetComponent<OilBlock>().SuckOil(leftBlock.transform.GetChild(0).transform.collider);
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }
        
        // Untagging ends this block's Oil status, so later scans from neighbours treat this cell
        // as holding no oil.
        this.gameObject.tag = "Untagged";
		
	}

	//Called from HitCheck.cs
	public void Hit(bool convertToFire)
	{
        originalX = this.gameObject.GetComponent<OrientedBlock>().x;

		setOnFire = convertToFire;
		destroyObject = !convertToFire;
			
	}
	
    void ConvertToEmpty(TweenScale go)
    {
    }
}
