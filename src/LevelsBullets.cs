using UnityEngine;

/// <summary>
/// Keeps a reference to the main menu object.
/// </summary>
public class LevelsBullets : MonoBehaviour {
    public GameObject MainMenu;

	// Use this for initialization
	void Start () {
	}
   
    public void Test()
    {
    }

	// Update is called once per frame
	void Update () {
	
	}
}
