using GameServer;
using UnityEngine;
using Xunit;

// 战斗: 技能栏, 打怪, 掉落与拾取, 挂机
public class FightTests
{
    // 地图上离主角最近的活着的怪物
    static BaseController Nearest()
    {
        // Only monsters with hp above 0 count. When two are equally close, the first one found is
        // kept. If none are alive, the result is null.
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

    // 掉了血的怪物
    static BaseController Hurt()
    {
        // Returns the first monster whose hp is below its max, which includes dead ones at 0. The
        // result is null when no monster has been hit.
        foreach (BaseController m in GameObject.Find("ManagerControl/monsterParent").GetComponentsInChildren<BaseController>())
        {
            if (m.components.health.currenthp < m.components.health.maxHp)
            {
                return m;
            }
        }
        return null;
    }

    static string Exp()
    {
        // The label reads current/needed exp, for example "0/1000".
        return TestWorld.Label("GUIManager/MainGUIPanel/expLabel");
    }

    [Fact]
    public void TheLearnedSkillsAreListedAndOnTheBarACastCoolsDownAndALockedSlotCastsNothing()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_skill");
            Assert.Equal("旋风斩 Lv.1", TestWorld.Label("GUIManager/SkillPanel/Page0/SkillList/1002/name"));
            Assert.Equal("冲锋 Lv.1", TestWorld.Label("GUIManager/SkillPanel/Page0/SkillList/1003/name"));
            TestWorld.Click("GUIManager/SkillPanel/btn_close");

            // skill 1002 (level 1) takes 60 hp of a monster near and cools down for 3 seconds: a second press meanwhile casts nothing
            Program.Command("click GUIManager/MainGUIPanel/SkillBar/skillbutton1");
            // Straight after the cast, the cooldown label shows the full 3 seconds.
            Assert.Equal("3", TestWorld.Label("GUIManager/MainGUIPanel/SkillBar/skillbutton1/cdLabel"));
            Assert.True(TestWorld.Until(() => Hurt() != null));
            BaseController mon = Hurt();
            int hp = mon.components.health.currenthp;
            // A monster of 100 hp hit for 60 is down to 40 or less.
            Assert.True(hp <= 40);
            Assert.NotNull(GameObject.Find("GUIManager/MainGUIPanel/SkillBar/skillbutton1/cdMask"));
            // This press falls inside the cooldown.
            Program.Command("click GUIManager/MainGUIPanel/SkillBar/skillbutton1");
            // the slot of level 30 is locked
            Assert.Equal("30级解锁", TestWorld.Label("GUIManager/MainGUIPanel/SkillBar/skillbutton3/skillLock0/locklable0"));
            Program.Command("click GUIManager/MainGUIPanel/SkillBar/skillbutton3");
            Program.Run(30);
            // The hp is unchanged after 30 steps, so neither the press during cooldown nor the
            // locked slot did any damage. The same monster is still the only one hurt.
            Assert.Equal(hp, mon.components.health.currenthp);
            Assert.Equal(mon, Hurt());
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void SkillsKillTheNearestMonsterForItsExpAndAutoFightKillsTheNext()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            Assert.True(TestWorld.Until(() => Nearest() != null));
            BaseController mon = Nearest();
            // The first monster spawns within 3 units of (32, 0, 32).
            Assert.True(Vector3.Distance(mon.transform.position, new Vector3(32, 0, 32)) < 3f);
            Assert.Equal("0/1000", Exp());
            Program.Command("click GUIManager/MainGUIPanel/SkillBar/skillbutton1");
            Assert.True(TestWorld.Until(() => mon.components.health.currenthp < 100));
            Program.Command("click GUIManager/MainGUIPanel/SkillBar/skillbutton2");
            // Each kill is worth 20 exp, so the count goes from 0 to 20.
            Assert.True(TestWorld.Until(() => Exp() == "20/1000"));
            // the dead monster leaves the map (its death played out), it doesn't stand with 0 hp
            Assert.True(TestWorld.Until(() => !mon.gameObject.activeSelf));

            // auto-fight goes for the next one and kills it; a second click stops it
            Program.Command("click GUIManager/MainGUIPanel/autoGameSprite");
            // The sprite reads zd_qx while auto-fight is on and zd_zd once it is off.
            Assert.Equal("zd_qx", GUIManager.MainGUIPanel.autoGameSprite.spriteName);
            // 40 exp means auto-fight has made a second kill.
            Assert.True(TestWorld.Until(() => Exp() == "40/1000", 1500));
            Program.Command("click GUIManager/MainGUIPanel/autoGameSprite");
            Assert.Equal("zd_zd", GUIManager.MainGUIPanel.autoGameSprite.spriteName);
            // Stopping auto-fight leaves the AI with no current action.
            Assert.Null(PlayController.Instance.components.aiMgr.CurAct);
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void AKillDropsItsItemWhichIsPickedUpOntoItsStack()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            int held = PlayerManager.bagPacks.GetItemCount(101);
            // The number of bag cells is saved. If the count is unchanged after pickup, the item
            // joined its stack instead of taking a new cell.
            int cells = PlayerManager.bagPacks.BagItemPackIndexs.Count;
            Transform drops = GameObject.Find("ManagerControl/dropItemParent").transform;
            // the dummy drops a 金疮药 where it died; auto-fight picks it up onto the bag's stack of them
            Program.Command("click GUIManager/MainGUIPanel/autoGameSprite");
            // The drop appears as a child under dropItemParent.
            Assert.True(TestWorld.Until(() => drops.childCount == 1, 1500));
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
        TestWorld.Screens();
        // The class and camp are set before the player is built.
        PlayerManager.characterInfo.carr = 1;
        PlayerManager.characterInfo.camp = 0;
        PlayController pc = TestWorld.Player(2f, 1f);
        AImgr ai = pc.components.aiMgr;
        // The AI's current action is cleared so the kill action is the only one it runs.
        ai.stop();
        // A bare MonsterController with IID 3999, the iid the kill action targets.
        MonsterController dead = new GameObject("dead").AddComponent<MonsterController>();
        dead.IID = 3999;
        ai.doAct(new AIActKillTarget(APP.createGroup("iid", 3999u)));
        // The skill manager's target is set straight to that monster, as if auto-fight had already
        // picked it.
        pc.components.skillmgr._target = dead;
        // The first step releases the target. The second step ends the kill action, leaving the AI
        // free to start another.
        ai.process();
        Assert.Null(pc.components.skillmgr.target);
        ai.process();
        Assert.Null(ai.CurAct);
    }
}
