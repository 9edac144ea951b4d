/*
 * Drives the update scene. Start calls StartUpdate, which hands off to the platform step when
 * apkUrl is set and otherwise runs CheckVersion. CheckVersion fetches the server version list,
 * compares it with the local one by md5 and by file presence, and starts a DownloadFilesManager on
 * the changed files, which Update pumps each frame. OnDownloadComplete either offers a retry or
 * runs AfterDownload, which runs the hotfix download and preloading when their managers exist and
 * then loads nextLevel. Failures go through ShowConfirm to ChangeAssetIpAndTryAgain, which
 * restarts from StartUpdate on the next server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Mogo.Util;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 更新场景的流程：对比资源服务器与本地的版本列表，下载有变化的文件，
/// 然后执行热更新补丁、预加载，最后进入登录场景
/// </summary>
public class UpdateManager : MonoBehaviour
{
    /// <summary>
    /// 当前步骤及运行下载协程的对象
    /// </summary>
    public class StepInfor
    {
        /// <summary>
        /// Set through SetCurStep as each stage begins.
        /// </summary>
        public UpdateStep_Base.Step step;

        /// <summary>
        /// Set to this manager in Awake.
        /// </summary>
        public MonoBehaviour Mono;
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy only if it still points to this instance.
    /// </summary>
    private static UpdateManager _instance;

    public static UpdateManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// 公告地址
    /// </summary>
    public static string anounceMentPath = string.Empty;

    /// <summary>
    /// 资源服务器地址（可有多个，下载失败时换下一个）
    /// </summary>
    public string[] assetPaths = new string[0];

    /// <summary>
    /// 公告地址（场景设置）
    /// </summary>
    public string anounceMentUrl;

    /// <summary>
    /// 版本列表在资源服务器上的文件名
    /// </summary>
    public string versionFileName = "rr.dat";

    /// <summary>
    /// 热更新补丁在资源服务器上的目录与版本
    /// </summary>
    public string hotfixDir = "hotfix";

    /// <summary>
    /// Passed to HotfixManager.SetConfig together with ServerPath and hotfixDir.
    /// </summary>
    public int releaseVersion = 1;

    /// <summary>
    /// 需要换新客户端时的下载地址（为空表示客户端不需要更新）
    /// </summary>
    public string apkUrl;

    /// <summary>
    /// 更新完成后进入的场景
    /// </summary>
    public string nextLevel = "LoginStep";

    public UIProgressBar progressBar;

    public UILabel tipLabel;

    public StepInfor stepInfor = new StepInfor();

    /// <summary>
    /// Index of the server in use. It only grows, and ServerPath wraps it with a modulo.
    /// </summary>
    private int _assetIndex;

    /// <summary>
    /// Non-null only while a download runs; Update pumps it.
    /// </summary>
    private DownloadFilesManager _downloadMgr;

    /// <summary>
    /// Preload progress summed by UpdateLoadResStep and reset to 0 in AfterDownload.
    /// </summary>
    private float _loadResProgress;

    public string ServerPath
    {
        get
        {
            // With no configured paths the address is built from SystemManager.AssetIp; e.g. three
            // paths with _assetIndex 4 picks assetPaths[1].
            string path = assetPaths != null && assetPaths.Length > 0 ? assetPaths[_assetIndex % assetPaths.Length] : "http://" + SystemManager.AssetIp + "/";
            // A trailing slash is added so file names can be appended directly.
            return path.EndsWith("/") ? path : path + "/";
        }
    }

    /// <summary>
    /// 本地（更新写入的）资源目录
    /// </summary>
    public static string LocalAssetsPath
    {
        get
        {
            return Application.persistentDataPath + AssetBundles.AssetBundleManagerNew.AssetBundleDir;
        }
    }

    void Awake()
    {
        _instance = this;
        stepInfor.Mono = this;
        // A scene-set URL overrides the static one, and an empty one keeps it.
        if (!string.IsNullOrEmpty(anounceMentUrl))
        {
            anounceMentPath = anounceMentUrl;
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
        // The event is static, so without this a destroyed manager would stay subscribed.
        DownloadFilesManager.Event_AllComplete -= OnDownloadComplete;
    }

    void Start()
    {
        StartUpdate();
    }

    void Update()
    {
        // the manager drops itself (OnDownloadComplete) when its last file is done
        DownloadFilesManager mgr = _downloadMgr;
        if (mgr != null)
        {
            mgr.Update();
            // The identity check skips the count once completion has dropped the manager; e.g. 3
            // of 12 files puts the bar at 0.25.
            if (_downloadMgr == mgr && mgr.startDownloading && mgr.totalFileCounrt > 0)
            {
                ShowTip("正在更新资源 " + mgr.downLoadedFileCount + "/" + mgr.totalFileCounrt);
                SetProgress((float)mgr.downLoadedFileCount / mgr.totalFileCounrt);
            }
        }
    }

    private void ShowTip(string tip)
    {
        if (tipLabel != null)
        {
            tipLabel.text = tip;
        }
    }

    private void SetProgress(float value)
    {
        if (progressBar != null)
        {
            // Clamped because nothing here bounds the summed preload steps.
            progressBar.value = Mathf.Clamp01(value);
        }
    }

    private void StartUpdate()
    {
        // Stops an earlier CheckVersion or AfterDownload so a retry starts alone.
        StopAllCoroutines();
        if (!string.IsNullOrEmpty(apkUrl))
        {
            // A new client is needed, so the platform step takes over and the version check does
            // not run.
            UpdateStep_LoadPlatform.SetApkUrl(apkUrl);
            UpdateStep_LoadPlatform platformStep = new UpdateStep_LoadPlatform();
            platformStep.Operation(ServerPath + versionFileName, ServerPath);
            return;
        }
        StartCoroutine(CheckVersion());
    }

    public void SetCurStep(UpdateStep_Base.Step step)
    {
        stepInfor.step = step;
        LoggerHelper.Info("update step " + step);
    }

    public void ShowConfirm(string title, string content, string btn, Action action, string log)
    {
        if (!string.IsNullOrEmpty(log))
        {
            LoggerHelper.Info(log);
        }
        // Without the dialog the action runs at once, so a retry starts without asking.
        if (ConfirmDialogUpdate.Instance != null)
        {
            ConfirmDialogUpdate.Instance.ShowConfirm(title, content, btn, action);
        }
        else if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// 当前资源服务器出错：换下一个地址重新开始
    /// </summary>
    public void ChangeAssetIpAndTryAgain()
    {
        // With one path, or none, the retry goes back to the same address.
        _assetIndex++;
        LoggerHelper.Info("change asset path to " + ServerPath);
        StartUpdate();
    }

    /// <summary>
    /// 预加载前进一步（step 为总进度的比例）
    /// </summary>
    public void UpdateLoadResStep(float step)
    {
        // Steps add up, and SetProgress caps the bar at 1.
        _loadResProgress += step;
        SetProgress(_loadResProgress);
    }

    // 版本列表：文件名 -> 版本（后出现的行覆盖先前的）
    private static Dictionary<string, GameFileVersionConfig> ParseVersions(byte[] bytes)
    {
        Dictionary<string, GameFileVersionConfig> versions = new Dictionary<string, GameFileVersionConfig>();
        // No bytes, as when no local list exists yet, give an empty map.
        if (bytes == null || bytes.Length == 0)
        {
            return versions;
        }
        GameFileVersionConfig[] rows = CsvImporter.Parser<GameFileVersionConfig>(bytes);
        if (rows == null)
        {
            return versions;
        }
        for (int i = 0; i < rows.Length; i++)
        {
            // Rows without a filename are dropped.
            if (rows[i] != null && !string.IsNullOrEmpty(rows[i].filename))
            {
                versions[rows[i].filename] = rows[i];
            }
        }
        return versions;
    }

    private IEnumerator CheckVersion()
    {
        SetCurStep(UpdateStep_Base.Step.DownLoadFiles);
        ShowTip("正在检查资源版本");
        // A random query value makes the URL differ between requests, so a cached copy of the list
        // is less likely.
        WWW www = new WWW(ServerPath + versionFileName + "?" + UnityEngine.Random.Range(1, 1000));
        yield return www;
        // A failed list fetch ends this run, and the confirm offers a retry on the next server.
        if (www.error != null)
        {
            string log = "download version list failed: " + www.url + " " + www.error;
            www.Dispose();
            ShowConfirm("更新失败", "获取资源版本失败，请稍后重试。", "重试", ChangeAssetIpAndTryAgain, log);
            yield break;
        }
        Dictionary<string, GameFileVersionConfig> serverVersions = ParseVersions(www.bytes);
        // The bytes are parsed before Dispose releases the request.
        www.Dispose();

        string localFile = LocalAssetsPath + versionFileName;
        byte[] localBytes = null;
        if (File.Exists(localFile))
        {
            localBytes = File.ReadAllBytes(localFile);
        }
        else
        {
            // A missing local list is created with only a header, but localBytes stays null, so
            // this run treats every server file as changed.
            UtilityTools.WriteFileToDisk(localFile, System.Text.Encoding.UTF8.GetBytes(SystemManager.instance != null ? SystemManager.instance.VerHead : "filename,md5text,fileSize\n"));
        }
        Dictionary<string, GameFileVersionConfig> localVersions = ParseVersions(localBytes);

        List<GameFileVersionConfig> waiting = new List<GameFileVersionConfig>();
        foreach (GameFileVersionConfig file in serverVersions.Values)
        {
            GameFileVersionConfig local;
            // A file is queued if the local list lacks it, its md5 differs, or it is absent on
            // disk even with a matching md5.
            if (!localVersions.TryGetValue(file.filename, out local) || local.md5text != file.md5text || !File.Exists(LocalAssetsPath + file.filename))
            {
                waiting.Add(file);
            }
        }
        LoggerHelper.Info("update: " + waiting.Count + " of " + serverVersions.Count + " files changed");
        if (waiting.Count == 0)
        {
            // Nothing to fetch, so this goes straight to completion, which starts AfterDownload.
            OnDownloadComplete(true);
            yield break;
        }
        _downloadMgr = new DownloadFilesManager();
        _downloadMgr.totalFileCounrt = waiting.Count;
        _downloadMgr.InitState(LocalAssetsPath, Application.streamingAssetsPath + "/", "");
        // Removing before adding keeps a single subscription across retries.
        DownloadFilesManager.Event_AllComplete -= OnDownloadComplete;
        DownloadFilesManager.Event_AllComplete += OnDownloadComplete;
        _downloadMgr.StartDownload(waiting, ServerPath);
    }

    private void OnDownloadComplete(bool allOk)
    {
        // Drops this run's handler before any retry subscribes again.
        DownloadFilesManager.Event_AllComplete -= OnDownloadComplete;
        _downloadMgr = null;
        if (!allOk)
        {
            ShowConfirm("更新失败", "更新失败，请稍后重试。", "重试", ChangeAssetIpAndTryAgain, "update incomplete");
            return;
        }
        StartCoroutine(AfterDownload());
    }

    private IEnumerator AfterDownload()
    {
        SetProgress(1f);
        SetCurStep(UpdateStep_Base.Step.Hotfix);
        ShowTip("正在检查补丁");
        if (HotfixManager.Instance != null)
        {
            HotfixManager.Instance.SetConfig(ServerPath, hotfixDir, releaseVersion);
            // Waits for the hotfix download coroutine to finish before preloading starts.
            yield return StartCoroutine(HotfixManager.Instance.DownLoadHotfixFile());
        }

        SetCurStep(UpdateStep_Base.Step.PreloadObjects);
        ShowTip("正在加载资源");
        _loadResProgress = 0f;
        SetProgress(0f);
        if (PreloadObjectManager.Instance != null)
        {
            yield return StartCoroutine(PreloadObjectManager.Instance.DownLoadImportFile());
            bool preloadDone = false;
            // Preloading reports completion through a callback, and the loop polls the flag once a
            // frame.
            PreloadObjectManager.Instance.StartPreloadObject(() => preloadDone = true);
            while (!preloadDone)
            {
                yield return null;
            }
        }

        SetCurStep(UpdateStep_Base.Step.Finished);
        SetProgress(1f);
        ShowTip("正在进入游戏");
        SystemManager.fromUpdate = true;
        SceneManager.LoadScene(nextLevel);
    }

    /// <summary>
    /// 下载中的文件：跟踪进度直到下载结束
    /// </summary>
    private IEnumerator CheckFileDownloadingProgress(DownloadFilesManager.DownloadFile file)
    {
        // Copies the request's progress each frame until it is done or absent, then marks the file
        // complete at 1.
        while (file.www != null && !file.www.isDone)
        {
            file.progress = file.www.progress;
            yield return null;
        }
        file.progress = 1f;
    }
}
