// Stand-in for the Unity engine: Object, the base of every engine object (fake null after Destroy, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;

        internal string m_Name = string.Empty;
        internal bool m_Destroyed;
        int m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextId);

        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null) return c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name;
                return m_Name;
            }
            set
            {
                Component c = this as Component;
                if (c != null && c.m_GameObject != null) c.m_GameObject.m_Name = value;
                else m_Name = value;
            }
        }

        public int GetInstanceID() { return m_InstanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { Object o = other as Object; return o == this; }
        public override int GetHashCode() { return m_InstanceId; }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- Instantiate ----

        public static Object Instantiate(Object original) { return Clone(original, null, false, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, new Pose(position, rotation)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, false, new Pose(position, rotation)); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, new Pose(position, rotation)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, false, new Pose(position, rotation)); }

        sealed class Pose
        {
            public Vector3 position;
            public Quaternion rotation;
            public Pose(Vector3 p, Quaternion r) { position = p; rotation = r; }
        }

        static Object Clone(Object original, Transform parent, bool worldSpace, Pose pose)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null && srcComp == null)
            {
                Material mat = original as Material;
                Object copy = mat != null ? new Material(mat) : (Object)original.MemberwiseClone();
                copy.m_Name = original.m_Name + "(Clone)";
                copy.m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextId);
                return copy;
            }
            if (srcGo == null) srcGo = srcComp.gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcGo, map, pairs);
            root.m_Name = srcGo.m_Name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, map);
            }

            Transform rt = root.transform;
            Transform st = srcGo.transform;
            if (pose != null)
            {
                rt.SetParentRaw(parent);
                rt.position = pose.position;
                rt.rotation = pose.rotation;
            }
            else if (parent != null && worldSpace)
            {
                rt.SetParentRaw(parent);
                rt.position = st.position;
                rt.rotation = st.rotation;
            }
            else
            {
                rt.SetParentRaw(parent);
            }
            root.SyncTree();
            return srcComp != null ? map[srcComp] : root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.m_Name);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.isStatic = src.isStatic;
            map[src] = dst;
            Transform st = src.transform, dt = dst.transform;
            map[st] = dt;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = dst;
                dst.m_Components.Add(copy);
                Behaviour b = copy as Behaviour;
                if (b != null) b.m_Enabled = ((Behaviour)c).m_Enabled;
                MonoBehaviour mb = copy as MonoBehaviour;
                if (mb != null) Engine.s_Behaviours.Add(mb);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_Children.ToArray())
            {
                GameObject cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.SetParentRaw(dt);
            }
            return dst;
        }

        // Member-wise copy of the fields below the engine's own base classes; references into the
        // cloned hierarchy point at their copies; arrays, lists and dictionaries get their own copies.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            // This stub copies every instance field, private and non-serialized ones included.
            // Unity copies only serialized fields, so in a Unity clone other fields, such as
            // dictionaries, keep the values the new instance was constructed with.
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Array arr = v as Array;
            if (arr != null && arr.Rank == 1)
            {
                Array na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
                return na;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList nl = (IList)Activator.CreateInstance(vt);
                foreach (object e in src) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary nd = (IDictionary)Activator.CreateInstance(vt);
                foreach (DictionaryEntry e in (IDictionary)v) nd[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return nd;
            }
            return v;
        }

        // ---- Destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            // This stub ignores allowDestroyingAssets, while Unity refuses to destroy an asset
            // unless it is true and logs an error.
            Engine.DestroyNow(obj);
        }

        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            // A child's root is marked here, while Unity applies DontDestroyOnLoad only to root
            // objects and logs a warning for the others.
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- Find ----

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        // Objects of active GameObjects only, as the engine does.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }
    }

}
