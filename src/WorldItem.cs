/*
 * Holds one world's data, which WorldsMenu copies in when it builds the world list.
 */
using UnityEngine;

public class WorldItem : MonoBehaviour
{
    public int worldID;
    public string worldName;
    public string iconName;
    public int isLocked;
    public int starsToUnlock;
    public int order;

    void Start()
    {

    }
	
	void Update ()
    {
	
	}
}
