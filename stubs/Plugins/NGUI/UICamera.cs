// Stand-in for NGUI's UICamera and UIEventListener. There is no screen to ray-cast: the host's
// Tap(go) (or Press(go), then Release) is the touch, delivered as NGUI delivers one, by the messages
// OnPress(true), OnPress(false) and OnClick to the touched object, with the current touch set meanwhile.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ClickNotification
    {
        None,
        Always,
        BasedOnDelta,
    }

    public class MouseOrTouch
    {
        public GameObject current;
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static RaycastHit lastHit;
    public static GameObject selectedObject;

    public bool allowMultiTouch = true;

    /// <summary>
    /// A tap on go: its press and release at once. Returns whether the tap reached go.
    /// </summary>
    public static bool Tap(GameObject go)
    {
        MouseOrTouch touch = Press(go);
        if (touch == null)
        {
            return false;
        }
        Release(go, touch);
        return true;
    }

    /// <summary>
    /// A finger put down on go (OnPress(true)): nothing when go is inactive or its collider is off, as a ray-cast would
    /// miss it; lastHit is the hit on go. Returns the touch that Release lifts, or null when it missed go.
    /// </summary>
    public static MouseOrTouch Press(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return null;
        }
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled)
        {
            return null;
        }
        MouseOrTouch touch = new MouseOrTouch();
        touch.current = go;
        currentTouch = touch;
        currentTouchID = -1;
        selectedObject = go;
        RaycastHit hit = new RaycastHit();
        hit.collider = col;
        hit.point = go.transform.position;
        lastHit = hit;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        currentTouch = null;
        currentTouchID = -100;
        return touch;
    }

    /// <summary>
    /// The finger of Press's touch lifted off go: OnPress(false), then OnClick unless the touch no longer counts as a click.
    /// </summary>
    public static void Release(GameObject go, MouseOrTouch touch)
    {
        currentTouch = touch;
        currentTouchID = -1;
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        if (touch.clickNotification != ClickNotification.None)
        {
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        currentTouch = null;
        currentTouchID = -100;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}
