using UnityEngine;

/// <summary>
/// Plain record of a tutorial's id, name, title and level.
/// </summary>
public class TutorialInfo
{
	public int tutorialID;
	public string tutorialName;
	public string tutorialTitle;
	public int tutorialLevel;
}
