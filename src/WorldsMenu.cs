/*
 * Builds the world selection grid at start: one item per world from DatabaseGetter, carrying the
 * world's id, name, icon and lock value. Only unlocked worlds route their button to MainMenu and
 * lose the locked overlays.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldsMenu : MonoBehaviour
{
    public GameObject WorldsItem;
    public GameObject WorldsHolder;
    public GameObject MainMenu;
    public GameObject LevelsMenu;

    public List<WorldInfo> Worlds = new List<WorldInfo>();
    
    void Start()
    {
        Worlds = DatabaseGetter.getWorlds();
        for(int index = 0; index < Worlds.Count; index++)
        {
            GameObject item = Instantiate(WorldsItem) as GameObject;
            // Reparenting keeps the world transform, so the local position and scale are set right
            // after.
            item.transform.parent = WorldsHolder.transform;
           
            item.transform.localPosition = new Vector3(0, 0, -10);
            item.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            item.name = Worlds[index].worldName;

            item.GetComponent<WorldItem>().worldID = Worlds[index].worldID;
            item.GetComponent<WorldItem>().worldName = Worlds[index].worldName;
            // WorldInfo.Unlocked is stored into isLocked unchanged. The value 1 tested below is
            // the one that enables the world.
            item.GetComponent<WorldItem>().isLocked = Worlds[index].Unlocked;
            item.GetComponent<WorldItem>().iconName = Worlds[index].iconName;

            // Locked worlds keep the prefab's button target and their Locked and Shaded overlays,
            // so only a value of 1 makes a world selectable here.
            if (Worlds[index].Unlocked == 1)
            {
                item.GetComponent<UIButtonMessage>().target = MainMenu;

                item.transform.FindChild("Locked").gameObject.SetActive(false);
                item.transform.FindChild("Shaded").gameObject.SetActive(false);
            }

            item.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().spriteName = Worlds[index].iconName;
            item.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = Worlds[index].worldName;

            // Runs inside the loop, so the grid is re-laid out once per added world, and the last
            // call covers every item.
            WorldsHolder.gameObject.GetComponent<UIGrid>().Reposition();
        }
    }
    
	void Update ()
    {
	
	}
}
