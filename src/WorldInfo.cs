/*
 * Plain data for one world: name, icon, unlock flag, stars needed and display order.
 */
using UnityEngine;

public class WorldInfo {
	public int worldID;
	public string worldName;
	public string iconName;
	public int Unlocked;
	public int starsToUnlock;
	public int order;
}
