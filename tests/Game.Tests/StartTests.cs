using System;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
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
        StandInServer server = TestWorld.StartServer();
        try
        {
            SceneManager.LoadScene("UpdateStep");
            Assert.True(TestWorld.Until(DialogShown));
            Program.Command("click ConfirmDialogUpdate/btn_confirm");
            Assert.True(TestWorld.Until(() => SceneManager.GetActiveScene().name == "LoginStep"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(server.Settings.UpdateDir, "config/maps.cxml")), File.ReadAllBytes(local + "config/maps.cxml"));
            Assert.Contains("config/maps.cxml,", File.ReadAllText(local + "rr.dat"));

            DateTime written = File.GetLastWriteTimeUtc(local + "config/maps.cxml");
            Engine.Reset();
            Scenes.Register();
            SceneManager.LoadScene("UpdateStep");
            Assert.True(TestWorld.Until(() => SceneManager.GetActiveScene().name == "LoginStep" || DialogShown()));
            Assert.Equal("LoginStep", SceneManager.GetActiveScene().name);
            Assert.Equal(written, File.GetLastWriteTimeUtc(local + "config/maps.cxml"));
        }
        finally
        {
            server.Stop();
            Engine.Reset();
        }
    }
}
