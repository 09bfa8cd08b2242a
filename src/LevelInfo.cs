/*
 * Plain data for one level; LevelsMenu reads levelNumber, unlocked, and the mushroom, time and
 * potion flags, checking each flag against 1.
 */
using UnityEngine;

public class LevelInfo {
	public int worldID;
	public string levelName;
	public int levelID;
	public string levelBG;
	public int levelTime;
	public int starsToUnlock;
	public int stars;
	public string type;
	public int unlocked;
	public string levelNumber;
	public int mapID;
	public int numberOfBalls;
	public int tutorialID;
	public int mushroom;
	public int time;
	public int potion;
	public int score;
}
