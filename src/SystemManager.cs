/*
 * Holds the session's login and character state and drives the client from account login to
 * playing on a map, and back out again. Login runs as HTTP form posts, either directly or with
 * platform SDK credentials, and fills the static serverList. DoEnter then fetches the chosen
 * server's connection data and opens the socket. After the player picks a character, the
 * map-change coroutine clears the old map and waits for caching and downloads. It then loads or
 * reuses the scene, places the player and finishes with LoadingComplate and its queued callbacks.
 * OnClickChangeRole tears all of this down and loads the login or update scene. Static accessors
 * read through the instance stored in Awake, so Awake must run before any of them.
 */
using Mogo.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using AssetBundles;
using UnityEngine.SceneManagement;

/// <summary>
/// 系统管理器
/// 用来保存（登录id，角色列表信息，当前使用角色id等）基础数据
/// </summary>
public class SystemManager : MonoBehaviour
{
    public static bool fromSDK = false;  //判断是否从SDK登录进行游戏
    public static bool fromUpdate = false;
    public static string ServerName;
    public static string ServerIp;
    public static int ServerPort;
    public static string server_name;

    /// <summary>
    /// Rebuilt on each successful login from the response: each entry's sid becomes the key and its
    /// url the value. Because the entries are added with Add, a sid repeated in one response
    /// throws.
    /// </summary>
    public static Dictionary<int, string> serverList = new Dictionary<int, string>();       // 服务器列表
    /// <summary>
    /// The login response object that serverList is built from; it is replaced whole on each
    /// successful login.
    /// </summary>
    public static JSONClass serverData = new JSONClass();

    public string Login_url;
    public string Reg_url;
    public static string AssetIp = "203.0.113.10/assets";

    /// <summary>
    /// Selects the serverList url that DoEnter retries with, and is sent as serverid when role info
    /// is reported to the SDK.
    /// </summary>
    public static int sid = 0;                          // 服务器id

    public static string PlatUid;
    public static string Tm;
    public static string PlatId = "1";                  //平台id
    public static string Key = "YOUR_KEY_HERE";
    public static string Username;
    public static string Password;

    public string Sdk_login_url;

    /// <summary>
    /// PHP连接地址
    /// </summary>
    public static string server_config_url = string.Empty;

    /// <summary>
    /// Taken from the SDK login's channelid and posted as the cid field of the SDK login form.
    /// </summary>
    public static string SDKCID;                        

    /// <summary>
    /// Set and posted only when the SDK login JSON carries a timeStamp key; otherwise it keeps its
    /// earlier value and the form omits the field.
    /// </summary>
    public static string timeStamp;

    /// <summary>
    /// 命令码
    /// </summary>
    public static string cmd;

    public static string CheckServerIP;
    public static string CheckServerPort;
    public static string SnAddress;
    public static string HintContent;
    public int ConfigType;
    public string Itunes_PayCallBack_url;

    //0 default  1 cn 2 tw 3 en 4 kr 5 ja
    public int language;

    /// <summary>
    /// Set in Awake; every static accessor in this class reads through it.
    /// </summary>
    private static SystemManager _instance;

    [HideInInspector]
    public bool isLogin = false;  //登陆状态
    public bool isLoginSDK = false;

    [HideInInspector]
    public uint selChaCamp = 0;

    public UIAtlas CharBuilderatlas;

    public Material chatbuilderM;


    /// <summary>
    /// Returns null until Awake has run, so the scene-name accessors below throw a
    /// NullReferenceException if called earlier.
    /// </summary>
    public static SystemManager instance
    {
        get
        {
            return _instance;
        }
    }

    [HideInInspector]
    public string VerHead = "filename,md5text,fileSize\n";

    public static string[] CheckUserName = new string[] { };

    public string Securitykey;

    public int Securitytype;

    public bool loadLuaScriptFromStreamingAsset = true;

    public bool disableDynamicLoadAtlas = true;

    public bool disableCsvImporter = false;

    public bool loadDataBaseFromStreamingAsset = true;

    public static string assetEnd = ".unity3d";

    public static string assetEndClean = ".unity3d";

    public static bool loadConfigLocal = true;

    /// <summary>
    /// True from the first step of _DoEnterGame until just before its last SDK event point.
    /// </summary>
    public static bool IsChangingMap = false;

    /// <summary>
    /// The getter returns null when there is no instance. Any assignment, whatever value is given,
    /// sets the instance's loading reference to null.
    /// </summary>
    public static Loading Loading
    {
        get
        {
            if (_instance!=null)
            {
                return _instance._loading;
            }
            return null;
        }
        set
        {
            if (_instance != null)
            {
                _instance._loading = null;
            }
        }
    }

    /// <summary>
    /// Same pattern as Loading: the getter returns null without an instance, and any assignment
    /// clears m_database rather than storing the assigned value.
    /// </summary>
    public static DataBase database
    {
        get
        {
            if (_instance != null)
            {
                return _instance.m_database;
            }
            return null;
        }
        set
        {
            if (_instance != null)
            {
                _instance.m_database = null;
            }
        }
    }

    /// <summary>
    /// SelectedCharacter matches mCharList entries against this value and sends it in the
    /// select-character request.
    /// </summary>
    [HideInInspector]
    public uint cid = 1; //玩家输入的角色ID 角色ID是NP生成的 随机的 从1开始

    /// <summary>
    /// 玩家角色列表
    /// </summary>
    public List<CharInfo> mCharList = new List<CharInfo>();

    /// <summary>
    /// 在当前选择的角色类型索引
    /// </summary>
    public uint selectIndex;

    /// <summary>
    /// Read through the static Loading property, which every loading-step update in the map-change
    /// and role-change coroutines goes through.
    /// </summary>
    [DoNotToLua]
    public Loading _loading;
    
    /// <summary>
    /// 策划数据库
    /// </summary>
    [DoNotToLua]
    public DataBase m_database;

    /// <summary>
    /// A null argument is ignored and the current database is kept. When the current database's
    /// name contains "_copy", its GameObject is destroyed before the reference is replaced. Any
    /// other current database is only dropped. For example, a current object named "DB_copy" is
    /// destroyed, while one named "DB" is left in the scene.
    /// </summary>
    public void SetDatabase(DataBase db)
    {
        if (db == null)
        {
            return;
        }

        if (m_database != null && m_database.name.IndexOf("_copy") >= 0)
        {
            Destroy(m_database.gameObject);
        }

        m_database = db;
    }

    [DoNotToLua]
    public void setDatabaseStatus()
    {
        if (m_database != null)
        {
            m_database.disableCsvImporter = disableCsvImporter;
            m_database.loadDataBaseFromStreamingAsset = loadDataBaseFromStreamingAsset;
        }
    }

    /// <summary>
    /// Uses the same "_copy" name test that SetDatabase relies on when deciding whether to destroy
    /// the old database.
    /// </summary>
    public bool HasDatabaseCopy()
    {
        return (m_database != null && m_database.name.IndexOf("_copy") >= 0);
    }

    /// <summary>
    /// Order matters here: _instance is stored first because the static database property reads
    /// through it. The database is then resolved, and only then initialised.
    /// </summary>
    private void Awake()
    {
        _instance = GetComponent<SystemManager>();

        // The frame rate is capped at 30 and the screen is kept from sleeping for the whole
        // session.
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        InitialDatebase();

        if (database != null)
        {
            database.Initial(false);
        }
    }

    /// <summary>
    /// Resolves the database from one of two sources. An inspector-assigned database is replaced by
    /// an instantiated copy parented under this object, so later changes touch the copy and not the
    /// referenced one. Without one, it takes the DataBase component from PreloadObjectManager's
    /// DataObj through SetDatabase. Either way, the inspector flags are then applied.
    /// </summary>
    private void InitialDatebase()
    {
        if (m_database != null)
        {
            m_database = GameObject.Instantiate(m_database) ;
            m_database.transform.parent = this.transform;
            setDatabaseStatus();
            return;
        }
        if (PreloadObjectManager.Instance != null)
        {
            GameObject data = PreloadObjectManager.Instance.DataObj;
            if (data != null && m_database == null)
            {
                SetDatabase(data.GetComponent<DataBase>());
                setDatabaseStatus();
            }
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    [SerializeField]
    private string m_charCreateLevel;

    /// <summary>
    /// These static scene-name accessors return serialized fields through instance and so need
    /// Awake to have run.
    /// </summary>
    public static string charCreateLevel
    {
        get
        {
            return instance.m_charCreateLevel;   
        }
    }

    [SerializeField]
    private string m_charChoseLevel;

    public static string charChoseLevel
    {
        get
        {
            return instance.m_charChoseLevel;
        }
    }

    [SerializeField]
    private string m_mapLevel;

    public static string mapLevel
    {
        get
        {
            return instance.m_mapLevel;
        }
    }

    [SerializeField]
    private string m_siginLevel;

    public static string siginLevel
    {
        get
        {
            return instance.m_siginLevel;
        }
    }

    /// <summary>
    /// 玩家进入游戏
    /// </summary>
    public void DoEnterGame(NetSocket.Request.s2c_ret_map_change msg)
    {
        // Runs on this MonoBehaviour, so Unity stops the map change if this object is destroyed or
        // deactivated.
        StartCoroutine(_DoEnterGame(msg));
    }

    /// <summary>
    /// 玩家进入游戏
    /// </summary>
    public void DoJoinGame()
    {
        SelectedCharacter();
    }

    /// <summary>
    /// 选择角色到进入游戏
    /// </summary>
    private void SelectedCharacter()
    {
        // For every entry whose cid equals the chosen cid, reports role info to the platform SDK
        // at most once per cid and logs in to the voice SDK on every call. The select request
        // below is sent whether or not any entry matched.
        for (int i = 0; i < mCharList.Count; i++)
        {
            CharInfo char_info = mCharList[i];
            if (char_info.cid == cid)// 找到cid对应的角色
            {
                //此次登录（注册）后第一次显示选择的角色
                if (!sendList.ContainsKey(char_info.cid))
                {
                    Dictionary<string, string> extendedData = new Dictionary<string, string>();
                    extendedData["sendtype"] = "1"; //1是第一次登陆游戏，2是创建角色退出重选
                    extendedData["playerid"] = PlayerManager.characterInfo.cid.ToString();
                    extendedData["roleid"] = PlayerManager.characterInfo.cid.ToString();
                    extendedData["rolename"] = char_info.name;
                    extendedData["rolelevel"] = char_info.lvl.ToString();
                    extendedData["viplevel"] = "0";
                    extendedData["serverid"] = SystemManager.sid.ToString();
                    extendedData["laborunion"] = "0";
                    extendedData["servername"] = SystemManager.server_name;
                    extendedData["roleCreateTime"] = char_info.crtm.ToString();
                    // A letm of zero or less is treated as unset, and the current time, converted
                    // by TimerManager, is reported instead.
                    if (char_info.letm > 0)
                    {
                        extendedData["roleLevelMTime"] = char_info.letm.ToString();
                    }
                    else
                    {
                        extendedData["roleLevelMTime"] = ((uint)TimerManager.ConvertDateTimeInt(DateTime.Now)).ToString();
                    }

                    // The dictionary is serialised to one JSON string, which is the only form the
                    // SDK connector receives.
                    string jsonString = UIUtility.ConvertToJSON(extendedData);
                    PlatformSdkManager.Instance.Connector.UpdateRoleInfo(jsonString);
                    sendList.Add(char_info.cid, true);
                }
                YunVaSDK_YuYin.Instance.YunVaOnLogin(cid.ToString(), char_info.name, SystemManager.sid.ToString());
            }
        }

        NetSocket.Request.c2s_select_char req = new NetSocket.Request.c2s_select_char();
        req.cid = cid;
        NetworkManager.ClientHandle.Send(req);
    }

    /// <summary>
    /// 是否是过图动画地图
    /// </summary>
    /// <returns></returns>
    public bool isPremapCutSceneMap()
    {
        // Checks the map the player just left, because premapId is recorded in _DoEnterGame before
        // the old map is removed; it is 0 after a role change.
        return MapManager.Instance != null && MapManager.Instance.isCurmapIDCutSceneMap(premapId);
    }

    /// <summary>
    /// Set to the map being left during each map change, and reset to 0 by OnClickChangeRole. A
    /// value of 0 also makes _DoEnterGame skip waiting for bundle downloads.
    /// </summary>
    uint premapId = 0;
    public uint PreMapID
    {
        get { return premapId; }
    }

    /// <summary>
    /// Hides UI that must not carry over to another map. Only the different-map branch of
    /// _DoEnterGame calls it, and it does so before the old map's objects are removed.
    /// </summary>
    void MapChangeCLear(uint nextmapid)
    {
        if (PadBase.activePadBaseList.Count > 0)
        {
            // Runs only when activePadBaseList is non-empty, but then hides each pad in
            // activePadBaseListClone.
            for (int i = 0; i < PadBase.activePadBaseListClone.Count; i++)
            {
                PadBase.activePadBaseListClone[i].ShowPad(false);
            }
        }

        if (UIToolTipManager.Instance != null)
        {
            UIToolTipManager.Instance.SetToolTipsHide();
        }

        if (GUIManager.CutscenePad.gameObject.activeInHierarchy)
        {
            GUIManager.CutscenePad.ShowPad(false);
        }

        if (GUIManager.TutorialPad.IsShow())
        {
            GUIManager.TutorialPad.ShowPad(false);
        }

        // The copy-guide panel stays open when the destination is a clan-war map.
        if (!CheckClanWar(nextmapid) && GUIManager.CopyGuidePanel.IsShow() )
        {
            GUIManager.CopyGuidePanel.ShowPad(false);
        }
        if (GUIManager.Instance != null)
        {
            WorldManager.Instance.ShowJoyStick(true);
        }
        if (GUIManager.PadSceneName != null)
        {
            GUIManager.PadSceneName.ShowPad(false);
         }

    }

    //切换到乱斗地图:显示断线提示按钮
    public bool CheckClanWar(uint nextmapid)
    {
        // Is false when there is no MapManager, so MapChangeCLear then treats the destination as
        // an ordinary map.
        return MapManager.Instance != null && MapManager.Instance.isClanWarid(nextmapid);
    }

    /// <summary>
    /// Drives one map change across many frames. It tears down the old map, waits for object
    /// caching and downloads, and then either reuses the current scene or loads a new one. It then
    /// places the player, adds NPCs and particles, and waits for the cutscene check before running
    /// completion work. The loading bar moves through steps 4 to 7 of 30 and then jumps to 30.
    /// </summary>
    IEnumerator _DoEnterGame(NetSocket.Request.s2c_ret_map_change msg)
    {
        //block client input like mouse click or touch.
        IsChangingMap = true;

        #region Clear MapRes of pre map which is first of all
        // The old map's resources are cleared before anything else reads MapManager state.
        if(MapManager.Instance != null)
        {
            MapManager.Instance._clearCurMap();
        }
        #endregion
        LoggerHelper.Debug(Time.realtimeSinceStartup + "Mapchange: from_id:" + MapManager.Instance.currentId + "  to_id:" + msg.mapid);

        bool IsDoChangeMap = false;
        // The config decides from the (current, destination) map pair whether a change effect
        // plays. The value is later forced to false when the scene must be reloaded, and it also
        // gates queuing of the map's cutscene.
        IsDoChangeMap = LoadConfigManager.clientGeneralConfig.IsDistortingMapChange(MapManager.Instance.currentId, msg.mapid);

        // True when the map id stays the same, or when two different ids share a scene fileName.
        // For example, maps 101 and 102 that both use fileName "city" give true. The value is
        // passed to every loading-step update.
        bool isChangeSceneRes = msg.mapid == MapManager.Instance.currentId;

        if (msg.mapid != MapManager.Instance.currentId)
        {
            MapInfoConfig toMapInfo = database.GetMapInfo((int)msg.mapid);
            MapInfoConfig fromMapInfo = database.GetMapInfo((int)MapManager.Instance.currentId);
            if (toMapInfo != null && fromMapInfo != null)
            {
                if (toMapInfo.fileName.Equals(fromMapInfo.fileName))
                {
                    isChangeSceneRes = true;
                }
            }
        }

        if (IsDoChangeMap && CameraEffectManager.Instance != null)
        {
            CameraEffectManager.Instance.MapChangeCameraEff();
        }

        Loading.UpadteStep(4, 30, isChangeSceneRes);

        // Recorded here, while currentId still names the map being left.
        premapId = MapManager.Instance.currentId;
        // For the same map, only the map's objects are removed. For a different map, UI is hidden
        // first, objects are removed with the destination id, achievements are switched back, and
        // the scene name is queued to show once loading hides.
        if (msg.mapid == MapManager.Instance.currentId)
        {
            MapManager.Instance.RemoveMapObject(MapManager.Instance.currentId, false);

        }
        else
        {
            MapChangeCLear(msg.mapid);
            MapManager.Instance.RemoveMapObject(MapManager.Instance.currentId,true , msg.mapid);
            GameDataManager.achivesData.changToMyOldAchive();
            Loading.SetLoadingHideAction(ShowSceneName);
		}


        // When the player model already exists, it is re-keyed to the new iid from the server.
        // State effects are stopped, and the old Recipients entry is removed only if it is the
        // major character. The new iid is then added if it is absent, so Recipients stays keyed by
        // the current iid.
        if (PlayController.Instance != null && PlayController.Instance.characterGene != null)
        {
            PlayController.Instance.StopAllStateEff(PlayController.Instance.IID);
            if (PlayerManager.Instance.Recipients.ContainsKey(PlayController.Instance.IID)
                && PlayerManager.Instance.Recipients[PlayController.Instance.IID].ObType == ObjectType.MajorCharacter)
            {
                PlayerManager.Instance.Recipients.Remove(PlayController.Instance.IID);
            }
            PlayController.Instance.IID = msg.iid;
            PlayerManager.characterInfo.iid = msg.iid;
            if (!PlayerManager.Instance.Recipients.ContainsKey(msg.iid))
            {
                PlayerManager.Instance.Recipients.Add(msg.iid, PlayController.Instance);
            }
        }
        
        PlatformSdkManager.Instance.SDKEventPoint("Game_Map_Load_Step_1");

        #region wait for the finishing of cache str_ioids
        LoggerHelper.Info("_DoEnterGame  wait for cache " + GameManager.objectCacheMgr.cachingObjNum+ "==time =="  + Time.realtimeSinceStartup );

        // Polls one frame at a time until every pending object cache has finished.
        while (GameManager.objectCacheMgr.cachingObjNum > 0)
        {
            yield return null;
        }

        PlatformSdkManager.Instance.SDKEventPoint("Game_Map_Load_Step_2");

        // Skipped on the first entry after login or a role change, when premapId is 0.
        if (premapId != 0)
        {
            while (GameManager.assetBundleNew.IsDownloading())
            {
                yield return null;
            }
        }

        LoggerHelper.Info("wait for caching over ==time ==" + Time.realtimeSinceStartup);
        #endregion

        PlatformSdkManager.Instance.SDKEventPoint("Game_Map_Load_Step_3");

        // The map config loads in its own coroutine and is not awaited here.
        StartCoroutines(LoadConfigManager.svrMapConfig.LoadMapConfig(msg.mapid));

        PlatformSdkManager.Instance.SDKEventPoint("Game_Map_Load_Step_4");

        #region remove prebasemap and object from scene
        if (GameManager.Cutscenemgr != null)
        {
            // Any running cutscene is skipped before the map is torn down.
            GameManager.Cutscenemgr.JumpCutscene();
        }

        // In the same-map case, map-related resources are cleaned without a full clear and the
        // objects are removed a second time.
        if (msg.mapid == MapManager.Instance.currentId)
        {
            MapManager.Instance.CleanMapRelRes(false);
            MapManager.Instance.RemoveMapObject(MapManager.Instance.currentId,false);
        }

        //all things about changing map start,should weite from here

        while (!(GameManager.MovieUgui == null || GameManager.MovieUgui.cgEnd))
        {
            // Loops one frame at a time until there is no MovieUgui or its cg has ended.
            yield return 0;
        }
        #endregion

        // Different map: the scene is released and, when needed, reloaded.
        if (msg.mapid != MapManager.Instance.currentId)
        {
            if (GameManager.audioManager != null)
            {
                GameManager.audioManager.DestroyMusic();
            }

            GameManager.Cutscenemgr.CheckCutSceneEndOp();

            MapManager.Instance.RemoveMapObject(MapManager.Instance.currentId, true, msg.mapid);
            // A reload is needed unless both map infos exist and share a fileName; a missing info
            // on either side also means a reload.
            bool isReloadMap = true;
            MapInfoConfig toMapInfo = database.GetMapInfo((int)msg.mapid);
            MapInfoConfig fromMapInfo = database.GetMapInfo((int)MapManager.Instance.currentId);
            if (toMapInfo != null && fromMapInfo != null)
            {
                if (toMapInfo.fileName.Equals(fromMapInfo.fileName))
                {
                    isReloadMap = false;
                }
            }

            // A full reload cancels the change effect, so the cutscene condition further down can
            // queue the map's cutscene.
            if (isReloadMap)
            {
                IsDoChangeMap = false;
            }

            MapManager.Instance.CleanMapRelRes(true);
            // Waits until terrain resources are released, with the reload flag passed through.
            yield return StartCoroutine(GameManager.terrainWorldManager.ReleaseTerrianRes(isReloadMap));

            LoggerHelper.Info("RemoveMapObject over " + Time.realtimeSinceStartup);

            Loading.UpadteStep(5, 30, isChangeSceneRes);

            PlatformSdkManager.Instance.SDKEventPoint("Game_Map_Load_Step_5");

            MapManager.Instance.OnChangeMap(msg);

            Loading.UpadteStep(6, 30, isChangeSceneRes);

            PlatformSdkManager.Instance.SDKEventPoint("Game_Map_Load_Step_6");

            // Yields one frame after OnChangeMap before queuing this map's caches.
            yield return null;

            // Queues caching only; the loop below waits for cachingObjNum to drop back to 0.
            CheckMapCache(msg.mapid);

            Loading.UpadteStep(7, 30, isChangeSceneRes);

            LoggerHelper.Info("CheckMapCache start num = " + GameManager.objectCacheMgr.cachingObjNum + "Time ==" + Time.realtimeSinceStartup);

            while (GameManager.objectCacheMgr.cachingObjNum > 0)
            {
                yield return null;
            }

            LoggerHelper.Info("CheckMapCache over " + Time.realtimeSinceStartup);

            //Must Be Sure Load new map config(Scene bundle) 
            if (isReloadMap)
            {
                // The scene bundle is loaded only when the fileName differs. Otherwise the current
                // terrain stays in use.
                yield return StartCoroutine(GameManager.terrainWorldManager.LoadMap(msg.mapid, false));
            }

            GameManager.terrainWorldManager.MapChangeInitPanel();

            PlatformSdkManager.Instance.SDKEventPoint("Game_Map_Load_Step_7");

            // No model exists yet, so the player is spawned. Server x and y become the point (x,
            // 20, y), which goes through APP.GetGamePos and is then snapped by RaycastPos.
            if (PlayController.Instance.characterGene == null)
            {
                PlayController.Instance.IID = msg.iid;
                PlayerManager.characterInfo.iid = msg.iid;
                yield return StartCoroutine(PlayController.Instance._Spawn(PlayerManager.characterInfo));

                PlayController.Instance.GetReadyBc().CacheTrans.position = TerrainWorldManager.RaycastPos(APP.GetGamePos(new Vector3(msg.x, 20f, msg.y)));

                if (FreeLookCam.Instance != null)
                {
                    FreeLookCam.Instance.ChangeCamPosRot(true, 0, 0, 0);

                    FreeLookCam.Instance.InitFollowTaregt();
                }
            }
            else
            {
                PlayerReEnterGame((uint)msg.iid, msg.x, msg.y);
            }

            LoggerHelper.Info("PlayController initial over " + Time.realtimeSinceStartup);

            Loading.UpadteStep(30, 30, isChangeSceneRes);

            PlatformSdkManager.Instance.SDKEventPoint("Game_Map_Load_Step_8");

            MapInfoConfig mapinfo = database.GetMapInfo((int)msg.mapid);
            BaseController readycontroller = PlayController.Instance.GetReadyBc();
            //Player nr
            readycontroller.CacheTrans.rotation = Quaternion.Euler(0, 45f * mapinfo.roleNR, 0);

            if (MapManager.Instance != null && PlayerManager.characterInfo.camp > 0)
            {
                int mapRot = MapManager.Instance.GetCurMapDir((int)PlayerManager.characterInfo.camp);
                if (mapRot != -1)
                {
                    readycontroller.CacheTrans.rotation = Quaternion.Euler(0, 45f * mapRot, 0);
                }
            }

            #region LoadMapData
            if (MapManager.Instance._mapInfo != null)
            {
                // Adds every NPC listed in the new map's info.
                for (int i = 0; i < MapManager.Instance._mapInfo.Npc.Count; i++)
                {
                    NpcManager.Instance.AddNPC(MapManager.Instance._mapInfo.Npc[i]);
                }
            }

            LoggerHelper.Info("NPC initial over " + Time.realtimeSinceStartup);

            #region Delivery_Particles
            if (MapManager.Instance._mapInfo != null)
            {
                // Collects one position and one target map id per map link. The particle coroutine
                // starts only when at least one link exists.
                string particle_delivery = LoadConfigManager.clientGeneralConfig.GetCommonConf("delivery")._str;
                List<Vector2> deliveryPos = new List<Vector2>();
                List<int> mapIds = new List<int>();
                for (int i = 0; i < MapManager.Instance._mapInfo.Link.Count; i++)
                {
                    Vector2 tempPos = new Vector2(MapManager.Instance._mapInfo.Link[i].x, MapManager.Instance._mapInfo.Link[i].y);
                    deliveryPos.Add(tempPos);
                    mapIds.Add((int)MapManager.Instance._mapInfo.Link[i].goto_pos);
                }
                if (deliveryPos.Count > 0)
                    StartCoroutine(GameManager.terrainWorldManager.AddSceneParticle(particle_delivery, deliveryPos, mapIds));
            }
            #endregion

            #region Jump_Crosspoint_Particles

            // A null list means the map has no jump points, and no particles are added.
            List<Vector2> jumpCrossPos = MapManager.Instance.GetJumpCrossPointsPos();
            if (jumpCrossPos != null)
            {
                string particle_jumppoint = LoadConfigManager.clientGeneralConfig.GetCommonConf("jump_point")._str;
                StartCoroutine(GameManager.terrainWorldManager.AddSceneParticle(particle_jumppoint, jumpCrossPos));
            }
            #endregion

            #region Safety_zone
            List<Vector2> safetyZoneConfig = database.GetMapSafetyZoneConfig((int)msg.mapid);
            if (safetyZoneConfig != null)
            {
                string safety_zone_particle = LoadConfigManager.clientGeneralConfig.GetCommonConf("safety_zone")._str;
                StartCoroutine(GameManager.terrainWorldManager.AddSceneParticle(safety_zone_particle, safetyZoneConfig));
            }
            #endregion

            #region Init dropped Item
            // Drop items come from the server message; without any, drops left from the previous
            // map are cleared.
            if (msg.dpitms != null)
            {
                GameDataManager.itemData.InitDropItems(msg.dpitms);
            }
            else
            {
                GameDataManager.itemData.ClearDropItems();
            }
            #endregion
            #endregion
        }
        else
        {
            // Same map: the existing player is reset and moved, and nothing is reloaded.
            PlayerReEnterGame((uint)msg.iid, msg.x, msg.y);
        }

        StartCoroutine(MapManager.Instance.AddTempLinkEffect());

        // A config with at least three values sets the camera position and rotation from its first
        // three values and turns auto back-view off. Anything shorter, or no config, turns auto
        // back-view on.
        List<float> CameraRotationConfig = LoadConfigManager.clientGeneralConfig.GetMapCameraSetConfig(msg.mapid);
        if (CameraRotationConfig != null && CameraRotationConfig.Count >= 3)
        {
            if (FreeLookCam.Instance != null)
            {
                FreeLookCam.Instance.ChangeCamPosRot(false, CameraRotationConfig[0], CameraRotationConfig[1], CameraRotationConfig[2]);
                FreeLookCam.Instance.ChangeAutoBackViewState(false);
            }
        }
        else
        {
            if (FreeLookCam.Instance != null)
            {
                FreeLookCam.Instance.ChangeAutoBackViewState(true);
            }
        }

        TerrainWorldManager.CheckCameraEff((int)msg.mapid);

        PlatformSdkManager.Instance.SDKEventPoint("Game_Map_Load_Step_9");
        MiniMap.instance.OnChangeMap(msg.mapid);
        //刷新场景回调
        if (PlayController.Instance != null)
        {
            PlayerManager.Instance.AddWaitingState(PlayController.Instance);
        }

        BaseController pc = PlayController.Instance.GetReadyBc();
        // The position is applied again after both branches, so the player always ends at the
        // server's x and y.
        pc.CacheTrans.position = TerrainWorldManager.RaycastPos(APP.GetGamePos(new Vector3(msg.x, 20f, msg.y)));

        //开启场景剧情 如果玩家不是从传送门跳转，传送门跳转后不立马显示过场，玩家落地再显示，所以此处屏蔽
        if (GameManager.Cutscenemgr.CheckCutsceneCondition(msg.mapid) && !IsDoChangeMap && GameManager.Cutscenemgr != null) 
        {           
            // Hands startcutscene to Loading as its loading action.
            Loading.SetLoadingAction(GameManager.Cutscenemgr.startcutscene);
        }
        #region wait for checking cutsceneing over

        // Polls one frame at a time until the cutscene manager reports its check as done.
        while (! (GameManager.Cutscenemgr.IsCheckDone) )
        {
             yield return 0;
        }
        
        #endregion
        #region OnChangeMapFin and show next message
        GameManager.Cutscenemgr.startcutscene();

        MonsterManager.Instance.OnChangeMapFin();

        RemotePlayerManager.Instance.OnChangeMapFin();

        PlayController.Instance.components.aiMgr.onMapChangeFin();

        PlatformSdkManager.Instance.SDKEventPoint("Game_Map_Load_Step_10");

        LoggerHelper.Info("------end changemap ----" + "10 10" + Time.realtimeSinceStartup);

        // One-shot flag: the tutorial check runs on the first arrival after the flag is raised and
        // is then cleared.
        if (isFirstInCity)
        {
            GUIManager.TutorialPad.CheckTutorial(true);
            isFirstInCity = false;
        }

        GameManager.audioManager.LoadMapMusics((int)msg.mapid);

        MapManager.Instance._onPrepareMapConfFin(msg);

        // Reactivates the player's core model and main object if either was left inactive during
        // the change.
        if (PlayController.Instance != null && PlayController.Instance.CoreModel != null)
        {
            if (!PlayController.Instance.CoreModel.activeSelf)
            {
                PlayController.Instance.CoreModel.SetActive(true);
            }
            if (!PlayController.Instance.MainObject.activeSelf)
            {
                PlayController.Instance.MainObject.SetActive(true);
            }
        }

        if (PlayController.Instance != null)
        {
            if (PlayController.Instance.components != null && PlayController.Instance.components.aiMgr != null)
            {
                PlayController.Instance.components.aiMgr._fast_to_map_arrive();
            }
        }

        // One-shot flag: auto-play starts once and the flag is cleared whether or not it was set.
        if (needAutoGame)
        {
            GUIManager.MainGUIPanel.AutoGame();
        }
        needAutoGame = false;

        // Entering an fps-checked map starts the check. Leaving an fps-checked map for one that is
        // not checked restores settings and stops the check. For example, with map 5 checked and
        // map 6 not, a move from 5 to 6 calls SwitchSettingBack.
        if (MapManager.Instance.AutoCheckFps(msg.mapid) && GameManager.Instance != null)
        {
            GameManager.Instance.AutoCheckSwicthFps();
        }
        if (MapManager.Instance.AutoCheckFps(premapId) && MapManager.Instance.AutoCheckFps(msg.mapid) == false)
        {
            GameManager.Instance.SwitchSettingBack();
            GameManager.Instance.StopFpsCheck();
        }




        // Completion work runs before IsChangingMap is lowered.
        LoadingComplate();

        //Resume process User Key or Mouse Down Input
        IsChangingMap = false;
        #endregion
        PlatformSdkManager.Instance.SDKEventPoint("Game_Map_Load_Step_11");
    }

    /// <summary>
    /// Registered as the loading hide action in the different-map branch, so it reads currentId
    /// after the change. It hides the pad and then shows the map's display name for 4 seconds, but
    /// only when that name is non-empty.
    /// </summary>
    void ShowSceneName()
    {
        if (GUIManager.PadSceneName == null)
        {
            return;
        }
        if (GUIManager.PadSceneName == null)
        {
            return;
        }
        GUIManager.PadSceneName.ShowPad(false);
        int suitlvl = (int)MapManager.Instance.currentId;
        MapInfoConfig mapinfo = database.GetMapInfo(suitlvl);
        if (mapinfo != null && !string.IsNullOrEmpty(mapinfo.showSceneName))
        {
            GUIManager.PadSceneName.ShowSceneName(mapinfo.showSceneName, 4f);
        }
	}

    public bool isFirst = false;

    /// <summary>
    /// Callbacks queued by AddComplate, each run once by the next LoadingComplate.
    /// </summary>
    List<Action> ComplateDo = new List<Action>();

    /// <summary>
    /// Keyed by character cid; a present key means role info for that cid has already been reported
    /// to the SDK.
    /// </summary>
    Dictionary<int,bool> sendList = new Dictionary<int, bool>();

    public void AddComplate(Action act)
    {
        ComplateDo.Add(act);
    }

    /// <summary>
    /// False after SetInitFalse or OnClickChangeRole; the next LoadingComplate then reloads
    /// mission, level, activity, boss and card data before setting it true.
    /// </summary>
    bool isInit = false;

    public void SetInitFalse()
    {
        isInit = false;
    }

    /// <summary>
    /// Called at the end of every map change. The data pulls run only while isInit is false, while
    /// the queued callbacks run on every call.
    /// </summary>
    public void LoadingComplate()
    {
        if (!isInit)
        {
            GameDataManager.missionData.set_accepted_mis(PlayerManager.characterInfo.misacept);
            GameDataManager.missionData.read_current_map_mis_line(0);
            GameDataManager.missionData.CogradientMissTarData();
            GameDataManager.levelData.GetTerritory();

            GameDataManager.newActivityData.get_firstracttm();
            GameDataManager.worldboss.GetAllBossInfo();
            GameDataManager.cardData.initCardData();

            GameDataManager.levelData.get_ply_lvlinfo();
            if (UIToolTipManager.Instance != null)
            {
                UIToolTipManager.Instance.GetTodayActivityData();
            }

            if (BossGraveManager.Instance != null)
            {
                BossGraveManager.Instance.GetCurMapBossGraveData();
            }
        }

        // Each non-null callback runs and is removed, and the index steps back so the next entry
        // is not skipped; null entries stay in the list. For example, [a, null, b] runs a, then b,
        // and leaves [null].
        if (ComplateDo.Count > 0)
        {
            for (int i = 0; i < ComplateDo.Count; i++)
            {
                if (ComplateDo[i] != null)
                {
                    ComplateDo[i]();
                    ComplateDo.RemoveAt(i);
                    i--;
                }
            }
        }
        isInit = true;
    }

    /// <summary>
    /// Lets other objects start a coroutine whose lifetime is tied to this component.
    /// </summary>
    public void StartCoroutines(IEnumerator Enumerator)
    {
        StartCoroutine(Enumerator);
    }

    /// <summary>
    /// Reuses the existing player model: it is reset, moved to the server coordinates, turned to
    /// the camp direction if one is set, and its mount and pets are fitted to the current map.
    /// </summary>
    void PlayerReEnterGame(uint iid, float x, float y)
    {
        PlayController.Instance.ChangeMapState();
        //不管换不换地图,复活状态一成不变
        PlayController.Instance.BaseRelive();

        PlayController.Instance.RecreateAllStateEff();
        //@set player position dir last map then set last map pos to zero.
        if (PlayController.Instance.readyState == eReadyState.Mount)
        {
            PlayController.Instance.HideMount();
        }

        if (PlayController.Instance.MainObject != null)
        {
            BaseController pc = PlayController.Instance.GetReadyBc();
            // Uses the same (x, 20, y) conversion and raycast snap as a fresh spawn.
            pc.CacheTrans.position = TerrainWorldManager.RaycastPos(APP.GetGamePos(new Vector3(x, 20f, y)));
            if (MapManager.Instance != null && PlayerManager.characterInfo.camp > 0)
            {
                int mapRot = MapManager.Instance.GetCurMapDir((int)PlayerManager.characterInfo.camp);
                if (mapRot != -1)
                {
                    pc.CacheTrans.rotation = Quaternion.Euler(0, 45f * mapRot, 0);
                }
            }

        }

        // Maps that hide pets also dismount the player and drop its idle timer. Elsewhere, pets
        // are shown and a hidden mount returns unless a move action is in progress. The elf and
        // baobao are also moved to the player's position.
        if (MapManager.Instance.IsCurMapHidePets())
        {
            if (PlayController.Instance.readyState == eReadyState.Mount)
            {
                PlayController.Instance.HideMount();
                PlayController.Instance.AnimState.RemoveIdleStateTimer();
            }
            PlayController.Instance.ShowHidePets(false);
        }
        else
        {
            PlayController.Instance.ShowHidePets(true);
            if (PlayController.Instance.readyState == eReadyState.HideMount)
            {
                if(!PlayController.Instance.IsMvaction())
                PlayController.Instance.ShowMount();
            }
            if (PlayController.Instance.HasElf())
            {
                PlayController.Instance.components.petMgr.elfcontroller.SetEntityPosition(PlayController.Instance.CacheTrans.position);
            }
            if (PlayController.Instance.HasBaoBao())
            {
                PlayController.Instance.components.petMgr.baobaocontroller.SetEntityPosition(PlayController.Instance.CacheTrans.position);
            }
        }
    }

    /// <summary>
    /// Queues object caching for the destination map's config entries. It returns early when there
    /// is no config, object cache manager or asset bundle manager. Inside a level, it uses only the
    /// entries whose LvlID matches the current level.
    /// </summary>
    private void CheckMapCache(uint mapid)
    {
        var cacheConfigs = database.GetMapCacheConfig((int)mapid);
        if (cacheConfigs == null)
            return;

        if (GameManager.objectCacheMgr == null)
            return;

        if (GameManager.assetBundleNew == null)
            return;
        for (int i = 0; i < cacheConfigs.Count; i++)
        {
            var cacheConfig = cacheConfigs[i];
            if (GameDataManager.levelData.in_level && cacheConfig.LvlID != GameDataManager.levelData.Curltpid)
            {
                continue;
            }
            switch (cacheConfig.cacheType)
            {
                case 1:
                    // Type 1 caches a monster: entries marked IsForIns cache one instance with the
                    // last flag set, and the others cache cacheNum. Types 2 and 3 cache monster
                    // and player skill resources, and any other type is ignored.
                    if (cacheConfig.IsForIns)
                    {
                        GameManager.objectCacheMgr.CacheMonster(cacheConfig.resId, 1, false, true);
                    }
                    else
                    {
                        GameManager.objectCacheMgr.CacheMonster(cacheConfig.resId, cacheConfig.cacheNum, false, false);
                    }
                    break;
                case 2:
                    GameManager.objectCacheMgr.CacheMonsterSkillRes(cacheConfig.resId, cacheConfig.cacheNum, false, true);
                    break;
                case 3:
                    GameManager.objectCacheMgr.CachePlayerSkillRes(cacheConfig.resId, cacheConfig.cacheNum, false, true);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Tears down the session and loads the given scene. Network, input, managers, config, asset
    /// bundles and the GUI and world objects are cleared over several frames, and loading moves
    /// through steps 1 to 3 of 8. "UpdateStep" and "LoginStep" each do extra cleanup after the
    /// scene load starts.
    /// </summary>
    public IEnumerator OnClickChangeRole(string sence)
    {
        premapId = 0;

        #region Reset NetConnect
        NetworkManager.ClientHandle.Disconnect();
        #endregion
        // Login restarts first, and its coroutine runs alongside this teardown. After one second,
        // the current character's values are copied into mCharList.
        SwitchLogin();
        yield return new WaitForSeconds(1);
        UpdateCharInfo();
        yield return null;

        Loading.UpadteStep(1, 8);
        yield return null;

        #region Clear GameInput

        if (GUIManager.MainGUIPanel != null)
        {
            GUIManager.MainGUIPanel.StopCollect();
        }
        if (PlayController.Instance != null && PlayController.Instance.components != null && PlayController.Instance.components.aiMgr != null)
        {
            PlayController.Instance.components.aiMgr.stop();
        }
        MapManager.Instance.RemoveMapObject(MapManager.Instance.currentId, true);
        if (WorldManager.Instance != null && WorldManager.Instance.controlmanager != null)
        {
            Destroy(WorldManager.Instance.controlmanager);
        }
        // Forces the next LoadingComplate to reload player data.
        isInit = false;
        #endregion
        #region Clear GameManager Resource
        GameManager.Instance.ClearAllCache();
        GameManager.particle.RemoveAllStateParticle();
        GameManager.terrainWorldManager.ClearObjects();
        GameManager.Cutscenemgr.ClearRef();
        GameManager.audioManager.ClearAllPersistSound();
        #endregion
        yield return null;
        #region Reset PlayerManager
        GameDataManager.Dispos();
        LoadConfigManager.DisposSvrConfig();
        LuaPanelManager.Instance.UnloadResources();

        #endregion
        yield return null;
        #region clear loading
        PadBase.activePadBaseList.Clear();
        Loading.UpadteStep(2, 8);

        AssetBundles.AssetBundleManagerNew.ReleaseAllUIAssetbundle();
        AssetBundles.AssetBundleManagerNew.ReleaseMapRelevantBundle();
        AssetBundles.AssetBundleManagerNew.ReleaseAllAssetbundles();

        #endregion
        yield return null;
        if (GUIManager.Instance != null)
        {
            GameObject.Destroy(GUIManager.Instance.gameObject);
        }
        PlayerManager.bagPacks = null;
        // Replaces the bag data with an empty BagPacks.
        PlayerManager.bagPacks = new BagPacks();
        APP.Instance.timer.ClearAll();
        GameObject tempaudioListener = null;
        if (WorldManager.Instance != null)
        {
            GameObject.Destroy(WorldManager.Instance.gameObject);
            tempaudioListener = new GameObject("tempaudioListener");
            tempaudioListener.AddComponent<AudioListener>();
        }
        // Only the update path also destroys the preload object, which is also one of the database
        // sources in InitialDatebase.
        if (sence == "UpdateStep")
        {
            if (PreloadObjectManager.Instance != null)
            {
                GameObject.Destroy(PreloadObjectManager.Instance.gameObject);
            }
        }
        yield return null;

        UtilityTools.GarbageCollect(7);
        Loading.UpadteStep(3, 8);

        // The load is not awaited; the code below runs without waiting for the scene to finish
        // loading.
        SceneManager.LoadSceneAsync(sence);

        // After one more second, the update path disconnects again, empties the character list,
        // and destroys the loading and ManagerControl objects at once.
        if (sence == "UpdateStep")
        {
            yield return new WaitForSeconds(1);

            NetworkManager.ClientHandle.Disconnect();

            instance.mCharList.Clear();

            GameObject loadingobject = Loading.Instance.gameObject;
            DestroyImmediate(loadingobject);
            DestroyImmediate(GameObject.Find("ManagerControl"));
        }

        LoggerHelper.Info("On Click Change Role");
        if (sence == "LoginStep")
        {
            instance.mCharList.Clear();

            Destroy(SystemManager.Loading);
            DestroyImmediate(GameObject.Find("LoadingPad"));
            DestroyImmediate(GameObject.Find("ManagerControl"));
        }
    }

    public bool needAutoGame = false;

    public bool isFirstInCity = false;

    /// <summary>
    /// Starts the SDK login UI when the connector has no login parameters yet. When parameters
    /// already exist, they are reused straight away.
    /// </summary>
    public void DoJoinGameEx()
    {
        if (ExtensionMethods.IsNullOrEmpty(PlatformSdkManager.Instance.Connector.ParamLogin))
        {
            if (PlatformSdkManager.Instance != null)
            {
                PlatformSdkManager.Instance.Connector.Login(SDKDoLogin, SDKLoginCancel);
            }
        }
        else
        {
            SDKDoLogin();
        }
    }

    /// <summary>
    /// Requests the server entry url and waits for it. A JSON reply carries server_ip, server_port,
    /// token and uid: the socket connects with these, a config url is built from server_ip, and
    /// config is loaded locally. A plain-text reply is read as a status code.
    /// </summary>
    public IEnumerator DoEnter(string url)
    {
        checkTime = Time.realtimeSinceStartup;
        if (LoginPanel.Instance != null)
        {
            LoginPanel.Instance.ShowTips("正在连接，请稍后");
        }
        if (CharacterBuilder.instance != null)
        {
            CharacterBuilder.instance.SetTips("正在连接，请稍后");
        }
        NetworkManager.ClientHandle.Disconnect();
        WWW entering = new WWW(url);

        while (!entering.isDone)
        {
            // Once more than 3 seconds have passed, every further frame of waiting shows the error
            // tip and records the event again, while the request keeps running.
            if (Time.realtimeSinceStartup - checkTime > 3)/*判断请求是否超时*/
            {
                if (LoginPanel.Instance != null)
                {
                    LoginPanel.Instance.ShowTips("网络连接异常，请重新登录");
                }
                if (CharacterBuilder.instance != null)
                {
                    CharacterBuilder.instance.SetTips("网络连接异常，请重新登录");
                }
                PlatformSdkManager.Instance.SDKEventPoint("Game_Login_Weberror");
                yield return null;
            }
            
            yield return null;
        }

        if (entering.error == null)
        {
            JSONNode item = JSON.Parse(entering.text);
            if (item != null)
            {
                // The socket connects only when it is not already connected; it was disconnected
                // at the start of this method.
                if (!NetworkManager.ClientHandle.IsConnected)
                {
                    DebugTrace.Log("Connect:{ip:" + item["server_ip"].Value + ",port:" + item["server_port"].AsInt + ",uid:" + item["uid"].AsInt + "}");// 连接服务器
                    SystemManager.server_config_url = "http://" + item["server_ip"].Value + "/do.php";


                    NetworkManager.ClientHandle.Connect(item["server_ip"].Value, item["server_port"].AsInt, item["token"].Value, (uint)item["uid"].AsInt);

                    PlatformSdkManager.Instance.SDKEventPoint("Game_Login_Connect");

                    // Desktop builds force config to be read every time before loading.
                    if (!Application.isMobilePlatform)
                    {
                        LoadConfigManager.alwaysRead = true;
                    }

                    LoadConfigManager.Instance.LoadFromLocal();
                }
            }
            else 
            {
                // The trimmed text "-22" means maintenance and "-23" means a suspended account;
                // both stop here. Any other non-JSON reply restarts this method with
                // serverList[sid], which throws if sid is not a key.
                string num = entering.text.Trim();
                if (num == "-22")
                {
                    if (LoginPanel.Instance != null)
                    {
                        LoginPanel.Instance.ShowTips("服务器正在维护中");
                    }
                    if (CharacterBuilder.instance != null)
                    {
                        CharacterBuilder.instance.SetTips("服务器正在维护中");
                    }
                    yield break;
                }
                else if (num == "-23")
                {
                    if (LoginPanel.Instance != null)
                    {
                        LoginPanel.Instance.ShowTips("您的账号已被暂停登陆");
                    }
                    if (CharacterBuilder.instance != null)
                    {
                        CharacterBuilder.instance.SetTips("您的账号已被暂停登陆");
                    }
                    yield break;
                }
                else
                {
                    PlatformSdkManager.Instance.SDKEventPoint("Game_Login_JSONError");
                    StartCoroutine(DoEnter(serverList[sid]));
                }
            }

            // The request is unloaded and disposed only on this success path.
            if (entering.assetBundle != null)
                entering.assetBundle.Unload(false);
            entering.Dispose();
            entering = null;
        }
        else
        {
            if(LoginPanel.Instance != null)
            {
                LoginPanel.Instance.ShowTips("您的网络出现问题，请查看网络");
            }
            if (CharacterBuilder.instance != null)
            {
                CharacterBuilder.instance.SetTips("您的网络出现问题，请查看网络");
            }
            DebugTrace.Log("LoginWWW:" + entering.error);
            PlatformSdkManager.Instance.SDKEventPoint("Game_Login_WWWerror");
        }
    }

    /// <summary>
    /// Start time of the current DoEnter request, used for its 3-second check.
    /// </summary>
    private float checkTime;

    public void SDKLoginCancel()
    {
       
    }

    /// <summary>
    /// Picks the login path from isLoginSDK. OnClickChangeRole also calls it to log in again before
    /// tearing down.
    /// </summary>
    public void SwitchLogin()
    {
        if (isLoginSDK)
        {
            SDKDoLogin();
        }
        else
        {
            StartCoroutine(_DoLogin());
        }
    }

    public void SDKDoLogin()
    {
        string Result = PlatformSdkManager.Instance.Connector.ParamLogin;
        StartCoroutine(_SDKDoLogin(Result));
    }

    /// <summary>
    /// Parses the SDK's login parameters and posts them to Sdk_login_url. A reply with an "r" key
    /// counts as failed credentials; any other JSON becomes serverData and serverList.
    /// </summary>
    public IEnumerator _SDKDoLogin(string result)
    {
        JSONNode inputjs = JSONNode.Parse(result);
        if (inputjs != null)
        {
            // Example: with Username "A" stored and an SDK uid of "B", the new credentials are
            // saved and the session returns to the login scene. The SwitchLogin call inside that
            // teardown comes back here with Username "B" equal to the uid, so it falls through to
            // the normal post.
            if (!ExtensionMethods.IsNullOrEmpty(Username) && Username != "getlist" && inputjs["uid"].Value != Username )
            {
                Username = (string)inputjs["uid"];
                Password = (string)inputjs["token"];
                SDKCID = (string)inputjs["channelid"];
                if (inputjs["timeStamp"] != null)
                {
                    timeStamp = (string)inputjs["timeStamp"];
                }
                StartCoroutine(OnClickChangeRole( "LoginStep" ));
                yield break;
            }

            Username = (string)inputjs["uid"];
            Password = (string)inputjs["token"];
            SDKCID = (string)inputjs["channelid"];
            if (inputjs["timeStamp"] != null)
            {
                timeStamp = (string)inputjs["timeStamp"];
            }

            WWWForm loginform = new WWWForm();

            // Posts the SDK uid as unm, the token as pwd and the channel id as cid.
            loginform.AddField("unm", Username);
            loginform.AddField("pwd", Password);
            loginform.AddField("cid", SDKCID);
            if (inputjs["timeStamp"] != null)
            {
                loginform.AddField("timeStamp", SystemManager.timeStamp); 
            }

            WWW Login_Www = new WWW(Sdk_login_url, loginform);

            while (!Login_Www.isDone)
            {
                yield return null;
            }

            if (Login_Www.error == null)
            {
                JSONNode jsondata = JSON.Parse(Login_Www.text);
                if (jsondata != null)
                {
                    if (jsondata["r"] != null)
                    {
                        if (LoginPanel.Instance != null)
                        {
                            LoginPanel.Instance.ShowTips("账号或密码错误");
                        }
                        yield break;
                    }

                    // Rebuilt the same way as in _DoLogin.
                    serverData = jsondata.AsObject;

                    serverList.Clear();
                    for (int i = 0; i < serverData.Count; i++)
                    {
                        serverList.Add(serverData[i]["sid"].AsInt, (string)serverData[i]["url"]);
                    }
                    if (LoginPanel.Instance != null)
                    {
                        LoginPanel.Instance.ShowWait();
                    }
                }
                else
                {
                    if (LoginPanel.Instance != null)
                    {
                        LoginPanel.Instance.ShowTips("账号或密码错误");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes credentials from LoginPanel when it exists, and otherwise posts the stored Username
    /// and Password, as on a re-login from SwitchLogin. A reply with an "r" key counts as wrong
    /// credentials.
    /// </summary>
    public IEnumerator _DoLogin()
    {
        if (LoginPanel.Instance != null)
        {
            Username = LoginPanel.Instance._username.value;
            Password = LoginPanel.Instance._password.value;
        }
     

        WWWForm loginform = new WWWForm();

        loginform.AddField("unm", Username);
        loginform.AddField("pwd", Password);

        WWW Login_Www = new WWW(Login_url, loginform);

        while (!Login_Www.isDone)
        {
            yield return null;
        }

        if (Login_Www.error == null)
        {
            JSONNode jsondata = JSON.Parse(Login_Www.text);
            if (jsondata != null)
            {
                if (jsondata["r"] != null)
                {
                    if(LoginPanel.Instance != null)
                    {
                        LoginPanel.Instance.ShowTips("账号或密码错误");
                    }
                    yield break;
                }

                serverData = jsondata.AsObject;

                serverList.Clear();
                for (int i = 0; i < serverData.Count; i++)
                {
                    serverList.Add(serverData[i]["sid"].AsInt, (string)serverData[i]["url"]);
                }
                if (LoginPanel.Instance != null)
                {
                    LoginPanel.Instance.ShowWait();
                }
               
            }
            else
            {
                if (LoginPanel.Instance != null)
                {
                    LoginPanel.Instance.ShowTips("账号或密码错误");
                }
            }
        }
    }

    /// <summary>
    /// 更新角色信息
    /// </summary>
    public void UpdateCharInfo()
    {
        // Copies the current character's camp, career, level and career level into its mCharList
        // entry. The last field is the server time divided by 1000, so 5000 becomes 5.
        for (int i = 0; i < mCharList.Count; i++)
        {
            if (mCharList[i].cid == PlayerManager.characterInfo.cid)
            {
                mCharList[i].camp = PlayerManager.characterInfo.camp;
                mCharList[i].carr = (ushort)PlayerManager.characterInfo.carr;
                mCharList[i].lvl = (ushort)PlayerManager.characterInfo.level;
				mCharList[i].clvl = (ushort)PlayerManager.characterInfo.carrlvl;
                mCharList[i].last = (uint)(NetSocket.Connection.cur_server_tm / 1000);
            }
        }
    }

    /// <summary>
    /// Keeps the highest level seen in PlayerPrefs under "CurLvl". The prompt appears only when a
    /// call first crosses from a stored level below 100 to 100 or more. For example, stored 99 and
    /// current 100 shows the dialog and stores 100; later calls find 100 stored and show nothing.
    /// </summary>
    public void CheckAndSetLvlRes(uint curlvl)
    {
        int storelvl = 0;
        if (PlayerPrefs.HasKey("CurLvl"))
        {
            storelvl = PlayerPrefs.GetInt("CurLvl");
        }
        if (curlvl > storelvl)
        {
            PlayerPrefs.SetInt("CurLvl", (int)curlvl);
        }
        if (storelvl < 100 && curlvl >= 100)
        {
            // Both dialog buttons start the same teardown to the "UpdateStep" scene.
            UIToolTipManager.Instance.ShowDialogTip("如果想继续体验游戏，请更新下一阶段的资源", () => { StartCoroutine(OnClickChangeRole("UpdateStep")); }, () => { StartCoroutine(OnClickChangeRole("UpdateStep")); }, true, "确 定", "取 消");
        }
        return;
    }
}
