// Stand-in for NGUI's layout helpers and NGUITools (NGUI is outside code): UIGrid lays out its
// active children in a row, UIDraggablePanel goes back to where it started, NGUITools plays sounds
// through the engine and switches objects on and off.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
			if (t.gameObject.activeSelf) t.localPosition = new Vector3(i++ * cellWidth, 0, t.localPosition.z);
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	Vector3 startPosition;

	void Start() { startPosition = transform.localPosition; }

	public void ResetPosition() { transform.localPosition = startPosition; }
}

public static class NGUITools
{
	public static void PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f) { Engine.PlaySound(clip, volume, pitch); }

	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }

	public static void SetActiveChildren(GameObject go, bool state)
	{
		foreach (Transform t in go.transform) t.gameObject.SetActive(state);
	}
}
