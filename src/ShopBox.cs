/*
 * Runs the 3D treasure box in the shop. After shown gives the box a small collider, Update waits
 * for a touch on that collider, sends a treasure request for the current box level, and starts a
 * shake. getRewardFailed re-enables touching. beginAnimating instead scales and rotates the box
 * toward the centre over half a second and then plays the "Take 001" clip. Animation events added
 * to that clip call explodeBegin at a quarter of its length, which spawns the explosion and
 * reveals the contents, and explodeFinish at half its length, which destroys the box.
 */
using System.Collections;
using UnityEngine;

public class ShopBox : MonoBehaviour
{
    private const float MOVE_TO_CENTER_LENGTH = 0.5f;


    private BoxCollider c;
    /// <summary>
    /// Blocks repeated requests until getRewardFailed resets it.
    /// </summary>
    private bool requestSent;
    private bool showing;
    private Vector3 boxCenterScale = new Vector3(1.25f, 1.25f, 1.14f);
    private Vector3 boxCenterRotation = new Vector3(-10, 25, 0);
    /// <summary>
    /// Static, so the explosion prefab is loaded once and shared by every box.
    /// </summary>
    private static GameObject explosionPrefab;
    private Renderer boxRenderer;

    /// <summary>
    /// Clips are shared assets, so each clip gets its events only once; adding them again would
    /// make every callback fire twice.
    /// </summary>
    private static System.Collections.Generic.HashSet<AnimationClip> eventAdded = new System.Collections.Generic.HashSet<AnimationClip>();

    void Update()
    {
        // A touch counts only while the box is shown, no request is pending, the panel is open,
        // not transitioning and not already showing a result.
        if (showing && !requestSent && !ShopPanel.instance.transitioning && checkTouched() &&
            !ShopPanel.isShowingResult && ShopPanel.instance.isOpen)
        {
            TutorialManager.finishStep((int)TutorialManager.TASStep.FinishOpenBox, false);
            TutorialManager.finishStep((int)TutorialManager.TASStep.FinishCounterBox, false);
            CXGetTreasure req = new CXGetTreasure();
            req.treasureType = (short)ShopPanel.instance.currentBoxLevel;
            req.SetHeaderData();
            ClientDataManager.SendGamePacket(req);
            requestSent = true;
            ShopPanel.isShowingResult = true;
            StartCoroutine(GameObjectShake.Shake(gameObject, 10, 0, 0.01f)); // shake to prepare for getting rewards
        }
    }

    [HideInInspector]
    public Camera boxCam
    {
        get { return ShopPanel.instance.shopCam; }
    }

    public void shown()
    {
        // The collider is created lazily on the first shown call, and the renderer is cached for
        // setBoxRim at the same time.
        if (c == null)
        {
            c = gameObject.AddComponent<BoxCollider>();
            c.size = new Vector3(0.05f, 0.05f, 0.05f);
            boxRenderer = GetComponentInChildren<Renderer>();
            if (explosionPrefab == null)
            {
                explosionPrefab = Resources.Load<GameObject>("Effect/Particles/BoxExplosion");
            }
        }
        showing = true;
    }
    /**
	 * 如果获取奖励失败， 重置requestSent为false
	 */
    public void getRewardFailed()
    {
        requestSent = false;
        iTween.Stop(gameObject);
        GameObjectShake.cancelShake(gameObject);

    }
    public void beginAnimating()
    {
        iTween.Stop(gameObject);
        GameObjectShake.cancelShake(gameObject);
        StartCoroutine(openBoxCoroutine());
        // Moves the whole box hierarchy to the "ShopCell" layer; the explosion spawned later is
        // moved to the same layer.
        Utility.SetLayerRecursively(gameObject, LayerMask.NameToLayer("ShopCell"));
        ShopPanel.instance.baseAnimation.Play("BoxBaseShut");
    }

    IEnumerator openBoxCoroutine()
    {
        moveToCenter();
        yield return new WaitForSeconds(MOVE_TO_CENTER_LENGTH);
        explode();
    }

    void moveToCenter()
    {
        Hashtable itweenParam = new Hashtable();
        itweenParam["scale"] = boxCenterScale;
        itweenParam["time"] = MOVE_TO_CENTER_LENGTH;
        itweenParam["easetype"] = iTween.EaseType.easeOutCubic;
        itweenParam["islocal"] = true;
        iTween.ScaleTo(gameObject, itweenParam);
        itweenParam = new Hashtable();
        itweenParam["rotation"] = boxCenterRotation;
        itweenParam["time"] = MOVE_TO_CENTER_LENGTH;
        itweenParam["easetype"] = iTween.EaseType.easeOutCubic;
        itweenParam["islocal"] = true;
        iTween.RotateTo(gameObject, itweenParam);
    }

    void explode()
    {
        Animation anim = GetComponent<Animation>();
        var animClip = anim.GetClip("Take 001");
        if (!eventAdded.Contains(animClip))
        {
            var e1 = new AnimationEvent();
            e1.functionName = "explodeBegin";
            // Worked example: for a 2-second clip, explodeBegin fires at 0.5 clip-seconds, which
            // is 0.2 real seconds at speed 2.5. After that the speed returns to 1, and
            // explodeFinish at 1.0 clip-seconds follows 0.5 seconds later.
            e1.time = animClip.length * 0.25f;
            var e2 = new AnimationEvent();
            e2.functionName = "explodeFinish";
            e2.time = animClip.length * 0.5f;
            animClip.AddEvent(e1);
            animClip.AddEvent(e2);
            eventAdded.Add(animClip);
        }
        anim.Play("Take 001");
        StartCoroutine(GameObjectShake.Shake(gameObject, 10, 0, 0.02f));
        setAnimationSpeed(2.5f);
    }

    public void explodeBegin()
    {
        ShopPanel.instance.shakeShopCam();
        GameObject explosGO = Instantiate(explosionPrefab) as GameObject;
        Utility.SetLayerRecursively(explosGO, LayerMask.NameToLayer("ShopCell"));
        explosGO.transform.parent = transform;
        explosGO.transform.localPosition = Vector3.zero;
        GameObjectShake.cancelShake(gameObject);
        ShopPanel.instance.showContents();
        // 盒子调还原，解决SpecialBox16(开170钻石的箱子特别快)，由于之前调慢了，导致箱子没有完全展现，才调回来的
        setAnimationSpeed(1);
    }

    public void explodeFinish()
    {
        Destroy(gameObject);
    }

    void setAnimationSpeed(float spd)
    {
        Animation anim = GetComponent<Animation>();
        foreach (AnimationState s in anim)
        {
            s.speed = spd;
        }
    }
    bool checkTouched()
    { // 点击检测
        if (Input.touches.Length > 0)
        {
            RaycastHit hit;
            hit = new RaycastHit();
            Touch touch = Input.GetTouch(0);
            Ray r = boxCam.ScreenPointToRay(touch.position);
            // Only the first touch is tested, and only against the nearest hit within 1000 units,
            // which must be this box's own collider.
            if (Physics.Raycast(r, out hit, 1000))
                return (hit.collider == c);
        }
        return false;
    }

    // 盒子围一圈的高亮
    void tweenBoxRim(float from, float to, float duration)
    {
        // Drives the rim strength from 'from' to 'to' over 'duration' seconds by calling setBoxRim
        // on every tween update.
        Hashtable itweenParams = new Hashtable();
        itweenParams["from"] = from;
        itweenParams["to"] = to;
        itweenParams["onupdate"] = "setBoxRim";
        itweenParams["onupdatetarget"] = gameObject;
        itweenParams["time"] = duration;
        iTween.ValueTo(gameObject, itweenParams);
    }

    void setBoxRim(float newVal)
    {
        // Writes to the shared material, so every renderer that uses it changes too.
        boxRenderer.sharedMaterial.SetFloat("_RimStrength", newVal);
    }

}
