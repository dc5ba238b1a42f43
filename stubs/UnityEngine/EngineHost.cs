// Stand-in for the Unity player itself (no Unity counterpart): the host's API (run folder, assets folder, scene
// builder, prefab shaper, one player-loop frame, the root objects) and the engine's inside: the object registry, the
// call order of script messages (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnRenderImage, OnDisable,
// OnDestroy), Destroy after the frame, Instantiate of an object tree, scene loading and the filling of scene and prefab
// references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static string RunFolder { get; set; }

        public static string AssetsFolder { get; set; }

        public static Action<string> SceneBuilder { get; set; }

        // Gives a placeholder prefab what the missing one held, while it is built: the asset's path (a Resources path,
        // or a bundle's file path without its extension, "/" and the name asked of it) and the prefab.
        public static Action<string, GameObject> PrefabShaper { get; set; }

        public static bool QuitRequested { get; set; }

        // An object whose components the host gave as the scene or prefab file held them (with its children, for a
        // placeholder prefab that its shaper made whole: a model holding all that its art held): from now on it and its
        // copies are as objects made by code, whose GetComponent finds only what they carry (a scene object otherwise
        // gets the component it is asked for).
        public static void Complete(GameObject go, bool children = false)
        {
            go.m_IsScene = false;
            foreach (Transform child in children ? go.m_Transform.m_Children : new List<Transform>())
            {
                Complete(child.m_GameObject, true);
            }
        }

        // Objects made now are scene objects (a scene being built, a placeholder prefab).
        internal static int s_Building;
        // Script messages wait (a scene being built, a tree being cloned); the objects are woken afterwards.
        static int s_Suppress;
        static bool s_InFrame;
        static string s_PendingLevel;
        static bool s_PendingAdditive;
        static float s_FixedAccumulator;

        static List<GameObject> s_Objects = new List<GameObject>();
        static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static List<LevelLoad> s_LevelLoads = new List<LevelLoad>();
        static Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();
        static Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly object s_Skip = new object();
        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal class Messages
        {
            public MethodInfo Awake;
            public MethodInfo OnEnable;
            public MethodInfo Start;
            public MethodInfo Update;
            public MethodInfo LateUpdate;
            public MethodInfo FixedUpdate;
            public MethodInfo OnRenderImage;
            public MethodInfo OnDisable;
            public MethodInfo OnDestroy;
            public MethodInfo OnLevelWasLoaded;
            public MethodInfo OnApplicationQuit;
        }

        class LevelLoad
        {
            public AsyncOperation Operation;
            public string Name;
            public bool Additive;
        }

        public static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_IsPrefab)
                {
                    yield return go;
                }
            }
        }

        // One frame of the player loop.
        public static void Frame()
        {
            s_InFrame = true;
            try
            {
                Time.BeginFrame();
                RunLevelLoads();
                RunStarts();
                RunDeviceMessages();
                s_FixedAccumulator += Time.deltaTime;
                while (s_FixedAccumulator >= Time.fixedDeltaTime)
                {
                    s_FixedAccumulator -= Time.fixedDeltaTime;
                    Time.s_InFixedUpdate = true;
                    CallAll(m => m.FixedUpdate);
                    Physics.Step();
                    Time.s_InFixedUpdate = false;
                }
                CallAll(m => m.Update);
                RunInvokes();
                RunCoroutines(Phase.Update);
                Simulation.Update(Time.deltaTime);
                CallAll(m => m.LateUpdate);
                RunDestroys();
                RenderCameras();
                if (s_PendingLevel != null)
                {
                    string level = s_PendingLevel;
                    s_PendingLevel = null;
                    LoadLevelNow(level, s_PendingAdditive);
                }
                RunCoroutines(Phase.EndOfFrame);
                RunDestroys();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        // Live objects of the scene (not prefab assets), in creation order.
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && !go.m_Transform.root.m_GameObject.m_IsPrefab)
                {
                    yield return go;
                }
            }
        }

        // The script's method of that name (public or not, its own or inherited) with no parameter or one; or, where a
        // count is given, with exactly that many parameters.
        internal static MethodInfo FindMessage(Type type, string name, int parameters = -1)
        {
            (Type, string, int) key = (type, name, parameters);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == name && (parameters < 0 ? count <= 1 : count == parameters) && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        static MethodInfo FindLifecycle(Type type, string name)
        {
            MethodInfo m = FindMessage(type, name);
            return m != null && m.GetParameters().Length == 0 ? m : null;
        }

        static Messages GetMessages(Type type)
        {
            Messages m;
            if (!s_Messages.TryGetValue(type, out m))
            {
                m = new Messages();
                m.Awake = FindLifecycle(type, "Awake");
                m.OnEnable = FindLifecycle(type, "OnEnable");
                m.Start = FindLifecycle(type, "Start");
                m.Update = FindLifecycle(type, "Update");
                m.LateUpdate = FindLifecycle(type, "LateUpdate");
                m.FixedUpdate = FindLifecycle(type, "FixedUpdate");
                m.OnRenderImage = FindMessage(type, "OnRenderImage", 2);
                m.OnDisable = FindLifecycle(type, "OnDisable");
                m.OnDestroy = FindLifecycle(type, "OnDestroy");
                m.OnLevelWasLoaded = FindMessage(type, "OnLevelWasLoaded");
                m.OnApplicationQuit = FindLifecycle(type, "OnApplicationQuit");
                s_Messages[type] = m;
            }
            return m;
        }

        static void Call(MonoBehaviour mb, MethodInfo m, params object[] args)
        {
            if (m == null)
            {
                return;
            }
            try
            {
                object r = m.Invoke(mb, args.Length == 0 || m.GetParameters().Length == 0 ? null : args);
                // Any message whose method returns an IEnumerator becomes a coroutine in this
                // stub, including Awake and Update. Unity lets only some messages, such as Start,
                // run as coroutines; it does not run an Update written as a coroutine.
                if (r is IEnumerator && !mb.m_Destroyed)
                {
                    mb.StartCoroutine((IEnumerator)r);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // Update, LateUpdate or FixedUpdate of every started, enabled script on an active object.
        static void CallAll(Func<Messages, MethodInfo> message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_Live && !mb.m_Destroyed)
                {
                    Call(mb, message(mb.m_Messages));
                }
            }
        }

        // The cameras draw, after the scripts' updates and the frame's destroys: each enabled camera of an active object,
        // the lowest depth first, hands the picture it took to the image effects of its object (each started, enabled
        // script with an OnRenderImage, in the object's order): a render texture of the screen's size and one to draw it
        // into. Nothing is drawn.
        static void RenderCameras()
        {
            // (OrderBy is stable: cameras of one depth draw in the scene's order.)
            foreach (Camera camera in Camera.allCameras.OrderBy(c => c.depth))
            {
                foreach (Component c in camera.m_GameObject.m_Components.ToArray())
                {
                    // (An effect drawn before may have turned a camera off.)
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Messages.OnRenderImage != null && mb.m_Started && mb.m_Live && !mb.m_Destroyed
                        && camera.isActiveAndEnabled)
                    {
                        RenderTexture source = new RenderTexture(Screen.width, Screen.height, 0);
                        Call(mb, mb.m_Messages.OnRenderImage, source, new RenderTexture(Screen.width, Screen.height, 0));
                    }
                }
            }
        }

        static void RunStarts()
        {
            for (int round = 0; round < 10 && s_StartQueue.Count > 0; round++)
            {
                MonoBehaviour[] queue = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (MonoBehaviour mb in queue)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || !mb.m_Live || mb.m_Started)
                    {
                        continue;
                    }
                    mb.m_Started = true;
                    Call(mb, mb.m_Messages.Start);
                }
            }
        }

        internal static Component AddComponent(GameObject go, Type type, bool fill)
        {
            return AddComponent(go, type, fill, 0);
        }

        // The component that code asks a scene object for and that the object lacks: the one the missing file held. An
        // image effect (a script with OnRenderImage) comes off there, as a scene holds the effects that its code turns
        // on and off (Awake runs, as for a disabled script of a scene): one that only a look-up finds (TutorialBG asks
        // each camera for its menu blur) blurs no camera.
        internal static Component AddMissing(GameObject go, Type type)
        {
            return AddComponent(go, type, true, 0, true);
        }

        static Component AddComponent(GameObject go, Type type, bool fill, int depth, bool missing = false)
        {
            if (go.m_Destroyed || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: can't add " + type.Name + " to " + go.name);
                return null;
            }
            if (type == typeof(Transform))
            {
                return go.m_Transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.m_Messages = GetMessages(type);
                if (missing && mb.m_Messages.OnRenderImage != null)
                {
                    mb.m_Enabled = false;
                }
                s_Behaviours.Add(mb);
            }
            if (fill && go.m_IsScene)
            {
                FillReferences(c, depth);
            }
            if (mb != null && s_Suppress == 0 && go.activeInHierarchy)
            {
                Activate(mb);
            }
            return c;
        }

        // A scene or prefab object's null serialized references become blank children named after the field, or the
        // component of that type an ancestor carries; the null entries of an array the code gives a length become
        // blank children named after the field and index. Not filled: a field that can hold the component's own kind
        // (a blank would hold another, without end) and a script field hidden from the inspector (the code sets it; a
        // blank script would run where none does).
        static void FillReferences(Component c, int depth)
        {
            if (depth > 3)
            {
                return;
            }
            for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // (Unity serializes arrays of one dimension only.)
                    Array array = f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1 ? f.GetValue(c) as Array : null;
                    Type ft = array != null ? f.FieldType.GetElementType() : f.FieldType;
                    bool reference = ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract);
                    if (!reference || !IsSerialized(f) || (array == null && f.GetValue(c) != null) || ft.IsInstanceOfType(c)
                        || (typeof(MonoBehaviour).IsAssignableFrom(ft) && f.IsDefined(typeof(HideInInspector), true)))
                    {
                        continue;
                    }
                    if (array != null)
                    {
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array.GetValue(i) == null)
                            {
                                array.SetValue(Blank(c, f.Name + i, ft, depth), i);
                            }
                        }
                        continue;
                    }
                    // Unity leaves an unassigned serialized reference null. This stub fills it
                    // instead with an ancestor's component of that type or with a blank child.
                    f.SetValue(c, InParents(c.transform.m_Parent, ft) ?? Blank(c, f.Name, ft, depth));
                }
            }
        }

        static object Blank(Component owner, string name, Type type, int depth)
        {
            GameObject child = new GameObject(name);
            child.m_IsScene = true;
            child.m_Transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject))
            {
                return child;
            }
            if (type == typeof(Transform))
            {
                return child.m_Transform;
            }
            return AddComponent(child, type, true, depth + 1);
        }

        static Component InParents(Transform t, Type type)
        {
            for (; t != null && type != typeof(Transform) && type != typeof(GameObject); t = t.m_Parent)
            {
                foreach (Component c in t.m_GameObject.m_Components)
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, mb.m_Messages.Awake);
            }
            if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.m_Enabled && !mb.m_Live)
            {
                mb.m_Live = true;
                Call(mb, mb.m_Messages.OnEnable);
                if (!mb.m_Started && !mb.m_StartQueued)
                {
                    mb.m_StartQueued = true;
                    s_StartQueue.Add(mb);
                }
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.m_Live)
            {
                mb.m_Live = false;
                Call(mb, mb.m_Messages.OnDisable);
            }
        }

        static void ActivateTree(GameObject go)
        {
            if (go.m_Destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_Destroyed)
                {
                    Activate((MonoBehaviour)c);
                }
                if (!go.activeInHierarchy)
                {
                    return;
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    ActivateTree(child.m_GameObject);
                }
            }
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    Deactivate((MonoBehaviour)c);
                    StopCoroutines((MonoBehaviour)c, null, null);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DeactivateTree(child.m_GameObject);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (s_Suppress > 0 || go.m_Destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active && !wasActive)
            {
                ActivateTree(go);
            }
            else if (!active && wasActive)
            {
                DeactivateTree(go);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (s_Suppress > 0 || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.m_Enabled)
            {
                Activate(mb);
            }
            else
            {
                Deactivate(mb);
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    s_Destroys.Remove(d);
                    if (Object.IsAlive(d.Key))
                    {
                        DestroyNow(d.Key);
                    }
                }
            }
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject)
            {
                GameObject go = (GameObject)obj;
                if (go.activeInHierarchy)
                {
                    DeactivateTree(go);
                }
                CallOnDestroy(go);
                if (go.m_Transform.m_Parent != null)
                {
                    go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                }
                MarkDestroyed(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Deactivate(mb);
                    if (mb.m_Awoken)
                    {
                        Call(mb, mb.m_Messages.OnDestroy);
                    }
                    Forget(mb);
                }
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
                {
                    Call(mb, mb.m_Messages.OnDestroy);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                CallOnDestroy(child.m_GameObject);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour)
                {
                    Forget((MonoBehaviour)c);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                MarkDestroyed(child.m_GameObject);
            }
        }

        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb, null, null);
            CancelInvoke(mb, null);
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component component = original as Component;
            GameObject go = component != null ? component.m_GameObject : original as GameObject;
            if (go == null)
            {
                // An asset: through its copy constructor where it has one (Material), else field by field.
                ConstructorInfo copyConstructor = original.GetType().GetConstructor(new Type[] { original.GetType() });
                Object copy = copyConstructor != null ? (Object)copyConstructor.Invoke(new object[] { original }) : (Object)s_MemberwiseClone.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            s_Suppress++;
            try
            {
                root = CloneTree(go, map);
                root.name = go.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields((Component)pair.Key, (Component)pair.Value, map);
                    }
                }
                Transform t = root.m_Transform;
                if (parent == null || worldPositionStays)
                {
                    t.m_LocalPosition = go.m_Transform.position;
                    t.m_LocalRotation = go.m_Transform.rotation;
                }
                if (parent != null)
                {
                    t.SetParent(parent, worldPositionStays);
                }
                if (setPose)
                {
                    t.position = position;
                    t.rotation = rotation;
                }
            }
            finally
            {
                s_Suppress--;
            }
            if (s_Suppress == 0)
            {
                ActivateTree(root);
            }
            return component != null ? (Object)map[component] : root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_IsScene = src.m_IsScene;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.isStatic = src.isStatic;
            Transform st = src.m_Transform;
            Transform dt = dst.m_Transform;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            map[src] = dst;
            map[st] = dt;
            foreach (Component c in src.m_Components.ToArray())
            {
                if (!(c is Transform) && !c.m_Destroyed)
                {
                    map[c] = AddComponent(dst, c.GetType(), false);
                }
            }
            foreach (Transform child in st.m_Children.ToArray())
            {
                if (child.m_Destroyed)
                {
                    continue;
                }
                GameObject copy = CloneTree(child.m_GameObject, map);
                copy.m_Transform.m_Parent = dt;
                dt.m_Children.Add(copy.m_Transform);
            }
            return dst;
        }

        // The fields the engine would serialize; for the engine's own components every field. References into the
        // copied tree point at the copies.
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour)
            {
                ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
            }
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                CopyDeclaredFields(t, src, dst, t.Assembly == typeof(Object).Assembly, map, 0);
            }
        }

        static void CopyDeclaredFields(Type t, object src, object dst, bool engine, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!engine && !IsSerialized(f))
                {
                    continue;
                }
                object value = CopyValue(f.GetValue(src), engine, map, depth);
                if (value != s_Skip)
                {
                    f.SetValue(dst, value);
                }
            }
        }

        // s_Skip: a value the engine would not serialize; the copy keeps what its constructor gave.
        static object CopyValue(object value, bool engine, Dictionary<object, object> map, int depth)
        {
            // A null field whose type is a [Serializable] class stays null in the copy in this
            // stub. Unity's serializer does not keep null for such classes, so a Unity copy gets a
            // new instance holding default values.
            if (value == null)
            {
                return null;
            }
            object copy;
            if (map.TryGetValue(value, out copy))
            {
                return copy;
            }
            Type t = value.GetType();
            if (value is Object || t.IsValueType || value is string)
            {
                return value;
            }
            bool system = t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"));
            if (depth > 8 || value is Delegate)
            {
                return engine ? value : s_Skip;
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array src = (Array)value;
                Array array = Array.CreateInstance(t.GetElementType(), src.Length);
                map[value] = array;
                for (int i = 0; i < src.Length; i++)
                {
                    object item = CopyValue(src.GetValue(i), engine, map, depth + 1);
                    array.SetValue(item == s_Skip ? src.GetValue(i) : item, i);
                }
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)value;
                IList list = (IList)Activator.CreateInstance(t);
                map[value] = list;
                foreach (object item in src)
                {
                    object v = CopyValue(item, engine, map, depth + 1);
                    list.Add(v == s_Skip ? item : v);
                }
                return list;
            }
            if (system || (!engine && !t.IsDefined(typeof(SerializableAttribute), false)))
            {
                return engine ? value : s_Skip;
            }
            copy = s_MemberwiseClone.Invoke(value, null);
            map[value] = copy;
            for (Type ct = t; ct != null && ct != typeof(object); ct = ct.BaseType)
            {
                CopyDeclaredFields(ct, value, copy, engine, map, depth + 1);
            }
            return copy;
        }

        // A blank stand-in for a missing asset of the asked type: a prefab (an inactive template that Instantiate
        // copies, whose components get their references filled) or an empty object.
        internal static Object Placeholder(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
            if (type == null || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = new GameObject(name);
                prefab.m_IsScene = true;
                prefab.m_IsPrefab = true;
                if (PrefabShaper != null)
                {
                    s_Building++;
                    try
                    {
                        PrefabShaper(path, prefab);
                    }
                    finally
                    {
                        s_Building--;
                    }
                }
                if (type != null && typeof(Component).IsAssignableFrom(type))
                {
                    return prefab.GetComponent(type);
                }
                return prefab;
            }
            if (type.IsAssignableFrom(typeof(Texture2D)))
            {
                type = typeof(Texture2D);
            }
            else if (type.IsAbstract)
            {
                return null;
            }
            Object asset = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? (Object)Activator.CreateInstance(type, true)
                : (Object)RuntimeHelpers.GetUninitializedObject(type);
            asset.name = name;
            return asset;
        }

        internal static AsyncOperation LoadLevel(string name, bool additive, bool async)
        {
            if (async)
            {
                LevelLoad load = new LevelLoad();
                load.Operation = new AsyncOperation();
                load.Name = name;
                load.Additive = additive;
                s_LevelLoads.Add(load);
                return load.Operation;
            }
            // A synchronous load asked for inside a frame runs at the end of that same frame in
            // this stub, after the cameras draw and before end-of-frame coroutines. A load asked
            // for outside a frame runs at once. Unity finishes such a load in the next frame.
            if (s_InFrame)
            {
                s_PendingLevel = name;
                s_PendingAdditive = additive;
            }
            else
            {
                LoadLevelNow(name, additive);
            }
            return null;
        }

        static void RunLevelLoads()
        {
            foreach (LevelLoad load in s_LevelLoads.ToArray())
            {
                // An async load that is allowed to activate finishes in full on the first frame
                // that sees it in this stub, and its progress goes straight to 1. In Unity the
                // load runs over several frames. A held load reports 0.9 in both this stub and
                // Unity.
                if (!load.Operation.allowSceneActivation)
                {
                    load.Operation.m_Progress = 0.9f;
                    continue;
                }
                s_LevelLoads.Remove(load);
                LoadLevelNow(load.Name, load.Additive);
                load.Operation.m_Progress = 1f;
                load.Operation.m_IsDone = true;
            }
        }

        // Destroys the old scene's roots (not the kept ones), builds the new scene, then wakes its objects.
        static void LoadLevelNow(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject root in Roots())
                {
                    if (!root.m_DontDestroyOnLoad && !root.m_Destroyed)
                    {
                        DestroyNow(root);
                    }
                }
                s_Objects.RemoveAll(go => go.m_Destroyed);
                s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
            }
            int index = Application.SetLoadedLevel(name);
            Time.LevelLoaded();
            s_Building++;
            s_Suppress++;
            try
            {
                if (SceneBuilder != null)
                {
                    SceneBuilder(name);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Building--;
                s_Suppress--;
            }
            if (s_Suppress > 0)
            {
                return;
            }
            foreach (GameObject root in Roots())
            {
                ActivateTree(root);
            }
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Live && !mb.m_Destroyed && mb.m_Messages.OnLevelWasLoaded != null)
                {
                    Call(mb, mb.m_Messages.OnLevelWasLoaded, index);
                }
            }
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Live && !mb.m_Destroyed)
                {
                    Call(mb, mb.m_Messages.OnApplicationQuit);
                }
            }
            QuitRequested = true;
        }
    }
}
