/*
 * Runs the UpdateStep scene against StandInServer in three cases: downloading the changed files,
 * running the hotfix that ships with the update, and handing an app download address to the
 * platform. Each test cleans up in finally. The ones that load the hotfix also remove the xLua
 * patch for NineContent.SetResetCnt, and every test resets the engine. The platform test captures
 * Console output and asserts on it only after the original writer is restored.
 */
using System;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using XLua;
using Xunit;

// The start: the update step, its hotfix, and the platform's own update
public class StartTests
{
    /// <summary>
    /// The update dialog counts as shown only when its object is active in the hierarchy and
    /// ConfirmDialogUpdate has a confirm action set.
    /// </summary>
    static bool DialogShown()
    {
        GameObject go = GameObject.Find("ConfirmDialogUpdate");
        return go != null && go.activeInHierarchy && ConfirmDialogUpdate.Instance != null && ConfirmDialogUpdate.Instance.confirmButtonAction != null;
    }

    // the shipped patch stays with the process: the tests after these run unpatched
    static void Unpatch()
    {
        // Passing nil to xlua.hotfix removes the Lua replacement for NineContent.SetResetCnt.
        LuaBindingManager.luaenv.DoString("xlua.hotfix(CS.NineContent, 'SetResetCnt', nil)");
    }

    [Fact]
    public void UpdateDownloadsTheChangedFileOnceThenFindsNothing()
    {
        string local = Application.persistentDataPath + AssetBundles.AssetBundleManagerNew.AssetBundleDir;
        // a fresh machine: nothing downloaded yet
        if (Directory.Exists(local))
        {
            // The download folder under persistentDataPath is deleted first, so the first run
            // treats every changed file as new.
            Directory.Delete(local, true);
        }
        StandInServer server = TestWorld.StartServer();
        try
        {
            SceneManager.LoadScene("UpdateStep");
            Assert.True(TestWorld.Until(DialogShown));
            Program.Command("click ConfirmDialogUpdate/btn_confirm");
            // After confirming, the scene must move on to LoginStep. The downloaded maps.cxml must
            // match the server's update copy byte for byte, and rr.dat must list it.
            Assert.True(TestWorld.Until(() => SceneManager.GetActiveScene().name == "LoginStep"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(server.Settings.UpdateDir, "config/maps.cxml")), File.ReadAllBytes(local + "config/maps.cxml"));
            Assert.Contains("config/maps.cxml,", File.ReadAllText(local + "rr.dat"));

            // The file's write time is saved so the second run can show that the file was not
            // written again.
            DateTime written = File.GetLastWriteTimeUtc(local + "config/maps.cxml");
            // Engine.Reset and Scenes.Register start over against the same server and the same
            // local files. This time LoginStep must come without the dialog.
            Engine.Reset();
            Scenes.Register();
            SceneManager.LoadScene("UpdateStep");
            Assert.True(TestWorld.Until(() => SceneManager.GetActiveScene().name == "LoginStep" || DialogShown()));
            Assert.Equal("LoginStep", SceneManager.GetActiveScene().name);
            Assert.Equal(written, File.GetLastWriteTimeUtc(local + "config/maps.cxml"));
        }
        finally
        {
            // Runs even on failure: removes the hotfix, stops the server and resets the engine.
            Unpatch();
            server.Stop();
            Engine.Reset();
        }
    }

    [Fact]
    public void TheUpdateStepRunsTheShippedHotfixWhichTheTowerPageShows()
    {
        StandInServer server = TestWorld.StartServer();
        try
        {
            SceneManager.LoadScene("UpdateStep");
            // Whether the dialog appears depends on what the download folder already holds, so the
            // test handles both cases and goes on once LoginStep and the asset bundles are ready.
            Assert.True(TestWorld.Until(() => SceneManager.GetActiveScene().name == "LoginStep" || DialogShown()));
            if (DialogShown())
            {
                Program.Command("click ConfirmDialogUpdate/btn_confirm");
            }
            Assert.True(TestWorld.Until(() => LoginPanel.Instance != null && GameManager.AssetbundleNewInitialized));
            // IntoWorld carries on from the login screen that this test has already reached.
            TestWorld.IntoWorld(server);
            // Assets/Update/hotfix/1.txt: the resets left read as a sentence
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_copymap");
            TestWorld.Click("GUIManager/Pad_CopyMap/btn_tower");
            Assert.Equal("今日剩余次数: 2", TestWorld.Label("GUIManager/Pad_CopyMap/NineContentObj/ResetCnt"));
        }
        finally
        {
            Unpatch();
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void WithTheClientAddressSetTheUpdateStepHandsItToThePlatform()
    {
        // The settings come from the environment with ApkUrl set, so UpdateStep must take the
        // platform path and not download files.
        ServerSettings s = ServerSettings.FromEnvironment(Path.GetDirectoryName(Application.dataPath));
        s.ApkUrl = "http://127.0.0.1/game.apk";
        // Console output is sent to log for five frames. The original writer is restored in
        // finally, before any assertion runs.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Engine.Reset();
            Scenes.Server = s;
            Scenes.Register();
            SceneManager.LoadScene("UpdateStep");
            for (int i = 0; i < 5; i++)
            {
                Engine.Step();
            }
        }
        finally
        {
            Console.SetOut(console);
            Scenes.Server = null;
            Engine.Reset();
        }
        // The log must show DownLoadNewApk called with the address and no DownLoadFiles step.
        Assert.Contains("DownLoadNewApk(http://127.0.0.1/game.apk)", log.ToString());
        Assert.DoesNotContain("update step DownLoadFiles", log.ToString());
    }
}
