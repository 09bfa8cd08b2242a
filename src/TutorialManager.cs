/*
 * Loads all tutorial records from DatabaseGetter when constructed. It then answers lookups by
 * level, which returns every match in list order, and by ID, which returns the first match or
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager {
	
	public List<TutorialInfo> tutorials = new List<TutorialInfo>();
	
	public TutorialManager() {
		tutorials = DatabaseGetter.getTutorials();
	}
	
	/// <summary>
	/// Never returns null; a level with no tutorials yields an empty list, so callers can loop over
	/// it directly.
	/// </summary>
	public List<TutorialInfo> getTutorialByLevel(int levelID){
		List<TutorialInfo> tempTutorials = new List<TutorialInfo>();
		
		for(int i = 0 ; i < tutorials.Count;i++){
			if(tutorials[i].tutorialLevel == levelID){
				tempTutorials.Add(tutorials[i]);
			}
		}
		
		return tempTutorials;
	}
	
	public TutorialInfo getTutorialByID(int tutorialID){
		for(int i = 0 ; i < tutorials.Count;i++){
			if(tutorials[i].tutorialID == tutorialID){
				return tutorials[i];
			}
		}
		return null;
	}
	
	public string getTutorialNameByID(int tutorialID){
		for(int i = 0 ; i < tutorials.Count;i++){
			if(tutorials[i].tutorialID == tutorialID){
				return tutorials[i].tutorialName;
			}
		}
		return null;
	}
	
	public string getTutorialTitleByID(int tutorialID){
		for(int i = 0 ; i < tutorials.Count;i++){
			if(tutorials[i].tutorialID == tutorialID){
				return tutorials[i].tutorialTitle;
			}
		}
		return null;
	}
}
