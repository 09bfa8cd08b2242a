/*
 * Shows the Background child for the current level's world: level 35 gives (35 - 1) / 30 + 1 = 2,
 * so Background2.
 */
using UnityEngine;

public class LoadingBackgrounds : MonoBehaviour {

	// Use this for initialization
	void Start () {
        int mapIDToLoad =  ((GameManager.instance.currentLevel - 1) / 30) + 1;
        string toLoad = "Background"+mapIDToLoad;
        transform.FindChild(toLoad).gameObject.SetActive(true);
    }
}
