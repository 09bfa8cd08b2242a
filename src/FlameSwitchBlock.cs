/*
 * A switch block that, when hit, marks itself hit and enables the position and rotation tweens on
 * its upper sprite.
 */
using UnityEngine;

public class FlameSwitchBlock : BlockInfo {

    public GameObject child;
    public bool isHit = false;

	// Use this for initialization
	void Start () {

        child = transform.GetChild(0).gameObject;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void hit()
    {
        isHit = true;

        // The second spriteName assignment below replaces this one within the same call, so the
        // sprite ends as "switch upper part".
        child.transform.FindChild("Sprite (switch upper part)").GetComponent<UISprite>().spriteName = "switchActive";

		child.transform.FindChild("Sprite (switch upper part)").GetComponent<TweenPosition>().enabled = true;
		child.transform.FindChild("Sprite (switch upper part)").GetComponent<TweenRotation>().enabled = true;

		child.transform.FindChild("Sprite (switch upper part)").GetComponent<UISprite>().spriteName = "switch upper part";
    }
}
