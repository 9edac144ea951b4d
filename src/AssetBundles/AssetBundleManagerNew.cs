/*
 * Loads asset bundles by relative path and pulls one asset out of them on a coroutine. CreatAB
 * returns an ABLoadInfo at once, and the caller polls IsDone and objInst. Bundle files are
 * searched in the persistent data folder, then the source folder, then StreamingAssets. Opened
 * bundles are cached in a static dictionary and reused until a release method unloads all of them,
 * or those under certain category folders. A missing bundle or asset still completes, with a blank
 * placeholder named after the asset.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Mogo.Util;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// 资源包管理：按相对路径从持久化目录（更新下载的）或 StreamingAssets 载入资源包，
    /// 取出其中的资源并实例化；已载入的包按路径保存，按类别释放
    /// </summary>
    public class AssetBundleManagerNew : MonoBehaviour
    {
        public static string AssetBundleDir = "/AssetBundles/";

        public static string DirCharacter = "character/";

        public static string DirParticle = "particle/";

        public static string DirScene = "scene/";

        public static string DirShader = "shader/";

        public static string DirTexture = "texture/";

        public static string DirUI = "ui/";

        public static string PrefabSuffix = ".prefab.unity3d";

        public static string ABSuffix = ".unity3d";

        public static bool LoadAssetbundleFromStreamAssets = true;

        /// <summary>
        /// The persistent folder becomes the source only when this is true and
        /// LoadAssetbundleFromStreamAssets is false.
        /// </summary>
        public static bool LoadAssetbundleFromPersistPath = false;

        /// <summary>
        /// Null until SetSourceAssetBundleDirectory runs; Initialize calls it on first use.
        /// </summary>
        private static string _sourceDirectory;

        // 已载入的资源包：相对路径 -> 包
        private static Dictionary<string, AssetBundle> _loadedBundles = new Dictionary<string, AssetBundle>();

        // 两份清单（普通、界面）
        private static Dictionary<AssetType, AssetBundleManifest> _manifests = new Dictionary<AssetType, AssetBundleManifest>();

        // 常驻界面的图集（不随界面释放）
        private static List<string> _useInDyAndStcPanelAtlases = new List<string>();

        /// <summary>
        /// Raised at the start of each Load coroutine and lowered at its end.
        /// </summary>
        private int _downloadingCount;

        /// <summary>
        /// 热更新桥接的 Lua 脚本
        /// </summary>
        public TextAsset LuaBridge;

        public static string GetStreamingAssetsPath()
        {
            string path = Application.streamingAssetsPath;
            return path.StartsWith("/") ? "file://" + path : "file:///" + path;
        }

        /// <summary>
        /// 按开关选定资源包的来源目录（持久化目录或 StreamingAssets）
        /// </summary>
        public static void SetSourceAssetBundleDirectory()
        {
            if (LoadAssetbundleFromPersistPath && !LoadAssetbundleFromStreamAssets)
            {
                _sourceDirectory = Application.persistentDataPath + AssetBundleDir;
            }
            else
            {
                _sourceDirectory = Application.streamingAssetsPath + AssetBundleDir;
            }
        }

        public static string GetManifestName(AssetType type)
        {
            return type == AssetType.UI ? "ui_manifest" : "manifest";
        }

        // 相对路径对应的文件：优先持久化目录中更新下载的，其次来源目录，最后 StreamingAssets
        private static string GetBundleFile(string bundleName)
        {
            // Checked regardless of the source switches, so a downloaded copy always wins. Returns
            // null when no copy exists.
            string persist = Application.persistentDataPath + AssetBundleDir + bundleName;
            if (File.Exists(persist))
            {
                return persist;
            }
            if (_sourceDirectory != null && File.Exists(_sourceDirectory + bundleName))
            {
                return _sourceDirectory + bundleName;
            }
            string stream = Application.streamingAssetsPath + AssetBundleDir + bundleName;
            return File.Exists(stream) ? stream : null;
        }

        private static AssetBundle LoadBundle(string bundleName)
        {
            AssetBundle bundle;
            if (_loadedBundles.TryGetValue(bundleName, out bundle))
            {
                return bundle;
            }
            string file = GetBundleFile(bundleName);
            if (file == null)
            {
                return null;
            }
            bundle = AssetBundle.LoadFromFile(file);
            // Failed loads are not cached, so they are retried on the next request.
            if (bundle != null)
            {
                _loadedBundles[bundleName] = bundle;
            }
            return bundle;
        }

        /// <summary>
        /// 载入一份清单；返回给协程等待
        /// </summary>
        public static IEnumerator Initialize(AssetType type)
        {
            if (_sourceDirectory == null)
            {
                SetSourceAssetBundleDirectory();
            }
            return LoadManifest(type);
        }

        private static IEnumerator LoadManifest(AssetType type)
        {
            string name = GetManifestName(type);
            AssetBundle bundle = LoadBundle(name);
            // A missing manifest bundle still stores an entry: an empty manifest. The load happens
            // before the single yield.
            AssetBundleManifest manifest = bundle != null ? bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest") : new AssetBundleManifest();
            _manifests[type] = manifest;
            yield return null;
        }

        public static void UnloadAssetBundle(string bundleName, bool unloadAllLoadedObjects = true)
        {
            AssetBundle bundle;
            if (_loadedBundles.TryGetValue(bundleName, out bundle))
            {
                // Leaves the cache even if the bundle object is null. The release helpers pass
                // false, so assets already loaded from the bundle stay.
                _loadedBundles.Remove(bundleName);
                if (bundle != null)
                {
                    bundle.Unload(unloadAllLoadedObjects);
                }
            }
        }

        public static void SetUseInDyAndStcPanelAtlases(List<string> list)
        {
            _useInDyAndStcPanelAtlases = list;
        }

        private static void ReleaseWhere(System.Predicate<string> match)
        {
            // Keys are collected first, because UnloadAssetBundle removes entries from the
            // dictionary being walked.
            List<string> names = new List<string>();
            foreach (string name in _loadedBundles.Keys)
            {
                if (match(name))
                {
                    names.Add(name);
                }
            }
            for (int i = 0; i < names.Count; i++)
            {
                UnloadAssetBundle(names[i], false);
            }
        }

        public static void ReleaseAllAssetbundles()
        {
            ReleaseWhere(name => true);
        }

        /// <summary>
        /// 释放界面资源包，常驻界面的图集保留
        /// </summary>
        public static void ReleaseAllUIAssetbundle()
        {
            // Entries in the resident list must be the same relative paths used as cache keys.
            ReleaseWhere(name => (name.StartsWith(DirUI) || name.StartsWith(DirTexture)) && !_useInDyAndStcPanelAtlases.Contains(name));
        }

        /// <summary>
        /// 释放地图相关的资源包：场景、模型、特效
        /// </summary>
        public static void ReleaseMapRelevantBundle()
        {
            ReleaseWhere(name => name.StartsWith(DirScene) || name.StartsWith(DirCharacter) || name.StartsWith(DirParticle));
        }

        public bool IsDownloading()
        {
            return _downloadingCount > 0;
        }

        /// <summary>
        /// 载入资源包 bundleName 中的资源 assetName；instantiate 为真时实例化
        /// 资源包不存在时（缺失的美术资源）给出以资源命名的空白对象
        /// </summary>
        public ABLoadInfo CreatAB(string bundleName, string assetName, bool isScene, bool instantiate, AssetType type, bool isShader, bool isTexture, bool active)
        {
            ABLoadInfo info = new ABLoadInfo();
            // Lowercased before lookup and caching, so differently cased names share one cached
            // bundle.
            info.bundleName = bundleName.ToLower();
            info.assetName = assetName;
            // Returns before any loading; IsDone stays false until the coroutine ends.
            StartCoroutine(Load(info, isScene, instantiate, isShader, isTexture, active));
            return info;
        }

        private IEnumerator Load(ABLoadInfo info, bool isScene, bool instantiate, bool isShader, bool isTexture, bool active)
        {
            _downloadingCount++;
            // Yielding once moves the actual load to a later frame.
            yield return null;
            AssetBundle bundle = LoadBundle(info.bundleName);
            if (bundle == null)
            {
                LoggerHelper.Debug("assetbundle not exist, blank placeholder: " + info.bundleName);
            }
            if (isScene)
            {
                // 场景资源：场景根对象
                GameObject root = GameObject.Find(info.assetName);
                // Scenes take nothing out of the bundle. The result is the existing object with
                // the asset's name, or a new empty one.
                info.objInst = root != null ? root : new GameObject(info.assetName);
            }
            else if (isShader)
            {
                ShaderVariantCollection svc = bundle != null ? bundle.LoadAsset<ShaderVariantCollection>(info.assetName) : null;
                info.objInst = svc != null ? svc : new ShaderVariantCollection();
                info.objInst.name = info.assetName;
            }
            else if (isTexture)
            {
                Texture2D tex = bundle != null ? bundle.LoadAsset<Texture2D>(info.assetName) : null;
                if (tex == null) tex = new Texture2D(2, 2);
                tex.name = info.assetName;
                info.objInst = tex;
            }
            else
            {
                GameObject prefab = bundle != null ? bundle.LoadAsset<GameObject>(info.assetName) : null;
                GameObject go;
                if (prefab == null)
                {
                    // A missing prefab always yields a new object, whatever the instantiate flag
                    // says.
                    go = new GameObject(info.assetName);
                    //角色模型的预设带着 Animator 和蒙皮(空白占位也是)
                    if (info.bundleName.StartsWith(DirCharacter))
                    {
                        go.AddComponent<Animator>();
                        go.AddComponent<SkinnedMeshRenderer>();
                    }
                }
                else if (instantiate)
                {
                    go = GameObject.Instantiate(prefab) as GameObject;
                    go.name = info.assetName;
                }
                else
                {
                    // Without instantiate, the loaded prefab itself is returned and activated
                    // below.
                    go = prefab;
                }
                go.SetActive(active);
                info.objInst = go;
            }
            // Set only after objInst, so a poller that sees IsDone always finds the object.
            info.IsDone = true;
            _downloadingCount--;
        }

        public ABLoadInfo CreatScene(string sceneName, bool isLogin, bool async, bool isCharBuild = false, bool isUnloadOld = false)
        {
            // Path is "scene/" + name + ".unity3d", and the asset name equals the scene name.
            return CreatAB(DirScene + sceneName + ABSuffix, sceneName, true, false, AssetType.Normal, false, false, true);
        }

        public ABLoadInfo CreateModelAB(int modelId, bool isUI = false, bool instantiate = true, bool byLight = false, bool isNGUI = false)
        {
            // For model 1001 the path is "character/1001.prefab.unity3d".
            string name = modelId.ToString();
            return CreatAB(DirCharacter + name + PrefabSuffix, name, false, instantiate, isUI ? AssetType.UI : AssetType.Normal, false, false, true);
        }

        public ABLoadInfo CreatParticleAB(string particleName, bool isUI, bool instantiate, bool active)
        {
            return CreatAB(DirParticle + particleName + PrefabSuffix, particleName, false, instantiate, isUI ? AssetType.UI : AssetType.Normal, false, false, active);
        }

        public ABLoadInfo CreatShaderV(string variantName, bool isCommon, bool instantiate, bool async)
        {
            // Shader bundles use the plain ".unity3d" suffix, with no prefab part.
            return CreatAB(DirShader + variantName + ABSuffix, variantName, false, instantiate, AssetType.Normal, true, false, true);
        }
    }
}
