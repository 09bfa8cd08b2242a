/*
 * A door block that rotates itself to 270 degrees on two specific levels and, when hit, marks
 * itself open and hides its mid1 part.
 */
using UnityEngine;

public class DoorBlock : BlockInfo {

    public GameObject child;

    public bool open = false;

	// Use this for initialization
	protected override void Start () {
        if (GameManager.instance.currentLevel == 176 || GameManager.instance.currentLevel == 178)
        {
            transform.eulerAngles = new Vector3(0, 0, 270);
        }

        child = transform.GetChild(0).gameObject;
         base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// hit uses the child found in Start, so it must not run before Start.
    /// </summary>
    public void hit()
    {
        open = true;
        child.transform.FindChild("mid1").gameObject.SetActive(false);
    }
}
