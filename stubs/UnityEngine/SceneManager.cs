// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes are builders the host registers).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;

        public string name { get { return m_Name; } }
        public bool isLoaded { get { return m_Name != null; } }

        // Every root object, the ones kept across loads included.
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Engine.s_Objects)
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null) roots.Add(go);
            }
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { m_Name = Engine.s_ActiveScene }; }

        // The load happens at the end of the current frame (or at the start of the next one).
        public static void LoadScene(string sceneName) { Engine.QueueSceneLoad(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.QueueSceneLoad(sceneName); }
    }
}
