using UnityEngine;

public class ScoreLabelScript : MonoBehaviour {

	public int totalScore;

	// Update is called once per frame
	void Update () {
		GetComponent<UILabel>().text = totalScore.ToString();
	}
}
