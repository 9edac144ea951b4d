/*
 * Checks the settings screen and the automatic switch to low settings. One test clicks through the
 * live game after EnterWorld; the other calls GameManager directly on screens built without a
 * server. Results are read both from Singleton<SystemSettingData> and from what SystemPanel shows
 * or caches.
 */
using GameServer;
using UnityEngine;
using Xunit;

// 设置: 画面等级, 同屏人数; 帧率低时改用低设置
public class SettingsTests
{
    [Fact]
    public void SettingsScreenTogglesChooseTheGraphicLevelAndTheSliderThePlayerNumber()
    {
        // EnterWorld starts the server and logs the hero in. The finally block stops the server
        // even when an assertion fails.
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            SystemPanel panel = GUIManager.SystemPanel;
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_setting");
            TestWorld.Click("GUIManager/SystemPanel/SettingLevel0");
            Assert.Equal(0, Singleton<SystemSettingData>.Instance.GraphicLevel);
            // The chosen level is also kept in the system cache, as a string, under ShowLevel.
            Assert.Equal("0", GameDataManager.systemData.get_cache_data("ShowLevel"));
            TestWorld.Click("GUIManager/SystemPanel/SettingLevel3");
            Assert.Equal(3, Singleton<SystemSettingData>.Instance.GraphicLevel);
            // Choosing level 3 clears the level 0 toggle, so the level toggles act as one group.
            Assert.False(panel.SettingLevelToggles[0].value);

            // A slider value of 0.4 must give 20 shown players, both on the label and in
            // ShowPlayerNumArround.
            Program.Command("slide GUIManager/SystemPanel/showPlayerNum 0.4");
            Assert.Equal("20", panel.showPlayerLabel.text);
            Assert.Equal(20, Singleton<SystemSettingData>.Instance.ShowPlayerNumArround);
            TestWorld.Click("GUIManager/SystemPanel/btn_close");
            Assert.False(panel.gameObject.activeSelf);
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void LowFrameRateOffersLowSettingsAndLeavingTheMapRestoresThem()
    {
        TestWorld.Screens();
        GameManager gm = GameManager.Instance;
        TestWorld.Tips();
        // Level 2 with 10 shown players is the starting point that SwitchSettingBack must restore
        // at the end.
        gm.setSettingLevel(2, 10);

        // 进入需要检测帧率的地图; 检测到平均帧率过低
        gm.AutoCheckSwicthFps();
        // A frame rate of 5, reported after AutoCheckSwicthFps, brings up the system tip.
        // Confirming it sets graphic level 0 and 2 shown players on the panel.
        gm.OnFpsChanged(5);
        UIToolSystemTip tip = UIToolTipManager.Instance.ToolSystemTip;
        Assert.True(tip.gameObject.activeSelf);
        tip.OnClickSure();
        Assert.Equal(0, Singleton<SystemSettingData>.Instance.GraphicLevel);
        Assert.Equal(0, GUIManager.SystemPanel.settingLevel);
        Assert.Equal("2", GUIManager.SystemPanel.showPlayerLabel.text);

        // Switching back restores the level 2 and the 10 players set at the start.
        gm.SwitchSettingBack();
        Assert.Equal(2, Singleton<SystemSettingData>.Instance.GraphicLevel);
        Assert.Equal("10", GUIManager.SystemPanel.showPlayerLabel.text);
    }
}
