using UnityEngine;

public class LoadGame : MonoBehaviour {
	public GameObject background;
	public UILabel Message;
	void Awake()
	{	
	}
	void AddGM()
	{
		if (!GameObject.Find("GameManager"))
		{
			// Instantiate appends "(Clone)" to the name. The rename lets the Find above see this
			// object.
			GameObject gameManager = Instantiate(Resources.Load("GameManager"))as GameObject;
			gameManager.name = "GameManager";
		}
		// Waits 2s, then 2s more in Start, so Menu loads about 4s after this scene starts.
		Invoke("lLevel",2f);
	}
	// Use this for initialization
	void Start () 
	{
		Invoke("AddGM",2f);
	}
	void lLevel()
	{
		Application.LoadLevel("Menu");
	}
	// Update is called once per frame
	void Update () 
	{
	}
}
