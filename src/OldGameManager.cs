using UnityEngine;

public class OldGameManager : MonoBehaviour {
	
	public static OldGameManager instance = null;
	
	[HideInInspector]
	public bool backToMenu;
	/// <summary>
	/// Explicit values, since controls are read and saved as plain ints.
	/// </summary>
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
	
	/// <summary>
	/// Each Awake replaces instance, so the newest copy wins. DontDestroyOnLoad keeps it across
	/// scenes.
	/// </summary>
	void Awake(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate=60;
		
		instance = this;
		
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Each call goes to the database; nothing is cached here.
	/// </summary>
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
		AchievementsManager achMan = new AchievementsManager();
		AchievementsInfo temp = achMan.getAchievementByID(achievementID);
	}
}
