// Stand-in for NGUI's EventDelegate: a callback, or a method named on a MonoBehaviour and called by
// reflection, kept in the lists that buttons, toggles, inputs, progress bars and tweens run. A method that takes
// arguments gets the objects set as its parameters (NGUI's EventDelegate.Parameter), each an object or its component
// of the argument's type.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public bool oneShot;
    public delegate void Callback();

    [SerializeField]
    private MonoBehaviour m_Target;
    [SerializeField]
    private string m_MethodName;
    [SerializeField]
    private Parameter[] m_Parameters = new Parameter[0];
    private Callback m_Callback;

    [System.Serializable]
    public class Parameter
    {
        public Object obj;
    }

    public EventDelegate(Callback call)
    {
        m_Callback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        m_Target = target;
        m_MethodName = methodName;
    }

    public EventDelegate(MonoBehaviour target, string methodName, params Object[] arguments)
        : this(target, methodName)
    {
        m_Parameters = System.Array.ConvertAll(arguments, a => new Parameter { obj = a });
    }

    private bool valid
    {
        get { return m_Callback != null || (m_Target != null && !string.IsNullOrEmpty(m_MethodName)); }
    }

    public bool Execute()
    {
        if (m_Callback != null)
        {
            m_Callback();
            return true;
        }
        if (m_Target == null || string.IsNullOrEmpty(m_MethodName))
        {
            return false;
        }
        for (System.Type t = m_Target.GetType(); t != null; t = t.BaseType)
        {
            foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] types = mi.GetParameters();
                if (mi.Name == m_MethodName && types.Length == m_Parameters.Length)
                {
                    object[] args = new object[types.Length];
                    for (int i = 0; i < args.Length; i++)
                    {
                        Object arg = m_Parameters[i].obj;
                        bool component = arg is GameObject && typeof(Component).IsAssignableFrom(types[i].ParameterType);
                        args[i] = component ? ((GameObject)arg).GetComponent(types[i].ParameterType) : arg;
                    }
                    mi.Invoke(m_Target, args);
                    return true;
                }
            }
        }
        Debug.LogError("EventDelegate: no method " + m_MethodName + " with " + m_Parameters.Length + " arguments on " + m_Target.GetType().Name);
        return false;
    }

    public override bool Equals(object obj)
    {
        Callback call = obj as Callback;
        if (call != null)
        {
            return call.Equals(m_Callback);
        }
        EventDelegate del = obj as EventDelegate;
        if (del != null)
        {
            if (m_Callback != null || del.m_Callback != null)
            {
                return Equals(m_Callback, del.m_Callback);
            }
            return m_Target == del.m_Target && m_MethodName == del.m_MethodName;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return m_Callback != null ? m_Callback.GetHashCode() : (m_MethodName ?? string.Empty).GetHashCode();
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        // A callback may change the list it runs from, so each step reads the list again.
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del == null)
            {
                list.RemoveAt(i);
                continue;
            }
            del.Execute();
            if (del.oneShot)
            {
                list.Remove(del);
            }
            if (i < list.Count && list[i] == del)
            {
                i++;
            }
            else
            {
                int at = list.IndexOf(del);
                i = at < 0 ? i : at + 1;
            }
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list != null)
        {
            foreach (EventDelegate del in list)
            {
                if (del != null && del.valid)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        EventDelegate del = Add(list, callback);
        if (del != null)
        {
            // This also changes oneShot on an entry that was already in the list, unlike NGUI,
            // which returns an existing entry unchanged.
            del.oneShot = oneShot;
        }
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        // A null list gives null silently here, whereas NGUI also logs a warning.
        if (list == null)
        {
            return null;
        }
        foreach (EventDelegate d in list)
        {
            if (d != null && d.Equals(callback))
            {
                return d;
            }
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
