/*
 * A single GameManager object carries state across scenes: the current level, the menu page, the
 * mushroom count and a few flags. It passes settings reads and writes straight to DatabaseGetter.
 * Mushroom and potion counts are kept in PlayerPrefs and saved on every change. Awake sets the
 * static instance, loads the mushroom count and keeps the object alive through scene loads. Update
 * asks the achievements manager for a new unlock each frame and shows a banner for it. While
 * showingAchievement is set, that per-frame check is skipped.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Awake assigns this without checking for an existing one, so the most recently awoken
	/// GameManager wins.
	/// </summary>
	public static GameManager instance = null;
	
	[HideInInspector]
	public bool backToMenu;
	public enum ControllerType{
		 LeftRightAndShootAnywhere =0,
		 JoystickAndShootButton = 1,
		 JoystickAndShootAnywhere = 2
	
	}
	public ControllerType controllerType = ControllerType.LeftRightAndShootAnywhere;

	[HideInInspector]
	public int currentLevel = -1;
	
	[HideInInspector]
	public int currentCountryPage= 1;
	
	[HideInInspector]
	public int mushrooms;
	[HideInInspector]
	public bool BackFromInGame;
	[HideInInspector]
	public bool showingAchievement;
	private AchievementsManager achMan;
	
	void Awake(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate=60;
		
		instance = this;
		// PlayerPrefs.GetInt returns 0 when the key has never been written, so a fresh install
		// starts with 0 mushrooms.
		mushrooms = PlayerPrefs.GetInt("mushrooms");
		
		// Keeps this object through Application.LoadLevel, so currentLevel and the flags survive
		// switching between the menu and game scenes.
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The conditional skips the achievement check entirely while a banner is up, so no
		// database lookup runs on those frames.
		AchievementsInfo unlocked = showingAchievement ? null : Achievements().CheckForAchievements();
		if(unlocked != null)
			PresentAchievementBanner(unlocked.achievementID);
	}
	
	public bool GetAudioSettings()
	{
		return DatabaseGetter.getSoundSettings();
		
	}
	public void SetAudioSettings(bool isOn)
	{
		DatabaseGetter.updateSoundSettings(isOn);
	}
	
	public int GetControlsType()
	{
		return DatabaseGetter.getControlsSettings();
	}
	public void SetControlsType(int type)
	{
		DatabaseGetter.updateControlSettings(type);		
	}

	public string GetLanguage()
	{
		return DatabaseGetter.getLanguageSettings();
	}
	public void SetLanguage(string language)
	{
		DatabaseGetter.updateLanguageSettings(language);		
	}
	
	public void PresentAchievementBanner(int achievementID)
	{
		AchievementsManager achMan = Achievements();
		AchievementsInfo achievement = achMan.getAchievementByID(achievementID);
		GameObject banner = Instantiate(Resources.Load("AchievementBanner")) as GameObject;
		banner.GetComponent<AchievementBanner>().initialize(achievement);
		showingAchievement = true;
	}
	
	public void updateMushrooms(int delta)
	{
		// No clamping is done; with 5 mushrooms, a delta of -7 stores -2.
		mushrooms += delta;
		PlayerPrefs.SetInt("mushrooms", mushrooms);
		PlayerPrefs.Save();
	}
	public void updatePotions(int delta)
	{
		// Potions are not cached in a field: the count is read, changed and written back in
		// PlayerPrefs, starting from 0 if the key is missing.
		PlayerPrefs.SetInt("potions", PlayerPrefs.GetInt("potions") + delta);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Made on first use, once the database is in place, and kept so unlocks stay counted.
	/// </summary>
	AchievementsManager Achievements()
	{
		if(achMan == null)
			achMan = new AchievementsManager();
		return achMan;
	}
	public void checkAchievmentByName(string name, int count)
	{
		AchievementsInfo unlocked = Achievements().checkAchievementByName(name, count);
		if(unlocked != null)
			PresentAchievementBanner(unlocked.achievementID);
	}
	public void updateAchievements()
	{
		Achievements().updateDBAchievements();
	}
}
