// Stand-in for Tidy Tile Mapper's block grid (the tile mapper is outside code): Block, OrientedBlock,
// BlockMap and PatrollingEntity. Cells: x to the right, y in rows growing downward, z layers; a
// placed block goes under the map's child "MapChunk<z>" at (x * tileSize, -y * tileSize, 0).
using System.Collections.Generic;
using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;

public class Block : MonoBehaviour
{
	public bool isNullBlock, actAsEmptyBlock;
}

public class OrientedBlock : Block
{
	public int x, y, z;
	public BlockMap blockMap;
	public bool retainCollider = true;
}

public class BlockMap : MonoBehaviour
{
	public float tileSize = 1f;
	public int width = 32, height = 22, depth = 1;
	readonly Dictionary<(int, int, int), Block> cells = new Dictionary<(int, int, int), Block>();

	// A block already in the map leaves its old cell; a null block just empties the cell.
	public void SetBlockAt(int x, int y, int z, Block block, bool destroyExisting = true)
	{
		foreach (var cell in cells)
			if (ReferenceEquals(cell.Value, block)) { cells.Remove(cell.Key); break; }
		Block old;
		if (cells.Remove((x, y, z), out old) && destroyExisting && old != null && !ReferenceEquals(old, block))
			Destroy(old.gameObject);
		if (block == null) return;
		cells[(x, y, z)] = block;
		Transform chunk = transform.FindChild("MapChunk" + z) ?? Engine.Child(gameObject, "MapChunk" + z).transform;
		block.transform.parent = chunk;
		block.transform.localPosition = new Vector3(x * tileSize, -y * tileSize, 0);
		OrientedBlock oriented = block.GetComponent<OrientedBlock>();
		if (oriented == null) return;
		oriented.x = x; oriented.y = y; oriented.z = z;
		oriented.blockMap = this;
	}

	public Block GetBlockAt(int x, int y, int z)
	{
		Block block;
		if (!BlockUtilities.IsWithinMapBounds(this, x, y, z) || !cells.TryGetValue((x, y, z), out block)) return null;
		return block != null ? block : null;
	}
}

// The moving is done by the game's OCDPatrollingEntity, which derives from this.
public class PatrollingEntity : MonoBehaviour
{
	public enum PatrolAxis { Horizontal, Vertical }
	public PatrolAxis patrolAxis;
	public bool isMoving;
	public bool initializeOnAwake = true;
}
