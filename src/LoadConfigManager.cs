/*
 * Holds the game's server and client configuration objects as static fields and loads them.
 * LoadClientConfig fills the client configs from SystemManager.database. The Dispos methods
 * replace configs with fresh empty instances. LoadFromLocal queues ten config downloads through
 * DLManager. Each completion callback saves a version number from resInfo to PlayerPrefs, parses
 * the bytes into its config object and increments step. Callers poll isLoadComplate, which reports
 * done and stops the downloader once step reaches ten.
 */
using System;
using System.IO;
using Mogo.Util;
using AssetBundles;
using UnityEngine;
using XLua;

public class LoadConfigManager : MonoBehaviour {

    /// <summary>
    /// Source of the version numbers that the completion callbacks write to PlayerPrefs.
    /// LoadFromLocal replaces it with a new instance on each load.
    /// </summary>
    public static ResVerInfo resInfo;
    private static LoadConfigManager _instance;
    public static LoadConfigManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// When true, DownLoadConifg asks the config server even on mobile, instead of reading local
    /// files.
    /// </summary>
    public static bool alwaysRead = false;

    /// <summary>
    /// 地图配置文件
    /// </summary>
    public static SvrMapConfig svrMapConfig = new SvrMapConfig();
    /// <summary>
    /// 物品配置文件
    /// </summary>
    public static SvrItemsConfig svrItemConfig = new SvrItemsConfig();
    /// <summary>
    /// 任务配置文件
    /// </summary>
    public static SvrMissionConfig svrMissionConfig = new SvrMissionConfig();
    /// <summary>
    /// 教材关卡配置文件
    /// </summary>
    public static SvrLevelConfig svrLevelConfig = new SvrLevelConfig();
    /// <summary>
    /// 全局配置配置文件
    /// </summary>
    public static SvrGeneralConfig svrGeneralConfig = new SvrGeneralConfig();
    /// <summary>
    /// NPC配置文件
    /// </summary>
    public static SvrNpcConfig svrNpcConfig = new SvrNpcConfig();
    /// <summary>
    /// 技能配置文件
    /// </summary>
    public static SvrSkillConfig svrSkillConfig = new SvrSkillConfig();
    /// <summary>
    /// 怪物配置文件
    /// </summary>
    public static SvrMonsterConfig svrMonsterConfig = new SvrMonsterConfig();
    /// <summary>
    /// 英雄配置文件
    /// </summary>
    public static SvrCarrLvlConfig svrCarrLvlConfig = new SvrCarrLvlConfig();
    /// <summary>
    /// 商城配置文件
    /// </summary>
    public static SvrMarketConfig svrMarketConfig = new SvrMarketConfig();

    /// <summary>
    /// 本地通用配置文件
    /// </summary>
    public static ClientGeneralConfig clientGeneralConfig = new ClientGeneralConfig();
    /// <summary>
    /// 本地活动配置文件
    /// </summary>
    public static ClientActivityViewConf clientActivityViewConf = new ClientActivityViewConf();
    /// <summary>
    /// 本地角色强化配置文件 
    /// </summary>
    public static ClientItemsConf clientItemsConf = new ClientItemsConf();
    /// <summary>
    ///Ai配置文件
    /// </summary>
    public static ClientAIConf clientAiConf = new ClientAIConf();

    /// <summary>
    /// Count of finished config callbacks. isLoadComplate treats 10 as done, which matches the ten
    /// downloads queued in LoadFromLocal.
    /// </summary>
    public int step = 0;

	void Awake () 
    {
        _instance = this;
	}
    #region 客户端管理

    /// <summary>
    /// 初始化客户端配置
    /// </summary>
    public static void LoadClientConfig()
    {
        LoggerHelper.Warning("LoadClientConfig");
        // Each client config is parsed from its matching data block held by
        // SystemManager.database.
        clientGeneralConfig._loadConifg(SystemManager.database._generalConfigData);
        clientActivityViewConf._loadConifg(SystemManager.database._activityConfigData);
        clientAiConf._loadConifg(SystemManager.database._aiConfigData);
        clientItemsConf._loadConifg(SystemManager.database._clientItemConfigData);
    }

    /// <summary>
    /// 客户端配置销毁
    /// </summary>
    public static void DisPoseClientConfig()
    {
        // Each field ends up holding a fresh empty config. Code that still references an old
        // instance keeps the old data.
        clientGeneralConfig = null;
        clientActivityViewConf = null;
        clientItemsConf = null;
        clientAiConf = null;
        clientGeneralConfig = new ClientGeneralConfig();
        clientActivityViewConf = new ClientActivityViewConf();
        clientItemsConf = new ClientItemsConf();
        clientAiConf = new ClientAIConf();
    }

    #endregion

    #region 服务端管理

    /// <summary>
    /// 服务器配置文件销毁
    /// </summary>
    public static void DisposSvrConfig()
    {
        LoggerHelper.Warning("DisposSvrConfig");
        svrItemConfig = null;
        svrMissionConfig = null;
        svrLevelConfig = null;
        svrGeneralConfig = null;
        svrNpcConfig = null;
        svrSkillConfig = null;
        svrMonsterConfig = null;
        svrCarrLvlConfig = null;
        svrMarketConfig = null;
        // The map config is cleared in place rather than replaced, so existing references to
        // svrMapConfig see the cleared state.
        svrMapConfig.ClearInfo();
        svrItemConfig = new SvrItemsConfig();
        svrMissionConfig = new SvrMissionConfig();
        svrLevelConfig = new SvrLevelConfig();
        svrGeneralConfig = new SvrGeneralConfig();
        svrNpcConfig = new SvrNpcConfig();
        svrSkillConfig = new SvrSkillConfig();
        svrMonsterConfig = new SvrMonsterConfig();
        svrCarrLvlConfig = new SvrCarrLvlConfig();
        svrMarketConfig = new SvrMarketConfig();
    }

    public void DoCheckConfig(ResVerInfo res)
    {
    }

    /// <summary>
    /// 从本地加载配置
    /// </summary>
    public void LoadFromLocal()
    {

        LoggerHelper.Warning("LoadFromLocal");
        // Stops any running batch before queuing the new set. Step is reset so the callbacks count
        // from zero.
        DLManager.Instance.StopDownLoad();
        step = 0;
        resInfo = new ResVerInfo();

        //查询系统时间
        TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1);
        // Milliseconds since the Unix epoch, taken from local time, become the ver query value, so
        // each load sends a new value.
        string timestamp = ts.TotalMilliseconds.ToString();

        // One download per callback, ten in all. This count must stay equal to the threshold in
        // isLoadComplate.
        DownLoadConifg("get_maps", timestamp, "config/maps.cxml", LoadMapComplate);
        DownLoadConifg("get_conf&name=general", timestamp, "config/general.cxml", LoadGeneralComplate);
        DownLoadConifg("get_conf&name=items", timestamp, "config/items.cxml", LoadItemComplate);
        DownLoadConifg("get_conf&name=skils", timestamp, "config/skils.cxml", LoadSkillComplate);
        DownLoadConifg("get_conf&name=npcs", timestamp, "config/npcs.cxml", LoadNPCComplate);
        DownLoadConifg("get_mons", timestamp, "config/mons.cxml", LoadMonsterComplate);
        DownLoadConifg("get_conf&name=carr_lvl", timestamp, "config/carr_lvl.cxml", LoadCarrComplate);
        DownLoadConifg("get_conf&name=mis", timestamp, "config/mis.cxml", LoadMissionComplate);
        DownLoadConifg("get_conf&name=level", timestamp, "config/level.cxml", LoadLevelComplate);
        DownLoadConifg("get_conf&name=market", timestamp, "config/market.cxml", LoadMarketComplate);
        // Downloads begin only after all ten have been queued.
        DLManager.Instance.StartDownLoad();
    }

    /// <summary>
    /// 下载配置方法
    /// </summary>
    /// <param name="type"></param>
    /// <param name="ver"></param>
    /// <param name="name"></param>
    /// <param name="act"></param>
    public static void DownLoadConifg(string type, string ver, string name, NetSocket.OnConfigLoadComplate act = null)
    {
        // On mobile, a copy already saved under persistentDataPath is read through a file URL, and
        // LoadLocal is true only in that case. Otherwise the copy under StreamingAssets is used.
        // On other platforms, or when alwaysRead is set, the URL queries the config server. For
        // example, type get_maps with ver 1700 gives
        // server_config_url?sid=<sid>&get_maps&ver=1700.
        DownLoadFile df = new DownLoadFile(null);
        df.isConfig = true;
        if (Application.isMobilePlatform && !alwaysRead)
        {
            if (File.Exists(Application.persistentDataPath + AssetBundleManagerNew.AssetBundleDir + name))
            {
                df.url = "file:///" + Application.persistentDataPath + AssetBundleManagerNew.AssetBundleDir + name;
                df.LoadLocal = true;
            }
            else
            {
                df.url = AssetBundleManagerNew.GetStreamingAssetsPath() + AssetBundleManagerNew.AssetBundleDir + name;
                df.LoadLocal = false;
            }
        }
        else
        {
            df.url = SystemManager.server_config_url + "?sid=" + SystemManager.sid + "&" + type + "&ver=" + ver;
            df.LoadLocal = false;
        }

        df.configName = name;
        df.doAction = act;
        DLManager.Instance.Add(df);
    }

    /// <summary>
    /// 根据获取的版本信息拼接版本字符串
    /// </summary>
    /// <param name="ver"></param>
    /// <returns></returns>
    public static string make_version(uint ver)
    {
        string v = string.Empty;
        // Splits the 32-bit value into four bytes, highest first. For example, 0x01020304 gives
        // 1.2.3.4.
        v = (ver >> 24).ToString() + "." + ((ver >> 16) & 0xff) + "." + ((ver >> 8) & 0xff) + "." + (ver & 0xff);
        return v;
    }

    #region 配置文件回调

    //加载地图回调方法
    void LoadMapComplate(byte[] data)
    {
        // The saved version comes from resInfo, not from the downloaded data. A uint above
        // int.MaxValue becomes negative under the default unchecked cast.
        PlayerPrefs.SetInt("mpver", (int)resInfo.mpver);
        svrMapConfig.LoadMapsConfig(data);
        step++;
    }

    void LoadGeneralComplate(byte[] data)
    {
        svrGeneralConfig.LoadGeneralConfig(data);
        PlayerPrefs.SetInt("genver", (int)resInfo.genver);
        // Education data is initialised only after the general config has been parsed.
        GameDataManager.educationData.initNetData();
        step++;
    }
    void LoadItemComplate(byte[] data)
    {
        PlayerPrefs.SetInt("itmver", (int)resInfo.itmver);
        svrItemConfig.LoadItemConfig(data);
        step++;
    }
    void LoadSkillComplate(byte[] data)
    {
        PlayerPrefs.SetInt("sklver", (int)resInfo.sklver);
        svrSkillConfig.LoadSkillConfig(data);
        step++;
    }
    void LoadNPCComplate(byte[] data)
    {
        PlayerPrefs.SetInt("npcver", (int)resInfo.npcver);
        svrNpcConfig.LoadNPCConfig(data);
        step++;
    }
    void LoadMonsterComplate(byte[] data)
    {
        PlayerPrefs.SetInt("monver", (int)resInfo.monver);
        svrMonsterConfig.LoadMonsterConfig(data);
        step++;
    }
    void LoadCarrComplate(byte[] data)
    {
        PlayerPrefs.SetInt("lver", (int)resInfo.lver);
        svrCarrLvlConfig.LoadCarrLvlConfig(data);
        step++;
    }
    void LoadMissionComplate(byte[] data)
    {
        PlayerPrefs.SetInt("misver", (int)resInfo.misver);
        svrMissionConfig.LoadMissionConfig(data);
        // Daily mission data is initialised only after the mission config has been parsed.
        GameDataManager.rmissionData.InitRmisData();
        step++;
    }
    void LoadMarketComplate(byte[] data)
    {
        PlayerPrefs.SetInt("mktver", (int)resInfo.mktver);
        svrMarketConfig.LoadMarketConfig(data);
        step++;
    }
    void LoadMerComplate(byte[] data)
    {
        PlayerPrefs.SetInt("meriver", (int)resInfo.meriver);

        step++;
    }
    void LoadLevelComplate(byte[] data)
    {
        PlayerPrefs.SetInt("lvlver", (int)resInfo.lvlver);
        svrLevelConfig.LoadLevelConfig(data);
        step++;
    }

    #endregion

    #endregion

    /// <summary>
    /// 是否加载完成
    /// </summary>
    /// <returns></returns>
    public bool isLoadComplate()
    {
        Debug.Log("loadConfig: step " + step);
        // Stops the downloader once all ten callbacks have counted in. Before that it returns
        // false, so callers keep polling.
        if (step >= 10)
        {
            DLManager.Instance.StopDownLoad();
            return true;
        }
        else
        {
            return false;
        }
    }
}
