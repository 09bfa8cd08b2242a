using UnityEngine;

public class RandomMouthController : MonoBehaviour {

	/// <summary>
	/// Shows one child, picked at random, and hides the others.
	/// </summary>
	public void PickRandomMouth()
	{
		int mouth = Random.Range(0, transform.childCount);
		for(int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(i == mouth);
	}
}
