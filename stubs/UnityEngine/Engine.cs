// Stand-in for the Unity engine: the host API (frame loop, scenes, keys) and the engine's bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A host drives the game by registering scene builders, queuing keys or drags and calling
    /// Step. Each Step advances the clock, promotes the queued input and loads queued scenes. It
    /// then runs Start, FixedUpdate, Update, due invokes, coroutines, LateUpdate, end-of-frame
    /// coroutines and due destroys over copies of the behaviour list, and loads queued scenes
    /// again. Messages are found by reflection through a cache keyed by type, name and argument
    /// count.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> s_SceneLoads = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly HashSet<KeyCode> s_PressedNext = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        internal static string s_ActiveScene = string.Empty;
        static int s_FillDepth;

        // Seconds of game time per frame.
        public const float FrameTime = 1f / 30f;

        public static bool Running = true;

        public static void RegisterScene(string name, Action builder) { s_Scenes[name] = builder; }

        public static void PressKey(KeyCode key) { s_PressedNext.Add(key); }

        // A drag with the right mouse button held: the pointer moves by (dx, dy) within the next frame.
        public static void Drag(float dx, float dy) { s_DragNext = new Vector2(dx, dy); s_DraggingNext = true; }
        static Vector2 s_DragNext;
        static bool s_DraggingNext;
        internal static Vector2 s_Drag;
        internal static bool s_Dragging;

        // Clears every object, scene, key and clock.
        public static void Reset()
        {
            // as on quitting: each live behaviour gets OnDisable and OnDestroy
            foreach (GameObject go in s_Objects.ToArray())
            {
                foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
                go.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_DestroyQueue.Clear();
            s_Scenes.Clear();
            s_SceneLoads.Clear();
            s_PressedNext.Clear();
            s_Pressed.Clear();
            s_Dragging = s_DraggingNext = false;
            s_ActiveScene = string.Empty;
            Running = true;
            Time.Reset();
        }

        // One frame: Start, FixedUpdate, Update, invokes, coroutines, LateUpdate, end of frame, destroys, scene loads.
        public static void Step()
        {
            Time.Advance();
            s_Pressed.Clear();
            s_Pressed.UnionWith(s_PressedNext);
            s_PressedNext.Clear();
            s_Drag = s_DragNext;
            s_Dragging = s_DraggingNext;
            s_DragNext = Vector2.zero;
            s_DraggingNext = false;
            LoadPendingScenes();

            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (mb.IsLive && !mb.m_Started)
                {
                    mb.m_Started = true;
                    CallMessage(mb, "Start");
                }
            }
            all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                // FixedUpdate runs once per frame here, unlike Unity, which runs it on its own
                // fixed timestep, zero or several times in a frame.
                if (mb.IsLive && mb.m_Started) CallMessage(mb, "FixedUpdate");
            }
            foreach (MonoBehaviour mb in all)
            {
                if (mb.IsLive && mb.m_Started) CallMessage(mb, "Update");
            }
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.IsLive && mb.m_Started) CallMessage(mb, "LateUpdate");
            }
            RunCoroutines(true);
            RunDestroys();
            LoadPendingScenes();
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            Dictionary<string, MethodInfo> cache;
            lock (s_Methods)
            {
                if (!s_Methods.TryGetValue(type, out cache))
                {
                    cache = new Dictionary<string, MethodInfo>();
                    s_Methods[type] = cache;
                }
                string key = name + "/" + argCount;
                MethodInfo found;
                if (cache.TryGetValue(key, out found)) return found;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount) { found = m; break; }
                    }
                }
                cache[key] = found;
                return found;
            }
        }

        internal static void CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return;
            object r = Call(mb, m, null);
            IEnumerator e = r as IEnumerator;
            if (e != null && !mb.m_Destroyed) mb.StartCoroutine(e);
        }

        // SendMessage: a method of that name taking the value, or taking nothing.
        internal static bool InvokeMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            object[] args = null;
            if (m != null)
            {
                Type pt = m.GetParameters()[0].ParameterType;
                if (value == null ? pt.IsValueType : !pt.IsInstanceOfType(value)) m = null;
                else args = new object[] { value };
            }
            if (m == null) m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return false;
            object r = Call(mb, m, args);
            IEnumerator e = r as IEnumerator;
            if (e != null && !mb.m_Destroyed) mb.StartCoroutine(e);
            return true;
        }

        static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
                return null;
            }
        }

        // ---- invokes and coroutines ----

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || mb.m_Invokes.Count == 0) continue;
                foreach (MonoBehaviour.InvokeEntry e in mb.m_Invokes.ToArray())
                {
                    if (e.time > Time.time || !mb.m_Invokes.Contains(e)) continue;
                    if (e.repeatRate > 0f) e.time += e.repeatRate;
                    else mb.m_Invokes.Remove(e);
                    MethodInfo m = FindMethod(mb.GetType(), e.method, 0);
                    if (m != null) Call(mb, m, null);
                    else Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + e.method + " couldn't be called.");
                    if (mb.m_Destroyed) break;
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || mb.m_Coroutines.Count == 0) continue;
                foreach (Coroutine co in mb.m_Coroutines.ToArray())
                {
                    if (!co.m_Done && CanResume(co, endOfFrame)) Advance(co);
                }
            }
        }

        static bool CanResume(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (Time.frameCount <= co.m_YieldFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
            return true;
        }

        // Runs the coroutine until its next yield; a yielded IEnumerator runs nested, in place.
        internal static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    co.Stop();
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        co.Stop();
                        return;
                    }
                    continue;
                }
                object cur = top.Current;
                IEnumerator nested = cur as IEnumerator;
                if (nested != null)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = cur;
                co.m_YieldFrame = Time.frameCount;
                WaitForSeconds ws = cur as WaitForSeconds;
                if (ws != null) co.m_WaitUntil = Time.time + ws.m_Seconds;
                return;
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroys()
        {
            if (s_DestroyQueue.Count == 0) return;
            KeyValuePair<Object, float>[] due = s_DestroyQueue.FindAll(p => p.Value <= Time.time).ToArray();
            s_DestroyQueue.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.SetParentRaw(null);
                DestroyTree(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.m_GameObject);
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is Transform)) DestroyComponent(c);
            }
            go.m_Destroyed = true;
            go.transform.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.m_Destroyed)
            {
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    CallMessage(mb, "OnDisable");
                }
                mb.StopAllCoroutines();
                mb.m_Invokes.Clear();
                if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        // ---- scenes ----

        internal static AsyncOperation QueueSceneLoad(string name)
        {
            AsyncOperation op = new AsyncOperation();
            s_SceneLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        static void LoadPendingScenes()
        {
            while (s_SceneLoads.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> load = s_SceneLoads[0];
                s_SceneLoads.RemoveAt(0);
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
                }
                s_ActiveScene = load.Key;
                Action builder;
                if (s_Scenes.TryGetValue(load.Key, out builder))
                {
                    try
                    {
                        builder();
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
                else
                {
                    // A scene with no builder still clears the old scene and becomes active,
                    // unlike Unity, which refuses to load a scene it does not know.
                    Debug.LogWarning("Scene '" + load.Key + "' has no builder; it loads empty.");
                }
                load.Value.m_IsDone = true;
            }
        }

        // ---- serialized-field placeholders ----

        // Null public or [SerializeField] fields typed GameObject, Transform or an engine or plug-in (NGUI)
        // component get a blank child named after the field, carrying that component; one level deep.
        // Fields of the game's own component types stay as they are: the host sets those a scene would set.
        static bool IsPluginComponent(Type t)
        {
            AddComponentMenu menu = (AddComponentMenu)Attribute.GetCustomAttribute(t, typeof(AddComponentMenu), true);
            return menu != null && menu.componentMenu.StartsWith("NGUI/");
        }

        /// <summary>
        /// Unity leaves an unassigned field of these types null; here the field gets a new child
        /// object under the component's transform.
        /// </summary>
        internal static void FillPlaceholders(Component c)
        {
            if (s_FillDepth > 0) return;
            s_FillDepth++;
            try
            {
                Assembly engine = typeof(Object).Assembly;
                for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        Type ft = f.FieldType;
                        if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
                        if (ft.IsAbstract || ft.IsGenericTypeDefinition || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) continue;
                        if (ft.Assembly != engine && !IsPluginComponent(ft)) continue;
                        if ((Object)f.GetValue(c) != null) continue;
                        GameObject child = new GameObject(f.Name);
                        child.transform.SetParentRaw(c.transform);
                        Object value;
                        if (ft == typeof(GameObject)) value = child;
                        else if (ft == typeof(Transform)) value = child.transform;
                        else value = child.AddComponent(ft);
                        f.SetValue(c, value);
                    }
                }
            }
            finally
            {
                s_FillDepth--;
            }
        }
    }
}
