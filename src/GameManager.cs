/*
 * Acts as the persistent scene-wide hub that other code reaches through static properties for the
 * asset bundle, audio, particle, cache, cutscene, Lua, terrain and movie components. Awake keeps
 * the first instance across scene loads, wires those components either from PreloadObjectManager
 * or from its own GameObject, starts the timer tick, and loads the Normal and then the UI asset
 * bundle manifests once per process. Each frame, Update runs an optional two-phase frame-rate
 * monitor that can offer a lower graphics preset, and a ten-second throttled pass that limits how
 * many nearby monsters and remote characters stay out of shield state. The graphics level and
 * visible-player count are written together by setSettingLevel, which also saves them to the
 * system cache and refreshes the settings panel.
 */
using AssetBundles;
using Audio;
using Welrovo.Util;
using Welrovo.Game;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using XLua;

public class GameManager : MonoBehaviour
{
    static GameManager _instance;

    [SerializeField]
    private AssetBundleManagerNew _assetNew;

    [SerializeField]
    private AudioManager _audio;

    [SerializeField]
    private ParticleManager _particle;

    [SerializeField]
    private static ObjectCacheManager _objectCacheMgr;

    [SerializeField]
    private static CutSceneManager _cutscenemgr;

    private LuaBindingManager _luaBindMgr;

    private static LuaMapMgr _luaMapMgr;

    [SerializeField]
    private TerrainWorldManager _terrainWorldManager;

    private static LuaBindingManager _luaBindingMgr;

    [SerializeField]
    private MovieUgui _movieUgui;

    public bool LoadABFormStreamingAssets;

    public static string[] Tips = { "如更新遇到问题，请及时联系客服处理哦", "您可以在玩家群、官方网站等查看本次更新内容", "" };

    public static string randomTip
    {
        get
        {
            // The integer overload of Random.Range excludes its upper bound, so with the three
            // entries shown r is 0 or 1 and the last entry is never returned.
            var r = UnityEngine.Random.Range(0, Tips.Length - 1);
            // Guards against a table too short for the range, returning an empty string rather
            // than indexing out of bounds.
            if (r < 0 || r >= Tips.Length)
            {
                Debug.LogError("err index: " + r);
                return string.Empty;
            }
            return "[00ff00]" + Tips[r] + "[-]";
        }
    }

    public static GameManager Instance {
        get {
            return _instance;
        }
    }

    /// <summary>
    /// Returns null before Awake has registered an instance, so callers must check the result.
    /// </summary>
    public static AssetBundleManagerNew assetBundleNew
    {
        get
        {
            if(_instance == null)
            {
                return null;
            }
            return _instance._assetNew;
        }
    }

    public static AudioManager audioManager
    {
        get
        {
            GameManager mgr = GameManager.Instance;
            return mgr != null ? mgr._audio : null;
        }
    }

    public static ParticleManager particle
    {
        get
        {
            GameManager mgr = GameManager.Instance;
            return mgr != null ? mgr._particle : null;
        }
    }

    /// <summary>
    /// Reads the static field, not the instance, so it keeps the value set by the most recent Awake
    /// that got past the singleton check.
    /// </summary>
    public static ObjectCacheManager objectCacheMgr
    {
        get
        {
            return _objectCacheMgr;
        }
    }

    public static CutSceneManager Cutscenemgr
    {
        get
        {
            return _cutscenemgr;
        }
    }

    public static LuaBindingManager luaBindMgr
    {
        get
        {
            if (GameManager._instance == null)
            {
                return null;
            }
            return GameManager._instance._luaBindMgr;
        }
    }

    /// <summary>
    /// Creates the component lazily on the first read and reuses it afterwards; Instance must
    /// already be set or the first read throws.
    /// </summary>
    public static LuaMapMgr luaMapMgr
    {
        get
        {
            if (GameManager._luaMapMgr == null)
            {
                GameManager._luaMapMgr = GameManager.Instance.gameObject.AddComponent<LuaMapMgr>();
            }
            return GameManager._luaMapMgr;
        }
    }

    public static TerrainWorldManager terrainWorldManager
    {
        get
        {
            GameManager mgr = GameManager.Instance;
            return mgr != null ? mgr._terrainWorldManager : null;
        }
    }

    /// <summary>
    /// Requires Awake to have run and the asset bundle manager to be present, since both are
    /// dereferenced here. The new binding manager is stored in the instance field and in the static
    /// field read by luaBindingMgr, and only then is the text asset's content handed to Hotfix.
    /// </summary>
    public static void InitLuaBindMgr()
    {
        GameManager._instance._luaBindMgr = new LuaBindingManager();
        _luaBindingMgr = GameManager._instance._luaBindMgr;
        LuaBindingManager.Hotfix(GameManager._instance._assetNew.LuaBridge.text);
    }


    public static LuaBindingManager luaBindingMgr
    {
        get
        {
            if (GameManager._instance == null)
            {
                return null;
            }
            return _luaBindingMgr;
        }
    }

    public static MovieUgui MovieUgui
    {
        get
        {
            GameManager mgr = GameManager.Instance;
            return mgr != null ? mgr._movieUgui : null;
        }
    }

    /// <summary>
    /// Only the first GameManager survives: later copies destroy their GameObject and return before
    /// touching any shared static field.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            DontDestroyOnLoad(gameObject);
            GameManager._instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        _audio = GetComponent<AudioManager>();
        _particle = GetComponent<ParticleManager>();
        if (_movieUgui == null)
            _movieUgui = GetComponent<MovieUgui>();

        // When a preload object exists, its cache and asset bundle managers are shared instead of
        // creating local components, and the cache is not re-initialised here.
        if(PreloadObjectManager.Instance!=null)
        {
            _objectCacheMgr = PreloadObjectManager.Instance.ObjectCacheManager;
            _assetNew=PreloadObjectManager.Instance.Assetbundmenew;
        }
        else
        {                                     
            _assetNew = GetComponent<AssetBundleManagerNew>();
            if (_assetNew == null)
            {
                _assetNew = gameObject.AddComponent<AssetBundleManagerNew>();
            }

            _objectCacheMgr = GetComponent<ObjectCacheManager>();
            if (_objectCacheMgr == null)
            {
                _objectCacheMgr = gameObject.AddComponent<ObjectCacheManager>();
            }
            _objectCacheMgr.Init();
        }
        _cutscenemgr = GetComponent<CutSceneManager>();
        // Timer heaps advance every 0.02 seconds of scaled time after a one-second delay,
        // independently of the frame rate.
        InvokeRepeating("Tick", 1.0f, 0.02f);
        // The static flag is only set when the coroutine finishes, and the two load-source flags
        // are always set to opposite values.
        if (!AssetbundleNewInitialized)
        {
            AssetBundleManagerNew.LoadAssetbundleFromStreamAssets = LoadABFormStreamingAssets;
            AssetBundleManagerNew.LoadAssetbundleFromPersistPath = !LoadABFormStreamingAssets;
            StartCoroutine(InitializeAssetbundleNew());
        }

        // On mobile the voice folder is wiped and recreated on every start, so nothing stored
        // there survives to the next launch.
        if (Application.isMobilePlatform)
        {
            if (System.IO.Directory.Exists(Application.persistentDataPath + "/voice/"))
            {
                System.IO.Directory.Delete(Application.persistentDataPath + "/voice/", true);
            }
            System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/voice/");
        }


    }

    public static bool AssetbundleNewInitialized = false;

    /// <summary>
    /// Loads the Normal manifest and then the UI manifest in sequence; a null request is logged and
    /// skipped rather than stopping the chain, so the flag still ends up true.
    /// </summary>
    IEnumerator InitializeAssetbundleNew()
    {
        AssetBundleManagerNew.SetSourceAssetBundleDirectory();

        var request = AssetBundleManagerNew.Initialize(AssetBundles.AssetType.Normal);
        if (request != null)
        {
            yield return StartCoroutine(request);
        }
        else
        {
            Debug.LogError("Initial assetbundlenew failed");
        }

        var ui_request = AssetBundleManagerNew.Initialize(AssetBundles.AssetType.UI);
        if (ui_request != null)
        {
            yield return StartCoroutine(ui_request);
        }
        else
        {
            Debug.LogError("Initial ui assetbundlenew failed");
        }
        // Waits one frame before unloading both manifest bundles through the manager, after both
        // initialisations have finished.
        yield return null;
        AssetBundleManagerNew.UnloadAssetBundle(AssetBundleManagerNew.GetManifestName(AssetBundles.AssetType.Normal),false);
        AssetBundleManagerNew.UnloadAssetBundle(AssetBundleManagerNew.GetManifestName(AssetBundles.AssetType.UI),false);
        AssetbundleNewInitialized = true;
    }

    public void CacheShadow()
    {
        if (_objectCacheMgr != null)
            _objectCacheMgr.CachePesistPrefabs();
    }

    /// <summary>
    /// Driven by InvokeRepeating from Awake rather than Update.
    /// </summary>
    void Tick()
    {
        TimerHeap.Tick();
        FrameTimerHeap.Tick();
    }

    public void onBeginChangeMap()
    {

        // Uses the map id held by MapManager with an instance id of 0, and passes end_change_map
        // as the completion callback so the server is told once the change coroutine calls it.
        _beginChangeMap((uint)MapManager.Instance._change_map_id, 0, end_change_map);
    }

    protected void _beginChangeMap(uint mpid, uint iid, System.Action onFin)
    {
        // Lets the AI manager react before the map change coroutine starts.
        if (PlayController.Instance != null)
        {
            PlayController.Instance.components.aiMgr.reqChangeMap();
        }
        StartCoroutine(MapManager.Instance.onMapChangeBegin(mpid, iid, onFin));
    }

    public void end_change_map()
    {
        NetSocket.Request.c2s_end_change_map cmd = new NetSocket.Request.c2s_end_change_map();
        NetworkManager.ClientHandle.Send(cmd);
    }


    public void ClearMapReliedCaches()
    {
        if (objectCacheMgr != null)
        {
            objectCacheMgr.ClearMapReliedCaches();
        }
    }

    public void ClearAllCache()
    {
        if (objectCacheMgr != null)
        {
            objectCacheMgr.ClearAllCaches();
        }
    }

    public void OnQualitySettingChange(int level)
    {

    }


    private float gctimer;
    private float gcGap = 300;

    /// <summary>
    /// Forces a full garbage collection on each press of E.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            GC.Collect();
        }
        // The monitor alternates between short half-second samples and a longer averaging window;
        // only one phase runs per frame.
        if (FpsInitialed)
        {
            if (checkaverage)
            {
                CheckAverageFps();
            }
            else
            {
                UpdateFps();
            }
        }
        // Called every frame but does real work at most once every ten seconds unless forced.
        RefreshPlayerNum();
    }

    /// <summary>
    /// Sets a 30-second averaging window, a single-sample trigger below 5 fps and an average
    /// trigger below 10 fps, checked once by default.
    /// </summary>
    public void AutoCheckSwicthFps()
    {
        InitialFpsCheck(delegate (int _fps)
        {
            // The current level and player count are saved before the prompt so SwitchSettingBack
            // can restore them; int.Parse throws if the cached value is missing or not a number.
            preSettingLvl = Singleton<SystemSettingData>.Instance.GraphicLevel;
            preMaxNum = int.Parse(GameDataManager.systemData.get_cache_data("ShowPlayerNum"));
            // Already at the lowest preset (level 0, two players), so there is nothing to offer.
            if (preSettingLvl == 0 && preMaxNum == 2)
            {
                return;
            }
            if (UIToolTipManager.Instance != null)
            {
                UIToolTipManager.Instance.ShowSystemTip("检测到您当前的流畅度过低，是否自动切换到低设置以提高流畅度？", delegate ()
                {
                    AutoSwitched = true;
                    setSettingLevel(0, 2);
                }, null, "确定", "取消");
            }

        }, 30f, 5, 10);
    }
    private int preSettingLvl;
    private int preMaxNum;
    bool AutoSwitched;
    /// <summary>
    /// Restores the saved settings only after an accepted automatic switch, and only once.
    /// </summary>
    public void SwitchSettingBack()
    {
        if (AutoSwitched)
        {
            setSettingLevel(preSettingLvl, preMaxNum);
            AutoSwitched = false;
        }
    }
    /// <summary>
    /// Applies the graphics level and the visible-player count, caching each as a string and
    /// updating the panel only when the GUI exists.
    /// </summary>
    public void setSettingLevel(int level, int maxNum)
    {

        UpdateSettingInfo(level);
        GameDataManager.systemData.set_cache_data("ShowLevel", level.ToString());
        if (GUIManager.Instance != null)
        {
            GUIManager.SystemPanel.UpdateSettingLevelToggle();
        }



        OnMaxSettingShowChange(maxNum);
        GameDataManager.systemData.set_cache_data("ShowPlayerNum", maxNum.ToString());
        if (GUIManager.Instance != null)
        {
            // The slider is normalised against 50 players, e.g. maxNum 2 gives 0.04 and 50 gives
            // 1.0.
            GUIManager.SystemPanel.showPlayerNum.value = maxNum * 1.0f / 50.0f;
            GUIManager.SystemPanel.showPlayerLabel.text = maxNum.ToString();
        }
    }

    bool isoncecheck = true;
    private float updateInterval = 0.5f;
    private float previousTime;
    private int framecount;
    private int fps;
    private int triggerSingleFpsNum = 10;
    public Action<int> OnFpsChanged;

    private float checkInterval = 5.0f;

    /// <summary>
    /// Arms the monitor and starts the first sample from now; the callback replaces any earlier
    /// one.
    /// </summary>
    public void InitialFpsCheck(System.Action<int> TriggerEvent, float _checkInterval = 10, int _triggerSingleFpsNum = 5, int _triggerAverageFpsNum = 10, bool _isoncecheck = true)
    {
        isoncecheck = _isoncecheck;
        checkInterval = _checkInterval;
        triggerSingleFpsNum = _triggerSingleFpsNum;
        FpsInitialed = true;
        OnFpsChanged = TriggerEvent;
        triggerAverageFpsNum = _triggerAverageFpsNum;
        previousTime = Time.realtimeSinceStartup;
    }

    public void StopFpsCheck()
    {
        FpsInitialed = false;
    }

    bool FpsInitialed = false;

    /// <summary>
    /// Counts frames and, every half second, divides by the real elapsed time: 12 frames over 0.6
    /// seconds gives 20 fps.
    /// </summary>
    public void UpdateFps()
    {

        framecount++;
        if (Time.realtimeSinceStartup > previousTime + updateInterval)
        {
            fps = (int)(framecount / (Time.realtimeSinceStartup - previousTime));
            previousTime = Time.realtimeSinceStartup;
            framecount = 0;

            // A single low sample does not fire the callback; it starts the averaging window,
            // recording the start time and Unity's global frame counter.
            if (fps < triggerSingleFpsNum && !checkaverage)
            {
                beginchecktime = Time.realtimeSinceStartup;
                checkaverage = true;
                previosCheckcount = Time.frameCount;
            }
        }
    }
    bool checkaverage = false;
    private float beginchecktime;
    private int previosCheckcount;
    private int triggerAverageFpsNum = 13;
    /// <summary>
    /// Divides the frames counted since the window began by checkInterval, not by the real elapsed
    /// time: 240 frames in a 30-second window gives 8. While the average stays at or above the
    /// threshold, a new window starts and averaging continues.
    /// </summary>
    public void CheckAverageFps()
    {
        if (Time.realtimeSinceStartup > beginchecktime + checkInterval)
        {
            int averageFoot = (int)((Time.frameCount - previosCheckcount) / checkInterval);
            beginchecktime = Time.realtimeSinceStartup;
            previosCheckcount = Time.frameCount;
            if (averageFoot < triggerAverageFpsNum)
            {
                // After a low average the callback fires and averaging stops; with isoncecheck the
                // whole monitor is switched off, otherwise it returns to half-second sampling.
                if (OnFpsChanged != null)
                {
                    OnFpsChanged(averageFoot);
                }
                checkaverage = false;
                if (isoncecheck)
                {
                    FpsInitialed = false;
                    checkaverage = false;
                }
                else
                {
                    checkaverage = false;
                }
            }
        }

    }

    /// <summary>
    /// Clamps the level to 0..3 and scans the configs from the end, so if several share a level the
    /// last one wins; with no match nothing is changed.
    /// </summary>
    public void UpdateSettingInfo(int level)
    {

        level = Mathf.Clamp(level, 0, 3);
        SystemSettingConfig systemSetting = null;
        for (int i = SystemManager.database.SystemSettingConfigs.Length - 1; i >= 0; i--)
        {
            if (SystemManager.database.SystemSettingConfigs[i].GraphicLevel == level)
            {
                systemSetting = SystemManager.database.SystemSettingConfigs[i];
                break;
            }
        }
        if (systemSetting == null)
        {
            return;
        }
        //1.画质
        Singleton<SystemSettingData>.Instance.SetGraphicLevel(systemSetting);
        int showlevel = Singleton<SystemSettingData>.Instance.QualityLevel;

        //2.粒子
        int partilevel = Singleton<SystemSettingData>.Instance.ShowParticleLevel;
        // Particle limits are read back from SystemSettingData after SetGraphicLevel has been
        // given the chosen config.
        ParticleManager.SetParticleLevel(partilevel);

        int particleMaxNum = Singleton<SystemSettingData>.Instance.MaxParticleShowNum;
        ParticleManager.SetMaxParticleNum(particleMaxNum);

        //3.状态特效开关
        if (particle != null)
        {
            // Any value other than 1 turns state particles off, and the same rule applies to
            // weapon effects below.
            if (systemSetting.ShowStateParticle == 1)
            {
                particle.StateParticleControl(true);
            }
            else
            {
                particle.StateParticleControl(false);
            }
        }

        if (PlayerManager.Instance != null)
        {
            if (systemSetting.ShowWpnSpcEff == 1)
            {
                PlayerManager.Instance.WpnSpcEffControl(true);
            }
            else
            {
                PlayerManager.Instance.WpnSpcEffControl(false);

            }

        }
    }

    public bool MapEnableShield()
    {
        return true;
    }

    /// <summary>
    /// Stores the new limit and forces an immediate refresh, bypassing the ten-second throttle.
    /// </summary>
    public void OnMaxSettingShowChange(int maxNum)
    {
        Singleton<SystemSettingData>.Instance.ShowPlayerNumArround = maxNum;
        RefreshPlayerNum(true);
    }

    float RefreshPlayerNumtimer;
    public void RefreshPlayerNum(bool SetChange = false)
    {
        // Either a forced call or an expired timer reschedules the next run ten seconds ahead.
        if (SetChange || RefreshPlayerNumtimer < Time.time)
        {
            RefreshPlayerNumtimer = Time.time + 10;
        }
        else
        {
            return;
        }
        if (!MapEnableShield())
        {
            return;
        }
        if (PlayerManager.Instance == null || PlayController.Instance == null || PlayController.Instance.CacheTrans == null)
        {
            return;
        }
        int maxNum = Singleton<SystemSettingData>.Instance.ShowPlayerNumArround;
        List<uint> temp = PlayerManager.Instance.SortBcsByToDisUp(PlayController.Instance.CacheTrans);
        // leftNum is how many entries exceed the limit, counted over the whole list including
        // entries that are skipped below: 12 entries with a limit of 10 gives 2.
        int leftNum = temp.Count - maxNum;
        bool shieldAll = false;
        // Walks the list from its last index down. While leftNum is positive, each valid monster
        // or remote character whose OnShiedStateEnter returns true uses up one slot. Once leftNum
        // reaches zero, every remaining eligible entry that is in shield state leaves it. With a
        // limit at least the list size, leftNum starts at zero or below, so no entry is put into
        // shield state.
        for (int i = temp.Count - 1; i >= 0; i--)
        {
            BaseController monsterCtrl = null;
            if (PlayerManager.Instance != null)
            {
                PlayerManager.Instance.Recipients.TryGetValue(temp[i], out monsterCtrl);
            }
            if (monsterCtrl == null)
            {
                continue;
            }
            if (monsterCtrl.ObType != ObjectType.Monster && monsterCtrl.ObType != ObjectType.RemoteCharacter)
            {
                continue;
            }
            if (leftNum <= 0)
            {
                shieldAll = true;
            }
            if (!shieldAll)
            {
                if (monsterCtrl.IsValid() && monsterCtrl.OnShiedStateEnter())
                {
                    leftNum--;
                }
            }
            else
            {
                if (monsterCtrl.IsValid() && monsterCtrl.IsShield())
                {
                    monsterCtrl.OnShieldStateExit();
                }
            }
        }
    }


}
