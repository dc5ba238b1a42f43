/*
 * Shows an animated tap hint made of a finger and a circle, switched through the static isActive
 * setter. A value set before any instance has run Start is stored in shouldShow, and Start
 * registers the instance and applies it. Once an instance exists, turning the hint off stops both
 * tweens and hides the objects. Turning it on restarts a looping finger slide and circle pulse.
 */
using UnityEngine;
using System.Collections;

public class BookInstanceClickPrompt : MonoBehaviour {

    public GameObject finger;
    public GameObject circle;
    static Vector3 fingerMoveStartPosition = new Vector3(50, -50, 0f);
    public static BookInstanceClickPrompt Instance;
    /// <summary>
    /// Holds a requested state until Start can apply it; it is read only in Start.
    /// </summary>
    static bool shouldShow = false;
    public static bool isActive
    {
        set
        {
            if (Instance == null)
            {
                shouldShow = value;
                return;
            }
            // When the value is true but the tutorial is active, both objects are shown with no
            // tweens running.
            if (!value || TutorialManager.isActive) 
            {
                iTween.Stop(Instance.finger);
                iTween.Stop(Instance.circle);
                Instance.finger.gameObject.SetActive(value);
                Instance.circle.gameObject.SetActive(value);
            }                
            else
            {
                Instance.finger.gameObject.SetActive(value);
                Instance.circle.gameObject.SetActive(value);
                Instance.circle.transform.localScale = Vector3.one;
                // Resets both objects before tweening, so each activation starts from the same
                // pose: the finger moves from (50,-50) to (25,-25), and the circle scales from 1
                // to 0.5.
                Instance.finger.transform.localPosition = fingerMoveStartPosition;
                Hashtable args = new Hashtable();
                args["position"] = Instance.finger.transform.localPosition + new Vector3(-25,25,0f);
                args["islocal"] = true;
                args["time"] = 0.6f;
                // Ignoring time scale keeps the hint moving while game time is paused.
                args["ignoretimescale"] = true;
                args["looptype"] = iTween.LoopType.pingPong;
                args["easetype"] = iTween.EaseType.easeInCubic;
                iTween.MoveTo(Instance.finger, args);
                args.Clear();
                args["looptype"] = iTween.LoopType.pingPong;
                args["easetype"] = iTween.EaseType.easeInOutSine;
                args["islocal"] = true;
                args["scale"] = 0.5f * Vector3.one;
                args["time"] = 1.0f;
                args["ignoretimescale"] = true;
                iTween.ScaleTo(Instance.circle, args);
            }
        }
    }

    void Start()
    {
        Instance = this;
        isActive = shouldShow;
    }
}
