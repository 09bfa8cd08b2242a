using UnityEngine;

public class DevilCharacterController : MonoBehaviour {

	public bool CanPause;
	public AudioClip WoodSound;

	// Use this for initialization
	void Start () {
		CanPause = true;
	}

	/// <summary>
	/// A blast or a spike got Devy: the run ends and the level starts again, as GoRestart does.
	/// </summary>
	public void bombed()
	{
		CanPause = false;
		Application.LoadLevel("LoadingScene");
		Time.timeScale = 1;
	}

	/// <summary>
	/// A tutorial's button: the tutorial it belongs to closes.
	/// </summary>
	public void closeTutorial(GameObject button)
	{
		Destroy(button.transform.parent.gameObject);
	}

	public void PlayWoodSound()
	{
		audio.clip = WoodSound;
		audio.Play();
	}
}
