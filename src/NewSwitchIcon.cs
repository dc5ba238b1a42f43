/*
 * Cross-fades a UI texture to a new texture through its material. setNewTex hands the texture to
 * the shader as _NewTex and tweens a _Cutout value from 1 to 0 over half a second; switchComplete
 * then makes it the main texture and resets those shader values. Material changes are queued as
 * delegates and applied in OnRender, which Start hooks to the widget's render callback.
 * PerformOnce handlers run at the next render and are then dropped, while PerformEachFrame
 * handlers run on every render.
 */
using UnityEngine;
using System.Collections;

public class NewSwitchIcon : MonoBehaviour
{
    public delegate void MaterialEvent(Material mat);

    private float cutout;
    private Texture newTex;

    public event MaterialEvent PerformOnce;

    public event MaterialEvent PerformEachFrame;

    private UIWidget _widget;

    private UIWidget widget
    {
        get
        {
            if (_widget == null)
            {
                _widget = gameObject.GetComponent<UIWidget>();
            }
            return _widget;
        }
    }

    public void setNewTex(Texture t)
    {
        newTex = t;
        PerformOnce += new MaterialEvent(mat => mat.SetTexture("_NewTex", newTex));
        // Clearing drops handlers added by earlier switches, so callers that want per-frame
        // effects must add them after this call.
        PerformEachFrame = null;
        PerformEachFrame += new MaterialEvent(setCutout);
        Hashtable args = new Hashtable
        {
            { "onupdate", "updateCutout" },
            { "onupdatetarget", gameObject },
            { "from", 1f },
            { "to", 0f },
            { "time", 0.5f },
            { "oncomplete", "switchComplete" },
            { "easetype", iTween.EaseType.easeInOutQuad },
            { "oncompletetarget", gameObject }
        };
        iTween.ValueTo(gameObject, args);
    }

    public void setCutout(Material mat)
    {
        mat.SetFloat("_Cutout", cutout);
    }

    void OnRender(Material mat)
    {
        if (null != PerformOnce)
        {
            PerformOnce(mat);
            PerformOnce = null;
        }
        if (null != PerformEachFrame)
        {
            PerformEachFrame(mat);
        }
    }
    public void switchComplete()
    {
        // Removing by a new delegate works because delegates compare equal by target and method;
        // other per-frame handlers stay attached.
        PerformEachFrame -= new MaterialEvent(setCutout);
        (widget as UITexture).setMainTexDirect(newTex);
        PerformOnce += new MaterialEvent(mat =>
            {
                mat.SetTexture("_MainTex", newTex);
                mat.SetTexture("_NewTex", null);
                mat.SetFloat("_Cutout", 0f);
            });
    }

    public void updateCutout(float newValue)
    {
        cutout = newValue;
    }
    void Start()
    {
        // Picks a material per slot, named by slot index plus one; an icon not found in
        // NewRoleSkill.instance.icons gets material 1. NewRoleSkill.instance must already be set
        // when this runs.
        int activeIconOffset = 0;
        int totalIconCount = NewRoleSkill.instance.icons.Length;
        UITexture skillIcon = gameObject.GetComponent<UITexture>();
        for (int i = 0; i < totalIconCount; i++)
        {
            if (NewRoleSkill.instance.icons[i] == skillIcon)
            {
                activeIconOffset = i;
                break;
            }
        }

        widget.material = Resources.Load<Material>("Materials/IconGrayscale " + (activeIconOffset + 1));
        widget.onRender = OnRender;
    }
}
