// Stand-in for Tidy Tile Mapper's utilities (the tile mapper is outside code): BlockUtilities hands
// block placing and lookup to the BlockMap; EntityController keeps reserved cells per map name.
using System.Collections.Generic;
using UnityEngine;

namespace DopplerInteractive.TidyTileMapper.Utilities
{
	public static class BlockUtilities
	{
		public static Block GetBlockAt(BlockMap map, int x, int y, int z) { return map.GetBlockAt(x, y, z); }

		public static void AddBlockToMap(BlockMap map, Block block, bool randomise, int variation, bool refreshSurroundings, int x, int y, int z = 0, bool destroyExisting = true, bool refreshMap = true)
		{
			map.SetBlockAt(x, y, z, block, destroyExisting);
		}

		public static void RemoveBlockFromMap(BlockMap map, int x, int y, int z, bool destroy = true, bool refreshSurroundings = true)
		{
			map.SetBlockAt(x, y, z, null, destroy);
		}

		public static bool IsWithinMapBounds(BlockMap map, int x, int y, int z)
		{
			return x >= 0 && x < map.width && y >= 0 && y < map.height && z >= 0 && z < map.depth;
		}
	}

	public class EntityController
	{
		static EntityController instance;
		readonly HashSet<(string, Vector3)> reserved = new HashSet<(string, Vector3)>();

		public static EntityController GetInstance() { return instance ?? (instance = new EntityController()); }

		public void ReserveBlock(string mapName, Vector3 cell) { reserved.Add((mapName, cell)); }

		public void UnreserveBlock(string mapName, Vector3 cell) { reserved.Remove((mapName, cell)); }

		// Only the default map's reservations are asked about.
		public bool CanMoveTo(int x, int y, int z) { return !reserved.Contains(("Default", new Vector3(x, y, z))); }
	}
}
