/*
 * Base behaviour for book pages that drives the shared BookPageManager's page-transition state
 * machine each frame. FixPercent is the page alpha and StateTime is a countdown; timed states
 * decrease StateTime by the frame time and move FixPercent until the countdown runs out, then snap
 * the alpha, change state and call OpenBook or Book_Dungeon. Subclasses override PageHide and
 * PageAppear and call PageInit to bind the parent widget.
 */
using UnityEngine;

public class PageBase : MonoBehaviour
{
    public enum FightType
    {
        None,
        Normal,
        Elite
    }

    [HideInInspector]
    public BookPageManager PageManager;
    /// <summary>
    /// Static, so one value is shared by all pages.
    /// </summary>
    static public FightType m_FightType = FightType.None;

    UIWidget SelfUIWidget;

    void Start()
    {

    }

    public void Update()
    {
        if (SelfUIWidget != null && PageManager != null)
        {
            // Alpha follows FixPercent only after PageInit has found a parent widget.
            SelfUIWidget.alpha = PageManager.FixPercent;
        }

        switch (PageManager.GetAnimationState())
        {
            // Hide and Normal rerun their handler on every frame while the page is active.
            case BookPageManager.BookPageAnimationState.Hide:
                if (this.gameObject.activeSelf)
                {

                    PageHide();
                }
                break;
            case BookPageManager.BookPageAnimationState.Normal:
                if (this.gameObject.activeSelf)
                {
                    PageAppear();
                }
                break;
            case BookPageManager.BookPageAnimationState.FadeOut:
                if (PageManager.StateTime > 0)
                {
                    PageManager.StateTime -= Time.deltaTime;
                    // Fading out drops alpha by 10 per second; at 60 fps that is about 0.17 per
                    // frame.
                    PageManager.FixPercent -= 10* Time.deltaTime;
                }
                else
                {
                    // When the countdown ends, alpha is snapped to 0 so overshoot from the last
                    // frame is removed.
                    PageManager.FixPercent = 0.0f;
                    PageManager.ChangeState(BookPageManager.BookPageAnimationState.Hide);

                    // Negative leftover time is clamped so the next timed state starts from 0.
                    if (PageManager.StateTime < 0)
                    {
                        PageManager.StateTime = 0;
                    }
                }
                break;
            case BookPageManager.BookPageAnimationState.FadeIn:
                if (PageManager.StateTime > 0)
                {
                    // StateTime equals FadeInStateTime only before the first decrement, so the
                    // tutorial check runs once per fade-in.
                    if (PageManager.StateTime == PageManager.FadeInStateTime && Book_Dungeon.Active != null)
                    {
                        Book_Dungeon.Active.CheckTutorial();
                    }
                    PageManager.StateTime -= Time.deltaTime;
                    // Fading in raises alpha by 3 per second, slower than fading out.
                    PageManager.FixPercent += 3 * Time.deltaTime;
                }
                else
                {
                    PageManager.FixPercent = 1.0f;
                    PageManager.ChangeState(BookPageManager.BookPageAnimationState.Normal);
                    if (PageManager.IsNowPaperType(BookPageManager.BookPageType.Dungeons) && Book_Dungeon.Active != null)
                    {
                        Book_Dungeon.Active.CheckFinger();
                    }
                    if (PageManager.StateTime < 0)
                    {
                        PageManager.StateTime = 0;
                    }
                }                
                break;
            case BookPageManager.BookPageAnimationState.BookClose:
                if (PageManager.StateTime > 0)
                {
                    PageManager.StateTime -= Time.deltaTime;
                    PageManager.FixPercent -= 10 * Time.deltaTime;
                }
                else
                {
                    PageManager.FixPercent = 0.0f;
                    PageManager.UseTempTexture = true;
                    PageManager.ChangeState(BookPageManager.BookPageAnimationState.Hide);
                    OpenBook.Active.ChangeBookPageAnimation();

                    if (PageManager.StateTime < 0)
                    {
                        PageManager.StateTime = 0;
                    }
                }
                break;
            case BookPageManager.BookPageAnimationState.PrePage:
                if (PageManager.StateTime > 0)
                {
                    PageManager.StateTime -= Time.deltaTime;
                    PageManager.FixPercent -= 10 * Time.deltaTime;
                }
                else
                {
                    PageManager.FixPercent = 0.0f;
                    // The fixed texture is copied into a 1136 by 640 render texture only when no
                    // temporary texture exists yet, and the flip then uses it.
                    if(PageManager.TempTexture == null)
                    {
                        PageManager.UseTempTexture = true;
                        PageManager.TempTexture = new RenderTexture(1136, 640, 0);
                        Graphics.Blit(PageManager.FixedTexture, PageManager.TempTexture);
                    }
                    PageManager.ChangeState(BookPageManager.BookPageAnimationState.Hide);
                    OpenBook.Active.PrePage();

                    if (PageManager.StateTime < 0)
                    {
                        PageManager.StateTime = 0;
                    }
                }
                break;
            case BookPageManager.BookPageAnimationState.NextPage:
                if (PageManager.StateTime > 0)
                {
                    PageManager.StateTime -= Time.deltaTime;
                    PageManager.FixPercent -= 10 * Time.deltaTime;
                }
                else
                {
                    PageManager.FixPercent = 0.0f;
                    if (PageManager.TempTexture == null)
                    {
                        PageManager.UseTempTexture = true;
                        PageManager.TempTexture = new RenderTexture(1136, 640, 0);
                        Graphics.Blit(PageManager.FixedTexture, PageManager.TempTexture);
                    }
                    PageManager.ChangeState(BookPageManager.BookPageAnimationState.Hide);
                    OpenBook.Active.NextPage();

                    if (PageManager.StateTime < 0)
                    {
                        PageManager.StateTime = 0;
                    }
                }
                break;
            default:
                break;
        }
    }

    virtual protected void PageInit()
    {
        // PageInit expects the page to have a parent; the widget is taken from that parent.
        if (this.gameObject.transform.parent.gameObject.GetComponent<UIWidget>() != null)
        {
            SelfUIWidget = this.gameObject.transform.parent.gameObject.GetComponent<UIWidget>();
        }
    }

    virtual protected void SetPageAlpha(float alpha)
    {
        // Needs SelfUIWidget, so PageInit must have run first.
        SelfUIWidget.alpha = alpha;
    }

    virtual protected void PageFadeIn()
    {
        
    }

    virtual public void PageHide()
    {
        PageManager.UICamera.GetComponent<Camera>().enabled = false;
    }

    virtual public void PageAppear()
    {
        PageManager.UICamera.GetComponent<Camera>().enabled = true;
    }

    public void SetPageManager(BookPageManager T)
    {
        // A null manager is ignored and the current one is kept.
        if (T != null)
        {
            PageManager = T;
        }
    }

    public void RefreshBroadcast()
    {
        // Calls Refresh on this object and all its children; objects without that method are
        // skipped without error.
        this.gameObject.BroadcastMessage("Refresh", null, SendMessageOptions.DontRequireReceiver);
    }
}
