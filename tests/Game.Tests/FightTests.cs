using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using Xunit;

// 战斗: 技能栏, 打怪, 掉落与拾取, 挂机
public class FightTests
{
    // 客户端: 数据, 界面管理(头顶文字)在主角生成之前就有, 角色是战士
    static PlayController World(float x, float z)
    {
        TestWorld.Screens();
        PlayerManager.characterInfo.carr = 1;
        PlayerManager.characterInfo.camp = 0;
        return PlayerJobsTests.Player(x, z);
    }

    [Fact]
    public void SkillButtonPressStartsItsCooldownWhichBlocksTheNextCastAndALockedSlotCastsNothing()
    {
        PlayController pc = World(0.5f, 0.5f);
        GUIManager.MainGUIPanel.ShowPad(true);
        Engine.Step();
        PlayerSkillUseController bar = PlayerSkillUseController.Instance;
        using (TestWorld.Server server = new TestWorld.Server())
        {
            s2c_get_skill_info_res info = new s2c_get_skill_info_res();
            info.skills = new List<skillsInfo> {
                new skillsInfo { skid = 1001, sklvl = 1 },
                new skillsInfo { skid = 1002, sklvl = 1, bkid = 1, bk_lvl = 1 } };
            info.books = new List<skillbooks> { new skillbooks { bkid = 1, bk_lvl = 1 } };
            TestWorld.Receive(info);
            Assert.Equal(SystemManager.database.GetLanguagePark("ui_text", "30js"), bar.skillbutton3.locklable.text);

            bar.skillbutton1.skillGo.SendMessage("OnClick");
            Engine.Step();
            SkillCoolDownCom cd = bar.skillbutton1.skillGo.GetComponent<SkillCoolDownCom>();
            Assert.True(cd.cdMask.gameObject.activeSelf);
            Assert.Equal("3", cd.cdLabel.text);
            Assert.False(pc.components.skillmgr.UseSkill(bar.skillbutton1.skillId));
            Assert.False(pc.components.skillmgr.UseSkill(bar.skillbutton3.skillId));
        }
    }

    // 地图上离主角最近的怪物
    static BaseController Nearest()
    {
        BaseController best = null;
        foreach (BaseController m in GameObject.Find("ManagerControl/monsterParent").GetComponentsInChildren<BaseController>())
        {
            if (m.components.health.currenthp > 0 && (best == null || Vector3.Distance(m.transform.position, PlayController.Instance.CacheTrans.position) < Vector3.Distance(best.transform.position, PlayController.Instance.CacheTrans.position)))
            {
                best = m;
            }
        }
        return best;
    }

    [Fact]
    public void SkillsFromTheBarHurtTheNearestMonsterAndTheKillGivesItsExpAndADropThatIsPickedUpOntoItsStack()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            Assert.True(TestWorld.Until(() => Nearest() != null));
            BaseController mon = Nearest();
            Assert.True(Vector3.Distance(mon.transform.position, new Vector3(32, 0, 32)) < 3f);
            Assert.Equal(100, mon.components.health.maxHp);
            Assert.Equal("0/1000", TestWorld.Label("GUIManager/MainGUIPanel/expLabel"));
            Program.Command("click GUIManager/MainGUIPanel/SkillBar/skillbutton1");
            // 技能1002(1级)打掉60血
            Assert.True(TestWorld.Until(() => mon.components.health.currenthp < 100));
            Assert.True(mon.components.health.currenthp <= 40);
            Program.Command("click GUIManager/MainGUIPanel/SkillBar/skillbutton2");
            Assert.True(TestWorld.Until(() => TestWorld.Label("GUIManager/MainGUIPanel/expLabel") == "20/1000"));
            Transform drops = GameObject.Find("ManagerControl/dropItemParent").transform;
            Assert.True(TestWorld.Until(() => drops.childCount == 1));
            // 死了的怪物从地图上消失(死亡动作跑完), 不留着0血站着
            Assert.True(TestWorld.Until(() => !mon.gameObject.activeSelf));

            // 挂机去捡起掉落: 同一物品叠在原来的格子上
            int held = PlayerManager.bagPacks.GetItemCount(101);
            int cells = PlayerManager.bagPacks.BagItemPackIndexs.Count;
            Program.Command("click GUIManager/MainGUIPanel/autoGameSprite");
            Assert.True(TestWorld.Until(() => PlayerManager.bagPacks.GetItemCount(101) == held + 1, 1500));
            Assert.Equal(cells, PlayerManager.bagPacks.BagItemPackIndexs.Count);
            Program.Command("click GUIManager/MainGUIPanel/autoGameSprite");
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void AutoFightLetsGoOfADeadTargetSoTheKillEndsAndTheNextCanStart()
    {
        PlayController pc = World(2f, 1f);
        AImgr ai = pc.components.aiMgr;
        ai.stop();
        MonsterController dead = new GameObject("dead").AddComponent<MonsterController>();
        dead.IID = 3999;
        ai.doAct(new AIActKillTarget(APP.createGroup("iid", 3999u)));
        pc.components.skillmgr._target = dead;
        ai.process();
        Assert.Null(pc.components.skillmgr.target);
        ai.process();
        Assert.Null(ai.CurAct);
    }
}
