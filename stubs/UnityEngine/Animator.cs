// Stand-in for the Unity engine: Animator (keeps parameters and the state it was told to play).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Parameters live in three dictionaries keyed by name hash, and one current state holds its
    /// hashes and start time, so every layer argument is ignored and state time comes from the game
    /// clock.
    /// </summary>
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_Name;
        internal float m_Time;

        public int fullPathHash { get { return m_FullPath; } }
        public int nameHash { get { return m_FullPath; } }
        public int shortNameHash { get { return m_Name; } }
        /// <summary>
        /// The tag hash, length, speed and loop are fixed here, unlike Unity, which reads them from
        /// the playing state and its clip.
        /// </summary>
        public int tagHash { get { return 0; } }
        public float normalizedTime { get { return m_Time; } }
        public float length { get { return 1f; } }
        public float speed { get { return 1f; } }
        public bool loop { get { return false; } }

        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == m_FullPath || h == m_Name;
        }
    }

    public struct AnimatorTransitionInfo
    {
        public int fullPathHash { get { return 0; } }
        public int nameHash { get { return 0; } }
        public float normalizedTime { get { return 0f; } }
        public bool IsName(string name) { return false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        AnimatorStateInfo m_State;
        float m_StateStart;

        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorCullingMode cullingMode;
        public float speed = 1f;

        public Vector3 deltaPosition { get { return Vector3.zero; } }

        // Unity's hash of a state or parameter name: CRC-32 of its UTF-8 bytes.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { m_Ints[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int v; return m_Ints.TryGetValue(id, out v) ? v : 0; }
        public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return m_Bools.TryGetValue(id, out v) && v; }
        /// <summary>
        /// A trigger is stored as a true bool and never resets, unlike Unity, where a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) { m_Bools[StringToHash(name)] = true; }
        public void SetTrigger(int id) { m_Bools[id] = true; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        // A state name without a layer is taken as "Base Layer.<name>".
        public void Play(string stateName, int layer, float normalizedTime)
        {
            string shortName = stateName;
            int dot = stateName.LastIndexOf('.');
            if (dot >= 0) shortName = stateName.Substring(dot + 1);
            string full = dot >= 0 ? stateName : "Base Layer." + stateName;
            m_State.m_FullPath = StringToHash(full);
            m_State.m_Name = StringToHash(shortName);
            m_StateStart = Time.time - normalizedTime;
        }

        // A hash names the state by its full path or its short name: both read back as that hash.
        public void Play(int stateNameHash)
        {
            m_State.m_FullPath = stateNameHash;
            m_State.m_Name = stateNameHash;
            m_StateStart = Time.time;
        }

        /// <summary>
        /// CrossFade ignores the duration and switches at once, unlike Unity, which blends between
        /// the states.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer, 0f); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo s = m_State;
            s.m_Time = (Time.time - m_StateStart) * speed;
            return s;
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return default(AnimatorTransitionInfo); }
        public bool IsInTransition(int layerIndex) { return false; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class ScriptableObject : Object
    {
    }
}
