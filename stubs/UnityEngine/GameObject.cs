// Stand-in for the Unity engine (UnityEngine.dll): GameObject, the node that holds components, its active flag,
// tag and layer, Find and SendMessage. Not the engine; only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        // Made by a host-built scene or a placeholder prefab: serialized references get filled and GetComponent adds.
        internal bool m_IsScene;
        // An asset (a prefab that Resources or a bundle gave): not in the scene, its components never run.
        internal bool m_IsPrefab;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_IsScene = EngineHost.s_Building > 0;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineHost.Register(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        public bool isStatic { get; set; }

        /// <summary>
        /// Any string is accepted and matched here, both by the setter and by CompareTag. Unity
        /// raises an error for a tag that is not defined in its tag settings.
        /// </summary>
        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = m_Transform;
                while (t != null)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                    if (t.m_Parent == null)
                    {
                        return !t.m_GameObject.m_IsPrefab;
                    }
                    t = t.m_Parent;
                }
                return false;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object ignores SetActive here and raises no error. Unity throws
            // MissingReferenceException when a destroyed GameObject is used.
            if (m_Destroyed || m_ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            EngineHost.ActiveChanged(this, wasActive);
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in m_Transform.m_Children.ToArray())
            {
                t.m_GameObject.SetActiveRecursively(state);
            }
            SetActive(state);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Only a scene being built or a prefab gets its references filled; a script's AddComponent does not.
        public Component AddComponent(Type componentType)
        {
            bool fill = EngineHost.s_Building > 0 || m_Transform.root.m_GameObject.m_IsPrefab;
            return EngineHost.AddComponent(this, componentType, fill);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            // On a scene-built object, a concrete component type that is not yet attached is added
            // through EngineHost.AddMissing and returned. Unity's GetComponent returns null when
            // no such component is attached.
            if (m_IsScene && !m_Destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                return EngineHost.AddMissing(this, type);
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (c.GetType().Name == type && !c.m_Destroyed)
                {
                    return c;
                }
            }
            // Unity returns null when no attached component has that name. Here a scene-built
            // object also looks the name up as a type in every loaded assembly and hands it to
            // GetComponent(Type), which can add the component.
            if (m_IsScene)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = assembly.GetType(type);
                    if (t != null)
                    {
                        return GetComponent(t);
                    }
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            Collect(typeof(T), false, true, result);
            return result.ToArray();
        }

        // None found on an active scene or prefab object: GetComponent adds it, as the missing art held one.
        public T GetComponentInChildren<T>()
        {
            List<T> result = new List<T>();
            Collect(typeof(T), true, false, result);
            return result.Count > 0 ? result[0] : activeInHierarchy ? GetComponent<T>() : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            Collect(typeof(T), true, includeInactive, result);
            return result.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> result = new List<Component>();
            Collect(type, true, false, result);
            return result.ToArray();
        }

        // Self first, then the children depth first; inactive objects only when asked.
        void Collect<T>(Type type, bool children, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
            if (children)
            {
                foreach (Transform t in m_Transform.m_Children)
                {
                    t.m_GameObject.Collect(type, true, includeInactive, result);
                }
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Deliver(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Broadcast(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        bool Broadcast(string methodName, object parameter)
        {
            if (!activeInHierarchy)
            {
                return false;
            }
            bool received = Deliver(methodName, parameter);
            foreach (Transform t in m_Transform.m_Children.ToArray())
            {
                received |= t.m_GameObject.Broadcast(methodName, parameter);
            }
            return received;
        }

        // Calls methodName (public or not, with no parameter or one) on every script of this object.
        bool Deliver(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour))
                {
                    continue;
                }
                MethodInfo m = EngineHost.FindMessage(c.GetType(), methodName);
                if (m == null)
                {
                    continue;
                }
                received = true;
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
                try
                {
                    object r = m.Invoke(c, args);
                    if (r is System.Collections.IEnumerator)
                    {
                        ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)r);
                    }
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                catch (ArgumentException)
                {
                    Debug.LogError("Failed to call function " + methodName + " of class " + c.GetType().Name);
                }
            }
            return received;
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool fromRoot = name.StartsWith("/");
            string last = parts[parts.Length - 1];
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.name != last || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.m_Transform;
                int i = parts.Length - 2;
                for (; i >= 0 && parts[i].Length > 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.m_GameObject.name != parts[i])
                    {
                        break;
                    }
                }
                if (i >= 0 && parts[i].Length > 0)
                {
                    continue;
                }
                if (fromRoot && t.m_Parent != null)
                {
                    continue;
                }
                return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            // The tag is not checked against any list, so an unknown tag just finds nothing. Unity
            // throws for a tag that is not defined.
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }
}
