using System;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    static StandInServer StartServer()
    {
        ServerSettings s = ServerSettings.FromEnvironment(Path.GetDirectoryName(Application.dataPath));
        s.HttpPort = FreePort();
        s.TcpPort = FreePort();
        StandInServer server = new StandInServer(s);
        server.Start();
        Engine.Reset();
        Scenes.Server = s;
        Scenes.Register();
        return server;
    }

    static int FreePort()
    {
        System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // Steps frames at the game's frame rate, as the host does, until the condition holds; false when it never does.
    static bool StepUntil(Func<bool> done, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done())
            {
                return true;
            }
            Engine.Step();
            System.Threading.Thread.Sleep((int)(Engine.FrameTime * 1000f));
        }
        return done();
    }

    static void Click(string path)
    {
        GameObject.Find(path).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Engine.Step();
    }

    static bool DialogShown()
    {
        GameObject go = GameObject.Find("ConfirmDialogUpdate");
        return go != null && go.activeInHierarchy && ConfirmDialogUpdate.Instance != null && ConfirmDialogUpdate.Instance.confirmButtonAction != null;
    }

    [Fact]
    public void UpdateDownloadsTheChangedFileOnceThenFindsNothing()
    {
        string local = Application.persistentDataPath + AssetBundles.AssetBundleManagerNew.AssetBundleDir;
        // a fresh machine: nothing downloaded yet
        if (Directory.Exists(local))
        {
            Directory.Delete(local, true);
        }
        StandInServer server = StartServer();
        try
        {
            SceneManager.LoadScene("UpdateStep");
            Assert.True(StepUntil(DialogShown));
            Click("ConfirmDialogUpdate/btn_confirm");
            Assert.True(StepUntil(() => SceneManager.GetActiveScene().name == "LoginStep"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(server.Settings.UpdateDir, "config/maps.cxml")), File.ReadAllBytes(local + "config/maps.cxml"));
            Assert.Contains("config/maps.cxml,", File.ReadAllText(local + "rr.dat"));

            DateTime written = File.GetLastWriteTimeUtc(local + "config/maps.cxml");
            Engine.Reset();
            Scenes.Register();
            SceneManager.LoadScene("UpdateStep");
            Assert.True(StepUntil(() => SceneManager.GetActiveScene().name == "LoginStep" || DialogShown()));
            Assert.Equal("LoginStep", SceneManager.GetActiveScene().name);
            Assert.Equal(written, File.GetLastWriteTimeUtc(local + "config/maps.cxml"));
        }
        finally
        {
            server.Stop();
            Engine.Reset();
        }
    }

    [Fact]
    public void LoginCreateAndEnterTheWorldOnLoopback()
    {
        StandInServer server = StartServer();
        try
        {
            SceneManager.LoadScene("LoginStep");
            Assert.True(StepUntil(() => LoginPanel.Instance != null && GameManager.AssetbundleNewInitialized));

            LoginPanel.Instance._username.value = "test";
            LoginPanel.Instance._password.value = "wrong";
            Click("LoginPanel/login/btn_Login");
            Assert.True(StepUntil(() => LoginPanel.Instance.tips.activeSelf));
            Assert.Equal("账号或密码错误", LoginPanel.Instance.tips.GetComponentInChildren<UILabel>().text);

            LoginPanel.Instance._password.value = server.Settings.Password;
            Click("LoginPanel/login/btn_Login");
            Assert.True(StepUntil(() => SystemManager.serverList.ContainsKey(server.Settings.ServerId) && (LoginPanel.Instance.notice.activeSelf || LoginPanel.Instance.waitPanel.activeSelf)));
            LoginPanel.Instance.OnClickCloseNotice();
            // the server buttons ignore clicks within a second of the last one (LoginPanel.cacheServer)
            StepUntil(() => Time.realtimeSinceStartup > 1.1f);
            Click("LoginPanel/waitPanel/btn_quick");
            Assert.True(StepUntil(() => CharacterBuilder.instance != null));

            CharacterBuilder.instance.playerName.value = "hero";
            Click("CharacterBuilder/mCharBuilderPanel/btn_creat");
            Assert.True(StepUntil(() => SceneManager.GetActiveScene().name == Scenes.MapLevel && MapManager.Instance != null && MapManager.Instance.currentId == server.Settings.StartMap && !SystemManager.IsChangingMap));
            Assert.Equal("hero", SystemManager.instance.mCharList[0].name);

            // in the world the server answers from its state: a team the player leads, the welcome mail whose items go into the bag
            GameDataManager.teamData.create_teamToLtpid(0, 0, 1, false);
            Assert.True(StepUntil(() => GameDataManager.teamData.team_id != 0 && GameDataManager.mailData._mail_list.Count == 1));
            Assert.True(GameDataManager.teamData.isLeader);
            int held = server.State.RoleOf(PlayerManager.characterInfo.cid).bag.Count;
            GameDataManager.mailData.get_mail_item(GameDataManager.mailData._mail_list[0].id);
            Assert.True(StepUntil(() => PlayerManager.characterInfo.name == "hero" && server.State.RoleOf(PlayerManager.characterInfo.cid).bag.Count == held + 1));
        }
        finally
        {
            NetworkManager.ClientHandle.Disconnect();
            server.Stop();
            Engine.Reset();
        }
    }
}
