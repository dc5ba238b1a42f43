// Stand-in for iTween (the tweening library): the static calls the game makes. Each call adds an iTween
// component to the target that runs the tween in its Update and sends onstart/onupdate/oncomplete.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        easeInOutQuart,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo,
        easeOutCirc,
        easeOutBack,
        easeOutElastic,
        linear
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    private static List<iTween> s_Tweens = new List<iTween>();

    // "move", "scale", "rotate", "look" or "value".
    private string m_Type;
    private Hashtable m_Args;
    private float m_Time;
    private float m_Delay;
    private EaseType m_EaseType;
    private LoopType m_LoopType;
    private bool m_IsLocal;
    private bool m_IgnoreTimeScale;

    private Vector3 m_From;
    private Vector3 m_To;
    private float m_Value;
    private float m_Wait;
    private float m_Elapsed;
    private bool m_Started;
    private bool m_Reverse;
    private bool m_Stopped;

    public static Hashtable Hash(params object[] args)
    {
        // iTween's Hash logs an error and returns null for an odd number of arguments; this one
        // drops the last, unpaired argument.
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", Clean(args));
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        args = Clean(args);
        Transform t = target.transform;
        bool local = GetBool(args, "islocal", false);
        Vector3 current = local ? t.localPosition : t.position;
        Vector3 from = TargetVector(args, "position", current);
        if (local)
        {
            t.localPosition = from;
        }
        else
        {
            t.position = from;
        }
        SetTarget(args, "position", current);
        Launch(target, "move", args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", Clean(args));
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        args = Clean(args);
        Transform t = target.transform;
        Vector3 current = t.localScale;
        t.localScale = TargetVector(args, "scale", current);
        SetTarget(args, "scale", current);
        Launch(target, "scale", args);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, "rotate", Clean(args));
    }

    public static void LookTo(GameObject target, Hashtable args)
    {
        Launch(target, "look", Clean(args));
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, "value", Clean(args));
    }

    /// <summary>
    /// Places the object on the smooth curve through the path's points; 0 is the first point, 1 the last.
    /// </summary>
    public static void PutOnPath(GameObject target, Vector3[] path, float percent)
    {
        target.transform.position = PathPoint(path, percent);
    }

    public static void Stop()
    {
        foreach (iTween tween in s_Tweens.ToArray())
        {
            tween.Dispose();
        }
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in s_Tweens.ToArray())
        {
            if (tween.gameObject == target)
            {
                tween.Dispose();
            }
        }
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween tween in s_Tweens.ToArray())
        {
            if (tween.gameObject == target && (tween.m_Args["name"] as string) == name)
            {
                tween.Dispose();
            }
        }
    }

    // Keys are matched without regard to case ("easeType" and "easetype" are the same key).
    private static Hashtable Clean(Hashtable args)
    {
        return new Hashtable(args, StringComparer.OrdinalIgnoreCase);
    }

    private static void Launch(GameObject target, string type, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_Type = type;
        tween.m_Args = args;
        tween.m_Time = GetFloat(args, "time", 1f);
        tween.m_Delay = GetFloat(args, "delay", 0f);
        tween.m_Wait = tween.m_Delay;
        tween.m_EaseType = (EaseType)GetEnum(args, "easetype", typeof(EaseType), EaseType.easeOutExpo);
        tween.m_LoopType = (LoopType)GetEnum(args, "looptype", typeof(LoopType), LoopType.none);
        tween.m_IsLocal = GetBool(args, "islocal", false);
        tween.m_IgnoreTimeScale = GetBool(args, "ignoretimescale", false);
        s_Tweens.Add(tween);
    }

    private void Update()
    {
        if (m_Stopped)
        {
            return;
        }
        float delta = m_IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (m_Wait > 0f)
        {
            m_Wait -= delta;
            return;
        }
        if (!m_Started)
        {
            Begin();
            if (m_Stopped)
            {
                return;
            }
        }
        m_Elapsed += delta;
        float percent = m_Time > 0f ? m_Elapsed / m_Time : 1f;
        if (percent >= 1f)
        {
            Complete();
            return;
        }
        Apply(Ease(m_EaseType, m_Reverse ? 1f - percent : percent));
        CallBack("onupdate");
    }

    private void OnDestroy()
    {
        s_Tweens.Remove(this);
    }

    private void Begin()
    {
        m_Started = true;

        // A newer tween of the same kind on the object takes over from the older ones.
        if (m_Type != "value")
        {
            // iTween keeps the running tween and drops the new one when all their arguments are
            // equal; this stub always disposes the older tween.
            foreach (iTween other in s_Tweens.ToArray())
            {
                if (other != this && other.m_Started && other.m_Type == m_Type && other.gameObject == gameObject)
                {
                    other.Dispose();
                }
            }
        }

        Transform t = transform;
        switch (m_Type)
        {
            case "move":
                m_From = m_IsLocal ? t.localPosition : t.position;
                m_To = TargetVector(m_Args, "position", m_From);
                if (m_Args.Contains("speed"))
                {
                    Vector3 d = m_To - m_From;
                    m_Time = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z) / GetFloat(m_Args, "speed", 1f);
                }
                break;
            case "scale":
                m_From = t.localScale;
                m_To = TargetVector(m_Args, "scale", m_From);
                break;
            case "rotate":
                m_From = m_IsLocal ? t.localEulerAngles : t.eulerAngles;
                m_To = Shortest(m_From, TargetVector(m_Args, "rotation", m_From));
                break;
            case "look":
                m_From = t.eulerAngles;
                // looktarget must be a boxed Vector3 here, because the cast rejects anything else
                // with an InvalidCastException; iTween also accepts a Transform.
                m_To = Shortest(m_From, Quaternion.LookRotation((Vector3)m_Args["looktarget"] - t.position).eulerAngles);
                break;
            case "value":
                // Only float from and to values work here, since Convert.ToSingle on a Vector3 or
                // Color throws. iTween's ValueTo also takes Vector2, Vector3, Color and Rect, and
                // logs an error when from, to or onupdate is missing, where this stub starts from
                // 0.
                m_From = new Vector3(GetFloat(m_Args, "from", 0f), 0f, 0f);
                m_To = new Vector3(GetFloat(m_Args, "to", 0f), 0f, 0f);
                break;
        }
        CallBack("onstart");
    }

    private void Complete()
    {
        Apply(m_Reverse ? 0f : 1f);
        if (m_Type == "value")
        {
            CallBack("onupdate");
        }
        if (m_LoopType == LoopType.none)
        {
            Dispose();
        }
        else
        {
            if (m_LoopType == LoopType.pingPong)
            {
                m_Reverse = !m_Reverse;
            }
            else
            {
                Apply(0f);
            }
            m_Elapsed = 0f;
            m_Wait = m_Delay;
        }
        CallBack("oncomplete");
    }

    private void Dispose()
    {
        m_Stopped = true;
        s_Tweens.Remove(this);
        Destroy(this);
    }

    private void Apply(float t)
    {
        Vector3 v = m_From + (m_To - m_From) * t;
        Transform tr = transform;
        switch (m_Type)
        {
            case "move":
                if (m_IsLocal)
                {
                    tr.localPosition = v;
                }
                else
                {
                    tr.position = v;
                }
                break;
            case "scale":
                tr.localScale = v;
                break;
            case "rotate":
                if (m_IsLocal)
                {
                    tr.localEulerAngles = v;
                }
                else
                {
                    tr.eulerAngles = v;
                }
                break;
            case "look":
                tr.eulerAngles = v;
                break;
            case "value":
                m_Value = v.x;
                break;
        }
    }

    // Sends the named callback to its "...target" (default: this object) with its "...params";
    // a value tween's onupdate carries the current value instead.
    private void CallBack(string kind)
    {
        string method = m_Args[kind] as string;
        if (method == null)
        {
            return;
        }
        GameObject target = m_Args[kind + "target"] as GameObject;
        if (target == null)
        {
            target = gameObject;
        }
        object param = m_Type == "value" && kind == "onupdate" ? m_Value : m_Args[kind + "params"];
        target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
    }

    private static Vector3 TargetVector(Hashtable args, string key, Vector3 current)
    {
        Vector3 v = args.Contains(key) ? (Vector3)args[key] : current;
        v.x = GetFloat(args, "x", v.x);
        v.y = GetFloat(args, "y", v.y);
        v.z = GetFloat(args, "z", v.z);
        return v;
    }

    private static void SetTarget(Hashtable args, string key, Vector3 value)
    {
        args[key] = value;
        args.Remove("x");
        args.Remove("y");
        args.Remove("z");
    }

    // Each angle of the target is moved to within 180 degrees of the start, so the turn goes the short way.
    private static Vector3 Shortest(Vector3 from, Vector3 to)
    {
        return new Vector3(from.x + AngleDelta(from.x, to.x), from.y + AngleDelta(from.y, to.y), from.z + AngleDelta(from.z, to.z));
    }

    private static float AngleDelta(float from, float to)
    {
        float d = (to - from) % 360f;
        if (d > 180f)
        {
            d -= 360f;
        }
        else if (d < -180f)
        {
            d += 360f;
        }
        return d;
    }

    private static float GetFloat(Hashtable args, string key, float defaultValue)
    {
        object value = args[key];
        return value == null ? defaultValue : Convert.ToSingle(value);
    }

    private static bool GetBool(Hashtable args, string key, bool defaultValue)
    {
        object value = args[key];
        return value == null ? defaultValue : (bool)value;
    }

    private static object GetEnum(Hashtable args, string key, Type type, object defaultValue)
    {
        object value = args[key];
        if (value == null)
        {
            return defaultValue;
        }
        if (value is string)
        {
            return Enum.Parse(type, (string)value, true);
        }
        return value;
    }

    private static Vector3 PathPoint(Vector3[] path, float percent)
    {
        if (path.Length == 1)
        {
            return path[0];
        }
        int segments = path.Length - 1;
        float p = Math.Max(0f, Math.Min(1f, percent)) * segments;
        int i = Math.Min((int)p, segments - 1);
        float u = p - i;
        // At the ends of the path the first and last points stand in as the outer control points.
        // iTween instead extends the path by mirroring the second and next-to-last points, so near
        // the ends the curve differs slightly.
        Vector3 p0 = path[i == 0 ? 0 : i - 1];
        Vector3 p1 = path[i];
        Vector3 p2 = path[i + 1];
        Vector3 p3 = path[i + 2 < path.Length ? i + 2 : i + 1];
        // Catmull-Rom segment from p1 to p2.
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }

    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeOutQuad:
                return t * (2f - t);
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeInCubic:
                return t * t * t;
            case EaseType.easeOutCubic:
                return 1f - (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeInOutCubic:
                return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeInOutQuart:
                return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (1f - t) * (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeInOutSine:
                return (float)(1.0 - Math.Cos(Math.PI * t)) / 2f;
            case EaseType.easeInExpo:
                return t <= 0f ? 0f : (float)Math.Pow(2.0, 10.0 * (t - 1.0));
            case EaseType.easeOutExpo:
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
            case EaseType.easeInOutExpo:
                if (t <= 0f || t >= 1f)
                {
                    return t <= 0f ? 0f : 1f;
                }
                return t < 0.5f ? (float)Math.Pow(2.0, 20.0 * t - 10.0) / 2f : (2f - (float)Math.Pow(2.0, 10.0 - 20.0 * t)) / 2f;
            case EaseType.easeOutCirc:
                return (float)Math.Sqrt(1.0 - (t - 1.0) * (t - 1.0));
            case EaseType.easeOutBack:
                {
                    const float s = 1.70158f;
                    float u = t - 1f;
                    return 1f + u * u * ((s + 1f) * u + s);
                }
            case EaseType.easeOutElastic:
                if (t <= 0f || t >= 1f)
                {
                    return t <= 0f ? 0f : 1f;
                }
                return (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((t * 10.0 - 0.75) * (2.0 * Math.PI / 3.0))) + 1f;
            default:
                return t;
        }
    }
}
