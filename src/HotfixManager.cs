/*
 * Downloads a versioned hotfix script and runs it through the shared Lua environment. SetConfig
 * must be called before DownLoadHotfixFile, because the URL is built from the server path,
 * directory and release version that SetConfig stores. The coroutine first requests an asset
 * bundle named after the version and reads the text asset of the same name from it. It fetches a
 * plain text file only when the bundle request returns an error. Any non-empty text it finds goes
 * to LuaBindingManager.Hotfix, and then the optional callback runs.
 */
using System;
using System.Collections;
using UnityEngine;
using Mogo.Util;
using XLua;

public class HotfixManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance stays null until this component has awoken.
    /// </summary>
    public static HotfixManager _instance;
    public static HotfixManager Instance { get { return _instance; } }

    private string ServerPath;
    private string pathDir;
    private int releaseVersion;

    public HotfixManager()
    {
        ServerPath = string.Empty;
        pathDir = string.Empty;
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// 初始化资源地址
    /// </summary>
    /// <param name="ServerPath1"></param>
    /// <param name="pathDir1"></param>
    /// <param name="releaseVersion1"></param>
    public void SetConfig(string ServerPath1, string pathDir1, int releaseVersion1)
    {
        ServerPath = ServerPath1;
        pathDir = pathDir1;
        releaseVersion = releaseVersion1;
    }

    /// <summary>
    /// 从从网络下载
    /// </summary>
    ///  <param name="action">回调</param>
    /// <returns></returns>
    public IEnumerator DownLoadHotfixFile(Action action = null)
    {
        // The version is both the file base name and the asset name inside the bundle. For
        // example, version 12 requests 12.unity3d and looks for 12.txt in it.
        string path_Version = releaseVersion.ToString();
        string txtFilecontrent = string.Empty;

        // 下载assetbundle
        string path = ServerPath + pathDir + "/" + path_Version + ".unity3d?" + UnityEngine.Random.Range(1, 1000);
        // The random query value, from 1 to 999, makes the URL differ between calls.
        WWW www = new WWW(path);
        yield return www;
        if (www.error == null)
        {
            var assetBundle = www.assetBundle;
            // 存在assetbundle  获取其中的assetBundle文件
            if (assetBundle != null && assetBundle.Contains(path_Version + ".txt"))
            {
                var txtFile = assetBundle.LoadAsset<TextAsset>(path_Version + ".txt");
                if (txtFile != null && !txtFile.text.IsNullOrEmpty())
                {
                    txtFilecontrent = txtFile.text;
                }
                LoggerHelper.Info("~~~Exist hotfix assetBundlefile in resources server !!!!!!!! url is \n" + path);
            }
            else
            {
                LoggerHelper.Error("!!! assetBundle hotfix file is null or error");
            }

            if (assetBundle != null)
            {
                // Unload(true) also frees the loaded text asset, whose text has already been read
                // into txtFilecontrent.
                assetBundle.Unload(true);
            }
        }
        else
        {
            // The failed request is disposed before the variable is reused for the text-file
            // fallback.
            www.Dispose();
            www = null;

            LoggerHelper.Info("!!!No hotfix assetBundlefile in resources server !!!!!!!! url is \n" + path);

            // 不存在assetbundle  下载txt
            path = ServerPath + pathDir + "/" + path_Version + ".txt?" + UnityEngine.Random.Range(1, 1000);
            www = new WWW(path);
            yield return www;
            if (www.error == null)
            {
                txtFilecontrent = www.text;
                LoggerHelper.Info("~~~Exist hotfix txtfile in resources server !!!!!!!! url is \n" + path);
            }
            else
            {
                LoggerHelper.Info("!!!No hotfix txtfile in resources server !!!!!!!! url is \n" + path);
            }
        }

        // An empty result, from a missing file or an empty asset, skips the hotfix, but the
        // callback below still runs.
        if (txtFilecontrent != string.Empty)
        {
            LoggerHelper.Info("~~~~~~~~~ Hotfix Start ~~~~~~~~~~");
            LuaBindingManager.Hotfix(txtFilecontrent);
        }

        // Disposes whichever request was used last: the bundle request or the text fallback.
        www.Dispose();
        www = null;

        // Waits one frame before invoking the callback.
        yield return null;

        if (action != null)
        {
            action();
        }
    }
}
