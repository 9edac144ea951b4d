// Stand-in for the Unity engine: GameObject (components, active state, messages, Find).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        internal bool m_IsAsset;

        public int layer;
        /// <summary>
        /// Any string can be assigned here, while Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public bool isStatic;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_Name = name ?? string.Empty;
            Transform t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            Engine.s_Objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf || t.m_GameObject.m_IsAsset) return false;
                }
                return true;
            }
        }

        /// <summary>
        /// This stub always gives the active scene, unlike Unity, where an object reports the scene
        /// it belongs to, so an object kept with DontDestroyOnLoad reports a different scene there.
        /// </summary>
        public Scene scene { get { return SceneManager.GetActiveScene(); } }

        public void SetActive(bool value)
        {
            // A destroyed object returns silently here, while in Unity calling SetActive on a
            // destroyed GameObject throws a MissingReferenceException.
            if (m_ActiveSelf == value || m_Destroyed) return;
            m_ActiveSelf = value;
            SyncTree();
        }

        // Brings every behaviour of this hierarchy in line with its active/enabled state (Awake, OnEnable, OnDisable).
        internal void SyncTree()
        {
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed) mb.Sync();
            }
            foreach (Transform child in transform.m_Children.ToArray())
            {
                child.m_GameObject.SyncTree();
            }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed) return null;
            if (componentType == typeof(Transform)) return transform;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Engine.s_Behaviours.Add(mb);
            Engine.FillPlaceholders(c);
            if (mb != null) mb.Sync();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>() { List<T> r = new List<T>(); GetComponents(r); return r.ToArray(); }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T) results.Add((T)(object)c);
            }
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> r = new List<Component>();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            // the object itself is always searched; includeInactive decides which children are
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in transform.m_Children)
            {
                if (!includeInactive && !child.m_GameObject.activeInHierarchy) continue;
                c = child.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> r = new List<T>();
            GetComponentsInChildren(includeInactive, r);
            return r.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(typeof(T), includeInactive, delegate (Component c) { results.Add((T)(object)c); });
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> r = new List<Component>();
            CollectInChildren(type, includeInactive, r.Add);
            return r.ToArray();
        }

        void CollectInChildren(Type type, bool includeInactive, Action<Component> add)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) add(c);
            }
            foreach (Transform child in transform.m_Children)
            {
                if (!includeInactive && !child.m_GameObject.activeInHierarchy) continue;
                child.m_GameObject.CollectInChildren(type, includeInactive, add);
            }
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (Engine.InvokeMessage(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        /// <summary>
        /// This stub ignores options: the object and every child are sent DontRequireReceiver, so a
        /// missing receiver is never logged. Unity logs an error when RequireReceiver finds no
        /// receiver anywhere in the hierarchy.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in transform.m_Children.ToArray())
            {
                child.m_GameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            }
        }

        // ---- find ----

        // By name, or by path "a/b/c" (a leading '/' anchors it at a root object); active objects only.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name[0] == '/';
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.m_Name != first || !go.activeInHierarchy) continue;
                if (rooted && go.transform.m_Parent != null) continue;
                if (slash < 0) return go;
                Transform t = go.transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
