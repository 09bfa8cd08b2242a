/*
 * Moves a block one cell per hit in a fixed direction on the tile map. Start turns the block to
 * face its direction and caches its child and the BlockLibrary. Hit only raises a flag; the next
 * Update checks the neighbouring cell and writes this block into it when that cell is missing,
 * EmptyBlock or Void. Upward moves are delayed by 0.2 seconds and run in LateUp.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;


public class OneDirectionBlock : BlockInfo {

    /*
     * Blocks that move only in one direction
     *
     * 
     * 
     * Directions: Down , Up, Left, Right
    */


    public GameObject child;
    /// <summary>
    /// Start, Update and LateUp map these to z rotations: Right 0, Down 90, Left 180, Up 270
    /// degrees.
    /// </summary>
    public enum Direction { Down, Up, Left, Right };
    public Direction direction;
	private BlockLibrary blockLibrary;
    /// <summary>
    /// Set by Hit and cleared by the next Update, so each hit gives at most one step.
    /// </summary>
    private bool walk; 

    // Use this for initialization
    void Start()
    {
        child = transform.FindChild("MoveYouMove").GetChild(0).gameObject;

	    blockLibrary = UnityEngine.GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
        
        switch (direction)
        {
            case Direction.Down:
                transform.localRotation = Quaternion.Euler(0, 0, 90);
                break;
            case Direction.Up:
                transform.localRotation = Quaternion.Euler(0, 0, 270);
                break;
            case Direction.Right:
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
            case Direction.Left:
                transform.localRotation = Quaternion.Euler(0, 0, 180);
                break;
            default:
                break;
        }


        child = transform.GetChild(0).gameObject;
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        if (walk)
        {
            walk = false;
            int x = GetComponent<OrientedBlock>().x;
            int y = GetComponent<OrientedBlock>().y;

            BlockMap map = GetComponent<OrientedBlock>().blockMap;

            // The block found in this cell; it is written into the target cell when the move is
            // allowed.
            Block thisBlock = BlockUtilities.GetBlockAt(map, x, y, 0);


            Block nextBlock = null;

            switch (direction)
            {
                case Direction.Down:
                    // On this map, down means y plus one.
                    nextBlock = BlockUtilities.GetBlockAt(map, x, y + 1, 0);
                    if (nextBlock != null)
                    {
                        // Moves only into a cell named EmptyBlock or Void, or one where GetBlockAt
                        // returns null; any other block stops the move. Down stops at row 20: a
                        // block at y 19 may step to 20, while one at 20 stays.
                        if (nextBlock.gameObject.name.Equals("EmptyBlock")
                            || nextBlock.gameObject.name.Equals("Void"))
                        {
                            if (y < 20)
                                map.SetBlockAt(x, y + 1, 0, thisBlock);

                        }
                    }
                    else
                    {
                        if (y < 20)
                        map.SetBlockAt(x, y + 1, 0, thisBlock);
                    }

                    break;
                case Direction.Up:

                    // Upward moves are delayed by 0.2 seconds; LateUp reads the coordinates again
                    // when it runs.
                    Invoke("LateUp", 0.2f);

                    break;
                case Direction.Right:
                    // Right and Left apply the same cell test but have no column limit.
                    nextBlock = BlockUtilities.GetBlockAt(map, x + 1, y, 0);
                    if (nextBlock != null)
                    {
                        if (nextBlock.gameObject.name.Equals("EmptyBlock")
                            || nextBlock.gameObject.name.Equals("Void"))
                        {
                            map.SetBlockAt(x + 1, y, 0, thisBlock);

                        }
                    }
                    else
                    {
                        map.SetBlockAt(x + 1, y, 0, thisBlock);
                    }

                    break;
                case Direction.Left:
                    nextBlock = BlockUtilities.GetBlockAt(map, x - 1, y, 0);
                    if (nextBlock != null)
                    {
                        if (nextBlock.gameObject.name.Equals("EmptyBlock")
                            || nextBlock.gameObject.name.Equals("Void"))
                        {
                            map.SetBlockAt(x - 1, y, 0, thisBlock);

                        }

                    }
                    else
                    {
                        map.SetBlockAt(x - 1, y, 0, thisBlock);
                    }
                    break;
                default:
                    break;



            }
            // The rotation is set again after the move, so the block keeps facing its direction.
            switch (direction)
            {
                case Direction.Down:
                    transform.localRotation = Quaternion.Euler(0, 0, 90);
                    break;
                case Direction.Up:
                    transform.localRotation = Quaternion.Euler(0, 0, 270);
                    break;
                case Direction.Right:
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                    break;
                case Direction.Left:
                    transform.localRotation = Quaternion.Euler(0, 0, 180);
                    break;
                default:
                    break;
            }

        }
    
    }

    void LateUp()
    {
        int x = GetComponent<OrientedBlock>().x;
        int y = GetComponent<OrientedBlock>().y;

        BlockMap map = GetComponent<OrientedBlock>().blockMap;

        Block thisBlock = BlockUtilities.GetBlockAt(map, x, y, 0);


        Block nextBlock = null;

        nextBlock = BlockUtilities.GetBlockAt(map, x, y - 1, 0);
        if (nextBlock != null)
        {
            if (nextBlock.gameObject.name.Equals("EmptyBlock")
                || nextBlock.gameObject.name.Equals("Void"))
            {
                // Up stops at row 13: a block at y 14 may step to 13, while one at 13 stays.
                if (y > 13)
                    map.SetBlockAt(x, y - 1, 0, thisBlock);
            }
        }
        else
        {
            if (y > 13)
                map.SetBlockAt(x, y - 1, 0, thisBlock);
        }

        // LateUp serves only upward moves, so it always restores the Up rotation.
        transform.localRotation = Quaternion.Euler(0, 0, 270);

        
    }
	
	//Called from HitCheck.cs
	public void Hit()
	{
        walk = true;
	}

    

	


}
