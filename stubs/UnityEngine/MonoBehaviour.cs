// Stand-in for the Unity engine: MonoBehaviour (messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal readonly List<InvokeEntry> m_Invokes = new List<InvokeEntry>();

        internal sealed class InvokeEntry
        {
            public string method;
            public float time;
            public float repeatRate;
        }

        // Awake once the object is active, then OnEnable/OnDisable as the enabled/active state changes.
        internal void Sync()
        {
            if (m_Destroyed || m_GameObject == null) return;
            bool active = m_GameObject.activeInHierarchy;
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Engine.CallMessage(this, "Awake");
                if (m_Destroyed) return;
                active = m_GameObject.activeInHierarchy;
            }
            bool live = m_Awoken && m_Enabled && active;
            if (live && !m_OnEnableCalled)
            {
                m_OnEnableCalled = true;
                Engine.CallMessage(this, "OnEnable");
            }
            else if (!live && m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                Engine.CallMessage(this, "OnDisable");
            }
            if (!active && m_Coroutines.Count > 0) StopAllCoroutines();
        }

        internal bool IsLive { get { return m_OnEnableCalled && !m_Destroyed; } }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
            Coroutine co = StartCoroutine(routine);
            if (co != null) co.m_MethodName = methodName;
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in m_Coroutines.ToArray())
            {
                if (co.m_Routine == routine) co.Stop();
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this) routine.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in m_Coroutines.ToArray())
            {
                if (co.m_MethodName == methodName) co.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_Coroutines.ToArray()) co.Stop();
        }

        // ---- invoke ----

        public void Invoke(string methodName, float time)
        {
            m_Invokes.Add(new InvokeEntry { method = methodName, time = Time.time + time, repeatRate = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            m_Invokes.Add(new InvokeEntry { method = methodName, time = Time.time + time, repeatRate = repeatRate });
        }

        public void CancelInvoke() { m_Invokes.Clear(); }
        public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(e => e.method == methodName); }
        public bool IsInvoking() { return m_Invokes.Count > 0; }
        public bool IsInvoking(string methodName) { return m_Invokes.Exists(e => e.method == methodName); }
    }
}
