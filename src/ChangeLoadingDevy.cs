/*
 * Cycles through child objects named 1 to 7, hiding the first active child and showing the next
 * one, wrapping from 7 back to 1.
 */
using UnityEngine;

public class ChangeLoadingDevy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void change()
    {
        // If no child is active, child 1 is shown.
        int index = 1;
        foreach (Transform r in this.transform)
        {
            if (r.gameObject.activeSelf)
            {
                index = int.Parse(r.name) + 1;
                r.gameObject.SetActive(false);
                if (index > 7) index = 1;
                break;
                
            }
            
        }
        this.transform.FindChild(index.ToString()).gameObject.SetActive(true);
    }
}
