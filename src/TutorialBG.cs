/*
 * Draws the tutorial overlay: a shaded screen with a highlighted window, a guide character with a
 * speech label, an arrow and pulsing glows. The highlight* methods locate a target object's
 * on-screen bounds and pass them to showRect. showRect sizes nine shade textures around the window
 * and stores normalized window edges. Start pushes those edges to the shader each frame through
 * OnRender. Update watches for taps inside the window and hides the tutorial camera if the game
 * stays in its Game network state with no waiting dialog for more than m_timeout seconds after
 * such a tap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialBG : MonoBehaviour 
{
    public const float HALF_SCREEN_WIDTH = 600;
    public const float HALF_SCREEN_HEIGHT = 340;
    /// <summary>
    /// The character's x range is -330 to 330 and its y range is -174 to 174, on a 1200 by 680
    /// virtual screen.
    /// </summary>
    const float LeftmostCharPos = -HALF_SCREEN_WIDTH + 270;
    const float RightmostCharPos = HALF_SCREEN_WIDTH - 270;
    const float TopmostCharPos = 174f;
    const float BottommostCharPos = -174f;
    const float m_timeout = 10f;
    const int MIN_RECT_SIZE = 100;

    public Camera tutorialCam;

    public UISprite circleGlow;
    public UISprite rectGlow;
    public UISprite arrow;
    public UISprite shrinkCircle;
    public GameObject Char;
    public UILabel speakContent;
    public GameObject testObject;
    public UITexture[] shades = new UITexture[9];

    /// <summary>
    /// Set by a tap inside the window; while set, Update counts elapsed time toward m_timeout
    /// instead of checking for taps.
    /// </summary>
    bool m_click = false;
    float m_click_time = 0;
    public void resetTimeout()
    {
        m_click = false;
    }

    Rect currentWindow;
    public TutorialDisplayInfo tdi;

    //BG
    float normalizedTop;
    float normalizedBottom;
    float normalizedLeft;
    float normalizedRight;
    /// <summary>
    /// 1 or 0, passed to the shader as _IsRect.
    /// </summary>
    float isRect;

    public delegate void MaterialEvent(Material mat);
    public event MaterialEvent PerformOnce;
    public event MaterialEvent PerformEachFrame;

    bool isCharFlipped {
        set { 
            // Mirroring uses a negative x scale on both the character and the label.
            Char.transform.localScale = new Vector3(value?-1:1, 1, 1);
            speakContent.transform.localScale = new Vector3(value?-1:1, 1, 1);
        }
    }

    public void setCharElementsActive(bool isActive)
    {
        Char.SetActive(isActive);
        arrow.gameObject.SetActive(isActive);
        circleGlow.gameObject.SetActive(isActive);
        rectGlow.gameObject.SetActive(isActive);
        shrinkCircle.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Waits for the end of the frame before placing the tweened objects, so it uses the
    /// currentWindow value current at that point.
    /// </summary>
    System.Collections.IEnumerator beginTweens()
    {
        yield return new WaitForEndOfFrame();
        Hashtable args = new Hashtable();
        args["looptype"] = iTween.LoopType.pingPong;
        args["easetype"] = iTween.EaseType.easeInCubic;
        args["islocal"] = true;
        args["time"] = 0.6f;
        args["ignoretimescale"] = true;
        // Places the arrow half its own size right of and below the window center, then tweens it
        // back and forth from an 8-unit offset further down-right.
        arrow.transform.localPosition = new Vector3(currentWindow.center.x + arrow.width / 2, currentWindow.center.y - arrow.height / 2, 0);
        args["position"] = arrow.transform.localPosition + new Vector3(8,-8,0f);
        iTween.MoveFrom(arrow.gameObject, args);

        shrinkCircle.transform.localPosition = new Vector3(currentWindow.center.x, currentWindow.center.y, 0);
        shrinkCircle.transform.localScale = Vector3.one * 1.2f;
        args = new Hashtable();
        args["looptype"] = iTween.LoopType.pingPong;
        args["easetype"] = iTween.EaseType.easeInOutSine;
        args["islocal"] = true;
        args["scale"] = 0.5f * Vector3.one;
        args["time"] = 1.0f;
        args["ignoretimescale"] = true;
        iTween.ScaleTo(shrinkCircle.gameObject, args);
    }

    public void setCharElements(TutorialDisplayInfo info)
    {
        if(info == null) {
            setCharElementsActive(false);
            return;
        }

        // Enables everything, then narrows visibility: the character follows shouldShowChar, and
        // the glows and arrow follow shouldBlockTouch below.
        setCharElementsActive(true);
        Char.gameObject.SetActive(info.shouldShowChar);
        isCharFlipped = info.flipped;
        // charPosition is a 0..1 fraction on each axis; (0.5, 0.5) gives (0, 0) and (0, 1) gives
        // (-330, 174).
        Char.transform.localPosition = new Vector3(Mathf.Lerp(LeftmostCharPos, RightmostCharPos, info.charPosition.x), Mathf.Lerp(BottommostCharPos, TopmostCharPos, info.charPosition.y));
        // Stops earlier loops before the coroutine starts new ones, so repeated calls do not stack
        // tweens on the same objects.
        iTween.Stop(arrow.gameObject);
        iTween.Stop(shrinkCircle.gameObject);
        Utility.CoroutineContainer.StartCoroutine(beginTweens());
        speakContent.text = info.sentence;

        rectGlow.gameObject.SetActive(shouldBlockTouch);
        // The arrow and shrinking circle appear only when touches pass through and a display info
        // is set; a blocking window shows the rectangle glow instead.
        arrow.gameObject.SetActive(!shouldBlockTouch && tdi != null);
        shrinkCircle.gameObject.SetActive(!shouldBlockTouch && tdi != null);
        isRect = shouldBlockTouch? 1 : 0;
    }

    public void OnRender(Material mat) {
        if(PerformOnce != null) {
            PerformOnce( mat );
            PerformOnce = null;
        }
        if(PerformEachFrame != null) {
            PerformEachFrame( mat );
        }

    }

    /// <summary>
    /// Lays out a 3x3 grid of shades around the window. top, bottom, left and right are the gaps
    /// from the window's edges to the screen's edges. For example, a 200x100 window centered at the
    /// origin gives top = bottom = 290 and left = right = 500. The top strip's center y is then 340
    /// - 145 = 195.
    /// </summary>
    private void setBGColliders(Rect window)
    {
        float top = HALF_SCREEN_HEIGHT - window.center.y - window.height * 0.5f; 
        float bottom = HALF_SCREEN_HEIGHT + window.center.y - window.height * 0.5f;
        float left = HALF_SCREEN_WIDTH + window.center.x - window.width * 0.5f;
        float right = HALF_SCREEN_WIDTH - window.center.x - window.width * 0.5f;

        float localY_top = HALF_SCREEN_HEIGHT - top * 0.5f;
        float localY_bottom = - HALF_SCREEN_HEIGHT + bottom * 0.5f;
        float localX_left = -HALF_SCREEN_WIDTH + left * 0.5f;
        float localX_right = HALF_SCREEN_WIDTH - right * 0.5f;
        float[] localX = {localX_left, window.center.x, localX_right};
        float[] localY = {localY_top, window.center.y, localY_bottom};
        float[] width = {left, window.width, right};
        float[] height = {top, window.height, bottom};

        for(int i=0; i<9; i++) {
            UITexture s = shades[i];
            if(s != null) {
                // Here rowIndex (i / 3) picks the x column and width, and colIndex (i % 3) picks
                // the y row and height, so index 4 is the center cell over the window.
                int rowIndex = i / 3;
                int colIndex = i % 3;
                s.transform.localPosition = new Vector3(localX[rowIndex], localY[colIndex], s.transform.localPosition.z);
                s.width = (int)Mathf.Round(width[rowIndex]);
                s.height = (int)Mathf.Round(height[colIndex]);
                
                // Only the center cell's collider and alpha change; with blocking on, it catches
                // touches and is faintly tinted at alpha 0.05.
                if(rowIndex == 1 && rowIndex == colIndex) { // center area
                    s.GetComponent<Collider>().enabled = shouldBlockTouch;
                    s.alpha = shouldBlockTouch ? 0.05f : 0.0f;
                }
            }
        }


    }
    private void setBGDisplay(Rect window)
    {
        currentWindow = window;
        float top = HALF_SCREEN_HEIGHT - window.center.y - window.height * 0.5f; 
        float bottom = HALF_SCREEN_HEIGHT + window.center.y - window.height * 0.5f;
        float left = HALF_SCREEN_WIDTH + window.center.x - window.width * 0.5f;
        float right = HALF_SCREEN_WIDTH - window.center.x - window.width * 0.5f;

        // Edges are normalized to 0..1 with y measured upward. The 200x100 example gives top 1 -
        // 290/680 ≈ 0.574, bottom ≈ 0.426, left 500/1200 ≈ 0.417 and right ≈ 0.583.
        normalizedTop = 1.0f - top / 680.0f;
        normalizedBottom = bottom / 680.0f;
        normalizedLeft = left  / 1200.0f;
        normalizedRight = 1.0f - right / 1200.0f;
    }
    Rect previousWindow;
    bool shouldBlockTouch = false;
    private void setTutorialElements(Rect window)
    {
        // Colliders and character elements are rebuilt only when the window changes, so repeated
        // calls with the same rectangle do not restart the tweens. A change to tdi alone also does
        // not refresh them.
        if(window != previousWindow)
        {
            setBGColliders( window );
            setCharElements(tdi);
            previousWindow = window;
        }

    }

    public void showRect(Vector2 center, float w, float h)
    {
        // The shaded opening is at least 100 on each side. The colliders, character elements and
        // glow use the raw w and h.
        float width = w < MIN_RECT_SIZE ? MIN_RECT_SIZE : w;
        float height = h < MIN_RECT_SIZE ? MIN_RECT_SIZE : h;
        setBGDisplay(new Rect(center.x - width*0.5f, center.y - height*0.5f, width, height));
        setTutorialElements(new Rect(center.x - w*0.5f, center.y - h*0.5f, w, h));
        circleGlow.gameObject.SetActive(false);
        rectGlow.transform.localPosition = center;
        // The glow extends 30 units past the window in each dimension.
        rectGlow.width = (int)w + 30;
        rectGlow.height = (int)h + 30;
    }

    public void showCircle(Vector2 center, float radius)
    {
        // The radius is used as both width and height of the window.
        showRect(center, radius, radius);
    
        rectGlow.gameObject.SetActive(false);
        circleGlow.gameObject.SetActive(true);
        circleGlow.transform.localPosition = center;
        circleGlow.width = (int)radius + 30;
    }
    public void showRect(Rect window, bool blockTouch = false)
    {
        // Must be set before showRect, because setBGColliders and setCharElements read it. The
        // other showRect overloads leave it unchanged.
        shouldBlockTouch = blockTouch;
        showRect(window.center, window.width, window.height);
    }
    
    public void highlightRectWithoutChild(GameObject go, float fixX=0, float fixY=0, bool blockTouch = false){
        if(go == null)
            return;
        shouldBlockTouch = blockTouch;

        // Picks the first camera that renders the object's layer and whose viewport contains the
        // object's position. Cameras whose layer was removed for a blur are skipped.
        Camera result = null;
        foreach(Camera cam in Camera.allCameras) {
            if(cam != null && (cam.cullingMask & (1 << go.layer)) != 0) {
                // check if culling mask is temporarily removed due to blur
                var blurLayer = cam.GetComponent<PP_MenuOpenBlur>();
                if(blurLayer != null && blurLayer.IsBlur() && blurLayer.shouldModifyCullingMask) {
                    continue;
                }

                Debug.Log(cam.gameObject.name);
                Vector3 viewport = cam.WorldToViewportPoint(go.transform.position);
                if(viewport.x >= 0.0f && viewport.x <= 1.0f && viewport.y >= 0.0f && viewport.y <= 1.0f) {
                    result = cam;
                    break;
                }
            }
        }

        if(result!=null){
            Vector3 viewport = result.WorldToViewportPoint(go.transform.position);
            float width = 100;
            float height = 100;
            // Converts viewport coordinates to a 1136x640 space centered on the origin; for
            // example, viewport (0.75, 0.5) becomes (284, 0).
            Vector2 pos = new Vector2((viewport.x-0.5f)*568*2, (viewport.y-0.5f)*320*2);
            UIWidget w = go.GetComponent<UIWidget>();
            if(w != null){
                Bounds b = w.CalculateBounds();
                width = b.size.x;
                height = b.size.y;

                pos += new Vector2(b.center.x, b.center.y);
            }
            // If no camera qualifies, nothing is shown and shouldBlockTouch keeps its new value.
            showRect(pos+new Vector2(fixX, fixY), width, height);
        }
    }
    
    public void highlightRect(GameObject go, float fixX = 0, float fixY = 0, bool blockTouch = false, float scalex = 1f, float scaley = 1f) {
        if(go == null) {
            // With no target, the window falls back to a 1000x1000 rectangle at the center, and
            // shouldBlockTouch is not changed.
            showRect(new Vector2(0,0), 1000, 1000);
            return;
        }
        shouldBlockTouch = blockTouch;

        Camera result = null;
        foreach(Camera cam in Camera.allCameras) {
            if(cam != null && (cam.cullingMask & (1 << go.layer)) != 0) {
                // check if culling mask is temporarily removed due to blur
                var blurLayer = cam.GetComponent<PP_MenuOpenBlur>();
                if(blurLayer != null && blurLayer.IsBlur() && blurLayer.shouldModifyCullingMask) {
                    continue;
                }

                Vector3 viewport = cam.WorldToViewportPoint(go.transform.position);
                if(viewport.x >= 0.0f && viewport.x <= 1.0f && viewport.y >= 0.0f && viewport.y <= 1.0f) {
                    result = cam;
                    break;
                }
            }
        }

        if(result!=null){
            Vector3 viewport = result.WorldToViewportPoint(go.transform.position);
            float width = 100;
            float height = 100;
            Vector2 pos = new Vector2((viewport.x-0.5f)*568*2, (viewport.y-0.5f)*320*2);
            // Bounds cover the object and its child widgets, unlike highlightRectWithoutChild,
            // which measures only the object's own widget.
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
            
            width = b.size.x;
            height = b.size.y;
            pos += new Vector2(b.center.x, b.center.y);
            UIWidget w = go.GetComponent<UIWidget>();
            // The 100-unit minimum applies only when the object itself has no widget.
            if(w == null){
                if(width < 100)
                    width = 100;
                if(height < 100)
                    height = 100;
            }
            // The scales multiply both position and size, and each dimension is then reduced by
            // m_timeout (10).
            showRect(new Vector2(pos.x*scalex, scaley*pos.y)+new Vector2(fixX, fixY), width*scalex-m_timeout, height*scaley-m_timeout);
        } else {
            Debug.LogWarning("Tutorial: corresponding camera not found!");
            if(tutorialCam != null) {
                // If no camera matches, the tutorial camera is hidden.
                tutorialCam.gameObject.SetActive(false);
            }
        }

    }


    void Start () {
        GetComponent<UITexture>().onRender = OnRender;
        // Assignment replaces any earlier per-frame handlers. Each render sends the current window
        // edges, shape flag and screen aspect ratio to the shader.
        PerformEachFrame = delegate(Material mat) {
            mat.SetFloat("_Top", normalizedTop);
            mat.SetFloat("_Bottom", normalizedBottom);
            mat.SetFloat("_Left", normalizedLeft);
            mat.SetFloat("_Right", normalizedRight);
            mat.SetFloat("_IsRect", isRect);
            mat.SetFloat("_Ratio", (float)Screen.width / (float)Screen.height);
        };
        if(tutorialCam == null)
        {
            // Falls back to the manager's camera when none is assigned.
            tutorialCam = TutorialManager.Instance.tutorialCam;
        }
    }

    void Update()
    {
        if (m_click)
        {
            // The timeout only advances while no network wait is showing and the network manager
            // is in the Game state.
            if (!WaitNetWork.isShowing
                && (ClientDataManager.NetManager.m_currState == ClientNetworkManager.State.Game)
            )
            {
                m_click_time += Time.deltaTime;
                if (m_click_time > m_timeout)
                {
                    Debug.Log("tutorial timeout...");
                    tutorialCam.gameObject.SetActive(false);
                    resetTimeout();
                }
            }
        }
        else
        {
            // Taps are only checked when the window lets touches through.
            if (GameInput.OnReleased() && !shouldBlockTouch)
            {
                // The center shade's corners are taken in its local space, using integer halves of
                // its size, and projected through the tutorial camera. The tap must fall strictly
                // inside them.
                Vector3 min = new Vector3(-shades[4].width / 2, -shades[4].height / 2);
                Vector3 max = new Vector3(shades[4].width / 2, shades[4].height / 2);
                Vector3 minb = tutorialCam.WorldToScreenPoint(shades[4].gameObject.transform.TransformPoint(min));
                Vector3 maxb = tutorialCam.WorldToScreenPoint(shades[4].gameObject.transform.TransformPoint(max));
                Vector2 mousePoint = GameInput.GetMousePoint();
                if (mousePoint.x > minb.x && mousePoint.x < maxb.x && mousePoint.y > minb.y && mousePoint.y < maxb.y)
                {
                    m_click = true;
                    m_click_time = 0;
                    Debug.Log("tutorial click...");
                }
            }
        }
    }
}
