/*
 * Downloads a list of versioned game files from a server path into the local assets folder, at
 * most three at a time, and reports the outcome through Event_AllComplete. InitState sets the
 * static local and streaming paths. StartDownload builds one DownloadFile per entry, totals their
 * sizes and asks for confirmation, and Update only starts calling DoDownLoadFile after the user
 * confirms. Each DoDownLoadFile call starts waiting files, retries failed requests, writes
 * finished bytes to disk and appends a line for each saved file to a local version list; once no
 * file is left waiting or downloading, it calls AllCompleted. Each method first defers to its XLua
 * delegate when one is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Mogo.Util;
using XLua;

    public class DownloadFilesManager {

        /// <summary>
        /// Set by StartDownload and cleared on a final failure or by AllCompleted; while it is
        /// false, DoDownLoadFile returns at once.
        /// </summary>
        public bool startDownloading;

        /// <summary>
        /// Recomputed on each scheduling pass, and true only when no file is Waiting or
        /// Downloading.
        /// </summary>
        public bool allCompleted;

        public int maxThread;

        /// <summary>
        /// Counts active requests, not OS threads; it is raised when a file starts and reset to the
        /// length of downloadingFiles when a file succeeds.
        /// </summary>
        public int currentThread;

        public int maxRetryTime;

        /// <summary>
        /// Minimum seconds between scheduling passes, compared against Time.time minus
        /// lastUpdateTime.
        /// </summary>
        public float updateInterval;

        public float lastUpdateTime;

        /// <summary>
        /// Name of the text file in LocalAssetsPath that receives one filename,md5,size line per
        /// saved file.
        /// </summary>
        private string LocalVersionFileName;

        public List<DownloadFile> downloadingFiles;

        public List<DownloadFile> totalDownloadFiles;

        private List<GameFileVersionConfig> waitingUpdateFileList;

        public int totalFileSize;

        public int totalFileCounrt;

        public int downLoadedFileCount;

        /// <summary>
        /// Only the confirm callback in StartDownload sets this; Update does nothing until then.
        /// </summary>
        private bool canDownLoad;

        private List<GameFileVersionConfig> completedFileList;

        private static string localAssetsPath;

        private static string streamAssetsPath;

        private static string serverPath;

        private string curDownLoadFileInfor;

        public static System.Action<bool> Event_AllComplete;

        /// <summary>
        /// Called with each file's entry right after its bytes are written, before the file is
        /// marked Success.
        /// </summary>
        public System.Action<GameFileVersionConfig> CurDownCallBack;

        /// <summary>
        /// The defaults are three parallel requests, three retries per file and a half-second
        /// interval; the lastUpdateTime of -1 lets the first pass clear the interval check.
        /// </summary>
        public DownloadFilesManager()

        {

          if (_c__Hitfix0_ctor != null) 

          {

            _c__Hitfix0_ctor(this);

          }

          maxThread = 3;

          maxRetryTime = 3;

          updateInterval = 0.5f;

          lastUpdateTime = -1f;

          LocalVersionFileName = "rr.dat";

          downloadingFiles = new List<DownloadFile>();

          totalDownloadFiles = new List<DownloadFile>();

          completedFileList = new List<GameFileVersionConfig>();

        }

    #region hotfix stuffs

        private static XLua.__Gen_Hotfix_Delegate0 _c__Hitfix0_ctor = null;

        private static XLua.__Gen_Hotfix_Delegate303 __Hitfix0_get_CompletedFileList = null;

        private List<GameFileVersionConfig> CompletedFileList 

        {

          get 

          {

            if (__Hitfix0_get_CompletedFileList != null) 

            {

              return __Hitfix0_get_CompletedFileList(this);

            }

            return completedFileList;

          }

        }



        private static XLua.__Gen_Hotfix_Delegate72 __Hitfix0_get_LocalAssetsPath = null;

        public static string LocalAssetsPath 

        {

          get 

          {

            if (__Hitfix0_get_LocalAssetsPath != null) 

            {

              return __Hitfix0_get_LocalAssetsPath();

            }

            return localAssetsPath;

          }

        }



        private static XLua.__Gen_Hotfix_Delegate72 __Hitfix0_get_StreamingAssetsPath = null;

        public static string StreamingAssetsPath 

        {

          get 

          {

            if (__Hitfix0_get_StreamingAssetsPath != null) 

            {

              return __Hitfix0_get_StreamingAssetsPath();

            }

            return streamAssetsPath;

          }

        }



        private static XLua.__Gen_Hotfix_Delegate72 __Hitfix0_get_ServerPath = null;

        public static string ServerPath 

        {

          get 

          {

            if (__Hitfix0_get_ServerPath != null) 

            {

              return __Hitfix0_get_ServerPath();

            }

            return serverPath;

          }

        }

        private static XLua.__Gen_Hotfix_Delegate149 __Hitfix0_WriteFileToDisk = null;

        /// <summary>
        /// A false result counts as a failed save, and DoDownLoadFile retries the save on later
        /// passes.
        /// </summary>
        private bool WriteFileToDisk(string path, byte[] bytes)

        {

          if (__Hitfix0_WriteFileToDisk != null)

          {

            return __Hitfix0_WriteFileToDisk(this, path, bytes);

          }

          return UtilityTools.WriteFileToDisk(path, bytes);

        }

        private static XLua.__Gen_Hotfix_Delegate29 __Hitfix0_Completed = null;

        /// <summary>
        /// When there is no listener, the result is dropped.
        /// </summary>
        private void Completed(bool allOk)

        {

          if (__Hitfix0_Completed != null)

          {

            __Hitfix0_Completed(this, allOk);

            return;

          }

          if (Event_AllComplete != null)

          {

            Event_AllComplete(allOk);

          }

        }



        private static XLua.__Gen_Hotfix_Delegate278 __Hitfix0_InitState = null;

        /// <summary>
        /// The local and streaming paths are statics, read when URLs are built and files are saved,
        /// and shared by every manager instance.
        /// </summary>
        public   void InitState(string umLocalAssetsPath, string umStreamAssetsPath, string curDownLoadFileInfor)

        {

          if (__Hitfix0_InitState != null)

          {

            __Hitfix0_InitState(this, umLocalAssetsPath, umStreamAssetsPath, curDownLoadFileInfor);

            return;

          }

          localAssetsPath = umLocalAssetsPath;

          streamAssetsPath = umStreamAssetsPath;

          this.curDownLoadFileInfor = curDownLoadFileInfor;

        }



        private static XLua.__Gen_Hotfix_Delegate18 __Hitfix0_StartDownload = null;

        /// <summary>
        /// The passed list is kept by reference, so StopAllDownload and AllCompleted later change
        /// the caller's list.
        /// </summary>
        public   void StartDownload(List<GameFileVersionConfig> updateMangeWaitingUpdateFileList, string umServerPath)

        {

          if (__Hitfix0_StartDownload != null)

          {

            __Hitfix0_StartDownload(this, updateMangeWaitingUpdateFileList, umServerPath);

            return;

          }

          completedFileList.Clear();

          waitingUpdateFileList = updateMangeWaitingUpdateFileList;

          serverPath = umServerPath;

          allCompleted = false;

          startDownloading = true;

          // StopAllDownload puts each unfinished entry back on waitingUpdateFileList, and the loop
          // below turns that list into fresh DownloadFile records.
          if (totalDownloadFiles.Count > 0)

          {

            //如果还有没下载完的，就主动关闭，需要重新下载

            StopAllDownload();

          }

          totalDownloadFiles.Clear();

          for (int i = 0; i < waitingUpdateFileList.Count; i++)

          {

            var tmpdown = new DownloadFile(waitingUpdateFileList[i]);

            totalDownloadFiles.Add(tmpdown);

          }

          //计算总大小，用于原始的不选择更新组件来更新所有内容

          for (int i = 0; i < totalDownloadFiles.Count; i++)

          {

            var totalChild = totalDownloadFiles[i];

            // Sizes are summed in bytes; for example, files of 1048576 and 524288 bytes give
            // 1572864, which is shown below as 1.50 MB.
            totalFileSize += totalChild.gameFile.fileSize;

          }

          // Downloading is held until the user confirms; the callback sets canDownLoad and moves
          // UpdateManager to the DownLoadFiles step.
          UpdateManager.Instance.ShowConfirm("提示", "有资源可以更新,请注意切换到WiFi网络\n,预计更新[ffff00]" + ((float)totalFileSize / (1024f * 1024f)).ToString("f2") + "MB[-]", "确定", delegate()

          {

            canDownLoad = true;

            UpdateManager.Instance.SetCurStep(UpdateStep_Base.Step.DownLoadFiles);

          },

               string.Empty);

        }



        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_StopAllDownload = null;

        /// <summary>
        /// Active requests are dropped by clearing their www reference and are marked Cancel; each
        /// entry not yet at Success goes back on waitingUpdateFileList, and the active list and
        /// counter are reset.
        /// </summary>
        private void StopAllDownload()

        {

          if (__Hitfix0_StopAllDownload != null)

          {

            __Hitfix0_StopAllDownload(this);

            return;

          }

          foreach (var item in totalDownloadFiles)

          {

            if (item.state == DownloadState.Downloading)

            {

              //直接释放下载

              item.www = null;

              item.state = DownloadState.Cancel;

            }

            if (item.state != DownloadState.Success)

            {

              waitingUpdateFileList.Add(item.gameFile);

            }

          }

          totalDownloadFiles.Clear();

          downloadingFiles.Clear();

          currentThread = 0;

        }



        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_Update = null;

        public   void Update()

        {

          if (__Hitfix0_Update != null)

          {

            __Hitfix0_Update(this);

            return;

          }

          if (canDownLoad)

          {

            DoDownLoadFile();

          }

        }



        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_DoDownLoadFile = null;

        /// <summary>
        /// Each call has two phases: a scheduling pass, gated by the interval and a free slot, and
        /// then a check of every active request. Once a scheduling pass has found nothing Waiting
        /// or Downloading, the next call goes to AllCompleted instead.
        /// </summary>
        private   void DoDownLoadFile()

        {

          if (__Hitfix0_DoDownLoadFile != null)

          {

            __Hitfix0_DoDownLoadFile(this);

            return;

          }

          if (!startDownloading) return;

          if (!allCompleted)

          {

            if ((Time.time - lastUpdateTime) >= updateInterval && maxThread > currentThread)

            {

              //分线程处理

              allCompleted = true;

              for (int i = 0; i < totalDownloadFiles.Count; i++)

              {

                //检查线程下载进度

                var tmpChild = totalDownloadFiles[i];

                if (tmpChild.state == DownloadState.Downloading || tmpChild.state == DownloadState.Waiting)

                {

                  allCompleted = false;

                }

                // Waiting, Fail and Cancel files are started here, while Downloading, Success and
                // SaveFail files are skipped. The loop stops once currentThread reaches maxThread;
                // for example, with three slots and five waiting files, only the first three
                // start.
                if (tmpChild.state != DownloadState.Downloading && tmpChild.state != DownloadState.Success && tmpChild.state != DownloadState.SaveFail)

                {

                  // start new child thread

                  tmpChild.StartDownload();

                  downloadingFiles.Add(tmpChild);/// add new downloading thread

                  currentThread++;//open child thread

                  if (currentThread >= maxThread) break; // over max thread

                }

              }

            }

            try

            {

              //循环检查每个线程下载状态

              for (var i = downloadingFiles.Count - 1; i >= 0; i--)

              {

                // Walking from the end keeps the indices valid when a finished entry is removed
                // with RemoveAt.
                var tmpChild = downloadingFiles[i];

                // A missing request is logged and a retry dialog is shown, but the checks below
                // still run for this entry.
                if (tmpChild.www == null)

                {

                  LoggerHelper.Error("DownloadManager-->DoDownLoadFile()Update Url Is Null", true);

                  ShowConfirm("更新失败", "获取文件地址失败", "重试", delegate()

                  {

                    UpdateManager.Instance.ChangeAssetIpAndTryAgain();

                  },"update Error");

                }



                if (tmpChild.www != null && tmpChild.www.isDone)

                {

                  if (tmpChild.www.error != null)

                  {

                    var LogError = string.Empty;

                    if (tmpChild.www.error != null)

                    {

                      LogError = tmpChild.www.error;

                    }

                    else

                    {

                      LogError = "内容为空";

                    }

                    tmpChild.error = tmpChild.www.error; //error!! try get new www

                    LoggerHelper.Error(string.Format("DownloadManager-->DoDownLoadFile()Update Fail : {0}\r\n{1}\r\n{2}", tmpChild.gameFile.filename, tmpChild.www.url,LogError), true);



                    // retryTime counts failed requests; with maxRetryTime 3, a file gets its first
                    // attempt plus three restarts, and the fourth error marks it Fail and stops
                    // the whole run.
                    tmpChild.retryTime += 1;

                    if (tmpChild.retryTime <= maxRetryTime)

                    {

                      tmpChild.www.Dispose();

                      tmpChild.www = null;

                      tmpChild.StartDownload();

                    }

                    else //超过最大次数，失败

                    {

                      // The URL goes into the log text before the request is disposed.
                      string failStr = string.Format("DownloadManager-->DoDownLoadFile()超过总次数Update Fail : {0}\r\n{1}\r\n{2}", tmpChild.gameFile.filename, tmpChild.www.url,LogError);

                      tmpChild.www.Dispose();

                      tmpChild.www = null;

                      LoggerHelper.Info(string.Format("DownloadManager-->DoDownLoadFile()===>filename:{0}downLoadFail", tmpChild.gameFile.filename), true);

                      ShowConfirm("更新失败", "更新失败，请稍后重试。", "重试", () => { UpdateManager.Instance.ChangeAssetIpAndTryAgain(); }, failStr);

                      startDownloading = false;

                      tmpChild.state = DownloadState.Fail;

                    }

                  }

                  else

                  {

                    // saveFailedTime counts every save attempt, including a successful one; after
                    // a failed save the request is kept, so the next pass writes the same bytes
                    // again, and the fourth failure marks the file SaveFail.
                    tmpChild.saveFailedTime++;

                    bool isCreate = WriteFileToDisk(LocalAssetsPath + tmpChild.gameFile.filename, tmpChild.www.bytes);

                    if (isCreate)

                    {

                      if(CurDownCallBack != null)
                      {
                        CurDownCallBack(tmpChild.gameFile);
                      }

                      tmpChild.state = DownloadState.Success; // mark child thread is over

                      // Goes through the CompletedFileList property, so an XLua getter can supply
                      // the list.
                      CompletedFileList.Add(tmpChild.gameFile);

                      tmpChild.www.Dispose();

                      tmpChild.www = null;

                    }

                    else if (tmpChild.saveFailedTime > maxRetryTime)

                    {

                      LoggerHelper.Info(string.Format("存入本地失败===>filename:{0}downLoadFail", tmpChild.gameFile.filename), true);

                      tmpChild.state = DownloadState.SaveFail;

                      string str_failLog = "存入本地失败," + LocalAssetsPath + tmpChild.gameFile.filename;

                      ShowConfirm("更新失败", "存入本地失败，请稍后重试。", "重试", () => { UpdateManager.Instance.ChangeAssetIpAndTryAgain(); }, str_failLog);

                      startDownloading = false;

                      tmpChild.www.Dispose();

                      tmpChild.www = null;

                    }

                  }

                }

                // The break below records at most one success per call: the entry leaves the
                // active list, the slot count follows the list length, and a line is appended to
                // the local version file, such as a.ab,x,2048 for file a.ab with md5 x and size
                // 2048.
                if (tmpChild.state == DownloadState.Success)

                {

                  downloadingFiles.RemoveAt(i);

                  currentThread = downloadingFiles.Count;

                  var str = string.Format("{0},{1},{2}\n", tmpChild.gameFile.filename, tmpChild.gameFile.md5text, tmpChild.gameFile.fileSize);

                  UtilityTools.AppendTextToDisk(LocalAssetsPath + LocalVersionFileName, str);

                  downLoadedFileCount++;

                  break;

                }

              }

            }

            catch (Exception ex)

            {

              LoggerHelper.Warning("DownloadManager-->DoDownLoadFile()==>ex:" + ex.ToString(), true);

              throw;

            }

          }

          else

          {

            AllCompleted();

          }

        }



        private static XLua.__Gen_Hotfix_Delegate304 __Hitfix0_ShowConfirm = null;

        /// <summary>
        /// Logs str_logContent as an error and then shows a one-button dialog through
        /// ConfirmDialogUpdate.
        /// </summary>
        private void ShowConfirm(string title, string content, string confirmText, System.Action confirmAction,string str_logContent = "update Error")

        {

          if (__Hitfix0_ShowConfirm != null)

          {

            __Hitfix0_ShowConfirm(this, title, content, confirmText, confirmAction, str_logContent);

            return;

          }

          LoggerHelper.Error(str_logContent, true);

          ConfirmDialogUpdate.Instance.ShowConfirm(title, content, confirmText, confirmAction);

        }

        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_AllCompleted = null;

        /// <summary>
        /// Rebuilds waitingUpdateFileList with only the entries not at Success, and passes
        /// Completed true only when no such entry exists.
        /// </summary>
        private   void AllCompleted()

        {

          if (__Hitfix0_AllCompleted != null)

          {

            __Hitfix0_AllCompleted(this);

            return;

          }

          startDownloading = false;

          bool result = true;

          waitingUpdateFileList.Clear();

          foreach (var item in totalDownloadFiles)

          {

            if (item.state != DownloadState.Success)

            {

              result = false;

              waitingUpdateFileList.Add(item.gameFile);

            }

          }

          Completed(result);
        }

    #endregion

        /// <summary>
        /// The per-file record the manager uses: StartDownload builds the URL, resets progress,
        /// opens the request and starts the CheckFileDownloadingProgress coroutine on
        /// UpdateManager's step behaviour, with this record as its argument.
        /// </summary>
        public class DownloadFile
        {
            public GameFileVersionConfig gameFile;

            public int retryTime;

            public int saveFailedTime;

            public string url;

            public DownloadState state;

            public string error;

            public WWW www;

            public float progress;

            public DownloadFile(GameFileVersionConfig gameFile)
            {
                this.gameFile = gameFile;
                state = DownloadState.Waiting;
            }

            public void StartDownload()
            {
                try
                {
                    if (gameFile.useLocal == 0)
                    {
                        url = DownloadFilesManager.ServerPath + gameFile.filename.Replace(" ", "%20") + "?" + UnityEngine.Random.Range(1, 1000);
                    }
                    else
                    {
                        // Local entries use the directory of the streaming assets path plus the
                        // filename, with no random query.
                        url = Path.GetDirectoryName(DownloadFilesManager.StreamingAssetsPath) + gameFile.filename.Replace(" ", "%20");
                    }
                    progress = 0f;
                    www = new WWW(url);
                    state = DownloadState.Downloading;
                    UpdateManager.Instance.stepInfor.Mono.StartCoroutine("CheckFileDownloadingProgress", this);
                }
                catch (Exception ex)
                {
                    LoggerHelper.Warning("DownloadManager-->StartDownload()==>ex:" + ex.ToString(), true);
                    throw;
                }
            }
        }

        /// <summary>
        /// The scheduling pass starts Waiting, Fail and Cancel entries again, but not Success or
        /// SaveFail entries.
        /// </summary>
        public enum DownloadState
        {
            Waiting = 0,
            Downloading = 1,
            Success = 2,
            Fail = 3,
            Cancel = 4,
            SaveFail = 5,
        }

    }
