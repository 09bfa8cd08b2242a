using UnityEngine;
using System.Collections;

public class FanRotator : MonoBehaviour {

    int y;


	// Use this for initialization
	void Start () {
        StartCoroutine(rotateFan());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Adds 10 degrees about y every frame, so the speed depends on frame rate: 600 degrees per
    /// second at 60 fps.
    /// </summary>
    IEnumerator rotateFan()
    {
        while (true)
        {
            y += 10;
            transform.rotation = Quaternion.Euler(0, y, 0);
            yield return null;
        }
    }
}
