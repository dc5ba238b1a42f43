/*
 * Holds the defense, attack and background popup objects; hidePopup turns all three off through
 * the static Instance, which is set in Start.
 */
using UnityEngine;

public class MinePopup : MonoBehaviour
{
    public GameObject defPopup;
    public GameObject atkPopup;
    public GameObject popupBG;

    public void hidePopup()
    {
        // Goes through Instance, not this object, so it needs some MinePopup's Start to have run.
        Instance.defPopup.SetActive(false);
        Instance.atkPopup.SetActive(false);
        Instance.popupBG.SetActive(false);
    }

    private static MinePopup _instance;
    public static MinePopup Instance
    {
        get
        {
            return _instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        _instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
