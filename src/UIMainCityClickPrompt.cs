/*
 * Shows or hides a looping tap hint through the static isActive setter: a finger moving back and
 * forth and a circle pulsing in scale. A value set before any instance runs Start is kept and
 * applied once Start registers the instance. The hint stays hidden while the tutorial is active.
 */
using UnityEngine;
using System.Collections;

public class UIMainCityClickPrompt : MonoBehaviour {

    public GameObject finger, circle;

    public static UIMainCityClickPrompt Instance;

    private static Vector3 fingerMoveStartPosition = new Vector3(50, -50, 0);

    private static bool shouldShow = false;

    public static bool isActive {
        set {
            if (Instance == null) {
                shouldShow = value;
                return;
            }
            if(!value || TutorialManager.isActive) {
                iTween.Stop(Instance.finger);
                iTween.Stop(Instance.circle);
                Instance.finger.gameObject.SetActive(false);
                Instance.circle.gameObject.SetActive(false);
            } else {
                Instance.finger.gameObject.SetActive(true);
                Instance.circle.gameObject.SetActive(true);
                // Resetting the circle and finger first means the ping-pong always runs between
                // the same points, from (50, -50) to (25, -25) and from scale 1 to 0.5.
                Instance.circle.transform.localScale = Vector3.one;
                Instance.finger.transform.localPosition = fingerMoveStartPosition;
                Hashtable ht = new Hashtable();
                ht["position"] = Instance.finger.transform.localPosition + new Vector3(-25, 25, 0);
                ht["islocal"] = true;
                ht["time"] = 0.6f;
                // Ignoring time scale keeps the hint moving while the game is paused or slowed.
                ht["ignoretimescale"] = true;
                ht["looptype"] = iTween.LoopType.pingPong;
                ht["easetype"] = iTween.EaseType.easeInCubic;
                iTween.MoveTo(Instance.finger, ht);
                ht.Clear();
                ht["looptype"] = iTween.LoopType.pingPong;
                ht["easetype"] = iTween.EaseType.easeInOutSine;
                ht["islocal"] = true;
                ht["scale"] = 0.5f * Vector3.one;
                ht["time"] = 1f;
                ht["ignoretimescale"] = true;
                iTween.ScaleTo(Instance.circle, ht);
            }
        }
    }
	// Use this for initialization
	void Start () {
        Instance = this;
        isActive = shouldShow;
	}
}
