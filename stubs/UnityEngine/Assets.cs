// Stand-in for the Unity engine: AssetBundle, Resources and audio assets; missing art comes back as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// A missing asset never fails to load: Resources and bundles return blank objects of the
    /// requested type named after the path, and audio only tracks a playing flag.
    /// </summary>
    public sealed class AudioClip : Object
    {
        /// <summary>
        /// A clip reports zero length, unlike Unity, which gives its duration in seconds.
        /// </summary>
        public float length { get { return 0f; } }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;

        public bool isPlaying { get { return m_Playing && isActiveAndEnabled; } }
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
    }

    internal static class Placeholder
    {
        // A blank asset of the requested type named after the asset path's last part.
        internal static Object Make(string path, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(path ?? string.Empty);
            Object o;
            if (type == null || type == typeof(Object) || type == typeof(GameObject))
            {
                GameObject go = new GameObject(name);
                Engine.s_Objects.Remove(go);
                go.m_IsAsset = true;
                o = go;
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = (GameObject)Make(path, typeof(GameObject));
                o = type == typeof(Transform) ? go.transform : go.AddComponent(type);
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(2, 2);
            else if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
            else if (type == typeof(Shader)) o = Shader.Find(name);
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Placeholder.Make(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance) { return Placeholder.Make(path, systemTypeInstance); }
        public static T Load<T>(string path) where T : Object { return (T)Placeholder.Make(path, typeof(T)); }
        /// <summary>
        /// Unloading does nothing here, unlike Unity, which frees the asset.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    // A bundle made from a file's name and bytes; the assets asked of it are blank placeholders named after them.
    public class AssetBundle : Object
    {
        internal byte[] m_Bytes;

        public Object mainAsset { get { return Placeholder.Make(name, typeof(Object)); } }

        internal static AssetBundle FromBytes(string name, byte[] bytes)
        {
            AssetBundle b = new AssetBundle();
            b.m_Name = Path.GetFileName(name ?? string.Empty);
            b.m_Bytes = bytes;
            return b;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return FromBytes(path, File.ReadAllBytes(path));
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path), m_IsDone = true };
        }

        /// <summary>
        /// Every name counts as present, unlike Unity, which checks the bundle's contents.
        /// </summary>
        public bool Contains(string name) { return true; }
        public Object LoadAsset(string name) { return Placeholder.Make(name, typeof(Object)); }
        public Object LoadAsset(string name, Type type) { return Placeholder.Make(name, type); }
        public T LoadAsset<T>(string name) where T : Object { return (T)Placeholder.Make(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest { m_Asset = LoadAsset(name), m_IsDone = true }; }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { m_Asset = LoadAsset(name, type), m_IsDone = true }; }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest { m_Asset = LoadAsset<T>(name), m_IsDone = true }; }
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
    }
}
