/*
 * Moves this transform along x to follow a target between two fixed limits, and swaps and
 * positions layered level backgrounds. levelStart or levelRestart picks the background group for
 * GameManager's current level and tints its TimeShade sprite. levelStart also records the starting
 * x of the front and mid layers and of this transform. LateUpdate uses those recorded values each
 * frame to follow the target, to shift the mid layer by a fraction of the travel and to hold the
 * front layer in place. thisTransform is assigned only in levelStart, so LateUpdate needs
 * levelStart to have run before it can follow a non-null target.
 */
using UnityEngine;
using System.Linq;
using System;

public class SmoothFollow : MonoBehaviour {

	public Transform target;
	private float smoothTime = 0.1f;
	private Transform thisTransform;
	/// <summary>
	/// Running speed state for SmoothDamp; only x is used, and it is shared by every follow and
	/// clamp call.
	/// </summary>
	private Vector2 velocity;

	public Transform midTransform;
	public Transform backTransform;
	public Transform frontTransform;

	public Transform leftCollider;
	public Transform rightCollider;
	public GameObject TimeShade;

	private float animateTo;
	private float frontStartX;
	private float midStartX;
	private float thisTransformX;

	private float speed = 0.3f;
	private bool finishedAnimation;
	private bool startAnimation;
	private bool goBack;

	public Transform map;
	private float tParam;
	private float valToBeLerped;

	private int currentLevelBGNumber;
	private int limitLeft;
	private int limitRight;


	// Use this for initialization
	void Start () {

		// The target is followed only strictly between limitRight (-26) and limitLeft (3); outside
		// that range this transform eases to the nearer limit, and exactly on a limit it is not
		// moved.
		limitLeft = 3; 
		limitRight = -26;

	}

	public void levelStart(){
		// Every 30 levels share one background: level 45 gives (44/30)+1 = 2, so "Background2".
		int currentLevelBG = ((GameManager.instance.currentLevel-1)/30)+1;
		string BGStr = "Background" + currentLevelBG.ToString ();
		// Backgrounds are swapped only when the group changes; otherwise front, mid and back keep
		// their last values.
		if (currentLevelBG != currentLevelBGNumber) {
			currentLevelBGNumber = currentLevelBG;
			// Every child of HD is deactivated, then only the chosen background is reactivated.
			for (int i = 0; i < this.transform.GetChild(0).GetChild(0).FindChild("HD").GetChildCount(); i++) {
				this.transform.GetChild(0).GetChild(0).FindChild("HD").GetChild(i).gameObject.SetActive(false);
			}
			GameObject currentBG = this.transform.GetChild(0).GetChild (0).FindChild ("HD").FindChild (BGStr).gameObject;
			TimeShade = this.transform.GetChild(0).GetChild (0).FindChild ("HD").FindChild ("TimeShade").gameObject;
			currentBG.SetActive (true);

			frontTransform = currentBG.transform.FindChild ("Front");
			midTransform = currentBG.transform.FindChild ("Mid");
			backTransform = currentBG.transform.FindChild ("Back");
		}
		// Within each ten levels this gives alpha 0.1, 0.2, 0.3, 0.4, 0.5, 0.4, 0.3, 0.2, 0.1,
		// 0.5; for example, level 37 gives 7, which is mirrored to 3, so the alpha is 0.3.
		int currentLevel = GameManager.instance.currentLevel % 30;
		if (currentLevel == 0) {
			currentLevel = 30;
		}
		int cLevel = currentLevel % 10;
		if (cLevel > 5) {
			cLevel = 10 - cLevel;
		}
		int cLevelFinal = cLevel % 5;
		if (cLevelFinal == 0) {
			cLevelFinal = 5;
		}

		TimeShade.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, cLevelFinal * 0.1f);

		thisTransform = transform;

		// These start positions are captured only here; LateUpdate and levelRestart measure layer
		// offsets from them.
		frontStartX = frontTransform.position.x;
		midStartX = midTransform.position.x;
		thisTransformX = transform.position.x;

		if (midTransform != null) {
			midTransform.position = new Vector3 (midStartX, midTransform.position.y, -111f); //initially correct the mid layer position so that it is behind the letters
			if (target.position.x < limitRight) {
				midTransform.position = new Vector3 (midStartX + (thisTransformX - transform.position.x) / (30f), midTransform.position.y, -111f); //initially correct the mid layer position so that it is behind the letters
			}
		}

	}	

	/// <summary>
	/// Repeats levelStart's background choice and shade calculation without re-reading start
	/// positions, so offsets still come from the last levelStart.
	/// </summary>
	public void levelRestart(){

		int currentLevelBG = ((GameManager.instance.currentLevel-1)/30)+1;
		if (currentLevelBG != currentLevelBGNumber) {
			currentLevelBGNumber = currentLevelBG;
			string BGStr = "Background" + currentLevelBG.ToString ();

			for (int i = 0; i < this.transform.GetChild(0).GetChild(0).FindChild("HD").GetChildCount(); i++) {
				this.transform.GetChild(0).GetChild(0).FindChild("HD").GetChild(i).gameObject.SetActive(false);
			}
			GameObject currentBG = this.transform.GetChild(0).GetChild (0).FindChild ("HD").FindChild (BGStr).gameObject;
			TimeShade = this.transform.GetChild(0).GetChild (0).FindChild ("HD").FindChild ("TimeShade").gameObject;
			// This reassignment makes the TimeShade under the Low child the sprite tinted below.
			TimeShade = this.transform.GetChild(0).GetChild (0).FindChild ("Low").FindChild ("TimeShade").gameObject;
			currentBG.SetActive (true);

			frontTransform = currentBG.transform.FindChild ("Front");
			midTransform = currentBG.transform.FindChild ("Mid");
			backTransform = currentBG.transform.FindChild ("Back");
		}

		int currentLevel = GameManager.instance.currentLevel % 30;
		if (currentLevel == 0) {
			currentLevel = 30;
		}
		int cLevel = currentLevel % 10;
		if (cLevel > 5) {
			cLevel = 10 - cLevel;
		}
		int cLevelFinal = cLevel % 5;
		if (cLevelFinal == 0) {
			cLevelFinal = 5;
		}

		TimeShade.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, cLevelFinal * 0.1f);

		if (midTransform != null) {
			midTransform.position = new Vector3 (midStartX, midTransform.position.y, -111f); //initially correct the mid layer position so that it is behind the letters
			if (target.position.x < limitRight) {
				midTransform.position = new Vector3 (midStartX + (thisTransformX - transform.position.x) / (30f), midTransform.position.y, -111f); //initially correct the mid layer position so that it is behind the letters
			}
		}

	}


	/// <summary>
	/// Same follow and clamp steps as LateUpdate, plus block searches: inside the range both
	/// searches run, past the left limit only findTheMostRightBlock runs, and past the right limit
	/// only findTheMostLeftBlock runs.
	/// </summary>
	void startCheckingMap(){


		if (target != null) {
			if (target.position.x < limitLeft) {
				if(target.position.x > limitRight){

					thisTransform.position = new Vector3 (Mathf.SmoothDamp (thisTransform.position.x, target.position.x, ref velocity.x, smoothTime), thisTransform.position.y, thisTransform.position.z);

					findTheMostRightBlock();
					findTheMostLeftBlock();
				}
			}

			if (target.position.x > limitLeft) {
				thisTransform.position = new Vector3 (Mathf.SmoothDamp (thisTransform.position.x, limitLeft, ref velocity.x, smoothTime), thisTransform.position.y, thisTransform.position.z);
				findTheMostRightBlock();
			}
			if (target.position.x < limitRight) {
				thisTransform.position = new Vector3 (Mathf.SmoothDamp (thisTransform.position.x, limitRight, ref velocity.x, smoothTime), thisTransform.position.y, thisTransform.position.z);
				findTheMostLeftBlock();
			}
		}

	
	}



	/// <summary>
	/// Among the children of each map child whose name contains "MapChunk", any child with a tag
	/// other than Untagged counts as a block. The smallest world x of these blocks is taken,
	/// clamped to no less than -22, and the TweenPosition is aimed at that x and played forward.
	/// With no blocks, minX stays at 100000000.
	/// </summary>
	void findTheMostRightBlock(){

		float minX = 100000000;
		for (int j = 0; j < map.childCount; j++) {

			Transform mapChunk = map.GetChild (j);

			if (mapChunk.gameObject.name.Contains ("MapChunk")) {
				for (int i = 0; i < mapChunk.childCount; i++) {
					Transform block = mapChunk.GetChild (i);
					if (block.gameObject.tag != "Untagged") {
						if (block.transform.position.x < minX) {
							minX = block.transform.position.x;
						}
					}

				}
			}

		}

		if (minX < -22) {
			minX = -22;
		}

		startAnimation = true;
		animateTo = minX;
		thisTransform.GetComponent<TweenPosition> ().to = new Vector3(minX,56f,-97.76041f);
		thisTransform.GetComponent<TweenPosition> ().Play (true);
	}

	/// <summary>
	/// Starts at 0 and clamps anything above 0 back to 0, so animateTo always ends as 0; no tween
	/// is started here.
	/// </summary>
	void findTheMostLeftBlock(){
		float maxX = 0;
		for (int j = 0; j < map.childCount; j++) {

			Transform mapChunk = map.GetChild (j);

			if (mapChunk.gameObject.name.Contains("MapChunk")) {
				for (int i = 0; i < mapChunk.childCount; i++) {
					Transform block = mapChunk.GetChild(i);
					if (!block.tag.Equals("Untagged")) {
						if (block.transform.position.x > maxX) {
							maxX = block.transform.position.x;
						}
					}
					
				}
			}
			
		}

		if (maxX > 0) {
			maxX = 0;
		}
		startAnimation = true;
		animateTo = maxX;

	}

	/// <summary>
	/// Calls animateBack by name after 0.2 s.
	/// </summary>
	public void finishedAnimating(){
		Invoke ("animateBack", 0.2f);
	}

	void animateBack(){

		// Play(false) runs the NGUI tween backwards toward its from position over 1 s.
		thisTransform.GetComponent<TweenPosition> ().duration = 1f;
		thisTransform.GetComponent<TweenPosition> ().Play (false);


	}


	/// <summary>
	/// Runs after all Update calls, so the target has already moved this frame.
	/// </summary>
	void LateUpdate () {
		
		if (target != null) {
			if (target.position.x < limitLeft) {
				if(target.position.x > limitRight){
					
					thisTransform.position = new Vector3 (Mathf.SmoothDamp (thisTransform.position.x, target.position.x, ref velocity.x, smoothTime), thisTransform.position.y, thisTransform.position.z);
					
				}
			}

			if (midTransform != null) {
				// The mid layer shifts by 1/30 of this transform's travel: moving from 0 to -15
				// puts mid at midStartX + 0.5. This happens before the clamp steps below.
				midTransform.position = new Vector3 (midStartX + (thisTransformX - transform.position.x) / (30f), midTransform.position.y, -111f);
			}

			if (target.position.x > limitLeft) {
				thisTransform.position = new Vector3 (Mathf.SmoothDamp (thisTransform.position.x, limitLeft, ref velocity.x, smoothTime), thisTransform.position.y, thisTransform.position.z);
			}
			if (target.position.x < limitRight) {
				thisTransform.position = new Vector3 (Mathf.SmoothDamp (thisTransform.position.x, limitRight, ref velocity.x, smoothTime), thisTransform.position.y, thisTransform.position.z);
			}
			if (frontTransform != null) {
				// The front layer sits under this transform, so resetting its world x each frame
				// keeps it fixed while the parent moves.
				frontTransform.position = new Vector3 (frontStartX, frontTransform.position.y, -110.05f);
			}
			
		}

	}


}
