/*
 * Runs a 3D book with a paper map: opening, closing, changing type and turning pages. It keeps one
 * shared material per group in step with public fields. Awake (or OnEnable, if Awake skipped it)
 * points every book renderer whose shader matches Paper's at one instance material and caches its
 * starting values. Update then copies Alpha, Strongth, Rim, BackGroudBlackAlpha and
 * FadeCameraField into the materials and the fade camera each frame. NextPage/PrePage start a
 * page-turn object and speed up time. Update notices when that animation stops, waits 0.15 s, then
 * hides the object, destroys the temp texture and fades the page in. SetBookTexture maps the
 * ground camera's render texture onto the paper map.
 */
using System.Collections;
using UnityEngine;

public class OpenBook : MonoBehaviour
{
    /// <summary>
    /// Set to whichever instance ran Awake last.
    /// </summary>
    public static OpenBook Active = null;

    [HideInInspector]
    public float FadeOutAlpha = 1f;
    /// <summary>
    /// Copied into CameraFadeOut's field of view every Update. It is reset to 60 on Awake and
    /// OnEnable.
    /// </summary>
    [HideInInspector]
    public float FadeCameraField = 60f;
    public GameObject Book;
    public GameObject Paper;
    public GameObject PaperMap;

    public GameObject CameraFadeOut;
    public GameObject CameraBook;
    public GameObject CameraMain;
    public GameObject CameraBackGroud;

    public GameObject BackGroudBlack;
    /// <summary>
    /// Becomes the alpha of BackGroudBlack's _TintColor each Update, while the color's RGB is kept.
    /// </summary>
    [HideInInspector]
    public float BackGroudBlackAlpha;

    public GameObject BookUI;
    public BookPageManager BookManager;
    /// <summary>
    /// While this is false, Update restarts Book Float each time Book's animation stops.
    /// </summary>
    [HideInInspector]
    public bool IsBookOpen = false;

    public GameObject m_NextPage;
    public GameObject m_PrePage;
    /// <summary>
    /// Moves by one with each NextPage or PrePage call.
    /// </summary>
    [HideInInspector]
    public int NowPage = 0;
    private int MaxPage = 3;
    private int MinPage = -3;
    public RenderTexture Page0;
    public RenderTexture Page1;
    public RenderTexture Page2;
    /// <summary>
    /// Countdown in seconds, set to 0.15 when a page-turn animation stops. It must run out before
    /// Update finishes the page change.
    /// </summary>
    float PageWaitTime;

    /// <summary>
    /// Paper's instance material, also given to each Book renderer with the same shader name, so
    /// one set of _Aphla, _Strength and _Rim values drives all of them.
    /// </summary>
    private Material SharedMaterial;
    [HideInInspector]
    public float Alpha = 0f;
    [HideInInspector]
    public float Strongth;
    [HideInInspector]
    public float Rim = 0f;

    /// <summary>
    /// Values read from the material at setup. CloseBook writes them back.
    /// </summary>
    private float baseAlpha;
    private float baseStrongth;
    private float baseRim;
    
    public Texture DefaultGround;

    public GameObject NpcRoot;
    public GameObject MapRoot;
    [HideInInspector]
    public bool needHideNpcRoot = false;

    void Awake()
    {
        Active = this;
        if (this.Paper != null)
        {
            SkinnedMeshRenderer renderer = this.Paper.GetComponent<SkinnedMeshRenderer>();
            // Reading renderer.material creates a per-renderer copy, so changing it does not touch
            // the material asset.
            this.SharedMaterial = renderer.material;


            SkinnedMeshRenderer[] renderers = Book.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i=0; i<renderers.Length; i++)
            {
                // Shader names are compared because each renderer's .material is a separate copy,
                // so the materials themselves can never be equal.
                if (this.SharedMaterial.shader.name == renderers[i].material.shader.name)
                {
                    renderers[i].material = this.SharedMaterial;
                    renderers[i].materials[0] = this.SharedMaterial;
                    renderers[i].sharedMaterial = this.SharedMaterial;
                }
            }

            this.SharedMaterial.mainTexture = this.Paper.GetComponent<SkinnedMeshRenderer>().material.mainTexture;
            // The public fields start from the material's current values, so the first Update
            // writes the same values back.
            this.Alpha = this.SharedMaterial.GetFloat("_Aphla");
            this.Strongth = this.SharedMaterial.GetFloat("_Strength");
            this.Rim = this.SharedMaterial.GetFloat("_Rim");

            this.baseAlpha = this.Alpha;
            this.baseStrongth = this.Strongth;
            this.baseRim = this.Rim;
        }

        if (this.BackGroudBlack != null)
        {
            MeshRenderer render = BackGroudBlack.GetComponent<MeshRenderer>();
            // The same sharing is done for BackGroudBlack and its children. Update then writes
            // alpha through the root's sharedMaterial, and that reaches every matching child.
            Material backGroudBlackMat = render.material;


            MeshRenderer[] renderers = BackGroudBlack.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                if (backGroudBlackMat.shader.name == renderers[i].material.shader.name)
                {
                    renderers[i].material = backGroudBlackMat;
                    renderers[i].materials[0] = backGroudBlackMat;
                    renderers[i].sharedMaterial = backGroudBlackMat;
                }
            }
        }
        
        this.FadeOutAlpha = 1f;
        this.FadeCameraField = 60f;

        // Looked up by scene path, which overwrites any Inspector assignment. CloseBook calls
        // SetActive on both, so both must be found.
        NpcRoot = GameObject.Find("MaincityElements/NPC");
        MapRoot = GameObject.Find("MaincityElements/MainCity");
        
        needHideNpcRoot = false;
    }

    /// <summary>
    /// Repeats Awake's material setup only if SharedMaterial was not made yet. The fade values are
    /// reset on every enable.
    /// </summary>
    void OnEnable()
    {
        if (this.Paper != null && this.SharedMaterial == null)
        {
            SkinnedMeshRenderer renderer = this.Paper.GetComponent<SkinnedMeshRenderer>();
            this.SharedMaterial = renderer.material;


            SkinnedMeshRenderer[] renderers = Book.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                if (this.SharedMaterial.shader.name == renderers[i].material.shader.name)
                {
                    renderers[i].material = this.SharedMaterial;
                    renderers[i].materials[0] = this.SharedMaterial;
                    renderers[i].sharedMaterial = this.SharedMaterial;
                }
            }

            this.SharedMaterial.mainTexture = this.Paper.GetComponent<SkinnedMeshRenderer>().material.mainTexture;
            this.Alpha = this.SharedMaterial.GetFloat("_Aphla");
            this.Strongth = this.SharedMaterial.GetFloat("_Strength");
            this.Rim = this.SharedMaterial.GetFloat("_Rim");

            this.baseAlpha = this.Alpha;
            this.baseStrongth = this.Strongth;
            this.baseRim = this.Rim;
        }

        this.FadeOutAlpha = 1f;
        this.FadeCameraField = 60f;
    }


	void Update ()
	{
        // Pushes the public fields into the shader each frame. Anything that sets Alpha, Strongth
        // or Rim shows up on the next Update.
        if (this.SharedMaterial != null)
        {
            this.SharedMaterial.SetFloat("_Aphla", this.Alpha);
            this.SharedMaterial.SetFloat("_Strength", this.Strongth);
            this.SharedMaterial.SetFloat("_Rim", this.Rim);
        }
        
        if (this.BackGroudBlack != null && this.BackGroudBlack.GetComponent<MeshRenderer>().sharedMaterial != null)
        {
            Color color = this.BackGroudBlack.GetComponent<MeshRenderer>().sharedMaterial.GetColor("_TintColor");
            this.BackGroudBlack.GetComponent<MeshRenderer>().sharedMaterial.SetColor("_TintColor", new Color(color.r, color.g, color.b, this.BackGroudBlackAlpha));
        }

        if (this.CameraFadeOut != null)
        {
            this.CameraFadeOut.GetComponent<Camera>().fieldOfView = this.FadeCameraField;
        }
        
        // A closed book floats whenever no other clip is playing on it.
        if (!IsBookOpen && !Book.GetComponent<Animation>().isPlaying)
        {
            Book.GetComponent<Animation>().Play("Book Float");
        }

        // During the wait, timeScale goes back to base speed, undoing the 1.5x set by NextPage or
        // PrePage.
        if (PageWaitTime > 0)
        {
            PageWaitTime -= Time.deltaTime;
            Time.timeScale = UIMountain.m_GameBaseSpeed;
            // The wait is over, so the page change is completed.
            if (PageWaitTime <= 0)
            {
                if (BookMenu.Active != null)
                {
                    BookMenu.Active.EnterStateWhenPageChange();
                }

                BookManager.UseTempTexture = false;
                SetBookTexture();

                
                // Hides the page-turn object that is active, checking the previous-page one first.
                if (m_PrePage.activeSelf)
                {
                    m_PrePage.SetActive(false);
                }
                else if (m_NextPage.activeSelf)
                {
                    m_NextPage.SetActive(false);
                }

                // The temp texture held the page being turned and is no longer needed.
                if (this.BookManager.TempTexture != null)
                {
                    Object.Destroy(this.BookManager.TempTexture);
                }

                BookManager.ChangeState(BookPageManager.BookPageAnimationState.FadeIn);
            }
        }
        else
        {
            // With no page change pending, the map texture is refreshed every frame.
            SetBookTexture();
        }

        // An active turn object whose clip has stopped starts the 0.15 s wait. The PageWaitTime <=
        // 0 check keeps the wait from restarting on every frame.
        if (m_NextPage.activeSelf && !m_NextPage.GetComponent<Animation>().isPlaying && PageWaitTime <= 0)
        {
            PageWaitTime = 0.15f;
        }
        else if (m_NextPage.activeSelf && m_NextPage.GetComponent<Animation>().isPlaying && PageWaitTime <= 0)
        {
            // While the turn plays, _MainTex shows FixedTexture, and NextPage has already put
            // TempTexture in _BackTex.
            m_NextPage.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", BookManager.FixedTexture);
        }

        if (m_PrePage.activeSelf && !m_PrePage.GetComponent<Animation>().isPlaying && PageWaitTime <= 0)
        {
            PageWaitTime = 0.15f;
        }
        else if (m_PrePage.activeSelf && m_PrePage.GetComponent<Animation>().isPlaying && PageWaitTime <= 0)
        {
            m_PrePage.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_BackTex", BookManager.FixedTexture);
        }
    }

    /// <summary>
    /// Closes the current panel and refreshes the dungeon pages, then plays Open on both Book and
    /// PaperMap.
    /// </summary>
    public void StartOpenBookAnimation()
    {
        if (UIPanelManager.Active)
        {
            UIPanelManager.Active.CloseCurrPanel();
        }


        if (Book_Dungeon.Active != null)
        {
            Book_Dungeon.Active.Refresh();
        }

        // 打开地图的时候把地下城书页的实例重新排序
        if (BookPageManager.Active != null && BookPageManager.Active.CurrentBookPageType == BookPageManager.BookPageType.Dungeons)
        {
            Book_Dungeon.Active.RefreshInstance();
        }


        
        if (Book.GetComponent<Animation>() != null || PaperMap.GetComponent<Animation>() != null)
        {
            // Open runs at speed 2, so a 1 s clip finishes in 0.5 s.
            foreach (AnimationState item in Book.GetComponent<Animation>())
            {
                if (item.name == "Open")
                {
                    item.speed = 2.0f;
                }
            }
            Book.GetComponent<Animation>().Play("Open");

            // Activating PaperMap also lets SetBookTexture start writing its texture.
            PaperMap.SetActive(true);
            
            foreach (AnimationState item in PaperMap.GetComponent<Animation>())
            {
                if (item.name == "Open")
                {
                    item.speed = 2.0f;
                }
            }
            PaperMap.GetComponent<Animation>().Play("Open");
        }
    }

    /// <summary>
    /// Shows the scene roots again, hides the UI and fades pages out, then plays Close at half
    /// speed, restores the material values and hides the page manager 0.2 s later.
    /// </summary>
    public void CloseBook()
    {
        this.NpcRoot.SetActive(true);
        this.MapRoot.SetActive(true);
        this.needHideNpcRoot = false;

        this.GetComponent<Animation>().Play("Book Close");
        this.BookUI.SetActive(false);
        BookManager.ChangeState(BookPageManager.BookPageAnimationState.FadeOut);

        if (Book.GetComponent<Animation>() != null || PaperMap.GetComponent<Animation>() != null)
        {
            foreach (AnimationState item in Book.GetComponent<Animation>())
            {
                if (item.name == "Close")
                {
                    // Speed 0.5 doubles the clip's length, so a 1 s Close takes 2 s.
                    item.speed = 0.5f;
                }
            }
            Book.GetComponent<Animation>().Play("Close");

            foreach (AnimationState item in PaperMap.GetComponent<Animation>())
            {
                if (item.name == "Close")
                {
                    item.speed = 0.5f;
                }
            }
            PaperMap.GetComponent<Animation>().Play("Close");
        }

        // The public fields are reset along with the material. Otherwise the next Update would
        // copy the old field values back over it.
        if (this.SharedMaterial != null)
        {
            this.SharedMaterial.SetFloat("_Aphla", this.baseAlpha);
            this.SharedMaterial.SetFloat("_Strength", this.baseStrongth);
            this.SharedMaterial.SetFloat("_Rim", this.baseRim);

            this.Alpha = this.baseAlpha;
            this.Strongth = this.baseStrongth;
            this.Rim = this.baseRim;
        }

        StartCoroutine(CloseBookDungeon());
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so a lowered timeScale stretches this 0.2 s delay.
    /// </summary>
    IEnumerator CloseBookDungeon()
    {
        yield return new WaitForSeconds(0.2f);
        BookPageManager.Active.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the UI while Book and PaperMap play Change Type at normal speed.
    /// </summary>
    public void ChangeBookPageAnimation()
    {
        GetComponent<Animation>().Play("Book Close And Change UI");
        BookUI.SetActive(false);

        if (Book.GetComponent<Animation>() != null || PaperMap.GetComponent<Animation>() != null)
        {
            foreach (AnimationState item in Book.GetComponent<Animation>())
            {
                if (item.name == "Change Type")
                {
                    item.speed = 1f;
                }
            }
            Book.GetComponent<Animation>().Play("Change Type");

            foreach (AnimationState item in PaperMap.GetComponent<Animation>())
            {
                if (item.name == "Change Type")
                {
                    item.speed = 1f;
                }
            }
            PaperMap.GetComponent<Animation>().Play("Change Type");
        }
    }
    

    void CreateNewPageUI()
    {
        BookManager.CreatUIAfterClose();
    }

    public void StopBookFloatAnimation()
    {
        if (Book.GetComponent<Animation>() != null)
        {
            this.Book.GetComponent<Animation>().Stop();
        }
    }

    public void FadeCameraDisable()
    {
        TutorialManager.showStep(305);
        TutorialManager.showStep(1102);
        TutorialManager.showStep(1300);
        TutorialManager.showStep(1171);
        TutorialManager.showStep(1172);
        TutorialManager.showStep(1173);

        this.BookUI.SetActive(true);
        this.BookManager.ChangeState(BookPageManager.BookPageAnimationState.FadeIn);
        if (CameraFadeOut != null)
        {
            this.CameraFadeOut.GetComponent<Camera>().enabled = false;
        }

    }
	
	/// <summary>
	/// Puts the book straight into its open pose with Keep Open instead of replaying Open, and
	/// turns on the book camera.
	/// </summary>
	public void OpenBookWhenComeBack()
	{
		if (this.Book.GetComponent<Animation>() != null || this.PaperMap.GetComponent<Animation>() != null)
        {
			this.BookUI.SetActive(true);
			this.BookManager.ChangeState(BookPageManager.BookPageAnimationState.FadeIn);
			this.Book.GetComponent<Animation>().Play("Keep Open");
			// AlwaysAnimate keeps the clip running even when its renderers are not visible.
			this.Book.GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
			this.PaperMap.GetComponent<Animation>().Play("Keep Open");
			this.PaperMap.GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
			this.CameraBook.GetComponent<Camera>().enabled = true;
		}
	}

    /// <summary>
    /// Deactivating the turn object before activating it makes it go through a fresh activation
    /// even if a turn was already showing.
    /// </summary>
    public void NextPage()
    {
        if (m_NextPage.activeSelf)
        {
            m_NextPage.SetActive(false);
        }
        m_NextPage.SetActive(true);
        
        BookManager.RefreshPageUI();
        // Page turns run at 1.5x base speed until Update's post-turn wait resets it.
        Time.timeScale = 1.5f * UIMountain.m_GameBaseSpeed;
        this.m_NextPage.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_BackTex", BookManager.TempTexture);
        BookUI.GetComponent<BookMenu>().DisableAllButton();
        this.NowPage++;

        BookMenu.Active.NextPageRefresh();
    }

    public void PrePage()
    {
        if (m_PrePage.activeSelf)
        {
            m_PrePage.SetActive(false);
        }
        m_PrePage.SetActive(true);
        
        BookManager.RefreshPageUI();
        Time.timeScale = 1.5f * UIMountain.m_GameBaseSpeed;
        this.m_PrePage.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", BookManager.TempTexture);
        BookUI.GetComponent<BookMenu>().DisableAllButton();
        this.NowPage--;

        BookMenu.Active.PrePageRefresh();
    }

    private Material bookMat;
    /// <summary>
    /// Maps the ground camera's viewport rect onto the map texture. Scale is the smaller of width
    /// and height and offset is the larger of x and y, each used on both axes. For example, rect
    /// (0.1, 0.2, 0.5, 0.8) gives scale (0.5, 0.5) and offset (0.2, 0.2).
    /// </summary>
    public void SetBookTexture()
    {
        if (PaperMap != null && PaperMap.activeSelf && BookManager != null)
        {
            Rect capturePixels = BookManager.GroundCamera.GetComponent<Camera>().rect;
            Vector2 scale = Vector2.one * ((capturePixels.width < capturePixels.height)
                                    ? capturePixels.width
                                    : capturePixels.height);
            Vector2 offset = Vector2.one * ((capturePixels.x < capturePixels.y)
                                    ? capturePixels.y
                                    : capturePixels.x);


            // Cached on first use. Since this is sharedMaterial, the writes go to the material the
            // renderer currently shares.
            if (bookMat == null)
            {
                bookMat = PaperMap.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
            }

            bookMat.mainTextureOffset = offset;
            bookMat.mainTextureScale = scale;

            RenderTexture texture = BookManager.GetMaterialMainTex();

            // DefaultGround is shown until the render texture's GPU resource exists.
            if (texture.IsCreated())
            {
                bookMat.SetTexture("_MainTex", texture);
            }
            else
            {
                bookMat.SetTexture("_MainTex", DefaultGround);
            }

            
        }
    }

}
