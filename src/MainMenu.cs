/*
 * Runs the game's main menu, moving between home, settings, credits, world and level selection and
 * the shop by playing legacy Animation clips forward or reversed through PlayAnimation. The
 * integer CurrentPage records which screen is showing. Entry methods such as playButtonPress,
 * Settings, ShopCall, OpenLevels and OpenCredits set it, and BackButtonCall, reached from the back
 * button or from Escape in Update, reads it to undo the matching transition. Start restores the
 * saved shop tab, character, skin and audio setting, then either shows home or jumps to the level
 * list after gameplay. Delayed steps run through Invoke by method name.
 */
using UnityEngine;
using System.Collections.Generic;


public class MainMenu : MonoBehaviour
{
    public UIRoot root;


    public GameObject LeftTreeBackground, RightTreeBackground, LeftMenu, RightButtons;
    public GameObject SettingsButton, CustomizeButton, PlayButton, MusicButton, BackButton;
    public GameObject Bamboo;
    public GameObject Devi;
    public GameObject SettingsPage;
    public GameObject FacebookButton, GameCenterButton;
    public UILabel WorldName;

    public GameObject Home;
    public GameObject Worlds;
    public GameObject Levels;
    public GameObject WorldDragger;
    public GameObject LevelsDragger;
    public GameObject Shop;
    public GameObject LevelsMenu;
    public GameObject ShopItems;

    public GameObject SkinsButton;
    public GameObject CustomButton;
    public GameObject Score;
    public GameObject Story;
    public GameObject Credits;

    public GameObject LevelsHolder1;
    public GameObject LevelsHolder2;
    public GameObject Skins;
    public GameObject Mouths;

    public GameObject ResetMessage;

    /// <summary>
    /// Screen code read by BackButtonCall and Update: 0 home, 1 settings, 2 world list, 3 level
    /// list, 4 shop, 10 credits.
    /// </summary>
    public int CurrentPage;
    /// <summary>
    /// CurrentCharacter 0 shows the "Character" child of Devi, and any other value shows the
    /// "Skins" child with a sprite from SkinsList. CurrentCharacterPage is the shop tab, 0 for
    /// items and 1 for skins, and is mirrored in PlayerPrefs under the same key.
    /// </summary>
    public int CurrentCharacter = 1, CurrentCharacterPage;

    /// <summary>
    /// Index into SkinsList, loaded from PlayerPrefs. It must be within the list's range whenever
    /// CurrentCharacter is not 0, or the lookups in Start and in the shop branch of BackButtonCall
    /// fail.
    /// </summary>
    private int CurrentSkin;

    public GameObject FinalGameMessage;
    public GameObject ExitGameMessage;

    /// <summary>
    /// Local copy of the audio setting that MusicButtonCall flips. Start sets it to false when
    /// GameManager reports audio off, so the first press turns audio back on.
    /// </summary>
    private bool Music = true;

    public int CharacterSection, CharacterHat, CharacterMoustache, CharacterAccessory;

    public List<GameObject> Hats = new List<GameObject>();
    public List<GameObject> Moustaches = new List<GameObject>();
    public List<GameObject> Accessories = new List<GameObject>();

    public List<CharacterSkinInfo> SkinsList = new List<CharacterSkinInfo>();

    /// <summary>
    /// Gates ShopCall. BackButtonCall clears it when returning home from settings or the shop, and
    /// ChangeCanNavigate sets it again 1.5 s later, so the shop cannot open while those reverse
    /// animations play.
    /// </summary>
    public bool CanNavigate;

    /// <summary>
    /// True while the story pages are open, and it stops Escape from queuing BackButtonCall.
    /// </summary>
    private bool StoryOpen;

    void Start()
    {
        // Starts an analytics session; OnApplicationPause and OnApplicationQuit end it and start
        // it again.
        FlurryAgent.Instance.onStartSession("FLURRY_API_KEY");

        // A saved value of 1 means the skins tab was last active, so its checkbox starts ticked.
        CurrentCharacterPage = PlayerPrefs.GetInt("CurrentCharacterPage");

        if (CurrentCharacterPage == 1)
        {
            SkinsButton.GetComponent<UICheckbox>().isChecked = true;
        }

        // When audio is saved as off, the button's three state sprites and its Background sprite
        // are all swapped, the same way MusicButtonCall does, so the icon matches in every state.
        if (!GameManager.instance.GetAudioSettings())
        {
            MusicButton.transform.FindChild("StoreRoot").FindChild("Image Button").gameObject.GetComponent<UIImageButton>().normalSprite = "Menu_Sound_Off";
            MusicButton.transform.FindChild("StoreRoot").FindChild("Image Button").gameObject.GetComponent<UIImageButton>().hoverSprite = "Menu_Sound_Off";
            MusicButton.transform.FindChild("StoreRoot").FindChild("Image Button").gameObject.GetComponent<UIImageButton>().pressedSprite = "Menu_Sound_Off";

            Transform child = MusicButton.transform.FindChild("StoreRoot").FindChild("Image Button").transform.FindChild("Background");

            child.gameObject.GetComponent<UISprite>().spriteName = "Menu_Sound_Off";

            Music = false;
        }

        // Each button starts the same clip at a different time offset, for example 0.2 s versus
        // 1.4 s, so the clouds do not move in step.
        SettingsButton.animation["Menu_ButtonCloud"].time = 0.2f;
        SettingsButton.animation.Play("Menu_ButtonCloud");

        CustomizeButton.animation["Menu_ButtonCloud"].time = 1.0f;
        CustomizeButton.animation.Play("Menu_ButtonCloud");

        MusicButton.animation["Menu_ButtonCloud"].time = 1.4f;
        MusicButton.animation.Play("Menu_ButtonCloud");

        FacebookButton.animation["Menu_ButtonCloud"].time = 1.0f;
        FacebookButton.animation.Play("Menu_ButtonCloud");

        GameCenterButton.animation["Menu_ButtonCloud"].time = 0.6f;
        GameCenterButton.animation.Play("Menu_ButtonCloud");

        CanNavigate = true;

        // Restores the character choice before the Devi preview is built below; a non-zero
        // CurrentCharacter needs SkinsList to be loaded first, which happens on the next lines.
        CurrentCharacter = PlayerPrefs.GetInt("CurrentCharacter");
        CurrentSkin = PlayerPrefs.GetInt("CurrentSkin");

        SkinsList = DatabaseGetter.getCharacterSkins();

        Score.transform.FindChild("Score").transform.FindChild("ScoreLabel").gameObject.GetComponent<UILabel>().text = GameManager.instance.mushrooms.ToString();

        if (CurrentCharacter == 0)
        {
            Devi.transform.FindChild("Character").gameObject.SetActive(true);
            Devi.transform.FindChild("Skins").gameObject.SetActive(false);


        }
        else
        {
            Devi.transform.FindChild("Character").gameObject.SetActive(false);
            Devi.transform.FindChild("Skins").gameObject.SetActive(true);
            Devi.transform.FindChild("Skins").transform.FindChild("SkinItem").gameObject.GetComponent<UISprite>().spriteName = SkinsList[CurrentSkin].image;
            
            Devi.transform.FindChild("Skins").transform.FindChild("SkinItem").gameObject.GetComponent<UISprite>().MakePixelPerfect();
        }

        // Picks the UIRoot manual height for the two values CalculateAspectRatio can return that
        // are handled here; any other value keeps the inspector setting.
        if (ScreenSize.CalculateAspectRatio() == 13)
        {
            root.manualHeight = 1100;
        }
        else if (ScreenSize.CalculateAspectRatio() == 17)
        {
            root.manualHeight = 950;
        }

        // After gameplay the flag is cleared first, so a later reload of the menu shows home, and
        // then the level list of the last played level's world opens directly.
        if (GameManager.instance.BackFromInGame)
        {
            GameManager.instance.BackFromInGame = false;

            OpenLevelsAfterInGame(GameManager.instance.currentLevel);
        }
        else
        {
            // Reversed "Out" clips run from their last frame back to their first, leaving these
            // elements in the pose the forward clips start from.
            PlayAnimation(LeftMenu, "Menu_SettingsButtonOut", false);
            PlayAnimation(Devi, "Menu_DeviOut", false);
            PlayAnimation(RightButtons.transform.FindChild("Parent").gameObject, "Menu_SocialButtonOut", false);
            PlayAnimation(PlayButton, "Menu_PlayButtonOut", false);

            Devi.GetComponent<DeviAnimationMenuController>().canAnimate = false;
        }

        Mouths.GetComponent<RandomMouthController>().PickRandomMouth();
        
    }
    
    /// <summary>
    /// Ends the analytics session when the app is paused and opens a new one on resume.
    /// </summary>
    public void OnApplicationPause(bool ppause)
    {
        if(ppause) {
            FlurryAgent.Instance.onEndSession();
        } else {
            FlurryAgent.Instance.onStartSession("FLURRY_API_KEY");
        }
    }
 
    public void OnApplicationQuit() {
        FlurryAgent.Instance.onEndSession();
    }
    

    /// <summary>
    /// Runs through Invoke 1.5 s after a return to home, and re-enables both navigation and Devi's
    /// idle animation.
    /// </summary>
    private void ChangeCanNavigate()
    {
        CanNavigate = true;
        Devi.GetComponent<DeviAnimationMenuController>().canAnimate = true;
    }

    private void Awake()
    {
    }

    /// <summary>
    /// Plays the forward "Out" clips for the home elements and brings in the settings page; the
    /// back button is played reversed, the opposite of how returning home plays it.
    /// </summary>
    void Settings()
    {
        PlayAnimation(RightButtons.transform.FindChild("Parent").gameObject, "Menu_SocialButtonOut", true);
        CurrentPage = 1;

        PlayAnimation(LeftTreeBackground, "Menu_LeftTreeOut", true);
        PlayAnimation(RightTreeBackground, "Menu_RightTreeOut", true);
        PlayAnimation(LeftMenu, "Menu_SettingsButtonOut", true);
        PlayAnimation(Devi, "Menu_DeviOut", true);
        PlayAnimation(BackButton, "Menu_BackButtonOut", false);
        PlayAnimation(SettingsPage, "Menu_SettingsAnimateIn", true);
        PlayAnimation(PlayButton, "Menu_PlayButtonOut", true);
        PlayAnimation(Bamboo, "Menu_BambooOut", true);
    }

    /// <summary>
    /// Ignored while CanNavigate is false. The shop is activated before its animations, and its
    /// content depends on whether a skin is selected.
    /// </summary>
    void ShopCall()
    {
        if (CanNavigate)
        {
            CurrentPage = 4;
            PlayAnimation(RightButtons.transform.FindChild("Parent").gameObject, "Menu_SocialButtonOut", true);
            PlayAnimation(LeftTreeBackground, "Menu_LeftTreeOut", true);
            PlayAnimation(RightTreeBackground, "Menu_RightTreeOut", true);
            Shop.SetActive(true);
            PlayAnimation(LeftMenu, "Menu_SettingsButtonOut", true);
            // The back button clip is reversed only on the items tab; on the skins tab OpenSkins
            // plays it forward.
            if (CurrentCharacterPage == 0)
            {
                PlayAnimation(BackButton, "Menu_BackButtonOut", false);
            }
            PlayAnimation(PlayButton, "Menu_PlayButtonOut", true);
            PlayAnimation(Bamboo, "Menu_BambooFastOut", true);
            PlayAnimation(SkinsButton, "Shop_Checkbox", false);
            PlayAnimation(CustomButton, "Shop_Checkbox", false);
            // With no skin selected, the item grid and mushroom score are shown. Otherwise the
            // skins view opens 0.4 s later through OpenSkinsDirectly.
            if (CurrentCharacter == 0)
            {
                PlayAnimation(Devi, "Menu_DeviShopOutAnimation", true);
                PlayAnimation(ShopItems, "Shop_ItemsIn", true);
                Score.SetActive(true);
                PlayAnimation(Score, "Menu_DeviShopAnimation", false);
            }
            else
            {
                OpenSkinsDirectly();
            }
        }
    }

    void ChangeCurrentPage()
    {
        CurrentPage = 1;
    }

    /// <summary>
    /// Undoes the screen named by CurrentPage. The checks run in order 10, 1, 2, 3, 4, and each
    /// branch lowers CurrentPage, so within one call no later branch matches. For example, page 3
    /// becomes 2 after the page-2 check has already been passed.
    /// </summary>
    public void BackButtonCall()
    {
        if (CurrentPage == 10)
        {
            Debug.Log("current page: " + CurrentPage);
            CloseCredits();
           
            // A zero-delay Invoke still runs on a later frame, so the page-1 branch below is
            // skipped in this call and back from credits lands on settings rather than home.
            Invoke("ChangeCurrentPage", 0f);

            
        }

        // Returning home from settings blocks navigation, picks a new mouth, reverses every
        // settings transition, and restores navigation after 1.5 s.
        if (CurrentPage == 1)
        {
            CanNavigate = false;

            Mouths.gameObject.GetComponent<RandomMouthController>().PickRandomMouth();

            Debug.Log("current page settings: " + CurrentPage);

            CurrentPage = 0;
            PlayAnimation(RightButtons.transform.FindChild("Parent").gameObject, "Menu_SocialButtonOut", false);
            RightButtons.SetActive(true);

            PlayAnimation(LeftTreeBackground, "Menu_LeftTreeOut", false);
            PlayAnimation(RightTreeBackground, "Menu_RightTreeOut", false);
            PlayAnimation(Devi, "Menu_DeviOut", false);
            PlayAnimation(BackButton, "Menu_BackButtonOut", true);
            PlayAnimation(SettingsPage, "Menu_SettingsAnimateIn", false);
            PlayAnimation(PlayButton, "Menu_PlayButtonOut", false);
            PlayAnimation(LeftMenu, "Menu_SettingsButtonOut", false);
            PlayAnimation(Bamboo, "Menu_BambooOut", false);

            CurrentPage = 0;

            Invoke("ChangeCanNavigate", 1.5f);
        }

        // Returning home from the world list; DisableWorlds runs 1 s later so the reversed fly-in
        // can finish before the panel is hidden.
        if (CurrentPage == 2)
        {
            Mouths.gameObject.GetComponent<RandomMouthController>().PickRandomMouth();

            CanNavigate = false;
            Invoke("ChangeCanNavigate", 1.5f);

            CurrentPage = 0;
            PlayAnimation(RightButtons.transform.FindChild("Parent").gameObject, "Menu_SocialButtonOut", false);
            RightButtons.SetActive(true);
            WorldDragger.SetActive(false);
            PlayAnimation(Devi, "Menu_DeviOut", false);
            PlayAnimation(LeftMenu, "Menu_SettingsButtonOut", false);
            PlayAnimation(PlayButton, "Menu_PlayButtonOut", false);
            PlayAnimation(BackButton, "Menu_BackButtonOut", true);
            PlayAnimation(Bamboo, "Menu_BambooOut", false);
            PlayAnimation(Worlds, "Menu_WorldPacksFlyIn", false);
            Invoke("DisableWorlds", 1.0f);
        }
        // Level list back to world list: the draggers and panels are swapped and every child of
        // both level holders is destroyed before their grids are repositioned.
        if(CurrentPage == 3)
        {
            CurrentPage = 2;

            PlayAnimation(LeftTreeBackground, "Menu_LeftTreeOut", false);
            PlayAnimation(RightTreeBackground, "Menu_RightTreeOut", false);
            PlayAnimation(Worlds, "Menu_WorldPacksFlyIn", true);

            WorldDragger.SetActive(true);
            LevelsDragger.SetActive(false);

            Worlds.SetActive(true);
            Levels.SetActive(false);

            foreach (Transform level in LevelsHolder1.transform)
                Destroy(level.gameObject);

            LevelsHolder1.gameObject.GetComponent<UIGrid>().Reposition();

            foreach (Transform level in LevelsHolder2.transform)
                Destroy(level.gameObject);

            LevelsHolder2.gameObject.GetComponent<UIGrid>().Reposition();
        }
        // Leaving the shop reloads the character and skin from PlayerPrefs, saves the tab matching
        // that choice, and rebuilds the Devi preview. For example, a saved CurrentCharacter of 3
        // stores tab 1 and shows SkinsList[CurrentSkin].
        if(CurrentPage == 4)
        {
            CurrentPage = 0;
            Invoke("ChangeCanNavigate", 1.5f);
            PlayAnimation(RightButtons.transform.FindChild("Parent").gameObject, "Menu_SocialButtonOut", false);
            RightButtons.SetActive(true);
            PlayAnimation(LeftTreeBackground, "Menu_LeftTreeOut", false);
            PlayAnimation(RightTreeBackground, "Menu_RightTreeOut", false);
            PlayAnimation(LeftMenu, "Menu_SettingsButtonOut", false);
            PlayAnimation(PlayButton, "Menu_PlayButtonOut", false);
            PlayAnimation(BackButton, "Menu_BackButtonOut", true);
            PlayAnimation(SkinsButton, "Shop_Checkbox", true);
            PlayAnimation(CustomButton, "Shop_Checkbox", true);
            CanNavigate = false;

            CurrentCharacter = PlayerPrefs.GetInt("CurrentCharacter");
            CurrentSkin = PlayerPrefs.GetInt("CurrentSkin");

            if (CurrentCharacter == 0)
            {
                CurrentCharacterPage = 0;
                PlayerPrefs.SetInt("CurrentCharacterPage",0);
                PlayerPrefs.Save();

                PlayAnimation(Devi, "Menu_DeviShopAnimation", true);
                PlayAnimation(ShopItems, "Shop_ItemsIn", false);
                SkinsButton.GetComponent<UICheckbox>().isChecked = false;
                Score.SetActive(false);
                Skins.SetActive(false);
                Devi.transform.FindChild("Character").gameObject.SetActive(true);
                Devi.transform.FindChild("Skins").gameObject.SetActive(false);
                
            }
            else
            {
                CurrentCharacterPage = 1;
                PlayerPrefs.SetInt("CurrentCharacterPage",1);
                PlayerPrefs.Save();

                Skins.SetActive(false);
                Devi.transform.FindChild("Character").gameObject.SetActive(false);
                Devi.transform.FindChild("Skins").gameObject.SetActive(true);
                Devi.transform.FindChild("Skins").transform.FindChild("SkinItem").gameObject.GetComponent<UISprite>().spriteName = SkinsList[CurrentSkin].image;
                Devi.transform.FindChild("Skins").transform.FindChild("SkinItem").gameObject.GetComponent<UISprite>().MakePixelPerfect();
            }
        }
    }

    void deactivateShop()
    {
        Shop.SetActive(false);
    }

    /// <summary>
    /// Resets the worlds drag panel to its start position before hiding it, so the next visit
    /// starts from the beginning.
    /// </summary>
    void DisableWorlds()
    {
        Worlds.transform.FindChild("WorldsPanel").gameObject.GetComponent<UIDraggablePanel>().ResetPosition();
        Worlds.SetActive(false);
    }

    /// <summary>
    /// Plays a named clip on the object's Animation. Reverse sets speed to -1 and starts at the
    /// clip's length; started at time 0, a negative speed would finish at once. The clip must exist
    /// on that object.
    /// </summary>
    void PlayAnimation(GameObject go, string AnimationName, bool forward)
    {
        if (forward)
        {
            go.animation[AnimationName].speed = 1;
            go.animation.Play(AnimationName);
        }
        else
        {
            go.animation[AnimationName].speed = -1;
            go.animation[AnimationName].time = go.animation[AnimationName].length;
            go.animation.Play(AnimationName);
        }
    }

    /// <summary>
    /// Rebuilds the level-list state without the usual transitions: home elements are moved to
    /// fixed off-screen positions, the trees are played out, and the levels for the world of id are
    /// loaded.
    /// </summary>
    void OpenLevelsAfterInGame(int id)
    {
        int calc_level = GameManager.instance.currentLevel % 30;

        if (calc_level == 0) calc_level = 30;


        // Levels come in blocks of 30 per world: level 30 gives (29 / 30) + 1 = 1, and level 31
        // gives (30 / 30) + 1 = 2.
        int world_id = ((GameManager.instance.currentLevel - 1) / 30 + 1);

        WorldName.text = DatabaseGetter.getWorldById(world_id).worldName;

        Devi.GetComponent<DeviAnimationMenuController>().canAnimate = false;

        RightButtons.transform.FindChild("Parent").localPosition = new Vector3(300, 0, 0);

        PlayAnimation(Bamboo, "Menu_BambooOut", true);

        LeftMenu.transform.localPosition = new Vector3(-298.6f, -538.0557f, 0);

        PlayAnimation(BackButton, "Menu_BackButtonOut", false);
        PlayButton.transform.localPosition = new Vector3(845.0837f, -400f, -9.99f);

        Devi.transform.position = new Vector3(0, -1000f, 0);

        Worlds.SetActive(true);

        PlayAnimation(LeftTreeBackground, "Menu_LeftTreeOut", true);
        PlayAnimation(RightTreeBackground, "Menu_RightTreeOut", true);

        WorldDragger.SetActive(false);
        LevelsDragger.SetActive(true);

        CurrentPage = 3;
        PlayAnimation(Levels.transform.FindChild("LevelsPanel").gameObject, "Menu_LevelsFlyIn", false);
        Levels.SetActive(true);

        // The same world formula as above, applied to the id argument; the only caller in this
        // file passes currentLevel.
        int worldID = ((id - 1) / 30 + 1);

        this.LevelsMenu.gameObject.GetComponent<LevelsMenu>().LoadLevels(worldID);

        // Level 150 falls in world 5 by the formula above and is the only value that shows
        // FinalGameMessage.
        if (GameManager.instance.currentLevel == 150)
        {
            FinalGameMessage.SetActive(true);
        }
    }

    /// <summary>
    /// Called with a world item's GameObject. Its WorldItem supplies the world id for both the
    /// title and LoadLevels, so the object must carry that component.
    /// </summary>
    void OpenLevels(GameObject go)
    {
        WorldName.text = DatabaseGetter.getWorldById(go.GetComponent<WorldItem>().worldID).worldName;

        PlayAnimation(LeftTreeBackground, "Menu_LeftTreeOut", true);
        PlayAnimation(RightTreeBackground, "Menu_RightTreeOut", true);

        WorldDragger.SetActive(false);
        LevelsDragger.SetActive(true);

        CurrentPage = 3;
        PlayAnimation(Levels.transform.FindChild("LevelsPanel").gameObject, "Menu_LevelsFlyIn", false);
        Worlds.SetActive(false);
        Levels.SetActive(true);

        this.LevelsMenu.gameObject.GetComponent<LevelsMenu>().LoadLevels(go.GetComponent<WorldItem>().worldID);       
    }

    /// <summary>
    /// Delays the skins view 0.4 s so the shop opening animations started in ShopCall run first.
    /// </summary>
    void OpenSkinsDirectly()
    {
        Invoke("OpenSkinsCall", 0.4f);
    }

    /// <summary>
    /// Toggles between the shop tabs and saves the new tab in PlayerPrefs.
    /// </summary>
    void OpenSkins()
    {
        // Items to skins: the item grid and score are hidden, and the skins view appears 0.8 s
        // later through OpenSkinsCall.
        if (CurrentCharacterPage == 0)
        {
            CurrentCharacterPage = 1;
            PlayerPrefs.SetInt("CurrentCharacterPage", 1);
            PlayerPrefs.Save();

            PlayAnimation(BackButton, "Menu_BackButtonOut", true);
            PlayAnimation(Devi, "Menu_DeviShopAnimation", true);
            PlayAnimation(ShopItems, "Shop_ItemsIn", false);
            Score.SetActive(false);
            Invoke("OpenSkinsCall", 0.8f);
        }
        else
        {
            // Skins back to items: the saved character is reset to 0 as well, so the default
            // character is shown and selected.
            PlayAnimation(BackButton, "Menu_BackButtonOut", false);
            CurrentCharacterPage = 0;
            PlayerPrefs.SetInt("CurrentCharacterPage", 0);
            PlayerPrefs.Save();

            PlayerPrefs.SetInt("CurrentCharacter", 0);
            PlayerPrefs.Save();

            CurrentCharacter = 0;

            Devi.transform.FindChild("Character").gameObject.SetActive(true);
            Devi.transform.FindChild("Skins").gameObject.SetActive(false);
            PlayAnimation(Devi, "Menu_DeviShopAnimation", false);
            PlayAnimation(ShopItems, "Shop_ItemsIn", true);
            Score.SetActive(true);
            PlayAnimation(Score, "Menu_DeviShopAnimation", false);
            Skins.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the Devi preview to the skin sprite and activates Skins, then calls
    /// ShopSkins.ChangeSkin 0.1 s later rather than in the same call.
    /// </summary>
    void OpenSkinsCall()
    {
        Devi.transform.FindChild("Character").gameObject.SetActive(false);
        Devi.transform.FindChild("Skins").gameObject.SetActive(true);

        Skins.SetActive(true);
        Invoke("ChangeSinsinSkins", 0.1f);
    }

    void ChangeSinsinSkins()
    {
        Skins.GetComponent<ShopSkins>().ChangeSkin();
    }

    /// <summary>
    /// StoryOpen is set before the page opens so Escape cannot trigger BackButtonCall; CurrentPage
    /// stays at 1, and CloseStory reverses these steps.
    /// </summary>
    void OpenStory()
    {
        StoryOpen = true;
        PlayAnimation(BackButton, "Menu_BackButtonOut", true);
        PlayAnimation(SettingsPage, "Menu_SettingsAnimateIn", false);

        Story.SetActive(true);
        Story.GetComponent<StoryManager>().OpenPage();
    }

    public void CloseStory()
    {
        StoryOpen = false;
        PlayAnimation(BackButton, "Menu_BackButtonOut", false);
        PlayAnimation(SettingsPage, "Menu_SettingsAnimateIn", true);

        Story.SetActive(false);
    }

    /// <summary>
    /// Records the "credits" achievement with a value of 1 and sets page 10, so back and Escape
    /// route through CloseCredits.
    /// </summary>
    void OpenCredits()
    {
        GameManager.instance.checkAchievmentByName("credits", 1);
        CurrentPage = 10;
        PlayAnimation(SettingsPage, "Menu_SettingsAnimateIn", false);
        Credits.SetActive(true);

        PlayAnimation(Credits, "Menu_Story", true);
    }

    /// <summary>
    /// Reverses the credits clip and brings the settings page back; CurrentPage is reset by
    /// BackButtonCall, not here.
    /// </summary>
    void CloseCredits()
    {
        PlayAnimation(Credits, "Menu_Story", false);
        PlayAnimation(SettingsPage, "Menu_SettingsAnimateIn", true);

        Credits.SetActive(false);
    }

    /// <summary>
    /// Opens an external web page in the system browser; Video and Facebook do the same with other
    /// pages.
    /// </summary>
    void OtherGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
    }

    void Video()
    {
        Application.OpenURL("http://www.youtube.com/examplestudio");
    }

    /// <summary>
    /// Shows the confirmation message and disables the button under each settings child, so nothing
    /// else can be pressed until CloseResetMessage or ResetGameCall. Each child of SettingsPage
    /// needs a first child with a UIButton.
    /// </summary>
    void ResetGame()
    {
        ResetMessage.SetActive(true);

        foreach (Transform childButton in SettingsPage.transform)
        {
            childButton.transform.GetChild(0).gameObject.GetComponent<UIButton>().isEnabled = false;
        }
    }

    void CloseResetMessage()
    {
        ResetMessage.SetActive(false);
        foreach (Transform childButton in SettingsPage.transform)
        {
            childButton.transform.GetChild(0).gameObject.GetComponent<UIButton>().isEnabled = true;
        }
    }

    /// <summary>
    /// Confirmed reset: the saved game is reset through DatabaseGetter, then the dialog closes and
    /// the settings buttons are enabled again, as in CloseResetMessage.
    /// </summary>
    void ResetGameCall()
    {
        DatabaseGetter.resetGame();
        ResetMessage.SetActive(false);
        foreach (Transform childButton in SettingsPage.transform)
        {
            childButton.transform.GetChild(0).gameObject.GetComponent<UIButton>().isEnabled = true;
        }
    }

    /// <summary>
    /// Home to world list; unlike the other entries it does not check CanNavigate.
    /// </summary>
    void playButtonPress()
    {
        CurrentPage = 2;
        WorldDragger.SetActive(true);
        PlayAnimation(Worlds, "Menu_WorldPacksFlyIn", true);
        PlayAnimation(Bamboo, "Menu_BambooOut", true);
        PlayAnimation(RightButtons.transform.FindChild("Parent").gameObject, "Menu_SocialButtonOut", true);
        PlayAnimation(LeftMenu, "Menu_SettingsButtonOut", true);
        PlayAnimation(Devi, "Menu_DeviOut", true);
        PlayAnimation(BackButton, "Menu_BackButtonOut", false);
        PlayAnimation(PlayButton, "Menu_PlayButtonOut", true);

        Worlds.SetActive(true);
    }

    void GameCenter()
    {

    }

    void Facebook()
    {
        Application.OpenURL("https://www.facebook.com/examplestudiogame");
    }

    /// <summary>
    /// Toggles audio, updating the pressed button's three state sprites and its Background sprite
    /// together, and saves the new state through GameManager.
    /// </summary>
    void MusicButtonCall(GameObject btn)
    {
        if (Music)
        {
            Debug.Log("MUSIC CALL True");

            btn.GetComponent<UIImageButton>().normalSprite = "Menu_Sound_Off";
            btn.GetComponent<UIImageButton>().hoverSprite = "Menu_Sound_Off";
            btn.GetComponent<UIImageButton>().pressedSprite = "Menu_Sound_Off";

            Transform child = btn.transform.FindChild("Background");

            child.gameObject.GetComponent<UISprite>().spriteName = "Menu_Sound_Off";

            Music = false;
            GameManager.instance.SetAudioSettings(false);
        }
        else
        {
            Debug.Log("MUSIC CALL False");

            btn.GetComponent<UIImageButton>().normalSprite = "Menu_Sound_On";
            btn.GetComponent<UIImageButton>().hoverSprite = "Menu_Sound_On";
            btn.GetComponent<UIImageButton>().pressedSprite = "Menu_Sound_On";

            Transform child = btn.transform.FindChild("Background");

            child.gameObject.GetComponent<UISprite>().spriteName = "Menu_Sound_On";

            Music = true;
            GameManager.instance.SetAudioSettings(true);
        }
    }

    void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Escape acts as back on pages 1, 2, 3, 4 and 10, after a 0.3 s delay through Invoke, unless
    /// the story is open.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {   
            if (CurrentPage == 10 || CurrentPage == 1 || CurrentPage == 2 || CurrentPage == 3 || CurrentPage == 4)
            {
                if (!StoryOpen)
                {
                    Invoke("BackButtonCall", 0.3f);
                }
            }
            // This check runs after the one above in the same frame, so on page 0 Escape asks to
            // exit instead.
            if (CurrentPage == 0)
            {
                ExitGameMessage.SetActive(true);
            }
        }
    }
}
