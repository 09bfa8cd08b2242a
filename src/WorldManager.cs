/*
 * Loads all world records from DatabaseGetter when constructed. It answers name and ID lookups by
 * linear scan, returning the first match or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldManager {
	
	public List<WorldInfo> worlds = new List<WorldInfo>();
	
	public WorldManager() {
		worlds = DatabaseGetter.getWorlds();
	}

	public WorldInfo getWorldByName(string worldName){
		for(int i = 0 ; i < worlds.Count;i++){
			if(worlds[i].worldName == worldName){
				return worlds[i];
			}
		}
		return null;
	}
	
	public WorldInfo getWorldByID(int worldID){
		for(int i = 0 ; i < worlds.Count;i++){
			if(worlds[i].worldID == worldID){
				return worlds[i];
			}
		}
		return null;
	}
	
	public int getStarsToUnlockByID(int worldID){
		for(int i = 0 ; i < worlds.Count;i++){
			if(worlds[i].worldID == worldID){
				return worlds[i].starsToUnlock;
			}
		}
		// An unknown worldID gives 0, the same as a world that needs no stars.
		return 0;
	}

}
