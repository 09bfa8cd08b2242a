/*
 * Builds a world's level-select screen and starts the chosen level. LoadLevels fetches that
 * world's levels, creates 30 items split into two grids of 15, and marks each one locked, partly
 * done or completed. Each unlocked item sends its press to LoadLevel. LoadLevel turns the item's
 * number label into a level index across all worlds and loads the loading scene. LoadLevels must
 * run first, because it records the world ID that LoadLevel uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelsMenu : MonoBehaviour {

    public GameObject LevelItem;
    public GameObject LevelsHolder1;
    public GameObject LevelsHolder2;
    public GameObject MainMenu;
    public List<LevelInfo> Levels = new List<LevelInfo>();
    /// <summary>
    /// World ID from the last LoadLevels call; LoadLevel uses it to offset level numbers.
    /// </summary>
    private int id;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void LoadLevels(int WorldId)
    {
        id = WorldId;
        Levels = DatabaseGetter.getLevelsByWorldId(id);
        // Entries 0 to 14 go to the first holder and 15 to 29 to the second; the fetched list must
        // hold at least 30 entries.
        for (int i = 0; i < 15; ++i)
        {
            GameObject go = (GameObject)Instantiate(LevelItem);
            go.transform.parent = LevelsHolder1.transform;
            go.transform.localPosition = new Vector3(0, 0, -10);
            go.transform.localScale = new Vector3(1, 1, 1);
            // The label text is the only link back to the level: LoadLevel parses it, so it must
            // stay a plain integer string.
            go.transform.FindChild("LevelNumber").gameObject.GetComponent<UILabel>().text = Levels[i].levelNumber.ToString();
            // Locked items hide the number and level art and show the locked background; only
            // unlocked items are pointed at LoadLevel.
            if (Levels[i].unlocked == 0)
            {
                go.transform.FindChild("LevelNumber").gameObject.SetActive(false);
                go.transform.FindChild("Level").gameObject.SetActive(false);
                go.transform.FindChild("BackgroundLocked").gameObject.SetActive(true);
            }
            else
            {
                go.GetComponent<UIButtonMessage>().target = gameObject;
                go.GetComponent<UIButtonMessage>().functionName = "LoadLevel";
            }
            // Each flag shows its own icon under Stars; when all three are 1, the completed
            // background replaces the level art.
            if (Levels[i].mushroom == 1)
            {
                go.transform.FindChild("Stars").transform.FindChild("Mushroom").gameObject.SetActive(true);
            }

            if (Levels[i].time == 1)
            {
                go.transform.FindChild("Stars").transform.FindChild("Time").gameObject.SetActive(true);
            }

            if (Levels[i].potion == 1)
            {
                go.transform.FindChild("Stars").transform.FindChild("Potion").gameObject.SetActive(true);
            }

            if(Levels[i].mushroom == 1 && Levels[i].time == 1 && Levels[i].potion == 1)
            {
                go.transform.FindChild("BackgroundCompleted").gameObject.SetActive(true);
                go.transform.FindChild("Level").gameObject.SetActive(false);
            }
        }
        // Reposition runs after every item is parented, so the grid lays out the whole set at
        // once.
        LevelsHolder1.gameObject.GetComponent<UIGrid>().Reposition();

        // The same steps as the first loop, for levels 16 to 30 in the second holder.
        for (int i = 15; i < 30; ++i)
        {
            GameObject go = (GameObject)Instantiate(LevelItem);
            go.transform.parent = LevelsHolder2.transform;
            go.transform.localPosition = new Vector3(0, 0, -10);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.FindChild("LevelNumber").gameObject.GetComponent<UILabel>().text = Levels[i].levelNumber.ToString();
            if (Levels[i].unlocked == 0)
            {
                go.transform.FindChild("Level").gameObject.SetActive(false);
                go.transform.FindChild("LevelNumber").gameObject.SetActive(false);
                go.transform.FindChild("BackgroundLocked").gameObject.SetActive(true);
            }
            else
            {
                go.GetComponent<UIButtonMessage>().target = gameObject;
                go.GetComponent<UIButtonMessage>().functionName = "LoadLevel";
            }
            if (Levels[i].mushroom == 1)
            {
                go.transform.FindChild("Stars").transform.FindChild("Mushroom").gameObject.SetActive(true);
            }

            if (Levels[i].time == 1)
            {
                go.transform.FindChild("Stars").transform.FindChild("Time").gameObject.SetActive(true);
            }

            if (Levels[i].potion == 1)
            {
                go.transform.FindChild("Stars").transform.FindChild("Potion").gameObject.SetActive(true);
            }

            if (Levels[i].mushroom == 1 && Levels[i].time == 1 && Levels[i].potion == 1)
            {
                go.transform.FindChild("BackgroundCompleted").gameObject.SetActive(true);
                go.transform.FindChild("Level").gameObject.SetActive(false);
            }
        }
        LevelsHolder2.gameObject.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Receives the pressed item through UIButtonMessage; the result is its label number plus 30
    /// for each earlier world, e.g. label 5 in world 2 gives 5 + 30 = 35.
    /// </summary>
    void LoadLevel(GameObject button)
    {
        GameManager.instance.currentLevel = int.Parse(button.transform.FindChild("LevelNumber").gameObject.GetComponent<UILabel>().text) + ((id-1) * 30);
        // currentLevel is set before the scene change, so the loading scene can read it.
        Application.LoadLevel("LoadingScene");
    }
}
