/*
 * Slides a bag object on and off screen with iTween while playing its Open and Close animations.
 * ItemBag.instance creates the bag from its prefab off to the side on first use, and Start makes
 * whichever component runs it the shared instance. open and hide are static and share the
 * bagHidden and bagMovingOut flags. BagCallbacks receives animation events and forwards them to
 * the instance's didOpen and didClose hooks, which are empty.
 */
using System.Collections;
using FenriVio;
using UnityEngine;

/// <summary>
/// a buggy script to handle all sorts of animation events
/// </summary>
public class BagCallbacks : MonoBehaviour
{
    /// <summary>
    /// Animation events call methods by name on the animated object's components.
    /// </summary>
    public void bagDidOpen() {
        ItemBag.instance.didOpen();
    }

    public void bagDidClose() {
        ItemBag.instance.didClose();
    }
}

public class ItemBag : MonoBehaviour
{
    private static ItemBag _instance;
    public static ItemBag instance {
        get {
            if (_instance == null) {
                // The new bag is spawned at (1000, 1000, 0), away from the visible UI.
                GameObject bagPrefab = GameObject.Instantiate(Resources.Load<GameObject>("UI/Shop/Bag"), new Vector3(1000, 1000, 0), Quaternion.identity) as GameObject;
                _instance = bagPrefab.GetComponent<ItemBag>();
            } 

            return _instance;
        }
    }

    /// <summary>
    /// The two positions differ only in x, so the bag slides horizontally in local space.
    /// </summary>
    private static Vector3 showPos = new Vector3(-0.68f, -0.34f, 1);
    private static Vector3 hidePos = new Vector3(-1.10f, -0.34f, 1);
    public GameObject bag;
    public BagCallbacks bc;
    private static bool bagMovingOut = false;
    private static bool bagHidden = true;

    //attr to
    public static void open() {
        bagHidden = false;
        bagMovingOut = false;
        // Snapping to hidePos first makes every open slide in from the same start, even if a hide
        // was midway.
        instance.bag.transform.localPosition = hidePos;

        Hashtable args = new Hashtable();
        args["position"] = showPos;
        args["time"] = 0.5f;
        args["islocal"] = true;
        iTween.MoveTo(instance.bag, args);

        instance.bag.GetComponent<Animation>().Play("Open");
    }

    /// <summary>
    /// Clears the moving flag and marks the bag hidden, letting hide start again.
    /// </summary>
    private void bagHideComplete() {
        bagMovingOut = false;
        bagHidden = true;
    }

    //attr from
    public static void hide() {
        // Repeated hide calls are ignored while a hide is running; open clears the flag.
        if (!bagMovingOut) {
            bagMovingOut = true;

            instance.bag.GetComponent<Animation>().Play("Close");
            Hashtable args = new Hashtable();
            args["position"] = hidePos;
            // The 1.5 s delay lets the Close animation play before the 0.5 s slide out.
            args["delay"] = 1.5f;
            args["time"] = 0.5f;
            args["islocal"] = true;
            args["oncomplete"] = "bagHidden";
            args["oncompletetarget"] = instance.gameObject;

            iTween.MoveTo(instance.bag, args);
		}
    }

    //event callbacks
    public void didOpen() {

    }

    public void didClose() {

    }

    //interface methods
    void Start() {
        if (!eventAdded) {
            // Both event times are read from the Open clip's length, since clip still holds Open
            // when evt2.time is set.
            Animation bagAnimation = bag.GetComponent<Animation>();
            AnimationClip clip = bagAnimation.GetClip("Open");
            AnimationEvent evt = new AnimationEvent();
            evt.functionName = "bagDidOpen";
            evt.time = clip.length * 1.0f;
            clip.AddEvent(evt);

            AnimationEvent evt2 = new AnimationEvent();
            evt2.functionName = "bagDidClose";
            evt2.time = clip.length * 1f;
            clip = bagAnimation.GetClip("Close");
            clip.AddEvent(evt2);
        }

        // Any ItemBag that starts becomes the shared instance.
        _instance = this;
    }

    private static bool eventAdded = false;

    void Update() {

    }
}
