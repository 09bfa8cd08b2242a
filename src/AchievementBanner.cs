/*
 * Fills a banner's labels from an AchievementsInfo and turns on mushroom icons according to the
 * achievement value. It then destroys itself about four seconds later and clears
 * GameManager.instance.showingAchievement.
 */
using UnityEngine;

public class AchievementBanner : MonoBehaviour
{
    public GameObject redMushroom;
    public GameObject orangeMushroom;
    public GameObject yellowMushroom;
    public GameObject pointsGo;
    public GameObject titleGo;
    public GameObject descriptionGo;
    public GameObject panel;

	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	   
	}

    public void initialize(AchievementsInfo info)
    {
         string title = info.beforeDescription;
         string description = info.afterDescription;
         int points = info.points;
         int achievement = info.achievementValue;

        titleGo.GetComponent<UILabel>().text = title;
        descriptionGo.GetComponent<UILabel>().text = description;
        pointsGo.GetComponent<UILabel>().text = points.ToString();

        // Value 2 shows one mushroom and value 3 shows two; any other value leaves the icons as
        // they were set in the scene.
        if(achievement==2) yellowMushroom.SetActive(true);
        if (achievement == 3)
        {
            yellowMushroom.SetActive(true);
            orangeMushroom.SetActive(true);
        } 
        // Timing chain: this waits 3 seconds, then removeMeIn waits 1 more before DestroyMe, so
        // the banner stays on screen for about 4 seconds.
        Invoke("removeMeIn", 3);
        
    }

    public void removeMe()
    {
    }
    public void removeMeIn()
    {
        Invoke("DestroyMe", 1);
    }
    public void DestroyMe()
    {
        GameManager.instance.showingAchievement = false;
        Destroy(this.gameObject);
    }
}
