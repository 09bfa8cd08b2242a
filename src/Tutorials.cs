/*
 * openTutorial loads a prefab by name from Resources/Tutorials, creates it under this object at
 * the local origin with unit scale, and sends its Button child's messages to the object named
 * Devy.
 */
using UnityEngine;

public class Tutorials : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void openTutorial(string tutorialName)
    {
        GameObject tuto = Instantiate(Resources.Load("Tutorials/" + tutorialName)) as GameObject;
        // The target is looked up by name on each call, so a GameObject named Devy must exist when
        // the tutorial opens.
        tuto.transform.FindChild("Button").GetComponent<UIButtonMessage>().target = GameObject.Find("Devy");
        tuto.transform.parent = transform;
        tuto.transform.localPosition = new Vector3(0, 0, 0);
        tuto.transform.localScale = Vector3.one;
    }

}
