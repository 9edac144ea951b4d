/*
 * Downloads queued DownLoadFile entries from Update once StartDownLoad sets isRunning. Each frame
 * it first collects finished requests from loadingList. On success it hands the bytes to doAction;
 * on failure it re-queues the entry at the back of waitingList. It then refills loadingList from
 * the front of waitingList up to MaxLoading. StopDownLoad cancels active requests and empties both
 * lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DownloadState = DownloadFilesManager.DownloadState;

/// <summary>
/// 配置下载队列：按顺序取出 DownLoadFile，同时最多下载 MaxLoading 个，失败重试，完成后把数据交给它的回调
/// </summary>
public class DLManager : MonoBehaviour
{
    public const int MaxLoading = 3;

    public const int MaxRetry = 3;

    private static DLManager _instance;
    public static DLManager Instance
    {
        get
        {
            // Created on first use if none exists; Awake also registers an instance placed in a
            // scene.
            if (_instance == null)
            {
                GameObject go = new GameObject("DLManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<DLManager>();
            }
            return _instance;
        }
    }

    private List<DownLoadFile> waitingList = new List<DownLoadFile>();

    private List<DownLoadFile> loadingList = new List<DownLoadFile>();

    private bool isRunning = false;

    void Awake()
    {
        _instance = this;
    }

    public void Add(DownLoadFile df)
    {
        // Queuing alone starts nothing until StartDownLoad has run and the next Update comes.
        df.state = DownloadState.Waiting;
        waitingList.Add(df);
    }

    public void StartDownLoad()
    {
        isRunning = true;
    }

    /// <summary>
    /// 停止并清空队列
    /// </summary>
    public void StopDownLoad()
    {
        isRunning = false;
        for (int i = 0; i < loadingList.Count; i++)
        {
            loadingList[i].state = DownloadState.Cancel;
            loadingList[i].DisPose();
        }
        loadingList.Clear();
        waitingList.Clear();
    }

    void Update()
    {
        if (!isRunning)
        {
            return;
        }
        // Walks backwards so RemoveAt skips no entry.
        for (int i = loadingList.Count - 1; i >= 0; i--)
        {
            DownLoadFile df = loadingList[i];
            if (df.www == null || !df.www.isDone)
            {
                continue;
            }
            loadingList.RemoveAt(i);
            if (string.IsNullOrEmpty(df.www.error))
            {
                // The callback runs after the entry has left loadingList and been disposed.
                byte[] bytes = df.www.bytes;
                df.state = DownloadState.Success;
                df.DisPose();
                Debug.Log("DLManager loaded " + df.configName);
                if (df.doAction != null)
                {
                    df.doAction(bytes);
                }
            }
            else
            {
                df.error = df.www.error;
                df.DisPose();
                // Counting from 0, retryTime 1 and 2 re-queue the file and 3 marks it Fail, so
                // MaxRetry 3 means three attempts.
                df.retryTime++;
                if (df.retryTime < MaxRetry)
                {
                    df.state = DownloadState.Waiting;
                    waitingList.Add(df);
                }
                else
                {
                    df.state = DownloadState.Fail;
                    Debug.LogError("DLManager failed " + df.configName + " " + df.url + ": " + df.error);
                }
            }
        }
        // isRunning is checked again because a doAction callback may have called StopDownLoad;
        // slots freed this frame are refilled at once.
        while (isRunning && loadingList.Count < MaxLoading && waitingList.Count > 0)
        {
            DownLoadFile df = waitingList[0];
            waitingList.RemoveAt(0);
            df.StartDownload();
            loadingList.Add(df);
        }
    }
}
