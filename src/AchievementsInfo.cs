/*
 * Plain data for one achievement: its texts, icon, platform IDs, type, target count, unlock flag
 * and points, with no behaviour.
 */
using UnityEngine;

public class AchievementsInfo

{
	public int achievementID;
	public string beforeDescription;
	public string afterDescription;
	public string iconName;
	public string gamecenterID;
	public string androidID;
	public string achievementType;
	public int achievementCount;
	public int unlocked;
	public int points;
	public int achievementValue;
}
