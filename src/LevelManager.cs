/*
 * Loads every level record from DatabaseGetter when constructed, so each new LevelManager reads
 * the database again. Each lookup scans the list and returns the first match by name, ID or world.
 * Object lookups return null for no match, number lookups return 0, and the world filter returns
 * an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager
{
	/// <summary>
	/// The constructor replaces this empty list with the database result.
	/// </summary>
	public List<LevelInfo> levels = new List<LevelInfo>();
	
	public LevelManager(){
		levels = DatabaseGetter.getLevels();
	}
	
	public LevelInfo getLevelByName(string levelName){
		for(int i = 0 ; i < levels.Count;i++){
			if(levels[i].levelName == levelName){
				return levels[i];
			}
		}
		return null;
	}
	public LevelInfo getLevelByID(int levelID){
		for(int i = 0 ; i < levels.Count;i++){
			if(levels[i].levelID == levelID){
				return levels[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Returns a new list, empty when no level has that worldID, and keeps database order.
	/// </summary>
	public List<LevelInfo> getLevelsByWorldID(int worldID){
		List<LevelInfo> tempLevels = new List<LevelInfo>();
		
		for(int i = 0 ; i < levels.Count;i++){
			if(levels[i].worldID == worldID){
				tempLevels.Add(levels[i]);
			}
		}
		return tempLevels;
	}
	public int getNumberOfBallsByID(int levelID){
		for(int i = 0 ; i < levels.Count;i++){
			if(levels[i].levelID == levelID){
				return levels[i].numberOfBalls;
			}
		}
		// A return of 0 cannot be told apart from a level whose count really is 0.
		return 0;
	}
	
	public int getWorldIDByID(int levelID){
		for(int i = 0 ; i < levels.Count;i++){
			if(levels[i].levelID == levelID){
				return levels[i].worldID;
			}
		}
		return 0;
	}
	
	public int getLevelTimeByID(int levelID){
		for(int i = 0 ; i < levels.Count;i++){
			if(levels[i].levelID == levelID){
				return levels[i].levelTime;
			}
		}
		return 0;
	}

	public int getTutorialIDByLevelID(int levelID)
	{
		for(int i = 0 ; i < levels.Count;i++)
		{
			if(levels[i].levelID == levelID)
			{
				return levels[i].tutorialID;
			}
		}
		return 0;
	}
	

}
