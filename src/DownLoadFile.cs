/*
 * Holds one file's download record: its version entry, retry and save-failure counts, request URL,
 * WWW request and state. StartDownload builds a cache-busting server URL for entries that are
 * neither config nor local, opens the request and marks it Downloading. DisPose unloads any loaded
 * asset bundle and then releases the request.
 */
using System;
using UnityEngine;
using Mogo.Util;
using DownloadState = DownloadFilesManager.DownloadState;

    public class DownLoadFile {

        public GameFileVersionConfig gameFile;

        public int retryTime;

        public int saveFailedTime;

        public string url;

        public DownloadState state;

        public string error;

        public WWW www;

        public bool isConfig;

        public string configName;

        public NetSocket.OnConfigLoadComplate doAction;

        public bool LoadLocal;

        public DownLoadFile(GameFileVersionConfig gameFile)

        {

          // The XLua constructor delegate runs first, but the field setup below still runs after
          // it.
          if (_c__Hitfix0_ctor != null) 

          {

            _c__Hitfix0_ctor(this, gameFile);

          }

          configName = string.Empty;

          this.gameFile = gameFile;

          state = DownloadState.Waiting;

        }

    #region hotfix stuffs

        private static XLua.__Gen_Hotfix_Delegate3 _c__Hitfix0_ctor = null;
        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_StartDownload = null;

        public void StartDownload()

        {

          if (__Hitfix0_StartDownload != null)

          {

            __Hitfix0_StartDownload(this);

            return;

          }

          try

          {

             if(!isConfig && this.gameFile.useLocal == 0)

             {

               // Spaces become %20, and a random query number from 1 to 999 is appended, so repeat
               // attempts use differing URLs; for config or local entries, url must already be
               // set.
               url = DownloadFilesManager.ServerPath + this.gameFile.filename.Replace(" ", "%20") + "?" + UnityEngine.Random.Range(1,1000);

             }

             www = new WWW(url);

             state = DownloadState.Downloading;

          }

          catch (Exception ex)

          {

            DebugTrace.Log(ex);

            throw;

          }

        }



        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_DisPose = null;

        public   void DisPose()

        {

          if (__Hitfix0_DisPose != null)

          {

            __Hitfix0_DisPose(this);

            return;

          }

          if (www != null)

          {

             // The bundle is only touched when the request finished without an error;
             // Unload(false) frees the bundle but keeps assets already loaded from it.
             if(www.error == null && www.isDone)

             {

                 if(www.assetBundle != null)

                     www.assetBundle.Unload(false);

             }

            www.Dispose();

            www = null;

          }

        }

    #endregion

    }
