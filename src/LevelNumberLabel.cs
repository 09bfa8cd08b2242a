/*
 * Sets this object's UILabel text to the current level's levelNumber.
 */
using UnityEngine;

public class LevelNumberLabel : MonoBehaviour {

	public void setNum()
	{
		GetComponent<UILabel>().text = new LevelManager().getLevelByID(GameManager.instance.currentLevel).levelNumber;
	}
}
