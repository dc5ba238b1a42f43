/*
 * Sits on each popup text prefab and holds that popup's labels and background; the first instance
 * also acts as a static entry point that forwards requests to TextLabelCamera.Active.
 */
using UnityEngine;
using Common.Utils;
using Protocol.Common;

public class TextLabel : MonoBehaviour
{
    public GameObject MainObj;
    public UILabel label;

    public GameObject BackGroud;
    public UILabel NewLabel;
    
    public static TextLabel Active = null;

    void Awake()
    {
        // Only the first instance to wake becomes Active, so popup cells that TextLabelCamera
        // spawns later do not replace it.
        if (Active == null) Active = this;
    }

    void Update()
    {

    }

    public void show(string str)
    {
        label.text = Global.GetErrorString(str);
    }

    public void SetTextLabel(string str)
    {
        // Each forwarder does nothing when no TextLabelCamera is active.
        if (TextLabelCamera.Active != null)
            TextLabelCamera.Active.setTextLabel(str);
    }

    public void getTextLabel(string str)
    {
        if (TextLabelCamera.Active != null)
            TextLabelCamera.Active.getTextLabel(str);
    }

    public void NewFastTextLabel(string str)
    {
        if (TextLabelCamera.Active != null)
            TextLabelCamera.Active.NewFastTextLabel(str);
    }
}
