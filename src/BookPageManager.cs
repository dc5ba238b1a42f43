/*
 * Builds the one page object shown inside the book and turns it into textures. A page prefab is
 * instantiated under UIGroupWidget, and a few LateUpdate calls later the ground camera renders it
 * into GroundTexture and UIAndGroundTexture; UIAndGroundTexture is then handed to BookScript as
 * Page0 to Page2. Start chooses the first page from BookMenu's mode flags, the page remembered in
 * static fields, or first login. Setting GotoBookPageType requests a change: LateUpdate commits it
 * and enters BookClose, and CreatUIAfterClose then rebuilds the page. GetMaterialMainTex re-blits
 * FixedTexture through FixTextureMaterial only after FixPercent has been assigned.
 */
using UnityEngine;
/*
说明：
更新过程就是，当笔记本子无需要更新的操作时，生成当前地图的GameObject，关闭相机后
相机开始渲染，当渲染一定帧数后，将渲染结果赋予变量，之后将更新的GameObject正常显示，
之后当发生事件将变量中的渲染数据用于显示，并将这GameObject正常显示。
*/

public class BookPageManager : MonoBehaviour
{
    public static BookPageManager Active = null;

    public OpenBook BookScript;                 //用来参考的书本脚本

    public GameObject UICamera;                 //UI相机
    public GameObject GroundCamera;             //地图相机
    public GameObject minePopup;//副本爆率


    public UIWidget UIGroupWidget;              //UI组Prefab
    public UIWidget GroundGroupWidget;          //地图组Prefab

    //预先设置的来自Unity Inspector的GameObject 这些需要制作成prefab
    public GameObject m_MainMapPrefab;          //主页Prefab
    public GameObject m_DungeonsPrefab;         //副本Prefab
    public GameObject m_ArenaPrefab;            //竞技Prefab
    public GameObject m_MinePrefab;             //矿洞Prefab
    public GameObject m_ExplorePrefab;          //探险Prefab

    public GameObject m_BookMenuPrefab;         // 书本主菜单Prefab

    public GameObject m_TrialMinePrefab;        //试炼Prefab

    /// <summary>
    /// Start replaces the first three textures with new ones, so Inspector values are not kept.
    /// GroundTexture takes the first capture of a new page, and UIAndGroundTexture takes every
    /// render after it.
    /// </summary>
    public RenderTexture GroundTexture;         //渲染得到的地图纹理
    public RenderTexture UIAndGroundTexture;    //渲染得到的UI纹理
    public RenderTexture FixedTexture;          //渲染得到的固定纹理-Shader转换不方便用作缓存
    /// <summary>
    /// Created in LateUpdate on the first page-type change. CreatUIAfterClose and
    /// CreatUIWhenMissionCilck destroy it, after which Unity compares it as null, so the next
    /// change creates a new one.
    /// </summary>
    public RenderTexture TempTexture;           //创建前缓存的固定纹理

    public bool UseTempTexture;                 //是否缓存
    private float m_FixPercent;
    private bool m_needRreshFixedTexture;




    /// <summary>
    /// Every assignment, even of the same value, marks FixedTexture stale, so the next
    /// GetMaterialMainTex call blits again with this value as the shader's _Fix.
    /// </summary>
    public float FixPercent                     //书页角度
    {
        get
        {
            return m_FixPercent;
        }
        set
        {
            m_FixPercent = value;
            m_needRreshFixedTexture = true;
        }
    }

    public Material FixTextureMaterial;         //固定UV的Shader
    /// <summary>
    /// Capture counter: CreatNewPageUI and RefreshPageUI reset it to 0, LateUpdate counts it up to
    /// 4, and it then parks at -1 until the next reset.
    /// </summary>
    private int mRenderFrame = 0;               //记录渲染帧

    private GameObject m_PageUI = null;

    public enum BookPageAnimationState
    {
        Hide,
        Normal,
        FadeOut,
        FadeIn,
        BookClose,
        PrePage,
        NextPage,
    };

    public enum BookPageType
    {
        None,
        MainMap,
        Dungeons,
        Arena,
        Mine,
        Explore,
    };

    private int NowPageNum = 0;
    private int GotoPageNum = 0;

    [HideInInspector]
    public BookPageAnimationState NowState = BookPageAnimationState.Normal;

    [HideInInspector]
    public float StateTime = 0.0f;
    public float FadeInStateTime = 0.55f;

    // 记录上一次最后所在的面板。
    private static GameObject lastPagePrefab = null;
    public BookPageType CurrentBookPageType
    {
        get { return NowBookPageType; }
    }
    /// <summary>
    /// These statics outlive the component, so a later instance's Start can reopen the page last
    /// built by CreatNewPageUI; lastNowType is the page type that goes with lastPagePrefab.
    /// </summary>
    private static BookPageType lastGotoType = BookPageType.MainMap;
    private static BookPageType lastNowType = BookPageType.MainMap;
    private static BookMenu.BookMenuState lastMenuState = BookMenu.BookMenuState.Bookmark;
    /// <summary>
    /// NowBookPageType is the page that is built and GotoBookPageType the one requested. Whenever
    /// they differ, the next LateUpdate starts a book close.
    /// </summary>
    private BookPageType NowBookPageType = BookPageType.MainMap;
    private BookPageType GotoBookPageType = BookPageType.MainMap;

    void Awake()
    {
        Active = this;
    }
    
    //初始化Manager类
    private void Start()
    {
        //初始化地图内容
        loadPagePrefabs();

        //初始化所需要的贴图
        GroundTexture = new RenderTexture(1136, 640, 0);
        UIAndGroundTexture = new RenderTexture(1136, 640, 0);
        FixedTexture = new RenderTexture(1136, 640, 0);

        // A new material from the same shader keeps later SetFloat and SetTexture calls off the
        // Inspector asset. Only _PaperColor is copied over; _Fix starts at 0 and the other
        // properties keep the shader's defaults.
        if (FixTextureMaterial != null)
        {
            //克隆Shader//
            Material NewMaterial = new Material(Shader.Find(FixTextureMaterial.shader.name));
            NewMaterial.SetFloat("_Fix", 0.0f);
            NewMaterial.SetColor("_PaperColor", FixTextureMaterial.GetColor("_PaperColor"));
            FixTextureMaterial = NewMaterial;
        }

        //第一次进入Scene时自己创建地图
        if (BookMenu.GetInBattle)
        {
            // The branches are checked in order, so the battle flag wins over the remembered page.
            // Each branch sets both types before CreatNewPageUI, which copies them into the
            // statics; because the types are equal, LateUpdate does not treat the start as a page
            // change.
            GotoBookPageType = BookPageType.Dungeons;
            NowBookPageType = BookPageType.Dungeons;
            CreatNewPageUI(m_DungeonsPrefab);
            Book_Dungeon.Active.RefreshInstance();

            TutorialManager.showStep(311);
            TutorialManager.showStep(699);
            TutorialManager.showStep(807);
            TutorialManager.showStep(908);
            TutorialManager.showStep(1052);
            TutorialManager.showStep(1198);
            TutorialManager.showStep(1300);
            TutorialManager.showStep(1171);
            TutorialManager.showStep(1102);
        }
        else if (BookMenu.GetInMine)
        {
            if (!MineRegion.allRegionsPassed)
            {
                GotoBookPageType = BookPageType.Mine;
                NowBookPageType = BookPageType.Mine;
                CreatNewPageUI(m_TrialMinePrefab);
            }
            else
            {
                GotoBookPageType = BookPageType.Arena;
                NowBookPageType = BookPageType.Arena;
                CreatNewPageUI(m_ArenaPrefab);
            }
        }
        else if (BookMenu.GetInDiscovery)
        {
            GotoBookPageType = BookPageType.Explore;
            NowBookPageType = BookPageType.Explore;
            CreatNewPageUI(m_ExplorePrefab);
        }
        else if (lastPagePrefab != null)    // 记录上一次最后所在的面板。
        {
            GotoBookPageType = lastNowType;
            NowBookPageType = lastNowType;
            CreatNewPageUI(lastPagePrefab);

            if (Book_Dungeon.Active != null)
            {
                Book_Dungeon.Active.RefreshInstance();
            }
        }
        else
        {
            if (ClientDataManager.CurrNewPlayerData.IsFirstLogin())
            {
                GotoBookPageType = BookPageType.MainMap;
                NowBookPageType = BookPageType.MainMap;
                CreatNewPageUI(m_MainMapPrefab);
            }
            else
            {
                GotoBookPageType = BookPageType.Dungeons;
                NowBookPageType = BookPageType.Dungeons;
                CreatNewPageUI(m_DungeonsPrefab);
            }
        }
    }

    public bool PageAnimationOver()
    {
        if (NowState == BookPageAnimationState.Normal)
        {
            return true;
        }
        return false;
    }

    //载入prefab 这里不能直接赋值 重复储存产生Bug 不知道为什么
    private GameObject getPagePrefabOfName(string prefabName)
    {
        string prefabFolder = "UI/UIControl/Book/";
        return Resources.Load<GameObject>(prefabFolder + prefabName);
    }

    //载入prefab 这里不能直接赋值 重复储存产生Bug 不知道为什么
    private void loadPagePrefabs()
    {
        // Runs first in Start and overwrites all seven prefab fields with the Resources copies. A
        // missing path gives null, and CreatNewPageUI then builds nothing.
        m_MainMapPrefab = getPagePrefabOfName("UI Root MapP(2D)");
        m_DungeonsPrefab = getPagePrefabOfName("UI Root InstanceP(2D)");
        m_ArenaPrefab = getPagePrefabOfName("UI Root ArenaP(2D)");
        m_MinePrefab = getPagePrefabOfName("UI Root MineP(2D)");
        m_ExplorePrefab = getPagePrefabOfName("UI Root DiscoveryP(2D)");
        m_BookMenuPrefab = getPagePrefabOfName("UI Root Book(2D)");
        m_TrialMinePrefab = getPagePrefabOfName("UI Root TrialMine(2D)");
    }

    //生成新页面
    private void CreatNewPageUI(GameObject Prefab)
    {
        if (Prefab != null)
        {
            // Only a real prefab is remembered, together with the caller's current Goto and Now
            // types, so callers must set both types before calling.
            lastPagePrefab = Prefab;
            lastGotoType = GotoBookPageType;
            lastNowType = NowBookPageType;
        }

        //初始化渲染与角度
        mRenderFrame = 0;
        FixPercent = 0.0f;

        //初始化页面组权重--这个没懂
        if (UIGroupWidget != null && GroundGroupWidget != null)
        {
            GroundGroupWidget.alpha = 1.0f;
        }

        //生成页面
        if (Prefab != null)
        {
            // The page is parented to UIGroupWidget with local position and scale reset, so it
            // sits at the group origin. The prefab must carry a PageBase; otherwise GetComponent
            // returns null and this line throws.
            m_PageUI = Instantiate(Prefab) as GameObject;
            m_PageUI.transform.parent = UIGroupWidget.transform;
            m_PageUI.transform.localPosition = Vector3.zero;
            m_PageUI.transform.localScale = Vector3.one;
            m_PageUI.GetComponent<PageBase>().PageManager = this;
            if (BookMenu.Active == null)
            {
                OpenBook.Active.BookUI = Instantiate(m_BookMenuPrefab) as GameObject;
            }
        }

    }

    /// <summary>
    /// Restarts the capture for the existing page instead of building a new one, then lets the page
    /// refresh itself. m_PageUI must exist.
    /// </summary>
    public void RefreshPageUI()
    {
        //初始化渲染与角度
        mRenderFrame = 0;
        FixPercent = 0.0f;

        //初始化页面组权重--这个没懂
        if (UIGroupWidget != null && GroundGroupWidget != null)
        {
            GroundGroupWidget.alpha = 1.0f;
        }

        //生成页面

        PageBase pageBase = m_PageUI.GetComponent<PageBase>();
        pageBase.RefreshBroadcast();
    }

    //最后更新 渲染帧
    private void LateUpdate()
    {
        // Trace after a reset to 0: the first two calls count up to 2. The third call reaches 3
        // and captures. The fourth reaches 4, renders, sets -1 and assigns the pages, and the
        // counter then stops.
        if (mRenderFrame <= 3 && mRenderFrame != -1)
        {
            mRenderFrame++;
        }

        // Third call: the ground camera renders into GroundTexture with FixPercent 1 and both
        // groups fully visible. The camera is then pointed at UIAndGroundTexture for all later
        // renders.
        if (GroundCamera != null && mRenderFrame == 3)
        {
            GroundCamera.GetComponent<Camera>().targetTexture = GroundTexture;
            GroundCamera.GetComponent<Camera>().Render();

            FixPercent = 1;

            if (UIGroupWidget != null && GroundGroupWidget != null)
            {
                UIGroupWidget.alpha = 1;
                GroundGroupWidget.alpha = 1;
            }

            GroundCamera.GetComponent<Camera>().targetTexture = UIAndGroundTexture;
        }
        else if (GroundCamera != null && mRenderFrame == 4)
        {
            GroundCamera.GetComponent<Camera>().Render();
            
            FixPercent = 0.0f;
        }

        if (mRenderFrame > 3)
        {
            // Setting -1 first ends the cycle; the last render fills UIAndGroundTexture, which
            // becomes all three of BookScript's pages.
            mRenderFrame = -1;
            GroundCamera.GetComponent<Camera>().Render();

            BookScript.Page0 = UIAndGroundTexture;
            BookScript.Page1 = UIAndGroundTexture;
            BookScript.Page2 = UIAndGroundTexture;
        }

        // A new page type is committed to NowBookPageType at once, so this block runs a single
        // time. The page object itself is rebuilt only by CreatUIAfterClose.
        if (NowBookPageType != GotoBookPageType || NowPageNum != GotoPageNum)
        {
            if (NowBookPageType != GotoBookPageType)
            {
                NowBookPageType = GotoBookPageType;
                NowPageNum = GotoPageNum;

                if (TempTexture == null)
                {
                    TempTexture = new RenderTexture(1136, 640, 0);
                }

                // Keeps a copy of the current fixed image, which GetMaterialMainTex returns while
                // UseTempTexture is set.
                Graphics.Blit(FixedTexture, TempTexture);
                ChangeState(BookPageAnimationState.BookClose);
            }
            else
            {
            }
        }
    }

    //需要翻书
    public void CloseBookAndChangePage(BookPageType Type)
    {
        GotoBookPageType = Type;
    }

    //打开书后回到现在页面
    public bool IsNowPaperType(BookPageType type)
    {
        if (NowBookPageType == type)
        {
            return true;
        }
        return false;
    }

    //点击任务按钮直接进入副本会创建Dungeon界面
    public void CreatUIWhenMissionCilck()
    {
        // One-shot: it runs only while UIMainCity's flag is set, and it clears the flag. The
        // dungeon page is built at once with both types set, so LateUpdate sees no change and no
        // BookClose happens. EnterDungeonPage runs even if the dungeons were already open.
        if (UIMainCity.Active.CilckInMissionUI)
        {
            UIMainCity.Active.CilckInMissionUI = false;
            if (NowBookPageType != BookPageType.Dungeons)
            {
                Destroy(m_PageUI);
                UseTempTexture = false;
                Destroy(TempTexture);
                NowBookPageType = BookPageType.Dungeons;
                GotoBookPageType = BookPageType.Dungeons;

                CreatNewPageUI(m_DungeonsPrefab);
                if (Book_Dungeon.Active != null)
                {
                    Book_Dungeon.Active.RefreshInstance();
                }
            }
            if (BookMenu.Active != null)
            {
                BookMenu.Active.EnterDungeonPage();
            }
        }

    }

    //关闭后创建UI
    public void CreatUIAfterClose()
    {
        //返回之前将其销毁
        Destroy(m_PageUI);
        // Builds the page for the type LateUpdate committed. With None the old page is destroyed
        // and nothing replaces it; Mine uses the trial-mine prefab, as Start does.
        UseTempTexture = false;
        Destroy(TempTexture);
        switch (NowBookPageType)
        {
            case BookPageType.MainMap: CreatNewPageUI(m_MainMapPrefab); break;
            case BookPageType.Dungeons:
                CreatNewPageUI(m_DungeonsPrefab);
                Book_Dungeon.Active.RefreshInstance();
                break;
            case BookPageType.Arena: CreatNewPageUI(m_ArenaPrefab); break;
            case BookPageType.Mine: CreatNewPageUI(m_TrialMinePrefab); break;
            case BookPageType.Explore: CreatNewPageUI(m_ExplorePrefab); break;
            default: break;
        }
    }

    //设置动画状态机
    public void ChangeState(BookPageAnimationState State)
    {
        // Side effects run before NowState changes. Hide turns the UI camera off, and Normal and
        // FadeIn turn it on; FadeIn also needs BookMenu.Active. The other states render the ground
        // camera once and set StateTime.
        switch (State)
        {
            case BookPageAnimationState.Hide:
            {
                UICamera.GetComponent<Camera>().enabled = false;
                TutorialManager.showStep(500);
            } break;
            case BookPageAnimationState.Normal:
            {
                UICamera.GetComponent<Camera>().enabled = true;
            } break;
            case BookPageAnimationState.FadeOut:
            {
                GroundCamera.GetComponent<Camera>().Render();
                StateTime = 0.55f;
            } break;
            case BookPageAnimationState.FadeIn:
            {
                UICamera.GetComponent<Camera>().enabled = true;
                BookMenu.Active.EnterNextState();
                StateTime = FadeInStateTime;
            } break;
            case BookPageAnimationState.BookClose:
            {
                GroundCamera.GetComponent<Camera>().Render();
                StateTime = 0.1f;
            } break;
            case BookPageAnimationState.PrePage:
            {
                GroundCamera.GetComponent<Camera>().Render();
                StateTime = 0.1f;
            } break;
            case BookPageAnimationState.NextPage:
            {
                GroundCamera.GetComponent<Camera>().Render();
                StateTime = 0.1f;
            } break;
        }
        NowState = State;
    }

    //外部调用
    public RenderTexture GetGroundTexture()
    {
        return GroundTexture;
    }

    //调用
    public RenderTexture GetUITexture()
    {
        return UIAndGroundTexture;
    }

    //Only Used by MainMenu
    public RenderTexture GetMaterialMainTex()
    {
        // Lazy: the blit runs only if FixPercent was assigned since the last one, and the flag
        // stays set while the material or a texture is missing. Example: the capture's fourth call
        // sets FixPercent to 0, the next call here blits once with _Fix 0, and later calls return
        // that same FixedTexture.
        if (FixTextureMaterial != null && GroundTexture != null && UIAndGroundTexture != null)
        {
            if (m_needRreshFixedTexture)
            {
                FixTextureMaterial.SetTexture("_GrounTex", UIAndGroundTexture);
                FixTextureMaterial.SetFloat("_Fix", FixPercent);
                if (GroundTexture.IsCreated())
                {
                    Graphics.Blit(GroundTexture, FixedTexture, FixTextureMaterial);
                }
                else
                {
                    //Fix for the first Blit
                    Graphics.Blit(OpenBook.Active.DefaultGround, FixedTexture, FixTextureMaterial);
                }
                m_needRreshFixedTexture = false;
            }
        }

        // Without a material, or with UseTempTexture set, TempTexture is returned; it is null
        // until the first page-type change.
        if (FixTextureMaterial != null && !UseTempTexture)
        {
            return FixedTexture;
        }
        else
        {
            return TempTexture;
        }
    }

    //调用
    public BookPageAnimationState GetAnimationState()
    {
        return NowState;
    }

    //下一页 只是改变动画状态
    public void NextPage()
    {
        ChangeState(BookPageAnimationState.NextPage);
    }

    //上一页 只是改变动画状态
    public void PrePage()
    {
        ChangeState(BookPageAnimationState.PrePage);
    }

    // A shortcut to the dungeons takes the mission's route: at the gate the book builds the dungeon page
    // (CreatUIWhenMissionCilck) where it shows another.
    public void EnterNewActivityUI()
    {
        UIMainCity.Active.CilckInMissionUI = true;
    }

    public void SetBookPageType(BookPageType NowType)
    {
        // Sets only the current type. If it then differs from GotoBookPageType, LateUpdate resets
        // it and closes the book; for example, with both on MainMap, SetBookPageType(Arena) leads
        // to a close back to MainMap.
        NowBookPageType = NowType;
    }
}
