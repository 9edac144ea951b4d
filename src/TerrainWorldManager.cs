/*
 * Loads the terrain scene for a map and manages the teleport particles placed on it. LoadMap is a
 * coroutine guarded by isLoadingMap: it looks up the map config and runs LoadScene, which drives a
 * fake progress timer while the scene asset bundle loads. It then unloads the bundle, prepares the
 * scene root found by the map's file name, waits for the object cache, and sets isLoadReady. The
 * static raycast helpers cast down from y=200 to place points on the ground. AddSceneParticle
 * records spawned particles in deleveryDict or templinks; Update checks those once per second to
 * show only nearby ones, and the Remove methods despawn them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Mogo.Util;
using NetSocket.Request;
using AssetBundles;

public class TerrainWorldManager : MonoBehaviour
{
    private enum LoadEnum
    {
        loadBoundleStart,
        loadBoundleOver,
        loadSceneOver,
        loadUIStart,
        loadTaskUIOver,
        loadAllUIOver,
        loadTerrainStart,
        loadMatOver,
        loadTerrainOver,
    }

    /// <summary>
    /// Set false at the start of LoadMap and true only after every step succeeds, so it stays false
    /// if LoadMap stops on an invalid id or a load error.
    /// </summary>
    public bool isLoadReady;

    //天气类型
    private enum CameraEffType
    {
        None = 0,
        Rain = 1
    }


    //主角的初始位置记录
    public Vector3 majorInitVec;

    private GameObject CommonDia;

    //地形
    public GameObject terrainRootGo;

    //是否正在加载地图
    private bool isLoadingMap = false;

    //假进度条刷新的timer
    private uint FakeTimer;
    /// <summary>
    /// Current fake progress step, advanced by the LoadScene timer from processMin and clamped at
    /// processMax.
    /// </summary>
    private int fakestep;

    //是否加载出现错误
    private bool m_isError;

    //移除传送门时用
    //传送门GameObject到头顶信息id的对应表
    private Dictionary<GameObject, int> deleveryDict = new Dictionary<GameObject, int>();

    //任务传送门(只有任务限定在完成状态时可用，在完成条件消失后会标记为delete)
    private Dictionary<GameObject, int> templinks = new Dictionary<GameObject, int>();
    //传送门消失距离
    private float dispearDis = 10f;

    /// <summary>
    /// Bit mask for layer 22, the same layer LoadTerrainObject assigns to the terrain root.
    /// </summary>
    static int groundLayer = 1 << 22;
    /// <summary>
    /// Lift of 0.1 added by JumpRayCast so the result sits just above the hit surface.
    /// </summary>
    static Vector3 yRel = new Vector3(0f, 0.1f, 0f);

    public TerrainWorldManager()
    {
    }


    /// <summary>
    /// Time.time after which Update runs the next distance check; starting at 0 makes the first
    /// Update check at once.
    /// </summary>
    private float checkdeleverytimer = 0f;

    ///delete地形,会在切换地图时使用
    public void ClearObjects()
    {
        if (terrainRootGo != null)
        {
            UnityEngine.Object.Destroy(terrainRootGo);
            terrainRootGo = null;
        }
    }

    private void LoadUIObject()
    {
        GUIManager.OpenWindow(open_window_type.MainGUIPanel, true);
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so the coroutine yields one frame when a
    /// root existed before running GC. It also waits that frame when needDeletOld is false.
    /// </summary>
    public IEnumerator ReleaseTerrianRes(bool needDeletOld, bool needGc = true)
    {
        if (terrainRootGo != null)
        {
            if (needDeletOld)
            {
                UnityEngine.Object.Destroy(terrainRootGo);
                terrainRootGo = null;
                LoggerHelper.Info(" DestroyTerrainObject ");
            }
            yield return null;
        }
        if (needGc) UtilityTools.GarbageCollect(GCMode.Bylevel);
    }

    /// <summary>
    /// The root is found by the map's fileName, the same string LoadMap uses as the scene name; if
    /// it is missing, the method returns and terrainRootGo stays null.
    /// </summary>
    private void LoadTerrainObject(ushort mapId)
    {
        MapInfoConfig config = SystemManager.database.GetMapInfo(mapId);
        terrainRootGo = GameObject.Find(config.fileName);
        if (terrainRootGo == null) return;
        // Layer 22 matches groundLayer, the mask the raycast helpers use.
        terrainRootGo.layer = 22;
        Light[] lts = terrainRootGo.GetComponentsInChildren<Light>();
        foreach (Light lt in lts)
        {
            lt.gameObject.SetActive(false);
        }

        // Every child with a MeshRenderer is marked static.
        MeshRenderer[] meshRenderer = terrainRootGo.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            meshRenderer[i].gameObject.isStatic = true;
        }
    }

    /// <summary>
    /// For rain maps, moves the scene's "rain" object under the camera. It returns early if the
    /// camera already has a child named "rain", so repeated calls or a kept effect do not attach a
    /// second one.
    /// </summary>
    public static void CheckCameraEff(int mapid)
    {
        MapInfoConfig info = SystemManager.database.GetMapInfo(mapid);
        int effType = info.CameraEffectType;

        switch (effType)
        {
            case (int)CameraEffType.None:
                break;
            case (int)CameraEffType.Rain:
                Transform camera = FreeLookCam.Instance.CameraTrans;
                for (int i = 0; i < camera.childCount; i++)
                {
                    Transform child = camera.GetChild(i);
                    if (child.name.Equals("rain"))
                    {
                        return;
                    }
                }
                GameObject rainEffect = GameObject.Find("rain");
                if (rainEffect == null)
                {
                    Debug.LogError(" no rain effect go ");
                    return;
                }
                if (FreeLookCam.Instance != null)
                {
                    rainEffect.transform.SetParent(FreeLookCam.Instance.CameraTrans);
                    // SetParent keeps the world position. The old world position is then written
                    // as the local position, so an effect at world (0,10,0) ends up 10 units above
                    // the camera, with rotation reset to match it.
                    Vector3 position = rainEffect.transform.position;
                    rainEffect.transform.localEulerAngles = Vector3.zero;
                    rainEffect.transform.localPosition = position;
                }
                break;
        }
    }

    /// <summary>
    /// Rain children are destroyed only when the current map uses rain and the next map's effect
    /// type differs. Rain-to-rain switches keep the effect, and CheckCameraEff then finds it and
    /// returns early.
    /// </summary>
    public static void RemoveCameraEff(uint mapid, uint nextMapid)
    {
        MapInfoConfig info = SystemManager.database.GetMapInfo((int)mapid);
        MapInfoConfig nextinfo = SystemManager.database.GetMapInfo((int)nextMapid);
        if (info == null) return;

        int effType = info.CameraEffectType;

        switch (effType)
        {
            case (int)CameraEffType.None:
                break;
            case (int)CameraEffType.Rain:
                if (info.CameraEffectType != nextinfo.CameraEffectType)
                {
                    if (FreeLookCam.Instance != null)
                    {
                        Transform camera = FreeLookCam.Instance.CameraTrans;
                        for (int i = 0; i < camera.childCount; i++)
                        {
                            Transform child = camera.GetChild(i);
                            if (child.name.Equals("rain"))
                            {
                                // Destroy is deferred to the end of the frame, so childCount does
                                // not shrink while this loop runs.
                                GameObject.Destroy(child.gameObject);
                            }
                        }
                    }
                }
                break;
        }
    }

    public IEnumerator LoadMap(uint mapId, bool hide = false)
    {
        // Rejects a second load while one is running; the flag is cleared on every exit path
        // below.
        if (isLoadingMap)
        {
            LoggerHelper.Warning("warning !!!!!!!! " + mapId + " map is Loading , who want to load it again !!!???");
            yield break;
        }
        isLoadingMap = true;

        LoggerHelper.Info("----------  begin LoadMap  ----------" + Time.realtimeSinceStartup);
        isLoadReady = false;

        var info = SystemManager.database.GetMapInfo((int)mapId);
        SystemManager.Loading.UpadteStep((int)LoadStepEnum.LoadTerrainStart, (int)LoadStepEnum.LoadEnd, hide);

        if (info == null)
        {
            Debug.Log("!!! Invalid Map id " + mapId);
            isLoadingMap = false;
            yield break;
        }

        string scenename = info.fileName;
        // At this point the flag still holds what the last LoadScene run left, because LoadScene
        // only resets it when it starts.
        if (m_isError == true) { isLoadingMap = false; yield break; }
        // The fake progress bar moves from LoadTerrainStart toward LoadTerrainProcessFakeEnd while
        // the scene bundle loads.
        yield return StartCoroutine(LoadScene(scenename, (int)LoadStepEnum.LoadTerrainStart, (int)LoadStepEnum.LoadTerrainProcessFakeEnd, hide)); //载入地形

        // Passing false unloads only the bundle's file data; the scene objects just created stay
        // in place.
        UnloadScene(scenename);

        if (m_isError == true) { isLoadingMap = false; yield break; }
        // The id is cast to ushort, so ids above 65535 wrap, e.g. 65537 becomes 1.
        LoadTerrainObject((ushort)mapId);
        SystemManager.Loading.UpadteStep((int)LoadStepEnum.LoadTerrainOver, (int)LoadStepEnum.LoadEnd, hide);

        while (GameManager.objectCacheMgr.cachingObjNum > 0) yield return null;

        // The arrow is shown only for levels 9 through 45 inclusive.
        if (PlayerManager.characterInfo != null && PlayerManager.characterInfo.level >= 9 && PlayerManager.characterInfo.level <= 45)
        {
            GUIManager.MainGUIPanel.ShowArrow(true, false);
        }

        isLoadReady = true;
        isLoadingMap = false;

        LoggerHelper.Info("---------- end MapLoad ----------" + Time.realtimeSinceStartup);
        SystemManager.Loading.UpadteStep((int)LoadStepEnum.LoadAllOver, (int)LoadStepEnum.LoadEnd, hide);
    }

    //重置地图场景界面逻辑
    public void MapChangeInitPanel()
    {
        AskItemInfo();
        AskMarketInfo();
        InitMails();
        LoadUIObject();
    }

    /// <summary>
    /// Casts 300 units down from y=200, so hits are found between heights 200 and -100 and the
    /// input y is ignored. For example, (5, 20, 7) over ground at 3.2 returns (5, 3.2, 7); a miss
    /// returns (5, 0, 7).
    /// </summary>
    public static Vector3 RaycastPos(Vector3 pos)
    {
        RaycastHit hitinfo;
        if (Physics.Raycast(new Vector3(pos.x, 200f, pos.z), Vector3.down, out hitinfo, 300f, groundLayer))
        {
            pos = hitinfo.point;
        }
        else
        {
            pos.y = 0.0f;
        }
        return pos;
    }

    /// <summary>
    /// Same cast as RaycastPos, but a hit is lifted by yRel; for example, ground at 3.2 gives
    /// y=3.3.
    /// </summary>
    public static Vector3 JumpRayCast(Vector3 pos)
    {
        var desPos = pos;
        RaycastHit hitinfo;
        if (Physics.Raycast(new Vector3(desPos.x, 200f, desPos.z), Vector3.down, out hitinfo, 300f, groundLayer))
        {
            desPos = hitinfo.point + yRel;
        }
        else
        {
            desPos.y = 0.0f;
        }
        return desPos;
    }

    /// <summary>
    /// Uses the given layer instead of groundLayer and adds baseHeight to the hit height; on a miss
    /// it returns pos unchanged rather than zeroing y.
    /// </summary>
    public static Vector3 RaycastHeight(Vector3 pos, SceneLayer layer, float baseHeight = 0)
    {
        RaycastHit hitinfo;
        if (Physics.Raycast(new Vector3(pos.x, 200f, pos.z), Vector3.down, out hitinfo, 300.0f, 1 << (int)layer))
        {
            var pos1 = hitinfo.point;
            pos = new Vector3(pos1.x, hitinfo.point.y + baseHeight, pos1.z);
        }
        return pos;
    }

    IEnumerator LoadScene(string sceneName, int processMin, int processMax, bool hide)
    {
        LoggerHelper.Info("LoadScene start" + sceneName + Time.realtimeSinceStartup);
        m_isError = false;
        if (string.IsNullOrEmpty(sceneName))
        {
            Debug.Log(sceneName + " obj is empty");
            m_isError = true;
            yield break;
        }

        fakestep = processMin;
        // Each tick advances and reports fakestep until it passes processMax; the tick then clamps
        // the step, deletes its own timer and zeroes FakeTimer. With min 3 and max 5 the ticks
        // report 4, 5, 5, then the timer stops.
        FakeTimer = TimerHeap.AddTimer(0, 200, () =>
        {
            fakestep++;
            if (fakestep > processMax)
            {
                fakestep = processMax;
                TimerHeap.DelTimer(FakeTimer);
                FakeTimer = 0;
            }
            SystemManager.Loading.UpadteStep(fakestep, (int)LoadStepEnum.LoadEnd, hide);
        });

        ABLoadInfo clip = GameManager.assetBundleNew.CreatScene(sceneName, false, true, false, true);

        while (!(clip.IsDone))
        {
            yield return null;
        }
        // If the bundle finishes first, the timer is deleted here; FakeTimer 0 marks that no timer
        // is running.
        if (FakeTimer != 0)
        {
            TimerHeap.DelTimer(FakeTimer);
            FakeTimer = 0;
        }
        LoggerHelper.Info("LoadScene over" + sceneName + Time.realtimeSinceStartup);
    }

    public void UnloadScene(string sceneName)
    {
        // The bundle name is built from AssetBundleManagerNew's scene directory and suffix around
        // the scene name.
        string bundleName = AssetBundleManagerNew.DirScene + sceneName + AssetBundleManagerNew.ABSuffix;
        AssetBundleManagerNew.UnloadAssetBundle(bundleName, false);
    }

    /// <summary>
    /// Tries the cache for every position first and records the indexes that failed, then loads the
    /// particle bundle once and instantiates only those. delGtMapids is read with the same index as
    /// poss. For example, with 3 positions where the cache fails only for index 1, missingIndexes
    /// is [1] and createNum is 1.
    /// </summary>
    public IEnumerator AddSceneParticle(string deliveryName, List<Vector2> poss, List<int> delGtMapids = null,bool isTempLink = false)
    {
        if (poss.Count == 0) yield break;
        int refindNum = 0;
        List<int> missingIndexes = new List<int>();

        for (int i = 0; i < poss.Count; i++)
        {
            GameObject deliveryGo = GameManager.objectCacheMgr.SpawnByName(CacheType.ResName_Particle, deliveryName, false);
            if (deliveryGo != null)
            {
                refindNum++;
                // RaycastPos ignores the y of 20; the particle ends up 0.2 above the ground hit.
                deliveryGo.transform.position = TerrainWorldManager.RaycastPos(new Vector3(poss[i].x, 20.0f, poss[i].y)) + new Vector3(0.0f, 0.2f, 0.0f);
                 if (delGtMapids != null)
                {
                    MapInfoConfig mapInfo = SystemManager.database.GetMapInfo(delGtMapids[i]);
                    if (mapInfo != null)
                    {
                        var gtmapid = GUIManager.headsDisplay.AddHeadInfo_delivery(deliveryGo, "前往" + mapInfo.name);
                        // isTempLink chooses which dictionary owns the portal, and so which Remove
                        // method clears it.
                        if (isTempLink == false)
                        {
                            deleveryDict[deliveryGo] = gtmapid;
                        }
                        else 
                        {
                            templinks[deliveryGo] = gtmapid;
                        } 
                    }
                }
                deliveryGo.SetActive(true);
            }
            else
            {
                missingIndexes.Add(i);
            }
        }
        if (refindNum < poss.Count)
        {
            int createNum = poss.Count - refindNum;
            ABLoadInfo clip = GameManager.assetBundleNew.CreatParticleAB(deliveryName, true, true, false);

            while (!(clip.IsDone))
            {
                yield return null;
            }

            // If the bundle gives no object, the method ends without creating the missing
            // particles.
            if (clip.objInst == null)
            {
                Debug.LogError(" delivery particle not exist ");
                yield break;
            }
            for (int k = 0; k < createNum; k++)
            {
                int i = missingIndexes[k];
                GameObject deliveryGo = UnityEngine.Object.Instantiate(clip.objInst) as GameObject;
                deliveryGo.transform.position = TerrainWorldManager.RaycastPos(new Vector3(poss[i].x, 20.0f, poss[i].y)) + new Vector3(0.0f, 0.2f, 0.0f);
                if (delGtMapids != null)
                {
                    MapInfoConfig mapInfo = SystemManager.database.GetMapInfo(delGtMapids[i]);
                    if (mapInfo != null)
                    {
                        var gtmapid = GUIManager.headsDisplay.AddHeadInfo_delivery(deliveryGo, "前往" + mapInfo.name);
                        if (isTempLink == false)
                        {
                            deleveryDict[deliveryGo] = gtmapid;
                        }
                        else
                        {
                            templinks[deliveryGo] = gtmapid;
                        }
                    }
                }
            }
        }
    }
    public void RemoveTempLinks() 
    {
        // Iterates over a copy so that removing entries does not break the enumeration; each
        // particle is returned through DeSpawnGameobject.
        foreach (var item in new List<KeyValuePair<GameObject, int>>(templinks))
        {
            GUIManager.headsDisplay.RemoveHeadInfo_delivery(item.Value);
            GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Particle, item.Key, true);
            templinks.Remove(item.Key);
        }
        templinks.Clear();
    }

    public void RemoveAllDelivery()
    {
        // Temporary links are cleared first, then the regular portals.
        RemoveTempLinks();
        foreach (var item in new List<KeyValuePair<GameObject, int>>(deleveryDict))
        {
            GUIManager.headsDisplay.RemoveHeadInfo_delivery(item.Value);
            GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Particle, item.Key, true);
            deleveryDict.Remove(item.Key);
        }
        deleveryDict.Clear();
    }

    /// <summary>
    /// Runs from Update about once per second. Every portal farther than dispearDis (10) from the
    /// player is deactivated and every nearer one is activated. If the player controller or its
    /// transform is missing, nothing changes.
    /// </summary>
    private void CheckPlayerDis()
    {
        if (PlayController.Instance == null || PlayController.Instance.CacheTrans == null) return;

        Vector3 playPos = PlayController.Instance.CacheTrans.position;

        Dictionary<GameObject, int>.Enumerator lkTmpEmr = templinks.GetEnumerator();

        while (lkTmpEmr.MoveNext())
        {
            KeyValuePair<GameObject, int> item = lkTmpEmr.Current;
            GameObject deliveryGo = item.Key;
            // Entries whose GameObject was destroyed compare equal to null under Unity's rules and
            // are skipped.
            if (deliveryGo == null) continue;

            if (Vector3.Distance(deliveryGo.transform.position, playPos) > dispearDis)
            {
                if (deliveryGo.activeSelf)
                {
                    deliveryGo.SetActive(false);
                }
               
            }
            else
            {
                if (!deliveryGo.activeSelf)
                {
                    deliveryGo.SetActive(true);
                }
                
            }
        }

        lkTmpEmr.Dispose();

        System.Collections.Generic.Dictionary<UnityEngine.GameObject, int>.Enumerator lkTmpEmr2 = deleveryDict.GetEnumerator();

        while (lkTmpEmr2.MoveNext())
        {
            KeyValuePair<GameObject, int> item = lkTmpEmr2.Current;
            GameObject deliveryGo = item.Key;
            if (deliveryGo == null) continue;
            if (Vector3.Distance(deliveryGo.transform.position, playPos) > dispearDis)
            {
                if (deliveryGo.activeSelf)
                {
                    deliveryGo.SetActive(false);
                }

            }
            else
            {
                if (!deliveryGo.activeSelf)
                {
                    deliveryGo.SetActive(true);
                }
            }
        }
        lkTmpEmr2.Dispose();
    }

    void Update()
    {
        // Throttles the distance check to at most one run per second of game time.
        if (checkdeleverytimer < Time.time)
        {
            CheckPlayerDis();
            checkdeleverytimer = Time.time + 1.0f;
        }
    }

    void AskItemInfo()
    {
        c2s_get_items keyreq = new c2s_get_items();
        keyreq.sold = 0;

        NetworkManager.ClientHandle.Send((Iclient_requst)keyreq);
    }

    public void InitMails()
    {
        GameDataManager.mailData.get_mail_list(0, 100, 0);
        GameDataManager.mailData.get_mail_list(0, 10, 1);
    }

    void AskMarketInfo()
    {
        c2s_get_ply_auc_list keyreq = new c2s_get_ply_auc_list();
        keyreq.auctp = 0;
        // Reads characterInfo without a null check, so it must be set before MapChangeInitPanel
        // runs.
        keyreq.cid = (int)(PlayerManager.characterInfo.cid);

        NetworkManager.ClientHandle.Send((Iclient_requst)keyreq);
    }

}
