/*
 * Holds a BlockMap reference and a block state enum. Awake calls TreatBlocks, and ChangeName
 * derives a block name.
 */
using UnityEngine;

public class BlocksManager : MonoBehaviour
{
    public BlockMap map;

    public enum BlockState
    {
        S_Normal,
        S_FreezTime,
        S_Explosion,
        S_Remove,
    }

    void Awake()
    {
        TreatBlocks();
    }

    void TreatBlocks()
    {
    }

    /// <summary>
    /// Drops the first five characters, parses the rest and adds one, so "Block7" gives "Block8". A
    /// name of five characters or fewer, or a suffix that is not a number, throws.
    /// </summary>
    public static string ChangeName(string blockName)
    {
        string blockNumber = blockName.Substring(5);
        int increment = (int.Parse(blockNumber) + 1);
        return ("Block" + increment.ToString());
    }
    
    public void SoundBlock()
    {
        
    }
}
