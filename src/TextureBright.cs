/*
 * Crossfades a UI widget's texture to a new one through shader properties. setNewTex queues a
 * one-shot handler that sets _NewTex, then tweens a cutout value from 1 to 0 over 0.5 s. Each
 * render pushes the current value as _Cutout. On completion the widget's main texture is replaced
 * and the blend properties are reset. Handlers run inside the widget's onRender callback, which
 * Start hooks up.
 */
using UnityEngine;
using System.Collections;

public class TextureBright : MonoBehaviour {
    public delegate void MaterialEvent(Material mat);
    /// <summary>
    /// Only the first instance to wake becomes Active; later ones leave it unchanged.
    /// </summary>
    public static TextureBright Active = null; // singletone
    public event MaterialEvent PerformOnce;
    public event MaterialEvent PerformEachFrame;
    private float cutout;
    private Texture newTex;

    private void Awake() {
        if (Active == null) {
            Active = this;
        }
    }

    public void setNewTex(Texture t) {
        newTex = t;
        // The handler reads the newTex field when it runs, not when it is added, so a second call
        // before the next render uses the later texture.
        PerformOnce += delegate(Material mat) {
            mat.SetTexture("_NewTex", newTex);
        };

        // Clearing the event first drops any other per-frame handlers, so setCutout is the only
        // one.
        PerformEachFrame = null;
        PerformEachFrame += setCutout;
        Hashtable args = new Hashtable();
        // iTween calls updateCutout on this object with each tweened value, and switchComplete
        // when the tween ends.
        args["onupdate"   ] = "updateCutout";
        args["onupdatetarget"] = gameObject;
        args["from"       ] = 1.0f;
        args["to"         ] = 0.0f;
        args["time"       ] = 0.5f;
        args["oncomplete"] = "switchComplete";
        args["easetype"] = iTween.EaseType.easeInOutQuad;
        args["oncompletetarget"] = this.gameObject;
        iTween.ValueTo(gameObject, args);
    }

    public void setCutout(Material mat) {
        mat.SetFloat("_Cutout", cutout);
    }
    void OnRender(Material mat) {
        // One-shot handlers are cleared after they run, so each queued change is applied to the
        // material only once.
        if(PerformOnce != null) {
            PerformOnce( mat );
            PerformOnce = null;
        }
        if(PerformEachFrame != null) {
            PerformEachFrame( mat );
        }
    }
    public void switchComplete() {
        // Stops pushing _Cutout and then resets the material, so the next render shows only the
        // new main texture.
        PerformEachFrame -= setCutout;
        ((UITexture)widget).setMainTexDirect( newTex );
        PerformOnce += delegate(Material mat) {
            mat.SetTexture("_MainTex", newTex);
            mat.SetTexture("_NewTex", null);
            mat.SetFloat("_Cutout", 0.0f);
        };
    }

    public void updateCutout(float newValue) {
        cutout = newValue;
    }
    
    private UIWidget _widget;
    private UIWidget widget {
        get {
            if(_widget == null)
                _widget = gameObject.GetComponent<UIWidget>();
            return _widget;
        }
    }

    void Start () {
        // Start replaces the widget's material, then routes its render callback through OnRender.
        widget.material = Resources.Load<Material>("Materials/IconGrayscale 1");
        widget.onRender = OnRender;
    }
}
