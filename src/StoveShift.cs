/*
 * Drives the forge stove: lighting and darkening it, and playing the item's flight into the bag
 * after a forge. iTween moves the cutout value yc between 0 and 0.5, and the texture's render hook
 * writes yc into the material's _YCutout each frame while also toggling fire particles and the
 * button glow. Pressing lights the stove when Combine allows the forge. Releasing over the stove
 * button starts Combine's item combine and marks an event in progress. didForgeItem waits until
 * the fire is lit, then runs a timed sequence: clone the icon, open ItemBag, fade the card, fly
 * the clone to the bag, hide the bag, darken, restore alphas and unlock closing. failedForgeItem
 * unlocks and darkens.
 */
using System.Collections;
using System.Collections.Generic;
using ClientApp;
using UnityEngine;

public class StoveShift : MonoBehaviour
{
    private delegate void TweenComplete();

    public delegate void MaterialEvent(Material mat);

    /// <summary>
    /// PerformOnce handlers run on the next render and are then cleared; PerformEachFrame handlers
    /// run on every render.
    /// </summary>
    public event MaterialEvent PerformOnce;
    public event MaterialEvent PerformEachFrame;
    private event TweenComplete fireOver;
    private static StoveShift _instance;
    public static StoveShift instance {

        get {
            if (_instance == null) {
                Debug.Log("stove instance null");
            }

            return _instance;
        }
    }

    public Texture brightTex;
    public Texture darkTex;
    public GameObject fireEffectPrefab;

    public void toBright(float duration) {
        Hashtable args = new Hashtable();
        args["from"] = 0.0f;
        args["to"] = 0.5f;
        args["time"] = duration;
        args["onupdate"] = "yCutoutUpdate";
        args["onupdatetarget"] = gameObject;
        args["oncomplete"] = "litComplete";
        args["oncompletetarget"] = gameObject;
        // Stopping first keeps a running bright or dark tween from fighting the new one over yc.
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, args);

        // Fire turns on at once when lighting, while toDark stops it after 0.4 s.
        StartCoroutine(showFire(true, 0.0f));
        
        buttonGlowTweenAlpha.enabled = true;
        buttonGlowTweenAlpha.PlayForward();
    }

    public void toDark(float duration) {

        Hashtable args = new Hashtable();
        args["from"] = 0.5f;
        args["to"] = 0.0f;
        args["time"] = duration;
        args["onupdate"] = "yCutoutUpdate";
        args["onupdatetarget"] = gameObject;
        args["oncomplete"] = "ceaseComplete";
        args["oncompletetarget"] = gameObject;
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, args);

        StartCoroutine(showFire(false, 0.4f));

        buttonGlowTweenAlpha.enabled = true;
        buttonGlowTweenAlpha.duration = duration;
        buttonGlowTweenAlpha.PlayReverse();
    }

    private IEnumerator showFire(bool shouldShow, float delay) {
        yield return new WaitForSeconds(delay);
        if (fire == null) {
            // The fire effect is created once, rotated -90 on x, parented to the stove and moved
            // down 20 local units.
            fire = GameObject.Instantiate(fireEffectPrefab, transform.position + new Vector3(0, -0.1f, 0.1f), Quaternion.Euler(new Vector3(-90, 0, 0))) as GameObject;
            fire.transform.parent = transform;
            fire.transform.localPosition -= new Vector3(0, 20f, 0);
        }
        fire.GetComponent<ParticleSystem>().enableEmission = shouldShow;
        // Iterating a Transform visits direct children only, so deeper particle systems keep their
        // emission.
        foreach (Transform child in fire.transform) {
            child.GetComponent<ParticleSystem>().enableEmission = shouldShow;
		}
    }

    private float yc = 0;
    private GameObject fire;

    void yCutoutUpdate(float newVal) {
        yc = newVal;
    }

    /// <summary>
    /// Runs as the UITexture's render hook with the material being drawn.
    /// </summary>
    public void OnRender(Material mat) {
        if (PerformOnce != null) {
            PerformOnce(mat);
            PerformOnce = null;
        }

        if (PerformEachFrame != null) {
            PerformEachFrame(mat);
        }
    }

    void Awake() {
        GetComponent<UITexture>().onRender = OnRender;
        PerformEachFrame += updateYCutout;
        PerformOnce += init;
        _instance = this;
    }

    void OnEnable() {
        // Textures are set again on every enable, because the PerformOnce call to init runs only
        // once.
        init(gameObject.GetComponent<UITexture>().material);
    }

    public TweenAlpha bgAlpha;
    public TweenAlpha buttonGlowTweenAlpha;
    private void updateYCutout(Material mat) {
        mat.SetFloat("_YCutout", yc);
    }

    void init(Material mat) {
        mat.SetTexture("_BrightTex", brightTex);
        mat.SetTexture("_DarkTex", darkTex);
    }

    public TweenAlpha cardAlpha;
    private const float cardFadeDuration = 0.7f;

    public GameObject itemIcon;
    GameObject itemClone;

    IEnumerator forgeSuccessCoroutine() {
        // Polls every 0.1 s until litComplete sets isFireLit, so the sequence never starts on an
        // unlit stove.
        while (!isFireLit) {
            yield return new WaitForSeconds(0.1f);
        }

        itemClone = GameObject.Instantiate(itemIcon) as GameObject;
        // The clone sits under the stove's grandparent at unit scale, with its world position
        // copied from the icon.
        itemClone.transform.parent = transform.parent.parent;
        itemClone.transform.localScale = Vector3.one;
        itemClone.transform.position = itemIcon.transform.position;
        ItemBag.open();
        cardAlpha.GetComponentInChildren<UITexture>().alpha = 1;
        cardAlpha.enabled = true;
        cardAlpha.ResetToBeginning();
        cardAlpha.duration = cardFadeDuration;
        cardAlpha.Play();

        TweenAlpha[] tas = cardAlpha.GetComponentsInChildren<TweenAlpha>();
        foreach (TweenAlpha ta in tas) {
            ta.enabled = true;
            ta.duration = cardFadeDuration;
            ta.ResetToBeginning();
            ta.Play();
        }
        tas = itemIcon.GetComponentsInChildren<TweenAlpha>();
        foreach (TweenAlpha ta in tas) {
            ta.enabled = true;
            ta.duration = cardFadeDuration;
            ta.ResetToBeginning();
            ta.Play();
        }

        showHaze(false);
        GameObject shine = Object.Instantiate(Resources.Load<GameObject>("Effect/Particles/CombineShine")) as GameObject;
        shine.transform.parent = itemClone.transform;
        Utility.SetLayerRecursively(shine, LayerMask.NameToLayer("myUI"));
        shine.transform.localPosition = Vector3.zero;
        shine.transform.localScale = Vector3.one;

        // Unparenting after placement leaves the shine at the item's start point instead of
        // following the flying clone.
        shine.transform.parent = null;

        // From here: a 1.5 s wait, a 0.5 s flight, bag hide with a 0.5 s darken, clone destroyed
        // 0.2 s later, and after 0.5 s more the panel is restored and unlocked.
        yield return new WaitForSeconds(1.5f);

        Hashtable args = new Hashtable();
        args["from"] = 0.0f;
        args["to"] = 1.0f;
        args["time"] = 0.5f;
        args["onupdate"] = "itemToBagUpdate";
        args["onupdateTarget"] = gameObject;

        // Start coordinates are captured before the tween so itemToBagUpdate can interpolate from
        // them.
        itemBeginX = itemClone.transform.localPosition.x;
        itemBeginY = itemClone.transform.localPosition.y;

        iTween.ValueTo(itemClone, args);

        yield return new WaitForSeconds(0.5f);

        ItemBag.hide();
        toDark(0.5f);

        yield return new WaitForSeconds(0.2f);
        Destroy(itemClone);

        yield return new WaitForSeconds(0.5f);

        onPanelClose();

        Destroy(shine);
        eventInProgress = false;
        Combine.Active.canCloseCombineViaInput = true;
        Combine.Active.TouchScreenClick();
    }

    /// <summary>
    /// Returns c·u²·((s+1)u − s) + b with u = t/d and s = 2.5; for d = 1, u = 0.5 gives b −
    /// 0.1875c, so the value first moves backwards, and u = 1 gives b + c.
    /// </summary>
    public static float EaseInBack(float t, float b, float c, float d) //单参数版EaseInBack
    {
        float s = 2.5f;

        float c_diff = c;

        float t_div = t / d;
        t = t_div;

        return c_diff * t_div * t * ((s + 1) * t - s) + b;
    }

    private float factor = 1;
    private const float destX = -430;
    private const float destY = -140;

    private float itemBeginX;
    private float itemBeginY;

    public void itemToBagUpdate(float newVal) {
        if (itemClone != null) {
            // x moves linearly to -430 while y eases in with overshoot from its start to -140,
            // both in local space.
            float x = Mathf.Lerp(itemBeginX, destX, newVal);
            float y = EaseInBack(newVal, itemBeginY, destY - itemBeginY, 1f);
            itemClone.transform.localPosition = new Vector3(x, y, 0);
        }
    }

    private GameObject haze;

    public UISprite buttonBlueGlow;
    public Collider stoveButtonCollider;

    bool shouldContinueForge = false;
    public void didForgeItem() {
        // Marks tutorial step 704 finished before the success sequence starts.
        TutorialManager.finishStep(704);
        StartCoroutine(forgeSuccessCoroutine());
    }

    public void failedForgeItem() {
        // Unlocks closing and clears the in-progress flag before a quicker 0.25 s darken.
        Combine.Active.canCloseCombineViaInput = true;
        eventInProgress = false;
        ceaseFire();
    }

    public void onPanelClose() {
        // Every widget goes back to full alpha, then the card texture is set to 0 last, so it ends
        // hidden even though it is among the children.
        UIWidget[] widgets = cardAlpha.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets) {
            widget.alpha = 1;
        }
        widgets = itemIcon.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets) {
            widget.alpha = 1;
        }
        cardAlpha.GetComponentInChildren<UITexture>().alpha = 0;
    }

    //interface methods
    private bool isFireLit = false;
    private bool fireInTransition = false;

    void setOnFire() {
        
        // fireInTransition stays true while lit and clears only in ceaseComplete, so onPress
        // cannot relight until darkening finishes.
        isFireLit = false;
        fireInTransition = true;
        toBright(0.5f);
    }

    void ceaseFire() {
        toDark(0.25f);
    }

    /// <summary>
    /// iTween completion callback named in toBright's args.
    /// </summary>
    void litComplete() {
        isFireLit = true;
        showHaze(true);
    }

    /// <summary>
    /// iTween completion callback named in toDark's args.
    /// </summary>
    void ceaseComplete() {
        isFireLit = false;
        fireInTransition = false;
        showHaze(false);
    }

    void showHaze(bool shouldShow) {

        if (haze == null) {
            // The haze plane is created once at a fixed world position and flattened by its scale.
            haze = GameObject.Instantiate(Resources.Load<GameObject>("UI/Combine/Plane"), new Vector3(-0.02f, 11.01f, 1.65f), Quaternion.Euler(new Vector3(90, 0, 0))) as GameObject;
            haze.transform.localScale = new Vector3(0.105f, 0.002f, 0.05f);
        }

        haze.SetActive(shouldShow);
    }

    public void setMaterialEnough(bool isEnough) {
        buttonBlueGlow.enabled = isEnough;
    }

    public void onClick() {
    }

    public void onPress() {
        // Lighting needs a forgeable item, no lighting or darkening already under way, and no
        // forge event running.
        if (Combine.Active.canForgeCurrentItem() && !fireInTransition && !eventInProgress) {
            setOnFire();
        }
    }

    private bool eventInProgress = false;
    public void onRelease() {

        // Only a release on the stove's own collider with a forgeable item and no running event
        // starts the combine and blocks closing the panel.
        if (UICamera.lastHit.collider == stoveButtonCollider && !eventInProgress && Combine.Active.canForgeCurrentItem()) {
            Combine.Active.canCloseCombineViaInput = false;
            Combine.Active.ItemCombineButton();
            eventInProgress = true;
        } else {
            // A release elsewhere with a forgeable item leaves the fire lit; only an unforgeable
            // item darkens it.
            if (!Combine.Active.canForgeCurrentItem()) {
                ceaseFire();
            }
        }
    }
}
