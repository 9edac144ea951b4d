/*
 * Loads UI atlases and textures from asset bundles by lower-cased name. Each result is cached, so
 * a repeat request returns the stored object without loading again. The loaders are coroutines
 * that wait on the bundle load, then pass the result to a callback. Atlases unload themselves only
 * when the atlas control table allows it, while UnloadResources forces every atlas out and empties
 * both caches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;

/// <summary>
/// 界面资源的动态加载：图集、贴图按名字从资源包载入，载入过的按名字保存，可卸载
/// </summary>
public class LuaPanelManager : MonoBehaviour
{
    /// <summary>
    /// 一个载入的图集
    /// </summary>
    public class AtlasInfo
    {
        public string name;

        public string bundleName;

        public GameObject atlasObj;

        /// <summary>
        /// 图集控制表没有要求常驻，可以卸载
        /// </summary>
        public bool IsUnLoad;

        /// <summary>
        /// Without force, atlases the control table keeps resident stay loaded. Unloading destroys
        /// the object, releases the bundle and drops the entry from the shared cache.
        /// </summary>
        public void Unload(bool force)
        {
            if (!IsUnLoad && !force)
            {
                return;
            }
            if (atlasObj != null)
            {
                Destroy(atlasObj);
                atlasObj = null;
            }
            AssetBundleManagerNew.UnloadAssetBundle(bundleName, true);
            if (_instance != null)
            {
                _instance._atlases.Remove(name);
            }
        }
    }

    private static LuaPanelManager _instance;

    public static LuaPanelManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private Dictionary<string, AtlasInfo> _atlases = new Dictionary<string, AtlasInfo>();

    private Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public AtlasInfo GetAtlas(string key)
    {
        AtlasInfo info;
        // Keys are lower-cased, so lookup ignores case; an unknown key returns null.
        _atlases.TryGetValue(key.ToLower(), out info);
        return info;
    }

    // 图集控制表中要求常驻的图集不卸载
    private static bool CanUnload(string name)
    {
        // Only the table entry is lower-cased, so callers pass a lower-case name. With no
        // database, no table or no matching row, the atlas may be unloaded.
        DataBase db = SystemManager.database;
        if (db == null || db.atlasCtrlConfigs == null)
        {
            return true;
        }
        for (int i = 0; i < db.atlasCtrlConfigs.Length; i++)
        {
            if (db.atlasCtrlConfigs[i].atlasName.ToLower() == name)
            {
                return db.atlasCtrlConfigs[i].Unload;
            }
        }
        return true;
    }

    /// <summary>
    /// 载入名为 name 的图集，载完回调（失败时回调 null）
    /// </summary>
    public IEnumerator LoadAtlas<T>(string name, Action<T> callback) where T : Component
    {
        string key = name.ToLower();
        AtlasInfo info;
        // A cached entry whose GameObject was destroyed is reloaded like a missing one.
        if (!_atlases.TryGetValue(key, out info) || info.atlasObj == null)
        {
            info = new AtlasInfo();
            info.name = key;
            info.bundleName = AssetBundleManagerNew.DirTexture + key + AssetBundleManagerNew.PrefabSuffix;
            info.IsUnLoad = CanUnload(key);
            // Stored before loading, so GetAtlas sees the entry while the bundle is still loading.
            _atlases[key] = info;
            if (GameManager.assetBundleNew != null)
            {
                ABLoadInfo load = GameManager.assetBundleNew.CreatAB(info.bundleName, name, false, true, AssetType.UI, false, false, true);
                while (!load.IsDone)
                {
                    yield return null;
                }
                info.atlasObj = load.objInst as GameObject;
            }
            else
            {
                // Without a bundle manager, an empty GameObject named after the atlas is created,
                // and the component is added to it below.
                info.atlasObj = new GameObject(name);
            }
            if (info.atlasObj != null)
            {
                // Parented under this manager, so destroying the manager also destroys the loaded
                // atlases.
                info.atlasObj.transform.parent = transform;
            }
        }
        T atlas = null;
        if (info.atlasObj != null)
        {
            // A missing T component is added, so the callback gets null only when no object was
            // obtained.
            atlas = info.atlasObj.GetComponent<T>();
            if (atlas == null)
            {
                atlas = info.atlasObj.AddComponent<T>();
            }
        }
        if (callback != null)
        {
            callback(atlas);
        }
    }

    /// <summary>
    /// 载入名为 name 的贴图，载完回调
    /// </summary>
    public IEnumerator LoadTexture2D(string name, Action<Texture2D> callback)
    {
        string key = name.ToLower();
        Texture2D tex;
        if (!_textures.TryGetValue(key, out tex) || tex == null)
        {
            // Textures use ABSuffix, while atlas bundles use PrefabSuffix.
            string bundleName = AssetBundleManagerNew.DirTexture + key + AssetBundleManagerNew.ABSuffix;
            if (GameManager.assetBundleNew != null)
            {
                ABLoadInfo load = GameManager.assetBundleNew.CreatAB(bundleName, name, false, false, AssetType.UI, false, true, true);
                while (!load.IsDone)
                {
                    yield return null;
                }
                tex = load.objInst as Texture2D;
            }
            // A failed load caches null, which the check above treats as missing next time.
            _textures[key] = tex;
        }
        if (callback != null)
        {
            callback(tex);
        }
    }

    /// <summary>
    /// 登出时卸掉所有动态载入的图集和贴图
    /// </summary>
    public void UnloadResources()
    {
        // Values are copied first because Unload removes entries from _atlases during the loop.
        List<AtlasInfo> list = new List<AtlasInfo>(_atlases.Values);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Unload(true);
        }
        _atlases.Clear();
        _textures.Clear();
    }
}
