/*
 * Plain data naming one collectable and the world and level it belongs to.
 */
using UnityEngine;

public class CollectableInfo
{
	public int collectableID;
	public string collectableName;
	public string collectableImage;
	public int worldID;
	public int levelID;
}
