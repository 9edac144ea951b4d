/*
 * Startup preloader, kept as a single surviving instance. StartPreloadObject runs three coroutine
 * jobs side by side: loading the database bundle into DataObj, a one-frame Lua step that sets
 * LuaInitialed, and asset-bundle initialisation followed by shader variant warm-up that sets
 * ShaderWarmUpOver. Update polls those three results and the object cache's pending count, then
 * latches the static preloadOver and invokes the stored done callback once. DownLoadImportFile is
 * separate: it loads a font and atlas bundle and patches it into the UI fonts and head-word atlas.
 * Each finished stage reports a 0.1 progress step to UpdateManager when one exists.
 */
using AssetBundles;
using Mogo.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using XLua;

public class PreloadObjectManager : MonoBehaviour
{
    public static PreloadObjectManager Instance;

    public GameObject DataObj;

    public bool LuaInitialed = false;

    public bool ShaderWarmUpOver = false;

    /// <summary>
    /// Set to true by Update once, and reset to false by Awake and OnDestroy, so each new instance
    /// must complete its own preload cycle.
    /// </summary>
    public static bool preloadOver = false;

    /// <summary>
    /// Warmed in list order, one bundle load at a time; the first entry whose load yields no object
    /// ends warm-up and skips the rest.
    /// </summary>
    public List<string> WarmUpShaderVariantNames = new List<string>();

    public UIFont abobestd;

    public UIFont heiti;

    public UIAtlas HeadWords_Atlas;

    /// <summary>
    /// Becomes true only after a font bundle downloads without error, so a failed attempt lets a
    /// later DownLoadImportFile call try again.
    /// </summary>
    private bool isLoaded;

    private ObjectCacheManager objectCacheMgr;

    public ObjectCacheManager ObjectCacheManager
    {
        get { return objectCacheMgr; }
    }

    private AssetBundleManagerNew assetbundlenew;

    public AssetBundleManagerNew Assetbundmenew
    {
        get { return assetbundlenew; }
    }

    /// <summary>
    /// The callback runs after the load attempt whether or not it succeeded, and runs immediately
    /// when the bundle is already loaded.
    /// </summary>
    public IEnumerator DownLoadImportFile(System.Action Callback = null)
    {
        if (!isLoaded)
        {
            yield return StartCoroutine(loading("allfont"));
        }

        if (Callback != null)
        {
            Callback();
        }
    }

    /// <summary>
    /// Prefers a copy under the persistent data path and uses the server only when that file is
    /// absent; both branches apply the same three assets.
    /// </summary>
    private IEnumerator loading(string loadname)
    {
        string url = "languageui/" + loadname + ".unity3d";
        string filePath = "file:///" + Application.persistentDataPath + AssetBundleManagerNew.AssetBundleDir + url.ToLower();
        if (File.Exists(filePath.Replace("file:///", string.Empty)))
        {
            LoggerHelper.Info("Load important file from persistentDataPath ~~~~~~~~~~~");
            using (WWW www = new WWW(filePath))
            {
                while (!www.isDone)
                {
                    yield return null;
                }
                // In this local branch a failed download is not logged and isLoaded stays false.
                if (www.error == null && www.assetBundle != null)
                {
                    // Each asset is optional: a missing font or texture leaves the current one in
                    // place.
                    var font = www.assetBundle.LoadAsset<Font>("MNJZDX");
                    if (font)
                    {
                        abobestd.dynamicFont = font;
                    }
                    font = www.assetBundle.LoadAsset<Font>("HEITISJ_0");
                    if (font)
                    {
                        heiti.dynamicFont = font;
                    }
                    var tex = www.assetBundle.LoadAsset<Texture2D>("HeadWords_Atlas");
                    if (tex)
                    {
                        HeadWords_Atlas.spriteMaterial.mainTexture = tex;
                    }
                    isLoaded = true;
                }
                // Unload(false) frees the bundle itself while the fonts and texture already taken
                // from it stay in use.
                if (www.assetBundle != null)
                {
                    www.assetBundle.Unload(false);
                }
            }
        }
        else
        {
            LoggerHelper.Info("Load important file from ServerPath!!!!!!!!!!");
            // Appends a random number from 1 to 999 as a query, so the request URL varies between
            // attempts.
            filePath = UpdateManager.Instance.ServerPath + "languageui/" + loadname + ".unity3d?" + UnityEngine.Random.Range(1, 1000);
            LoggerHelper.Info("Load important file from ServerPath!!!!!!!!!! " + filePath);
            using (WWW www = new WWW(filePath))
            {
                while (!www.isDone)
                {
                    yield return null;
                }
                if (www.error == null && www.assetBundle != null)
                {
                    var font = www.assetBundle.LoadAsset<Font>("MNJZDX");
                    if (font)
                    {
                        abobestd.dynamicFont = font;
                    }
                    font = www.assetBundle.LoadAsset<Font>("HEITISJ_0");
                    if (font)
                    {
                        heiti.dynamicFont = font;
                    }
                    var tex = www.assetBundle.LoadAsset<Texture2D>("HeadWords_Atlas");
                    if (tex)
                    {
                        HeadWords_Atlas.spriteMaterial.mainTexture = tex;
                    }
                    isLoaded = true;
                }
                else
                {
                    LoggerHelper.Info("Load important file from ServerPath  error ######################");
                }
                if (www.assetBundle != null)
                {
                    www.assetBundle.Unload(false);
                }
            }
        }
    }
    
    /// <summary>
    /// A newer instance takes over: the old one's cache is cleared, its callback dropped and its
    /// GameObject destroyed before Instance is reassigned.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            Instance.objectCacheMgr.ClearAllCaches();
            Instance.objectCacheMgr = null;
            Instance._cacheDoneAction = null;
            DataObj = null;
            GameObject.Destroy(Instance.gameObject);
        }
        Instance = this;
        LuaInitialed = false;
        preloadOver = false;
        objectCacheMgr = GetComponent<ObjectCacheManager>();
        assetbundlenew = GetComponent<AssetBundleManagerNew>();

        if (objectCacheMgr != null)
        {
            objectCacheMgr.Init();
        }
        // Children such as the instantiated database persist with this object across scene loads.
        GameObject.DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        preloadOver = false;
    }

    /// <summary>
    /// Start time of the preload, used only for the elapsed-time log in Update.
    /// </summary>
    private float preloadTimeTick;
    private Action _cacheDoneAction;

    /// <summary>
    /// All gates must pass in order; because preloadOver latches, the callback fires at most once
    /// per instance, as soon as cachingObjNum reaches zero.
    /// </summary>
    private void Update()
    {
        if (DataObj == null)
            return;
        if (!LuaInitialed)
            return;
        if (!ShaderWarmUpOver)
            return;
        if (!preloadOver && objectCacheMgr.cachingObjNum <= 0)
        {
            preloadOver = true;
            LoggerHelper.Info("PreloadObjects end: " + (Time.realtimeSinceStartup - preloadTimeTick));
            if (_cacheDoneAction != null)
            {
                _cacheDoneAction();
            }
        }
    }

    /// <summary>
    /// The three jobs start together; the done callback is kept only when both it and the cache
    /// manager exist.
    /// </summary>
    public void StartPreloadObject(Action doneAction)
    {
        this.preloadTimeTick = Time.realtimeSinceStartup;

        StartCoroutine(DownLoadDatabase());

        //Execute Lua Scripts
        StartCoroutine(InitialLuaScripts());

        //WarmUp Shaders
        WarmUpShader();

        if (objectCacheMgr != null && doneAction != null)
        {
            _cacheDoneAction = doneAction;
        }
    }

    /// <summary>
    /// Uses the persistent copy when present, otherwise the streaming assets copy.
    /// </summary>
    public IEnumerator DownLoadDatabase()
    {
        string databasebundlepath = "texture/database.unity3d";

        string databasepath = "file:///" + Application.persistentDataPath + AssetBundleManagerNew.AssetBundleDir + databasebundlepath;

        if (!File.Exists(databasepath.Replace("file:///", string.Empty)))
        {
            databasepath = AssetBundleManagerNew.GetStreamingAssetsPath() + AssetBundleManagerNew.AssetBundleDir + databasebundlepath;
        }

        var assetbundle = new WWW(databasepath);
        while (!assetbundle.isDone)
        {
            yield return null;
        }
        // On either failure no progress step is reported and DataObj stays null, so Update never
        // completes the preload.
        if (assetbundle.error != null)
        {
            Debug.LogError("can not download database url =" + databasepath);
            assetbundle.Dispose();
            assetbundle = null;
        }
        else if (assetbundle.assetBundle == null)
        {
            Debug.LogError(databasebundlepath + " asset is not exist");
            assetbundle.Dispose();
            assetbundle = null;
        }
        else
        {
            // Looks for an asset named "database" first and falls back to the bundle's main asset.
            var go = assetbundle.assetBundle.LoadAsset("database");
            DataObj = go != null ? GameObject.Instantiate(go) as GameObject : null;

            if (DataObj == null)
            {
                go = assetbundle.assetBundle.mainAsset;
                DataObj = go != null ? GameObject.Instantiate(go) as GameObject : null;
            }

            if (DataObj != null)
            {
                DataObj.name = "Database";
                // Parenting to this object keeps the database alive with it under
                // DontDestroyOnLoad.
                DataObj.transform.parent = transform;
                var db = DataObj.GetComponent<DataBase>();
                db.disableCsvImporter = true;
            }
            else
            {
                Debug.LogError("data base is load failed...");
            }
            assetbundle.assetBundle.Unload(false);
            assetbundle.Dispose();
            assetbundle = null;

            if (UpdateManager.Instance != null)
            {
                UpdateManager.Instance.UpdateLoadResStep(1.0f / 10.0f);
            }
        }
    }

    /// <summary>
    /// No scripts are run here; the flag simply becomes true one frame later.
    /// </summary>
    private IEnumerator InitialLuaScripts()
    {
        LuaInitialed = false;
        yield return null;

        LuaInitialed = true;
        if (UpdateManager.Instance != null)
        {
            UpdateManager.Instance.UpdateLoadResStep(1.0f / 10.0f);
        }
    }

    private IEnumerator DownLoadLuaScripts()
    {
        yield return null;
        LoggerHelper.Debug("Load Lua Script AssetBundle End");
    }

    /// <summary>
    /// Forces loading from the persistent path, then initialises the Normal and UI manifests one
    /// after another and unloads both manifest bundles.
    /// </summary>
    private IEnumerator InitializeAssetbundleNew()
    {
        AssetBundleManagerNew.LoadAssetbundleFromStreamAssets = false;
        AssetBundleManagerNew.LoadAssetbundleFromPersistPath = true;
        AssetBundleManagerNew.SetSourceAssetBundleDirectory();
        //Init SVN VersionResouce and manifest
        var initializeOperation = AssetBundleManagerNew.Initialize(AssetType.Normal);

        if (initializeOperation != null)
        {
            yield return StartCoroutine(initializeOperation);
        }
        else
        {
            Debug.LogError("Initial assetbundlenew failed");
        }

        var initializeOperation2 = AssetBundleManagerNew.Initialize(AssetType.UI);

        if (initializeOperation2 != null)
        {
            yield return StartCoroutine(initializeOperation2);
        }
        else
        {
            Debug.LogError("Initial ui assetbundlenew failed");
        }

        AssetBundleManagerNew.UnloadAssetBundle(AssetBundleManagerNew.GetManifestName(AssetType.Normal));
        AssetBundleManagerNew.UnloadAssetBundle(AssetBundleManagerNew.GetManifestName(AssetType.UI));

        // Set even when either initialisation returned null and only logged an error.
        GameManager.AssetbundleNewInitialized = true;
    }

    /// <summary>
    /// Does nothing once warm-up has finished, so repeated calls start no second pass.
    /// </summary>
    public void WarmUpShader()
    {
        if (!ShaderWarmUpOver)
        {
        ShaderWarmUpOver = false;
        StartCoroutine(InitialShader());
        }
    }

    private IEnumerator InitialShader()
    {
        // Bundles must be initialised before CreatShaderV can load variant collections.
        yield return StartCoroutine(InitializeAssetbundleNew());

        if (UpdateManager.Instance != null)
        {
            UpdateManager.Instance.UpdateLoadResStep(1.0f / 10.0f);
        }

        int index = 0;
        float warmBeginTimeTick = Time.realtimeSinceStartup;
        for (index = 0; index < WarmUpShaderVariantNames.Count; index++)
        {
            string variantName = WarmUpShaderVariantNames[index];

            var loadassetbundleOP = assetbundlenew.CreatShaderV(variantName,true,false,true) ;
            // Polls the load operation frame by frame until it reports done.
            while (!loadassetbundleOP.IsDone)
            {
                yield return null;
            }

            if (loadassetbundleOP.objInst != null)
            {
                ShaderVariantCollection svc = loadassetbundleOP.objInst as ShaderVariantCollection;

                // Skips collections that are already warmed.
                if (!svc.isWarmedUp)
                {

                    svc.WarmUp();
                }

                if (UpdateManager.Instance != null)
                {
                    UpdateManager.Instance.UpdateLoadResStep(1.0f/10.0f);
                }
            }
            else
            {
                // The flag is still set on this early exit so Update is not blocked forever.
                ShaderWarmUpOver = true;
                yield break;
            }
        }

        ShaderWarmUpOver = true;

        LoggerHelper.Info("shader warm end" + (Time.realtimeSinceStartup - warmBeginTimeTick));
    }

}
