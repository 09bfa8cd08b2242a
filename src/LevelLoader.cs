/*
 * Runs the game scene. Start rebuilds the level through restartLevel, then opens the level's
 * tutorials and sets the sound button to match the saved setting. restartLevel clears the block
 * map, builds the current level from the database, places the camera and restarts the timer.
 * PauseGame plays the pause elements in, shows the menu and stops time. ResumeGame plays them
 * backward and restarts time, and the menu hides once the resume animation ends. The level ID
 * comes from GameManager.instance.currentLevel. Leaving the scene resets Time.timeScale to 1, so
 * the next scene does not start frozen.
 */
using UnityEngine;
using System;
using System.Linq;
using Community.CsharpSqlite.SQLiteClient;
using DopplerInteractive.TidyTileMapper.Utilities;
//Manages loading and setting up a level
public class LevelLoader : MonoBehaviour {
	//Pause Menu variables
	//the buttons objects
	public GameObject pauseMenu;
	public GameObject pauseButton;
	public GameObject leftButton;
	public GameObject leftBackground;
	public GameObject rightButton;
	public GameObject rightBackground;
	public GameObject MusicButton;
	public GameObject maincamera;
	public GameObject Devil;	
	private GameObject tutorial;
	
	public GameObject TutorialParent;
	//Animation holders
	public GameObject PauseResume;
	public GameObject PauseRestart;
	public GameObject PauseHome;
	//UI on the right and the left
	public GameObject UICenter;
	public GameObject UIRight;
	
	public GameObject levelNumberLabel;
	public GameObject goLeft;
	public GameObject goRight;
	public GameObject winScreen;
	
	
	/// <summary>
	/// Mirrors the saved sound setting: Start clears it when sound is off, and MusicButtonCall
	/// flips it on each press.
	/// </summary>
	bool Music = true;
	//Launching the next level
	public void nextLevel(){
		// GameManager survives the scene load, so the incremented ID is the level that gets built
		// when the game scene starts again.
		GameManager.instance.currentLevel++;			
		
		Application.LoadLevel("LoadingScene");
		// Time.timeScale is global and outlives the scene, so it is reset here in case the call
		// comes from a paused state.
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Walks every layer of the block map except the one tagged Devil. Layers with any other tag
	/// are destroyed whole. In an untagged layer, each block's cell is released in
	/// EntityController, and moving blocks lose their patrol and collider components.
	/// </summary>
	public static void cleanMap(){
		BlockMap bMap = GameObject.Find("BlockLibrary").gameObject.GetComponent<BlockLibrary>().map;
		int bChildren = bMap.transform.GetChildCount();

		// DestroyImmediate detaches children from the transform, so the loop walks a copy of the
		// layer list.
		foreach(Transform layer in bMap.transform.Cast<Transform>().ToArray()){
			if(layer.gameObject.tag == "Devil")
				continue;

			else if(layer.gameObject.tag != "Untagged"){
				DestroyImmediate(layer.gameObject,true);
			}
			else{
				for(int j = 0; j < layer.transform.GetChildCount(); j++){
					Transform blockTransform = layer.transform.GetChild(j);
					OrientedBlock orientedBlock = blockTransform.gameObject.GetComponent<OrientedBlock>();
					EntityController.GetInstance().UnreserveBlock("Default", new Vector3(Convert.ToInt16(orientedBlock.x), Convert.ToInt16(orientedBlock.y), 0));
					// destroy moving blocks
					BlockInfo iBlock = blockTransform.GetComponent<BlockInfo>();
					// A block with a child counts as a moving block whose mover is child 0, so the
					// components come off that child rather than the block.
					if(blockTransform.GetChildCount() > 0){
						DestroyImmediate(blockTransform.GetChild(0).gameObject.GetComponent<OCDPatrollingEntity>(), true);
						DestroyImmediate(blockTransform.GetChild(0).gameObject.GetComponent<BoxCollider>(), true);
						// orientedBlock sits on the block itself, so only blocks with a tag are
						// removed from the map; untagged ones keep their place.
						if(orientedBlock.gameObject.tag!="Untagged")
							BlockUtilities.RemoveBlockFromMap (bMap, Convert.ToInt16 (orientedBlock.x), Convert.ToInt16 (orientedBlock.y), 0, true, true);
					}
					else if(iBlock != null)
					{
						// A block with no child is moving when either MovingLeft or MovingRight is
						// above zero, and then the components sit on the block itself.
						if(iBlock.MovingLeft > 0 || iBlock.MovingRight > 0)
						{
		 					DestroyImmediate(blockTransform.gameObject.GetComponent<OCDPatrollingEntity>(), true);
							DestroyImmediate(blockTransform.gameObject.GetComponent<BoxCollider>(), true);
							if(orientedBlock.gameObject.tag!="Untagged")
								BlockUtilities.RemoveBlockFromMap (bMap, Convert.ToInt16 (orientedBlock.x), Convert.ToInt16 (orientedBlock.y), 0, true, true);
						}
					}
				}//for loop
			}
		}
	}
	/// <summary>
	/// The order of steps matters: it reverses the pause elements, leaves pause if time is stopped,
	/// clears the old map, disables Void colliders, builds the level, then positions the camera and
	/// restarts the timer.
	/// </summary>
	public void restartLevel(){
		StartCoroutine(MusicButton.animation.ReverseNonTimeScale(MusicButton.animation.clip));
		StartCoroutine(PauseResume.animation.ReverseNonTimeScale(PauseResume.animation.clip,()=>{RemovePause();}));
		StartCoroutine(PauseHome.animation.ReverseNonTimeScale(PauseHome.animation.clip));
		StartCoroutine(PauseRestart.animation.ReverseNonTimeScale(PauseRestart.animation.clip));
		StartCoroutine(levelNumberLabel.animation.ReverseNonTimeScale(levelNumberLabel.animation.clip));
		// From the pause menu: ResumeGame brings back what PauseGame took.
		if(Time.timeScale == 0)
			ResumeGame();
		
		// Repeated because a single pass can leave blocks behind; each pass clears more
		// of what the earlier ones skipped.
		cleanMap ();
		cleanMap ();
		cleanMap ();
		cleanMap ();
		cleanMap ();
		cleanMap ();	// bad, i know
		
		BlockMap bMap = GameObject.Find("BlockLibrary").gameObject.GetComponent<BlockLibrary>().map;
		int bChildren = bMap.transform.GetChildCount();
		
		//DISABLE VOID COLLIDERS
		foreach(Transform layer in bMap.transform){
			if(layer.gameObject.tag == "Devil")
				continue;

			else{
				for(int j = 0; j < layer.transform.GetChildCount(); j++){
					Transform blockTransform = layer.transform.GetChild(j);
					// Only blocks whose name is exactly Void are affected.
					if(blockTransform.gameObject.name == "Void")
						blockTransform.collider.enabled = false;
				}
			}
		}
		
		DatabaseGetter.BuildMap(GameManager.instance.currentLevel);
		
		Transform devyTransform = GameObject.Find("Devy").transform;

		// Camera x follows Devy but is held within -26 to 3, and y and z are kept. For example,
		// Devy at x 5 puts the camera at 3, Devy at -30 puts it at -26, and Devy at 0 puts it at
		// 0.
		maincamera.transform.position = new Vector3(devyTransform.position.x,maincamera.transform.position.y,maincamera.transform.position.z);
		if(devyTransform.position.x > 3.0f){
			maincamera.transform.position = new Vector3(3.0f,maincamera.transform.position.y,maincamera.transform.position.z);
		}
		
		if(devyTransform.position.x < -26.0f){
			maincamera.transform.position = new Vector3(-26.0f,maincamera.transform.position.y,maincamera.transform.position.z);
		}
		
		levelNumberLabel.GetComponent<LevelNumberLabel>().setNum();
		TimerLabelScript timer = GameObject.Find("TimerLabel").GetComponent<TimerLabelScript>();
		timer.InitBooleans();
		// getLevelTimeByID returns 0 for an ID it cannot find, so an unknown level starts with a
		// zero timer.
		timer.StartTimer(new LevelManager().getLevelTimeByID(GameManager.instance.currentLevel));
	}

	/// <summary>
	/// Strips the patrol and collider components from child 0 of every block tagged WoodBlock,
	/// JumperObstacle, ExplosionObstacle or OneDirection, and removes those blocks from the map. It
	/// then rebuilds through BuildMapForSpawn. Each such block must have at least one child, or
	/// GetChild(0) fails.
	/// </summary>
	public void buildForSpawn()
	{
		BlockMap bMap = GameObject.Find("BlockLibrary").gameObject.GetComponent<BlockLibrary>().map;
		int bChildren = bMap.transform.GetChildCount();
		foreach(Transform layer in bMap.transform)
		{
			if(layer.gameObject.tag == "Devil")
				continue;

			else{
				for(int j = 0; j < layer.transform.GetChildCount(); j++){
					Transform blockTransform = layer.transform.GetChild(j);
					OrientedBlock orientedBlock = blockTransform.gameObject.GetComponent<OrientedBlock>();
					if(blockTransform.gameObject.tag == "WoodBlock" 
						|| blockTransform.gameObject.tag == "JumperObstacle"
						|| blockTransform.gameObject.tag == "ExplosionObstacle"
						|| blockTransform.gameObject.tag == "OneDirection")
					{
						DestroyImmediate(blockTransform.GetChild(0).gameObject.GetComponent<OCDPatrollingEntity>(), true);
						DestroyImmediate(blockTransform.GetChild(0).gameObject.GetComponent<BoxCollider>(), true);
						// A block only gets here with one of the four tags above, so this test is
						// true for every block that reaches it.
						if(orientedBlock.gameObject.tag!="Untagged")
							BlockUtilities.RemoveBlockFromMap (bMap, Convert.ToInt16 (orientedBlock.x), Convert.ToInt16 (orientedBlock.y), 0, true, true);
					}
				}//for
			}
		}//for each
		DatabaseGetter.BuildMapForSpawn (GameManager.instance.currentLevel);
	}
	//Build the level
	void Start(){
		// restartLevel runs first so the map and camera position are in place before
		// SmoothFollow.levelStart.
		restartLevel();
		maincamera.GetComponent<SmoothFollow>().levelStart();
		// Tutorials are opened in the order the database list returns them, and each one whose
		// level matches is opened.
		foreach(TutorialInfo info in new TutorialManager().getTutorialByLevel(GameManager.instance.currentLevel))
			TutorialParent.GetComponent<Tutorials>().openTutorial(info.tutorialName);
		
		// Only the off case changes the sprites; when sound is on, the button keeps the sprites
		// set up in the scene.
		if(GameManager.instance.GetAudioSettings() == false){
			MusicButton.gameObject.GetComponent<UIImageButton>().normalSprite = "Menu_Sound_Off";
			MusicButton.gameObject.GetComponent<UIImageButton>().hoverSprite = "Menu_Sound_Off";
			MusicButton.gameObject.GetComponent<UIImageButton>().pressedSprite = "Menu_Sound_Off";
			Transform background = MusicButton.transform.FindChild("Background");
			background.gameObject.GetComponent<UISprite>().spriteName = "Menu_Sound_Off";
			Music = false;
		}
	}
	
	void Update(){
		// Escape is the Android back key. GetKeyDown is true only on the frame it goes down, so a
		// held key pauses once.
		if(Input.GetKeyDown(KeyCode.Escape)){
			PauseGame();
		}
		
	}
	

	
	/// <summary>
	/// Plays the center and right UI animations backward, bringing them back without touching the
	/// pause menu or time.
	/// </summary>
	public void AnimateUI(){
		StartCoroutine(UICenter.animation.ReverseNonTimeScale(UICenter.animation.clip));
		StartCoroutine(UIRight.animation.ReverseNonTimeScale(UIRight.animation.clip));
	}
	
	void OnApplicationPause(bool paused)
	{
		// Achievements are saved first whenever the app is sent to the background. The pause menu
		// then opens only if the character allows it; LevelFinished turns that off, so the menu
		// never covers the win screen.
		if(paused)
		{
			GameManager.instance.updateAchievements();
			
			if(Devil.GetComponent<DevilCharacterController>().CanPause)
			{
				PauseGame();
			}
		}
	}
	
	
	/// <summary>
	/// Time is stopped after the menu is shown. goLeft and goRight stay inactive until ResumeGame
	/// turns them back on.
	/// </summary>
	void PauseGame(){
		StartCoroutine(pauseButton.animation.ReverseNonTimeScale(pauseButton.animation.clip));
		StartCoroutine(UICenter.animation.Play("PauseUIAnimation",false,null));
		StartCoroutine(UIRight.animation.Play("PauseUIAnimation",false,null));
		pauseMenu.SetActive(true);
		Time.timeScale = 0;
		StartCoroutine(MusicButton.animation.Play("PauseMusicButton",false,null));
		
		StartCoroutine(PauseResume.animation.Play("PauseButtonAnimation",false,null));
		StartCoroutine(PauseHome.animation.Play("PauseButtonAnimation",false,null));
		StartCoroutine(PauseRestart.animation.Play("PauseButtonAnimation",false,null));
		StartCoroutine(levelNumberLabel.animation.Play("PauseLevelNumberAnimation",false,null));
		
		goLeft.SetActive(false);
		goRight.SetActive(false);
	}

	/// <summary>
	/// Only plays the pause elements backward; unlike restartLevel, it neither restarts time nor
	/// rebuilds the map.
	/// </summary>
	public void RestartGame(){
		StartCoroutine(MusicButton.animation.ReverseNonTimeScale(MusicButton.animation.clip));
		StartCoroutine(PauseResume.animation.ReverseNonTimeScale(PauseResume.animation.clip));
		StartCoroutine(PauseHome.animation.ReverseNonTimeScale(PauseHome.animation.clip));
		StartCoroutine(PauseRestart.animation.ReverseNonTimeScale(PauseRestart.animation.clip));
		StartCoroutine(levelNumberLabel.animation.ReverseNonTimeScale(levelNumberLabel.animation.clip));
	}

	/// <summary>
	/// currentLevel is left unchanged, so reloading LoadingScene rebuilds the same level.
	/// </summary>
	void GoRestart(){
		Application.LoadLevel("LoadingScene");
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Does the same first three steps as PauseGame, without showing the menu or stopping time.
	/// </summary>
	public void HideAllUI(){
		StartCoroutine(pauseButton.animation.ReverseNonTimeScale(pauseButton.animation.clip));
		StartCoroutine(UICenter.animation.Play("PauseUIAnimation",false,null));
		StartCoroutine(UIRight.animation.Play("PauseUIAnimation",false,null));		
	}

	/// <summary>
	/// The final gem is taken: the run is saved and the win screen shows.
	/// </summary>
	public void LevelFinished(){
		Devil.GetComponent<DevilCharacterController>().CanPause = false;
		TimerLabelScript timer = GameObject.Find("TimerLabel").GetComponent<TimerLabelScript>();
		timer.PauseTimer();
		HideAllUI();
		int score = GameObject.Find("ScoreLabel").GetComponent<ScoreLabelScript>().totalScore;
		// The star value is 1 when time is left and 0 otherwise: timeLeft 0 gives 1, and -0.5
		// gives 0. The score goes in twice, along with the seconds since the timer started.
		DatabaseGetter.updateNumberStars(GameManager.instance.currentLevel, timer.timeLeft < 0 ? 0 : 1, 0, 0, score, score, Time.time - timer.startTime, 0);
		GameManager.instance.updateAchievements();
		winScreen.SetActive(true);
	}
	
	/// <summary>
	/// Time restarts at once, but the pause menu only hides when the PauseResume animation finishes
	/// and its callback runs RemovePause.
	/// </summary>
	public void ResumeGame(){
		StartCoroutine(pauseButton.animation.Play("PauseElementAnimation",false,null));
		//Resume the important things
		
		StartCoroutine(UICenter.animation.ReverseNonTimeScale(UICenter.animation.clip));
		StartCoroutine(UIRight.animation.ReverseNonTimeScale(UIRight.animation.clip));
		StartCoroutine(MusicButton.animation.ReverseNonTimeScale(MusicButton.animation.clip));
		StartCoroutine(PauseResume.animation.ReverseNonTimeScale(PauseResume.animation.clip,()=>{RemovePause();}));
		StartCoroutine(PauseHome.animation.ReverseNonTimeScale(PauseHome.animation.clip));
		StartCoroutine(PauseRestart.animation.ReverseNonTimeScale(PauseRestart.animation.clip));
		StartCoroutine(levelNumberLabel.animation.ReverseNonTimeScale(levelNumberLabel.animation.clip));
		
		
		Time.timeScale = 1;
		goLeft.SetActive(true);
		goRight.SetActive(true);
		
		//Set the pauseButton back to pause
		pauseButton.GetComponent<UIButtonMessage>().functionName = "PauseGame";
		pauseButton.GetComponent<UISprite>().spriteName = "pause 1";
	}

	void RemovePause(){
		pauseMenu.SetActive(false);
	}

	/// <summary>
	/// Leaving for the menu waits for the PauseResume reverse animation to finish; its callback
	/// calls GoHome.
	/// </summary>
	void HomeButton(){
		StartCoroutine(MusicButton.animation.ReverseNonTimeScale(MusicButton.animation.clip));
		StartCoroutine(PauseResume.animation.ReverseNonTimeScale(PauseResume.animation.clip,()=>{GoHome();}));
		StartCoroutine(PauseHome.animation.ReverseNonTimeScale(PauseHome.animation.clip));
		StartCoroutine(PauseRestart.animation.ReverseNonTimeScale(PauseRestart.animation.clip));		
		StartCoroutine(levelNumberLabel.animation.ReverseNonTimeScale(levelNumberLabel.animation.clip));		
		
	}
	void GoHome(){
		// Sets the flag for the menu scene, saves achievements and resets timeScale before Menu
		// loads, so the menu does not start with time stopped.
		GameManager.instance.BackFromInGame = true;	
		GameManager.instance.updateAchievements();
		Time.timeScale = 1;
		
		Application.LoadLevel("Menu");
	}
	
	/// <summary>
	/// Each press flips the sound state, sets the button's normal, hover, pressed and background
	/// sprites to match, and saves the new value through GameManager.
	/// </summary>
	void MusicButtonCall(GameObject btn){
		if(Music == true){
			Debug.Log("MUSIC CALL True");
			btn.GetComponent<UIImageButton>().normalSprite = "Menu_Sound_Off";
			btn.GetComponent<UIImageButton>().hoverSprite = "Menu_Sound_Off";
			btn.GetComponent<UIImageButton>().pressedSprite = "Menu_Sound_Off";
			Transform background = btn.transform.FindChild("Background");
			background.gameObject.GetComponent<UISprite>().spriteName = "Menu_Sound_Off";
			Music = false;
			
			GameManager.instance.SetAudioSettings(false);
		}
		else{
			Debug.Log("MUSIC CALL False");
			
			btn.GetComponent<UIImageButton>().normalSprite = "Menu_Sound_On";
			btn.GetComponent<UIImageButton>().hoverSprite = "Menu_Sound_On";
			btn.GetComponent<UIImageButton>().pressedSprite = "Menu_Sound_On";
			Transform background = btn.transform.FindChild("Background");
			background.gameObject.GetComponent<UISprite>().spriteName = "Menu_Sound_On";
			Music = true;
			
			GameManager.instance.SetAudioSettings(true);
		}
	}
	void OnApplicationPause() {
	}
}
