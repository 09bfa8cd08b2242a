/*
 * Holds an inspector-set array of blocks plus a BlockMap reference, and looks up a block by name.
 */
using UnityEngine;

public class BlockLibrary : MonoBehaviour
{
    public Block[] availableBlocks;
    public BlockMap map;

    public Block GetBlockByName(string name)
    {
        for (int index = 0; index < availableBlocks.Length; index++)
        {
            // Null slots are skipped; the first name match wins, and a miss logs a warning and
            // returns null.
            if (availableBlocks[index] != null && availableBlocks[index].name == name)
            {
                return availableBlocks[index];
            }
        }

        Debug.LogWarning("No Block found for name: " + name);
        return null;
    }

}
