/*
 * Shows story pages one at a time from StoryPages, starting at CurrentPage, which must index an
 * existing page when Start runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryManager : MonoBehaviour
{
    public GameObject Menu;
    public int CurrentPage;
    public List<GameObject> StoryPages = new List<GameObject>();
    
    void Start()
    {
        StoryPages[CurrentPage].SetActive(true);
    }
    
    public void OpenPage()
    {
        StoryPages[CurrentPage].SetActive(true);
    }

    /// <summary>
    /// Advances one page. On the last page, it asks MainMenu to close the story, hides the page and
    /// rewinds to 0, so OpenPage starts over. With two pages, 0 goes to 1, and then the story
    /// closes.
    /// </summary>
    void NextPage()
    {
        if (CurrentPage == StoryPages.Count - 1)
        {
            Menu.GetComponent<MainMenu>().CloseStory();
            StoryPages[CurrentPage].SetActive(false);
            CurrentPage = 0;
        }
        else
        {
            StoryPages[CurrentPage].SetActive(false);
            CurrentPage++;
            StoryPages[CurrentPage].SetActive(true);
        }
    }
    
	void Update ()
    {
    
	}
}
