// Stand-in for the Unity engine: the Android bridge (absent on a desktop player) and the clipboard text editor.
using System;

namespace UnityEngine
{
    // No Java VM on a desktop player: calls are logged and return defaults.
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        public void Call(string methodName, params object[] args) { Debug.Log("AndroidJavaObject " + m_ClassName + "." + methodName + "(" + string.Join(", ", args) + ") (no Java VM)"); }
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return default(T); }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
            return default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent() { text = string.Empty; }
        public GUIContent(string text) { this.text = text; }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer = string.Empty;
    }

    public class TextEditor
    {
        public GUIContent content = new GUIContent();
        public string text { get { return content.text; } set { content.text = value; } }

        public void OnFocus() { }

        // Copies the text to the clipboard.
        public void Copy() { GUIUtility.systemCopyBuffer = content.text; }
    }
}
