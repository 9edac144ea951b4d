/*
 * Loads the atlases marked as not unloading, one after another, so UI needs less loading later.
 * StartPreloadUI runs the coroutine at most once; PreloadUI waits for each atlas load through
 * LuaPanelManager before starting the next, then sets preloadOver.
 */
using System.Collections;
using Mogo.Util;
using UnityEngine;

/// <summary>
/// 在选角场景里预先载入常驻界面用到的图集（图集控制表中不卸载的），进入游戏时界面不必再等
/// </summary>
public class PreLoadUIManager : MonoBehaviour
{
    private static PreLoadUIManager _instance;

    public static PreLoadUIManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private bool _preloading;

    public bool preloadOver;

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

    public void StartPreloadUI()
    {
        // A second call while running, or after finishing, returns at once, so the work never runs
        // twice.
        if (_preloading || preloadOver)
        {
            return;
        }
        _preloading = true;
        StartCoroutine(PreloadUI());
    }

    private IEnumerator PreloadUI()
    {
        DataBase db = SystemManager.database;
        // If the database, the config list or the panel manager is missing, no atlas is loaded,
        // yet the preload is still marked over.
        if (db != null && db.atlasCtrlConfigs != null && LuaPanelManager.Instance != null)
        {
            for (int i = 0; i < db.atlasCtrlConfigs.Length; i++)
            {
                AtlasCtrlConfig config = db.atlasCtrlConfigs[i];
                if (config.Unload)
                {
                    continue;
                }
                // Yielding on the nested coroutine makes each load finish before the next one
                // starts.
                yield return StartCoroutine(LuaPanelManager.Instance.LoadAtlas<UIAtlas>(config.atlasName, null));
            }
        }
        _preloading = false;
        preloadOver = true;
        LoggerHelper.Info("preload ui over");
    }
}
