/*
 * Runs the shop scene: opening the gate, choosing a box level, filling the base with magma,
 * revealing rewards and quitting back to the city. loadCoroutine hides the city's NPC and map
 * roots, turns on the shop camera, creates the content and darkens the fog, and quitCoroutine
 * undoes those steps. Box changes go through currentBoxLevel, which either fills the magma and
 * opens the base, or shuts the base so that basePanelDidShut can swap the box. Rewards arrive in
 * didGetReward, are shown by showContents and are hidden by hideContents once every card is
 * flipped. Many steps are iTween value tweens that call back into this object's methods by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopPanel : MonoBehaviour
{
    /// <summary>
    /// Static flag for the reward reveal; this class only ever clears it, on failure, on reconnect
    /// and after hiding contents.
    /// </summary>
    public static bool isShowingResult = false;

    /// <summary>
    /// Alpha bounds for the reward background mask, tweened up in didGetReward and back down in
    /// _hideContents.
    /// </summary>
    private const float CONTENT_MASK_ALPHA_MAX = 0.85f;
    private const float CONTENT_MASK_ALPHA_MIN = 0f;
    public Transform rewardCellContainer;
    /// <summary>
    /// Backing field of currentBoxLevel; loadCoroutine writes it directly so that the setter's side
    /// effects don't run.
    /// </summary>
    private int _cbl;
    public List<int> lastRewards = new List<int>();
    private GameObject _contentPrefab;
    public List<GameObject> m_TipsObj = new List<GameObject>();
    public Animation baseAnimation;
    private bool baseShutEventAdded;
    private PP_BlurShop bs;
    public BoxCollider closeContentButtonCollider;
    public GameObject content;
    public GameObject contentPrefab
    {
        get
        {
            if (_contentPrefab == null)
            {
                _contentPrefab = Resources.Load("UI/Shop/ShopContent") as GameObject;
            }
            return _contentPrefab;
        }
    }

    private Transform currentBox;
    private Camera deactivatedMainCamera;
    public ShopDoorCallbacks doorAnimation;
    /// <summary>
    /// Set in Awake, so it holds the most recent instance to wake.
    /// </summary>
    public static ShopPanel instance
    {
        get;
        private set;
    }
    public bool isOpen
    {
        get
        {
            return open;
        }
    }
    public List<int> lastRewardCounts;
    public List<Material> lineMaterials;
    /// <summary>
    /// True once the line materials' cutout has tweened to 1; it decides whether a box change or a
    /// close must first shut the base.
    /// </summary>
    private bool magmaFilled;
    /// <summary>
    /// Set by openGate and cleared by onClose; both check it to avoid repeating themselves.
    /// </summary>
    private bool open;
    private Color originalFogColor;
    public ShopContent sc;
    public Camera shopCam;
    /// <summary>
    /// Set by onClose so that basePanelDidShut shuts the door instead of swapping boxes; reset at
    /// each load.
    /// </summary>
    private bool shouldQuitScene;
    /// <summary>
    /// True from a box level change until showBoxComplete; while it is set, the setter ignores new
    /// levels.
    /// </summary>
    public bool transitioning;
    public GameObject touchBlocker;
    private bool hidingContents;

    public int currentBoxLevel
    {
        get
        {
            return _cbl;
        }
        set
        {
            // Ignores reselecting the current level and any change during a transition, so clicks
            // during an animation are dropped.
            if (value != _cbl && !transitioning)
            {
                _cbl = value;

                // With the magma filled, the base shuts first and basePanelDidShut then spawns the
                // box for the current level; otherwise the box opens straight away alongside the
                // magma fill.
                if (magmaFilled)
                {
                    instance.baseAnimation.Play("BoxBaseShut");
                }
                else
                {
                    openBox(_cbl);
                }

                transitioning = true;
                // Disables the other level buttons until showBoxComplete turns them back on.
                setBoxButtonsEnable(false);
            }
        }
    }

    public void beginLoading()
    {
        StartCoroutine(loadCoroutine());
    }

    public void beginQuiting()
    {
        TutorialManager.finishStep(1008, false);

        StartCoroutine(quitCoroutine());
    }

    public void setBoxButtonsEnable(bool enabled)
    {
        int i = 0;
        foreach (UIButton button in sc.boxButtons)
        {
            // The button at the current level is skipped and keeps its state; e.g. with level 1,
            // buttons 0, 2 and up change.
            if (i++ != currentBoxLevel)
            {
                button.isEnabled = enabled;
            }
        }
    }

    private IEnumerator loadCoroutine()
    {
        Debug.Log("loadcoroutine");

        OpenBook.Active.NpcRoot.SetActive(false);
        OpenBook.Active.MapRoot.SetActive(false);

        // Cancels a pending disableCam from an earlier quit, so reopening within three seconds
        // keeps the shop camera on.
        CancelInvoke("disableCam");

        shopCam.enabled = true;
        touchBlocker.SetActive(true);
        transitioning = false;
        shouldQuitScene = false;
        // Set to a value that no box index equals, so the first selection passes the setter's
        // inequality check and opens a box.
        _cbl = -20;

        doorAnimation.pauseAnimation();

        // The city, UI and formation cameras are turned off only after deactivateMainCamera has
        // supplied a camera.
        if (deactivatedMainCamera != null)
        {
            deactivatedMainCamera.enabled = false;
            Camera cm = UIMainCity.Active.GetComponentInChildren<Camera>();

            if (cm) cm.enabled = false;
            UIPanelManager.Active.m_FormationCamera.enabled = false;
        }

        // quitCoroutine destroys content, so each load after a quit creates it again.
        if (content == null)
        {
            content = Instantiate(contentPrefab, Vector3.one, Quaternion.identity) as GameObject;
            content.transform.localScale = Vector3.one * 0.94f;
            content.transform.parent = transform;
            content.transform.localPosition = Vector3.zero;
        }

        sc = content.GetComponent<ShopContent>();
        // Tweens the fog color toward black over one second, then enableBloomDisableFog turns fog
        // off.
        Hashtable args = new Hashtable { { "from", 0f }, { "to", 1f }, { "time", 1f }, { "onupdate", "bloomAndFogUpdate" }, { "onupdatetarget", gameObject }, { "oncomplete", "enableBloomDisableFog" }, { "oncompletetarget", gameObject } };
        iTween.ValueTo(gameObject, args);

        // Finds the base animation and the magma line renderers by child name; each line material
        // starts with _Cutout at 0, and magmaFilled is reset.
        foreach (Transform container in content.transform)
        {
            if (container.gameObject.name == "normal elements")
            {
                foreach (Transform t in container)
                {
                    if (t.gameObject.name == "base")
                    {
                        baseAnimation = t.gameObject.GetComponent<Animation>();
                        baseAnimation.GetComponent<ShopDoorCallbacks>().setAnimationSpeed(1.5f);
                    }

                    if (t.gameObject.name == "lines")
                    {
                        Renderer[] rs = t.GetComponentsInChildren<Renderer>();
                        foreach (Renderer r in rs)
                        {
                            // Renderer.material returns a per-renderer instance, and these are the
                            // materials that fillMagmaUpdate later drives.
                            lineMaterials.Add(r.material);
                            r.material.SetFloat("_Cutout", 0f);
                        }

                        magmaFilled = false;
                    }
                }
            }
        }

        yield return new WaitForSeconds(0.25f);
        doorAnimation.pauseAnimation();
    }

    public void openBox(int boxLevel)
    {
        Hashtable args = new Hashtable
        {
            { "from", 0f }
          , { "to", 1f }
          , { "onupdate", "fillMagmaUpdate" },
            { "onupdatetarget", gameObject },
            { "oncomplete", "fillMagmaComplete" },
            { "oncompletetarget", gameObject }
        };
        // Tweens the line cutout from 0 to 1; fillMagmaComplete then opens the base and marks the
        // magma as filled.
        iTween.ValueTo(gameObject, args);

        if (currentBox != null)
        {
            Destroy(currentBox.gameObject);
        }

        // The new box is a copy of the template for this level, parented to the base and placed
        // slightly forward on z.
        currentBox = Instantiate(sc.boxTransform[boxLevel].gameObject).transform;
        currentBox.parent = sc.baseTransform;
        currentBox.localPosition = new Vector3(0, 0, 0.05f);
        currentBox.gameObject.GetComponent<ShopBox>().shown();
    }

    public void basePanelDidShut(int boxLvl)
    {
        // A pending quit takes this branch once and resets the flag. Otherwise the base was shut
        // for a box change, so the box for the current level replaces the old one and the base
        // reopens.
        if (shouldQuitScene)
        {
            shouldQuitScene = false;
            doorAnimation.GetComponent<Animation>().Play("ShopDoorShut");
        }
        else
        {
            int boxlvl = currentBoxLevel;
            if (currentBox != null)
            {
                Destroy(currentBox.gameObject);
            }
            currentBox = Instantiate(sc.boxTransform[boxlvl].gameObject).transform;
            currentBox.parent = sc.baseTransform;
            currentBox.localPosition = new Vector3(0, 0, 0.05f);
            currentBox.gameObject.GetComponent<ShopBox>().shown();

            baseAnimation.Play("BoxBaseOpen");
        }
    }

    public void fillMagmaUpdate(float newVal)
    {
        foreach (Material m in lineMaterials)
        {
            m.SetFloat("_Cutout", newVal);
        }
    }

    public void fillMagmaComplete()
    {
        baseAnimation.Play("BoxBaseOpen");
        magmaFilled = true;
    }

    private void tweenCamSize(float from, float to, float duration, GameObject onCompleteTarget = null, string onComplete = null)
    {
        var animArgs = new Hashtable();
        animArgs["from"] = from;
        animArgs["to"] = to;
        animArgs["time"] = duration;
        animArgs["easetype"] = iTween.EaseType.easeOutCubic;
        if (onComplete != null)
        {
            animArgs["oncomplete"] = onComplete;
            animArgs["oncompletetarget"] = onCompleteTarget;
        }
        // The tweened value is sent to shopCam.fieldOfView through shopCamSizeUpdate.
        animArgs["onupdate"] = "shopCamSizeUpdate";
        animArgs["onupdatetarget"] = this.gameObject;

        iTween.ValueTo(this.gameObject, animArgs);
    }
    /// <summary>
    /// Narrows the shop camera's field of view from 5 to 4 over 0.15 seconds, then camSizeToNormal
    /// takes it back from 4 to 5 over the same time.
    /// </summary>
    public void shakeShopCam()
    {
        tweenCamSize(5f, 4f, 0.15f, gameObject, "camSizeToNormal");
    }
    private void camSizeToNormal()
    {
        tweenCamSize(4f, 5f, 0.15f);
    }
    private void shopCamSizeUpdate(float newVal)
    {
        shopCam.fieldOfView = newVal;
    }
    /// <summary>
    /// Ends a box transition: level changes are accepted again and the other buttons are
    /// re-enabled.
    /// </summary>
    public void showBoxComplete()
    {
        transitioning = false;
        setBoxButtonsEnable(true);
    }

    public void boxClicked()
    {
    }

    public void onBoxButton(int boxLvl)
    {
        currentBoxLevel = boxLvl;
    }

    public void onClose()
    {
        // Ignored while a quit is already under way, or when the gate isn't open.
        if (shouldQuitScene)
        {
            return;
        }
        if (!open)
        {
            return;
        }

        open = false;

        if (currentBox != null)
        {
            GameObjectShake.cancelShake(currentBox.gameObject);
        }

        // With the magma filled, the base shuts first and basePanelDidShut then shuts the door,
        // because shouldQuitScene is set below; otherwise the door shuts straight away.
        if (magmaFilled)
        {
            instance.baseAnimation.Play("BoxBaseShut");
        }
        else
        {
            doorAnimation.GetComponent<Animation>().Play("ShopDoorShut");
        }

        shouldQuitScene = true;
        StartCoroutine(ShowHero());
    }
    IEnumerator ShowHero()
    {
        // Gives the closing animations 2.5 seconds, then checks for a recruitable hero and hides
        // the shop object.
        yield return new WaitForSeconds(2.5f);

        HeroUnlockPrompt.CheckCanRecruitNewRole();

        MainCityScene.Active.setShopObjActive(false);
    }
    public void deactivateMainCamera(Camera m)
    {
        // Null arguments are ignored, so any camera stored earlier stays.
        if (m != null)
            deactivatedMainCamera = m;
    }

    public void openGate()
    {
        if (!open)
        {
            touchBlocker.SetActive(true);
            shopCam.enabled = true;

            doorAnimation.GetComponent<Animation>().Play("ShopDoorOpen");

            open = true;
        }
    }
    public IEnumerator quitCoroutine()
    {
        Debug.Log("quitcoroutine");

        OpenBook.Active.needHideNpcRoot = false;
        OpenBook.Active.NpcRoot.SetActive(true);
        OpenBook.Active.MapRoot.SetActive(true);

        doorAnimation.pauseAnimation();

        Destroy(content);

        if (deactivatedMainCamera != null)
        {
            deactivatedMainCamera.enabled = true;
            Camera cm = UIMainCity.Active.GetComponentInChildren<Camera>();

            if (cm) cm.enabled = true;
            UIPanelManager.Active.m_FormationCamera.enabled = true;
        }

        // Fog is turned back on before the tween, so its color ramps from black back to the color
        // saved in Start.
        RenderSettings.fog = true;
        Hashtable args = new Hashtable { { "from", 1f }, { "to", 0f }, { "time", 0.5f }, { "onupdate", "bloomAndFogUpdate" }, { "onupdatetarget", gameObject }, { "oncomplete", "disableBloomEnableFog" }, { "oncompletetarget", gameObject } };
        iTween.ValueTo(gameObject, args);

        yield return new WaitForSeconds(0.25f);
        if (!doorAnimation._isPaused)
        {
            doorAnimation._isPaused = true;
        }

        doorAnimation.pauseAnimation();

        // The shop camera stays on for three more seconds; loadCoroutine cancels this call if the
        // shop reopens first.
        Invoke("disableCam", 3f);

        touchBlocker.SetActive(false);
    }
    void disableCam()
    {
        shopCam.enabled = false;
    }


    public void failedGetReward()
    {
        sc.rewardCellContainer.GetComponent<BoxCollider>().enabled = false;

        if (currentBox != null)
        {
            currentBox.GetComponent<ShopBox>().getRewardFailed();
            GameObjectShake.cancelShake(currentBox.gameObject);
        }
        
        isShowingResult = false;
    }

    public void didGetReward(List<ulong> rewards, List<int> counts)
    {
        TutorialManager.finishStep(1003, true);
        TutorialManager.finishStep(1006, true);
        // Turns on the collider over the reward cells before the reveal starts.
        enableShopCellsTouchBlocker();

        List<int> rewardTableIds = new List<int>();
        NewPlayerData currData = ClientDataManager.CurrNewPlayerData;
        foreach(ulong itemGuid in rewards)
        {
            ClientDefine.S_Item item = currData.itemDataFromGuid(itemGuid);
            if (null == item)
            {
                // A guid not found among the player's items is used as a table id directly, cast
                // to int.
                rewardTableIds.Add((int)itemGuid);
            }
            else
            {
                int itemTableId = item.m_tableID;
                UnityEngine.Debug.Log("received item table id: " + itemTableId);
                rewardTableIds.Add(itemTableId);
            }
        }

        Hashtable args = new Hashtable
        {
            { "from", CONTENT_MASK_ALPHA_MIN }
          , { "to", CONTENT_MASK_ALPHA_MAX }
          , { "time", 1.1f }
          , { "onupdate", "updateBlurLevel" }
          , { "onupdatetarget", gameObject }
        };
        iTween.ValueTo(gameObject, args);

        // Ids and counts are kept as parallel lists for showContents.
        lastRewards = rewardTableIds;
        lastRewardCounts = counts;
        currentBox.GetComponent<ShopBox>().beginAnimating();
        // Cleared once the box starts animating, so later close, failure or reconnect handling
        // skips it.
        currentBox = null;
    }

    private void tweenDoF(float from, float to, float duration, GameObject cbTarget = null, string cbFunction = null)
    {
        var animArgs = new Hashtable();
        animArgs["from"] = from;
        animArgs["to"] = to;
        animArgs["time"] = duration;
        animArgs["onupdate"] = "dofUpdate";
        animArgs["onupdatetarget"] = this.gameObject;
        if (cbTarget != null)
        {
            animArgs["oncomplete"] = cbFunction;
            animArgs["oncompletetarget"] = cbTarget;
        }
        iTween.ValueTo(this.gameObject, animArgs);
    }

    private void dofUpdate(float newVal)
    {

    }

    public void showContents()
    {
        // Turns off UI input on the shop camera while rewards are shown; _hideContents turns it
        // back on.
        shopCam.gameObject.GetComponent<UICamera>().enabled = false;
        
        m_TipsObj.Clear();
        sc.showRewards(lastRewards, lastRewardCounts);
    }

    public void enableShopCellsTouchBlocker()
    {
        if (null != sc && null != sc.rewardCellContainer)
        {
            sc.rewardCellContainer.GetComponent<BoxCollider>().enabled = true;
        }
    }

    private void disableDof()
    {
    }

    private IEnumerator _hideContents()
    {
        foreach (Transform temp in sc.rewardCellContainer.transform)
        {
            if (temp.GetComponent<ShopCard>() != null)
            {
                temp.GetComponent<ShopCard>().fade();
            }
        }

        tweenDoF(1f, 27f, 1f, gameObject, "disableDof");
        Hashtable args = new Hashtable { { "from", CONTENT_MASK_ALPHA_MAX }, { "to", CONTENT_MASK_ALPHA_MIN }, { "time", 1.1f }, { "onupdate", "updateBlurLevel" }, { "onupdatetarget", gameObject } };
        iTween.ValueTo(gameObject, args);

        // Waits a little past the 1.1 second mask fade before restoring input and clearing the
        // flags.
        yield return new WaitForSeconds(1.2f);
        
        TutorialManager.showStep(1005);
        TutorialManager.showStep(1008);
        shopCam.gameObject.GetComponent<UICamera>().enabled = true;
        sc.rewardCellContainer.GetComponent<BoxCollider>().enabled = false;
        isShowingResult = false;
        hidingContents = false;
        if (ItemToolTips.Active != null)
        {
            ItemToolTips.Active.Close();
        }
    }
    public void hideRewards()
    {
        content.GetComponent<ShopContent>().hideRewards();
    }
    public void updateBlurLevel(float newVal)
    {
        sc.rewardBG.GetComponent<UITexture>().alpha = newVal;
    }

    public bool allCardsFlipped()
    {
        // Needs more than one child in the container, and every child that has a ShopCard must be
        // flipped; e.g. three flipped cards and one unflipped gives false.
        bool val = (sc.rewardCellContainer.transform.childCount > 1);
        foreach (Transform temp in sc.rewardCellContainer.transform)
        {
            if (temp.GetComponent<ShopCard>() != null)
            {
                val &= temp.GetComponent<ShopCard>().flipped;
            }
        }
        return val;
    }

    public void hideContents()
    {
        // hidingContents stops a second call from starting another hide before the first one
        // finishes.
        if (allCardsFlipped() && !hidingContents)
        {
            hidingContents = true;
            StartCoroutine(_hideContents());

            TutorialManager.finishStep(1014, true);
            TutorialManager.finishStep(1017, true);
        }
    }

    private void bloomAndFogUpdate(float newVal)
    {
        // At 0 the fog has its saved color and at 1 it is black; e.g. 0.5 gives half the original
        // brightness.
        RenderSettings.fogColor = originalFogColor * (1.0f - newVal);
    }

    private void enableBloomDisableFog()
    {
        RenderSettings.fog = false;
    }
    private void disableBloomEnableFog()
    {
    }

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        // Saved once, and the quit tween ends at 0, which restores this color.
        originalFogColor = RenderSettings.fogColor;
    }

    public void doReconnect()
    {
        Debug.Log("Shop doReconnect...");
        // Clears the result flag and tells any current box that its reward failed, without
        // touching the cell collider or the shake.
        isShowingResult = false;
        if (currentBox != null)
        {
            currentBox.GetComponent<ShopBox>().getRewardFailed();
        }
    }
}
