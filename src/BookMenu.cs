/*
 * Drives the button strip around the city's open book: it tracks which page is showing (map,
 * dungeon, arena, mine, explore), shows or hides the navigation and tab buttons to match, and
 * sends clicks on to the book's page manager. Page changes go through SetNextState and
 * EnterNextState, which call BeginState for the button layout and Refresh for the state-dependent
 * buttons. The static Active and initialState carry the menu and its last page across instances.
 * Next and previous clicks flip pages only once the current page animation has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BookMenu : MonoBehaviour
{

    /// <summary>
    /// Set in Awake only while still null, so the first BookMenu to wake stays the one other
    /// scripts reach. Book_ArenaP calls through it.
    /// </summary>
    public static BookMenu Active = null;
    public enum BookMenuState
    {
        None,
        MapPage,
        DungeonPage,
        ArenaPage,
        MinePage,
        ExplorePage,
        /// <summary>
        /// Has the same underlying value (0) as None, so comparisons treat the two as one state.
        /// </summary>
        Bookmark = None,
    }
    public static bool GetInBattle = false;
    public static bool GetInMine = false;
    public static bool GetInArena = false;
    public static bool GetInDiscovery = false;

    public MainCityScene CityScene;
    public GameObject NextButton;
    public GameObject PreButton;
    public GameObject BackButton;
    public GameObject CloseButton;
    public GameObject ClassButton;
    public GameObject ArenaButton;
    public GameObject ExploreButton;
    public GameObject EliteButton;
    public GameObject NormalButton;

    public GameObject EliteCheckSprite;
    public GameObject NormalCheckSprite;

    public UILabel m_ClassBtnLabel;
    public UILabel m_ExploreBtn;
    public UILabel m_ArenaBtnLabel;
    public UILabel m_NormalBtnLabel;
    public UILabel m_EliteBtnLabel;

    public GameObject m_NextButtonState = null;

    /// <summary>
    /// Static, so it survives between menu instances. BeginState stores each non-None state here,
    /// and the next Awake uses it to pick the tab check mark and the starting m_currState.
    /// </summary>
    public static BookMenuState initialState = BookMenuState.None;

    /// <summary>
    /// Waits until the end of the frame before touching the check sprites. MinePage shares the
    /// arena tab, and Map, Dungeon and any other value select the class tab.
    /// </summary>
    public IEnumerator checkToggle(BookMenuState state) {
        yield return new WaitForEndOfFrame();
        switch (state)
        {
            case BookMenuState.ArenaPage:
            case BookMenuState.MinePage:
                SetStateArena();
                break;
            case BookMenuState.ExplorePage:
                SetStateExplore();
                break;
            case BookMenuState.MapPage:
            case BookMenuState.DungeonPage:
            default:
                SetStateClass();
                break;
        }
    }

    /// <summary>
    /// Each SetState method turns on exactly one of the three tab check sprites and turns off the
    /// other two, so the tabs stay mutually exclusive.
    /// </summary>
    void SetStateArena() {
        ArenaButton.transform.FindChild("CheckSprite").GetComponent<UISprite>().gameObject.SetActive(true);
        ExploreButton.transform.FindChild("CheckSprite").GetComponent<UISprite>().gameObject.SetActive(false);
        ClassButton.transform.FindChild("CheckSprite").GetComponent<UISprite>().gameObject.SetActive(false); 
    }

    void SetStateExplore() {
        ExploreButton.transform.FindChild("CheckSprite").GetComponent<UISprite>().gameObject.SetActive(true);
        ArenaButton.transform.FindChild("CheckSprite").GetComponent<UISprite>().gameObject.SetActive(false);
        ClassButton.transform.FindChild("CheckSprite").GetComponent<UISprite>().gameObject.SetActive(false);
    }

    void SetStateClass() {
        ClassButton.transform.FindChild("CheckSprite").GetComponent<UISprite>().gameObject.SetActive(true);
        ExploreButton.transform.FindChild("CheckSprite").GetComponent<UISprite>().gameObject.SetActive(false);
        ArenaButton.transform.FindChild("CheckSprite").GetComponent<UISprite>().gameObject.SetActive(false); 
    }

    /// <summary>
    /// None never overwrites m_currState or initialState, but it still falls through to the final
    /// else branch and resets the buttons. Map and Dungeon show the tab buttons and mark the
    /// current fight type; every other state also hides the page and elite/normal buttons.
    /// </summary>
    public void BeginState(BookMenuState state) {
       if (BookMenuState.None != state) {
            m_currState = state;
            initialState = state;
        }
        if (state == BookMenuState.MapPage)
        {
            ClassButton.SetActive(true);
            CloseButton.SetActive(true); 
            ArenaButton.SetActive(true);
            ExploreButton.SetActive(true);
            BackButton.SetActive(false);
            if (PageBase.m_FightType == PageBase.FightType.Normal)
            {
                EliteCheckSprite.SetActive(false);
                NormalCheckSprite.SetActive(true);
            }
            else if (PageBase.m_FightType == PageBase.FightType.Elite)
            {
                EliteCheckSprite.SetActive(true);
                NormalCheckSprite.SetActive(false);
            }
        }
        else if (state == BookMenuState.DungeonPage)
        {
            ClassButton.SetActive(true);
            ArenaButton.SetActive(true);
            ExploreButton.SetActive(true);
            CloseButton.SetActive(true);
            BackButton.SetActive(false);

            // Elite and Normal share one unlock check, so the pair is either fully shown or fully
            // hidden.
            EliteButton.SetActive(Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EliteLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ElitePass));
            NormalButton.SetActive(Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EliteLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ElitePass));

            if (PageBase.m_FightType == PageBase.FightType.Normal)
            {
                EliteCheckSprite.SetActive(false);
                NormalCheckSprite.SetActive(true);
            }
            else if (PageBase.m_FightType == PageBase.FightType.Elite)
            {
                EliteCheckSprite.SetActive(true);
                NormalCheckSprite.SetActive(false);
            }

            Refresh();
        }
        else if (ClassButton != null && CloseButton != null && ArenaButton != null && ExploreButton != null &&
                BackButton != null && NextButton != null && EliteButton != null && NormalButton != null && PreButton != null)  
        {
            ClassButton.SetActive(true);
            CloseButton.SetActive(true);
            ArenaButton.SetActive(true);
            ExploreButton.SetActive(true);
            BackButton.SetActive(false);
            NextButton.SetActive(false);
            PreButton.SetActive(false);
            EliteButton.SetActive(false);
            NormalButton.SetActive(false);
        }

        // Reads m_currState, not the argument, so a None call still refreshes whatever page was
        // current.
        if (m_currState == BookMenuState.MapPage)
        {
            Refresh();
        }
        else if (m_currState == BookMenuState.DungeonPage)
        {
            Refresh();
        }
    }

    public BookMenuState m_currState;
    public BookMenuState m_nextState;

    /// <summary>
    /// Invoke looks the method up by its name string, so renaming State breaks this call silently.
    /// It runs only when NextButton is visible in the hierarchy.
    /// </summary>
    void NextBtnState() 
    {
        if (NextButton.activeInHierarchy) 
        {
            Invoke("State", 1.0f);
        }
    }

    void State() 
    {
        // The key is the first instance of the chapter after ChapterID: for example, ChapterID 3
        // gives (3+1)*100+1 = 401. With zero stars there, m_NextButtonState pulses between scale 1
        // and 1.1 every second and ignores Time.timeScale. Otherwise the tween is stopped and
        // NextButton's scale is reset.
        ClientDefine.S_Chapter data = ClientDataManager.CurrNewPlayerData.GetNextChapter();
        if (null != data)
            if (data.m_instanceMap[(ClientDataManager.CurrNewPlayerData.ChapterID + 1) * 100 + 1].m_stars == 0)
            {
                NextButton.transform.localScale = Vector3.one;
                Hashtable args = new Hashtable();
                args["looptype"] = iTween.LoopType.pingPong;
                args["easetype"] = iTween.EaseType.easeOutCirc;
                args["islocal"] = true;
                args["scale"] = 1.1f * Vector3.one;
                args["time"] = 1.0f;
                args["ignoretimescale"] = true;
                iTween.ScaleTo(m_NextButtonState, args);
            }
            else
            {
                iTween.Stop(m_NextButtonState);
                NextButton.transform.localScale = Vector3.one;
            }
    }

    /// <summary>
    /// Click handlers are wired here, so every button field must be assigned in the inspector
    /// before Awake runs.
    /// </summary>
    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
        UIEventListener.Get(CloseButton).onClick = CloseBook;
        UIEventListener.Get(BackButton).onClick = EnterMapPage;
        UIEventListener.Get(PreButton).onClick = BookPrePage;
        UIEventListener.Get(NextButton).onClick = BookNextPage;
        UIEventListener.Get(ClassButton).onClick = EnterMapPage;  
        UIEventListener.Get(ArenaButton).onClick = EnterArenaPage;
        UIEventListener.Get(ExploreButton).onClick = EnterExplorePage;    
        UIEventListener.Get(EliteButton).onClick = ElitePage;
        UIEventListener.Get(NormalButton).onClick = NormalPage;

        StartCoroutine(checkToggle(initialState));
        Debug.Log(initialState);
        m_currState = initialState; 

        // The explore hint is only ever switched on here, when the feature is open and discovery
        // stamina is above zero. It is never cleared in this method.
        if (Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_exploreOpenLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_exploreOpenPass) && ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryStamina > 0)
        {
            ExploreButton.transform.FindChild("NewHint").gameObject.SetActive(true);
        }
        CheckArenaNewHint();
    }

    /// <summary>
    /// Does nothing unless the mine unlock check passes. After that, a positive climb-tower count
    /// shows the hint and zero hides it. A floor number above 100 hides it regardless; for example,
    /// floor 101 with 3 climbs stays hidden.
    /// </summary>
    public void CheckArenaNewHint()
    {
        if (Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_mineOpenLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_mineOpenPass))
        {
            if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_ClimbTowerCount > 0)
            {
                ArenaButton.transform.FindChild("NewHint").gameObject.SetActive(true);
            }else{
                ArenaButton.transform.FindChild("NewHint").gameObject.SetActive(false);
            }

            if (ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nFloorNum >100)
            {
                ArenaButton.transform.FindChild("NewHint").gameObject.SetActive(false);
            }
        }
    }

    void Start()
    {
        CityScene = MainCityScene.Active;
       // Picks the starting page from whichever book page singleton exists, with the dungeon
       // taking priority. If neither exists, m_currState keeps the value Awake gave it.
       if (Book_Dungeon.Active) 
        {
            m_currState = BookMenuState.DungeonPage;
            EnterDungeonPage();
        } 
        else if (Book_MainMap.Active) 
        {
            m_currState = BookMenuState.MapPage;
            EnterMapPage();
        }
       
        m_ClassBtnLabel.text = Global.GetErrorString("28133");
        m_ExploreBtn.text = Global.GetErrorString("28134");
        m_ArenaBtnLabel.text = Global.GetErrorString("28135");
        m_NormalBtnLabel.text = Global.GetErrorString("28136");
        m_EliteBtnLabel.text = Global.GetErrorString("28137");
    }

    void Update()
    {

    }

    /// <summary>
    /// Map and Dungeon each set the page buttons and the unlock-gated elite/normal pair. Any other
    /// state hides elite/normal, with null checks.
    /// </summary>
    public void Refresh()
    {
        if (m_currState == BookMenuState.MapPage)
        {
            if (PageBase.m_FightType == PageBase.FightType.Normal)
            {
                EliteCheckSprite.SetActive(false);
                NormalCheckSprite.SetActive(true);
            }
            else if (PageBase.m_FightType == PageBase.FightType.Elite)
            {
                EliteCheckSprite.SetActive(true);
                NormalCheckSprite.SetActive(false);
            }

            // Next/previous visibility and the pulse depend on Book_MainMap.Active.PageNum, so
            // they are skipped when no main map page exists.
            if (null != Book_MainMap.Active)
            {
                NextBtnState();
                SetNextPreBtns();
            }

            EliteButton.SetActive(Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EliteLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ElitePass));
            NormalButton.SetActive(Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EliteLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ElitePass));
        }
        else if(m_currState == BookMenuState.DungeonPage)
        {
            // An opened box instance overrides the player's chapter. Its plot data names the
            // chapter, and the buttons are then shown only if the neighbouring chapter numbers
            // (num+1, num-1) are active.
            int num = ClientDataManager.CurrNewPlayerData.ChapterID;
            if (Book_Dungeon.BoxInstanceID > 0)
            {
                num = (int)DataTables.GetMainPlotData(Book_Dungeon.BoxInstanceID).m_Chapter;
            }
            
            if (ClientDataManager.CurrNewPlayerData.IsChapterActive(num + 1))
            {
                NextButton.SetActive(true);
            }
            else
            {
                NextButton.SetActive(false);
            }
            NextBtnState();

            if (ClientDataManager.CurrNewPlayerData.IsChapterActive(num - 1))
            {
                PreButton.SetActive(true);
            }
            else
            {
                PreButton.SetActive(false);
            }

            EliteButton.SetActive(Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EliteLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ElitePass));
            NormalButton.SetActive(Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EliteLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ElitePass));
        }

        if (m_currState != BookMenuState.MapPage && m_currState != BookMenuState.DungeonPage)
        {
            if (null != EliteButton)
            {
                EliteButton.SetActive(false);
            }
            if (null != NormalButton)
            {
                NormalButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each map page covers ten chapters. With 25 chapters on PageNum 1: 25 &gt; 20 shows Next, and
    /// 25 &gt; 10 with a page above 0 shows Pre. On PageNum 2, 25 &gt; 30 fails and Next hides.
    /// </summary>
    void SetNextPreBtns()
    {
        int num = ClientDataManager.CurrNewPlayerData.GetChapterNum;
        if (num > (Book_MainMap.Active.PageNum + 1) * 10)
        {
            NextButton.SetActive(true);
        }
        else
        {
            NextButton.SetActive(false);
        }

        if (num > 10 && Book_MainMap.Active.PageNum > 0)
        {
            PreButton.SetActive(true);
        }
        else
        {
            PreButton.SetActive(false);
        }
    }

    /// <summary>
    /// Ignored outside map and dungeon states and while a page turn is still animating, which keeps
    /// clicks from stacking flips.
    /// </summary>
    public void BookNextPage(GameObject clickObj)
    {
        if (m_currState == BookMenuState.DungeonPage || m_currState == BookMenuState.MapPage)
        {
            if (OpenBook.Active.BookManager.PageAnimationOver())
            {
                if (m_currState == BookMenuState.MapPage)
                {
                    OpenBook.Active.BookManager.NextPage();
                }
                else
                {
                    // NextChapter reports whether a next chapter exists. BoxInstanceID is cleared
                    // either way, so the next Refresh goes back to using ChapterID. The page flips
                    // only on success.
                    bool isAvailableChapterNum = ClientDataManager.CurrNewPlayerData.NextChapter();
                    if (Book_Dungeon.BoxInstanceID > 0)
                    {
                        Book_Dungeon.BoxInstanceID = 0;
                    }
                    if (isAvailableChapterNum)
                    {
                        OpenBook.Active.BookManager.NextPage();
                    }
                }
            }
        }
    }

    public void BookPrePage(GameObject clickObj)
    {
        if (m_currState == BookMenuState.DungeonPage || m_currState == BookMenuState.MapPage)
        {
            if (OpenBook.Active.BookManager.PageAnimationOver())
            {
                if (m_currState == BookMenuState.MapPage)
                {
                    OpenBook.Active.BookManager.PrePage();
                }
                else
                {
                    // This mirrors BookNextPage with PreChapter. The NextBtnState call below runs
                    // for every click, even ignored ones, to re-evaluate the pulse.
                    bool isAvailableChapterNum = ClientDataManager.CurrNewPlayerData.PreChapter();
                    if (Book_Dungeon.BoxInstanceID > 0)
                    {
                        Book_Dungeon.BoxInstanceID = 0;
                    }
                    if (isAvailableChapterNum)
                    {
                        OpenBook.Active.BookManager.PrePage();
                    }

                }
            }
        }
        NextBtnState();
    }



    /// <summary>
    /// Repeating the same state is a no-op, because the check is against m_nextState and not
    /// m_currState.
    /// </summary>
    public void SetNextState(BookMenuState state)
    {
        if (m_nextState != state)
        {
            m_nextState = state;
            EnterNextState();
        }
    }

    /// <summary>
    /// A new state rebuilds the button layout through BeginState. The same state only refreshes the
    /// buttons.
    /// </summary>
    public void EnterNextState()
    {
        if (m_nextState != m_currState)
        {
            BeginState(m_nextState);
        }
        else
        {
            Refresh();
        }
    }

    /// <summary>
    /// Every state other than DungeonPage falls back to the map layout.
    /// </summary>
    public void EnterStateWhenPageChange()
    {
        if (m_currState == BookMenuState.DungeonPage)
        {
            EnterDungeonPage();
        }
        else
        {
            EnterMapPage();
        }
    }

    /// <summary>
    /// The direct BeginState makes sure the dungeon layout is applied even when m_nextState already
    /// was DungeonPage and SetNextState did nothing.
    /// </summary>
    public void EnterDungeonPage()
    {
        SetNextState(BookMenuState.DungeonPage);
        BeginState(BookMenuState.DungeonPage);
    }

    /// <summary>
    /// Outside the map, this records the target and asks the page manager to close the book and
    /// switch to the main map. Already on the map, it rebuilds the layout in place. The class tab
    /// is marked in both cases.
    /// </summary>
    public void EnterMapPage(GameObject clickObj)
    {   
        if (m_currState != BookMenuState.MapPage)       
        {
            SetNextState(BookMenuState.MapPage);
            BookPageManager.Active.CloseBookAndChangePage(BookPageManager.BookPageType.MainMap);
        }
        else
        {
            SetNextState(BookMenuState.MapPage);       
            BeginState(BookMenuState.MapPage);
        }
        SetStateClass();  
    }

    public void EnterArenaPage(GameObject clickObj)
    {
        // The tutorial step is finished before the unlock check, so it completes even when the
        // click is then refused. When Global.LevelAndPass returns true, the method returns with no
        // page change and no tab change.
        TutorialManager.finishStep(1300, true);
        if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_mineOpenLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_mineOpenPass))
        {
            return;
        }

        if (m_currState != BookMenuState.ArenaPage)
        {
            SetNextState(BookMenuState.ArenaPage);
            BookPageManager.Active.CloseBookAndChangePage(BookPageManager.BookPageType.Arena);
        }

        SetStateArena();
    }

    /// <summary>
    /// Has no unlock check and no tab update. Callers such as Book_ArenaP.enterMine do their own
    /// checks first.
    /// </summary>
    public void EnterMinePage(GameObject clickObj)
    {
        if (m_currState != BookMenuState.MinePage)
        {

            SetNextState(BookMenuState.MinePage);
            BookPageManager.Active.CloseBookAndChangePage(BookPageManager.BookPageType.Mine);
        }
    }

    public void EnterExplorePage(GameObject clickObj)
    {
        // The tutorial step and the unlock check run only when leaving another page. The explore
        // tab is marked even when already on that page.
        if (m_currState != BookMenuState.ExplorePage)
        {
            TutorialManager.finishStep(1102, true);
            if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_exploreOpenLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_exploreOpenPass))
            {
                return;
            }

            SetNextState(BookMenuState.ExplorePage);
            BookPageManager.Active.CloseBookAndChangePage(BookPageManager.BookPageType.Explore);
        }

        SetStateExplore();
    }

    public void EnterMapPage()
    {
        BeginState(BookMenuState.MapPage);
    }

    public void NextPageRefresh()
    {
        if (m_currState == BookMenuState.DungeonPage)
        {
            Book_Dungeon.Active.RefreshInstance();
        }
        else if (m_currState == BookMenuState.MapPage)
        {
            // Pre-increments the stored PageNum and clamps only the argument at 2. For example,
            // PageNum 2 becomes 3 while 2 is passed.
            Book_MainMap.Active.RefreshMainMap(++Book_MainMap.Active.PageNum <= 2 ? Book_MainMap.Active.PageNum : 2);
        }
    }

    public void PrePageRefresh()
    {
        if (m_currState == BookMenuState.DungeonPage)
        {         
            Book_Dungeon.Active.RefreshInstance();
        }
        else if (m_currState == BookMenuState.MapPage)
        {
            // Pre-decrements PageNum and clamps the argument at 0. For example, PageNum 0 becomes
            // -1 while 0 is passed.
            Book_MainMap.Active.RefreshMainMap(--Book_MainMap.Active.PageNum >= 0 ? Book_MainMap.Active.PageNum : 0);
        }
    }

    /// <summary>
    /// Finishes the listed tutorial steps, swaps the book cameras off and the city main camera on,
    /// closes the book, restores the city UI, and clears the open flags on both the scene and
    /// OpenBook.
    /// </summary>
    public void CloseBook(GameObject clickObj)
    {
        TutorialManager.finishStep(311, false);
        TutorialManager.finishStep(699, true); 
        TutorialManager.finishStep(807, true);
        TutorialManager.finishStep(908, true);
        TutorialManager.finishStep(1052, true);
        TutorialManager.finishStep(1198, true);
        OpenBook.Active.CameraBackGroud.GetComponent<Camera>().enabled = false;
        OpenBook.Active.CameraBook.GetComponent<Camera>().enabled = false;
        OpenBook.Active.CameraFadeOut.GetComponent<Camera>().enabled = false;
        CityScene.MainCamera.GetComponent<Camera>().enabled = true;
        OpenBook.Active.CloseBook();
        CityScene.MainCityUI.SetActive(true);
        CityScene.IsBookOpen = false;
        OpenBook.Active.IsBookOpen = false;
        if (null != UIMainCity.Active && !UIMainCity.Active.IsActivitiesIcon)
        {
            UIMainCity.Active.CheckActivitiesNewIcon();
        }
        UIMainCity.Active.CheckFinger();
    }

    /// <summary>
    /// Hides the seven navigation and tab buttons but leaves the elite and normal buttons as they
    /// are.
    /// </summary>
    public void DisableAllButton()
    {
        NextButton.SetActive(false);
        PreButton.SetActive(false);
        BackButton.SetActive(false);
        CloseButton.SetActive(false);
        ClassButton.SetActive(false);
        ArenaButton.SetActive(false);
        ExploreButton.SetActive(false);
    }

    /// <summary>
    /// The page type is reset to None only when switching from another fight type. The switch to
    /// the main map is requested on every click, even when Elite is already selected.
    /// </summary>
    void ElitePage(GameObject btn)
    {
        TutorialManager.finishStep(1171, false);
        if (PageBase.m_FightType != PageBase.FightType.Elite)
        {
            BookPageManager.Active.SetBookPageType(BookPageManager.BookPageType.None);
        }

        PageBase.m_FightType = PageBase.FightType.Elite;
        SetNextState(BookMenuState.MapPage);
        BookPageManager.Active.CloseBookAndChangePage(BookPageManager.BookPageType.MainMap);
    }

    /// <summary>
    /// Waits 0.2 seconds of scaled time before rebuilding the map layout.
    /// </summary>
    IEnumerator WaitAmomentNow()
    {
        yield return new WaitForSeconds(0.2f);
        EnterMapPage();
    }

    /// <summary>
    /// Does nothing when Normal is already selected. Otherwise it mirrors ElitePage.
    /// </summary>
    void NormalPage(GameObject btn)
    {
        if (PageBase.m_FightType != PageBase.FightType.Normal)
        {
            BookPageManager.Active.SetBookPageType(BookPageManager.BookPageType.None);
            PageBase.m_FightType = PageBase.FightType.Normal;
            SetNextState(BookMenuState.MapPage);
            BookPageManager.Active.CloseBookAndChangePage(BookPageManager.BookPageType.MainMap);
        }
    }
}
