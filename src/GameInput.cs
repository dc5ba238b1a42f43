/*
 * Lets callers poll press, hold, release and pointer position the same way on every platform. On
 * Android and iPhone an index selects one of the current touches and its phase; elsewhere the same
 * index selects a mouse button. Keyboard queries answer only off those two mobile platforms, and
 * the touch-delta queries answer only on them. Each method keeps no state and reads Unity's
 * per-frame input, so results are meaningful only when polled from frame callbacks such as Update.
 */
using UnityEngine;

public class GameInput
{
    /// <summary>
    /// True while touch idx has moved or stayed still this frame. The frame it begins counts as
    /// pressed, not held. With fewer than idx+1 touches the result stays false. Off mobile, idx is
    /// a mouse button (0 left, 1 right, 2 middle).
    /// </summary>
    public static bool OnHeld(int idx)
    {
        bool _result = false;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                {
                    // idx is a position in this frame's touch list, not a finger id, and the bound
                    // check keeps GetTouch from being asked for a touch that does not exist.
                    if (idx < Input.touchCount)
                    {
                        if (Input.GetTouch(idx).phase == TouchPhase.Moved
                            || Input.GetTouch(idx).phase == TouchPhase.Stationary)
                        {
                            _result = true;
                        }
                        else
                        {
                            _result = false;
                        }
                    }
                }
                break;
            default:
                _result = Input.GetMouseButton(idx);
                break;
        }

        return _result;
    }

    /// <summary>
    /// True only in the frame touch idx begins or mouse button idx goes down, so a held touch
    /// reports one press.
    /// </summary>
    public static bool OnPressed(int idx)
    {
        bool _result = false;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                {
                    if (idx < Input.touchCount)
                    {
                        if (Input.GetTouch(idx).phase == TouchPhase.Began)
                        {
                            _result = true;
                        }
                        else
                        {
                            _result = false;
                        }
                    }
                }
                break;
            default:
                _result = Input.GetMouseButtonDown(idx);
                break;
        }

        return _result;
    }

    /// <summary>
    /// idx defaults to 0, the first touch or the left mouse button. Ended is the phase in the frame
    /// the finger lifts; a touch with phase Canceled returns false.
    /// </summary>
    public static bool OnReleased(int idx = 0)
    {
        bool _result = false;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                {
                    if (idx < Input.touchCount)
                    {
                        if (Input.GetTouch(idx).phase == TouchPhase.Ended)
                        {
                            _result = true;
                        }
                        else
                        {
                            _result = false;
                        }
                    }
                }
                break;
            default:
                _result = Input.GetMouseButtonUp(idx);
                break;
        }

        return _result;
    }

    /// <summary>
    /// There is no key polling on touch platforms here, so the result is always false on Android
    /// and iPhone.
    /// </summary>
    public static bool OnKeyPressed(KeyCode _key)
    {
        bool _result = false;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                break;
            default:
                _result = Input.GetKeyDown(_key);
                break;
        }

        return _result;
    }

    public static bool OnKeyReleased(KeyCode _key)
    {
        bool _result = false;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                break;
            default:
                _result = Input.GetKeyUp(_key);
                break;
        }

        return _result;
    }

    /// <summary>
    /// On touch platforms with fewer than idx+1 touches this returns Global.InvalidPosition instead
    /// of a touch position. Elsewhere the mouse position is used whatever idx is, with its z
    /// dropped by the Vector2 conversion.
    /// </summary>
    public static Vector2 GetMousePoint(int idx = 0)
    {
        Vector2 _pos = Vector2.zero;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                {
                    if (idx < Input.touchCount)
                    {
                        _pos = Input.GetTouch(idx).position;
                    }
                    else
                    {
                        _pos = Global.InvalidPosition;
                    }
                }
                break;
            default:
                _pos = Input.mousePosition;
                break;
        }

        return _pos;
    }

    /// <summary>
    /// Gives the movement of touch idx since the previous frame, in pixels. Off mobile the result
    /// is Vector2.zero, while on mobile a missing touch gives Global.InvalidPosition.
    /// </summary>
    public static Vector2 GetTouchDeltaPosition(int idx)
    {
        Vector2 _vec = Vector2.zero;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                {
                    if (idx < Input.touchCount)
                    {
                        _vec = Input.GetTouch(idx).deltaPosition;
                    }
                    else
                    {
                        _vec = Global.InvalidPosition;
                    }
                }
                break;
            default:
                break;
        }

        return _vec;
    }

    /// <summary>
    /// Gives the seconds since touch idx last changed, from Unity's Touch.deltaTime. It returns 0
    /// off mobile or when the touch is missing.
    /// </summary>
    public static float GetTouchDeltaTime(int idx)
    {
        float _time = 0.0f;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                {
                    if (idx < Input.touchCount)
                    {
                        _time = Input.GetTouch(idx).deltaTime;
                    }
                }
                break;
            default:
                break;
        }

        return _time;
    }
}
