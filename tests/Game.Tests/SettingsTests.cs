using System;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SettingsScreenTogglesChooseTheGraphicLevelAndTheSliderThePlayerNumber()
    {
        TestWorld.Database();
        SystemPanel panel = GUIManager.SystemPanel;
        panel.ShowPad(true);
        Engine.Step();
        panel.transform.Find("SettingLevel0").gameObject.SendMessage("OnClick");
        Assert.Equal(0, Singleton<SystemSettingData>.Instance.GraphicLevel);
        Assert.Equal("0", GameDataManager.systemData.get_cache_data("ShowLevel"));
        panel.transform.Find("SettingLevel3").gameObject.SendMessage("OnClick");
        Assert.Equal(3, Singleton<SystemSettingData>.Instance.GraphicLevel);
        Assert.False(panel.SettingLevelToggles[0].value);

        panel.showPlayerNum.value = 0.4f;
        Assert.Equal("20", panel.showPlayerLabel.text);
        Assert.Equal(20, Singleton<SystemSettingData>.Instance.ShowPlayerNumArround);
        panel.transform.Find("btn_close").gameObject.SendMessage("OnClick");
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void WithTheClientAddressSetTheUpdateStepHandsItToThePlatform()
    {
        ServerSettings s = ServerSettings.FromEnvironment(Path.GetDirectoryName(Application.dataPath));
        s.ApkUrl = "http://127.0.0.1/game.apk";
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
        Assert.Contains("DownLoadNewApk(http://127.0.0.1/game.apk)", log.ToString());
        Assert.DoesNotContain("update step DownLoadFiles", log.ToString());
    }
}
