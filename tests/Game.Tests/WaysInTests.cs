using System;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The ways in, run by the host's typed commands: registering, the character toggles, the way back, drag and Escape;
// the tables and the configs the screens read.
public class WaysInTests
{
    [Fact]
    public void RegisterASecondAccountOnTheLoginScreen()
    {
        StandInServer server = TestWorld.LoginStep(600);
        try
        {
            Program.Command("click LoginPanel/bg/tog_reg");
            Assert.True(LoginPanel.Instance.reg.activeSelf && !LoginPanel.Instance.login.activeSelf);
            Program.Command("type LoginPanel/reg/_reg_username second");
            Program.Command("type LoginPanel/reg/_reg_password pw22");
            // the repeated password is still empty: nothing is sent
            Program.Command("click LoginPanel/reg/btn_reg");
            // Ten frames give any reply time to arrive, so an unchanged form and an empty server
            // list show the click was refused.
            Program.Run(10);
            Assert.True(LoginPanel.Instance.reg.activeSelf && SystemManager.serverList.Count == 0);
            Program.Command("type LoginPanel/reg/_reg_rpassword pw22");
            Program.Command("click LoginPanel/reg/btn_reg");
            // registered, then logged in with it: the server list is there
            Assert.True(TestWorld.Until(() => SystemManager.serverList.Count > 0));
            Assert.Equal("second", SystemManager.Username);
            // signing out brings the login form back
            Program.Command("click LoginPanel/ReturnBtn");
            // Signing out empties the server list, so the next registration or login starts from
            // none.
            Assert.True(LoginPanel.Instance.login.activeSelf && !LoginPanel.Instance.waitPanel.activeSelf && SystemManager.serverList.Count == 0);
        }
        finally
        {
            // Stopped in finally so a failed assertion still ends the server before the next test
            // starts its own.
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void CreateByTheTogglesGoBackThroughSettingsAndDelete()
    {
        StandInServer server = TestWorld.LoginStep(600);
        try
        {
            Program.Command("type LoginPanel/login/_username test");
            Program.Command("type LoginPanel/login/_password " + server.Settings.Password);
            Program.Command("click LoginPanel/login/btn_Login");
            // Either the notice or the wait screen may come first, so both are accepted and the
            // notice is closed.
            Assert.True(TestWorld.Until(() => LoginPanel.Instance.notice.activeSelf || LoginPanel.Instance.waitPanel.activeSelf));
            Program.Command("click LoginPanel/notice/btn_close");
            // Used only for its wait, its result unchecked: the quick button is clicked after
            // realtimeSinceStartup passes 1.1 s.
            TestWorld.Until(() => Time.realtimeSinceStartup > 1.1f);
            Program.Command("click LoginPanel/waitPanel/btn_quick");
            Assert.True(TestWorld.Until(() => GameObject.Find("CharacterBuilder/sexToggleParent/btn_sex1") != null));
            Program.Run(5);
            Program.Command("click CharacterBuilder/sexToggleParent/btn_sex1");
            Program.Command("click CharacterBuilder/carrToggleParent/btn_job2");
            // the chosen job's description shows, the others' don't
            Assert.True(GameObject.Find("CharacterBuilder/2") != null && GameObject.Find("CharacterBuilder/1") == null && GameObject.Find("CharacterBuilder/3") == null);
            Program.Command("type CharacterBuilder/mCharBuilderPanel/playerName mage");
            Program.Command("click CharacterBuilder/mCharBuilderPanel/btn_creat");
            Assert.True(TestWorld.Until(() => SceneManager.GetActiveScene().name == Scenes.MapLevel && GameObject.Find("GUIManager/MainGUIPanel/FunctionBtns") != null));
            // These match the toggles clicked above: btn_job2 gives carr 2, btn_sex1 gives sex 1.
            Assert.Equal(2, (int)PlayerManager.characterInfo.carr);
            Assert.Equal(1, (int)PlayerManager.characterInfo.sex);

            // a drag turns the camera rig; Escape closes the open screen
            float before = GameObject.Find("FreeLookCam").transform.eulerAngles.y;
            Program.Command("drag 40 0");
            Assert.NotEqual(before, GameObject.Find("FreeLookCam").transform.eulerAngles.y);
            Program.Command("click GUIManager/MainGUIPanel/FunctionBtns/btn_setting");
            Assert.True(GUIManager.SystemPanel.gameObject.activeSelf);
            Program.Command("key Escape");
            Assert.False(GUIManager.SystemPanel.gameObject.activeSelf);

            // back to the login's wait screen, into the character list, and the character deleted
            Program.Command("click GUIManager/MainGUIPanel/FunctionBtns/btn_setting");
            Program.Command("click GUIManager/SystemPanel/btn_changerole");
            Assert.True(TestWorld.Until(() => LoginPanel.Instance != null && LoginPanel.Instance.waitPanel.activeSelf));
            Program.Command("click LoginPanel/waitPanel/btn_quick");
            // The name typed at creation shows in the list's first slot, which proves the list
            // came back from the server.
            Assert.True(TestWorld.Until(() => CharacterBuilder.instance != null && CharacterBuilder.instance.mChar_c_1_name.text == "mage"));
            Program.Command("click CharacterBuilder/mCharChoosePanel/btn_del");
            Program.Command("click CharacterBuilder/delTip/btn_sure");
            // With its only character deleted the list is empty and the builder form shows again.
            Assert.True(TestWorld.Until(() => CharacterBuilder.instance.mCharBuilderPanel.activeSelf && SystemManager.instance.mCharList.Count == 0));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void TheTablesAndTheConfigsDownloadedAfterTheLoginFillTheScreens()
    {
        // a new start: no server config read yet
        LoadConfigManager.DisposSvrConfig();
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            // the level config came from the config service, each difficulty under its lv
            Cross.Variant level = LoadConfigManager.svrLevelConfig.get_level_data(4);
            Assert.Equal(2, level["diff_lvl"][2]["lv"]._int);
            Assert.Equal(300, level["diff_lvl"][2]["score_awd_tm"][1]["tm"]._int);
            // the copy map's cards: named by the language table, their level from the level config
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_copymap");
            // Grid child 2 reads the third level: the cards are numbered from 0.
            Assert.Equal("关卡:第三关", TestWorld.Label("GUIManager/Pad_CopyMap/cardGrid/2/UpText"));
            Assert.Equal("1", TestWorld.Label("GUIManager/Pad_CopyMap/cardGrid/2/LevelText"));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }
}
