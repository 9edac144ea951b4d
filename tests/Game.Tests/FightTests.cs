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
    // 替身服务器里刚进入地图的角色, 它收到的消息记在 got 里
    static GameRequests Server(List<Protocol_base> got, out ServerState state, out ServerState.Role role)
    {
        ServerSettings s = new ServerSettings();
        s.ConfigDir = Path.Combine(Application.streamingAssetsPath, "config");
        state = new ServerState();
        CharInfo c = state.CreateChar(state.Register("fighter", "pw"), "hero", 1, 0, 0, s.StartMap, s.StartX, s.StartY);
        role = state.RoleOf((uint)c.cid);
        state.SetOnline(role.cid, got.Add);
        GameRequests req = new GameRequests(s, state);
        req.Enter(role);
        return req;
    }

    // c2s_cast_target_skill 的位流: start_tm, to_iid, sid
    static Dictionary<string, object> Cast(uint to, uint sid)
    {
        BitsArray b = new BitsArray();
        b.write_uint(0, 32);
        b.write_uint(to, 12);
        b.write_uint(sid, 12);
        return new Dictionary<string, object> { { "bits", new BitsArray(b.byte_ary) } };
    }

    // 收到的最后一条 T, 经线上的编码读回(客户端读到的样子)
    static T Last<T>(List<Protocol_base> got) where T : Protocol_base
    {
        byte[] data = got.OfType<T>().Last().writebyte();
        return (T)MsgManager.Decode(new PkgReader(PkgReader.S2C_TYPE_BASE, PkgReader.S2C_RPC_BASE).Push(data, 0, data.Length)[0]);
    }

    // 客户端: 数据, 界面管理(头顶文字)在主角生成之前就有, 角色是战士
    static PlayController World(float x, float z)
    {
        TestWorld.Database();
        GameDataManager.Dispos();
        if (GUIManager.Instance == null)
        {
            new GameObject("GUIManager").AddComponent<GUIManager>();
            Engine.Step();
        }
        LoadConfigManager.svrSkillConfig.LoadSkillConfig(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "config/skils.cxml")));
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

    [Fact]
    public void ServerPutsTheMapsMonstersNearTheStartAndACastTakesTheSkillsDamageUntilDeathAndRespawn()
    {
        List<Protocol_base> got = new List<Protocol_base>();
        ServerState state;
        ServerState.Role role;
        GameRequests req = Server(got, out state, out role);
        Assert.Equal(new uint[] { 1001, 1002, 1003 }, Last<s2c_get_skill_info_res>(got).skills.Select(s => s.skid).OrderBy(s => s));
        MonsterInfo mon = Last<s2c_monster_enter_zone>(got).monsters[0];
        Assert.Equal(2001u, mon.mid);
        ServerSettings start = new ServerSettings();
        Assert.True(Math.Abs((int)mon.x - (int)start.StartX) < 300 && Math.Abs((int)mon.y - (int)start.StartY) < 300);
        Assert.Equal(100, mon.hp);

        req.Handle(role, c2s_cast_target_skill.t_msg_type, Cast(mon.iid, 1002));
        Assert.Equal(mon.iid, Last<s2c_single_skill_res>(got).to_iid);
        Assert.Equal(-60, Last<s2c_attchange>(got).hpchange.hpadd);
        // 没学会的技能不起作用
        req.Handle(role, c2s_cast_target_skill.t_msg_type, Cast(mon.iid, 1004));
        Assert.Equal(40, state.Monsters[mon.iid].hp);
        req.Handle(role, c2s_cast_target_skill.t_msg_type, Cast(mon.iid, 1003));
        Assert.Equal(-40, Last<s2c_attchange>(got).hpchange.hpadd);
        Assert.True(Last<s2c_attchange>(got).hpchange.die);
        Assert.Equal(20, role.exp);

        state.Monsters[mon.iid].respawn_tm = ServerState.Now;
        for (int i = 0; i < 30 && got.OfType<s2c_monster_spawn>().Count() == 0; i++)
        {
            System.Threading.Thread.Sleep(100);
        }
        Assert.Equal(100, Last<s2c_monster_spawn>(got).hp);
    }

    [Fact]
    public void KilledMonsterDropsItsItemWhichItsKillerPicksIntoTheBagOnce()
    {
        List<Protocol_base> got = new List<Protocol_base>();
        ServerState state;
        ServerState.Role role;
        GameRequests req = Server(got, out state, out role);
        MonsterInfo mon = Last<s2c_monster_enter_zone>(got).monsters[0];
        req.Handle(role, c2s_cast_target_skill.t_msg_type, Cast(mon.iid, 1003));
        req.Handle(role, c2s_cast_target_skill.t_msg_type, Cast(mon.iid, 1003));
        s2c_item_droped drop = Last<s2c_item_droped>(got);
        Assert.Equal(101u, drop.itm.id);
        Assert.Equal(mon.x / 100, drop.x);

        Dictionary<string, object> pick = new Dictionary<string, object> { { "dpid", drop.dpid } };
        int held = role.bag.Count;
        req.Handle(role, c2s_pick_dpitem.t_msg_type, pick);
        Assert.Equal(1, Last<s2c_pick_dpitem_res>(got).res);
        Assert.Equal(6u, Last<s2c_item_change>(got).modcnts[0].cnt);
        Assert.Equal(held, role.bag.Count);
        Assert.Equal(6u, role.bag.Find(i => i.tpid == 101).cnt);
        req.Handle(role, c2s_pick_dpitem.t_msg_type, pick);
        Assert.Equal(0, Last<s2c_pick_dpitem_res>(got).res);
        Assert.Equal(6u, role.bag.Find(i => i.tpid == 101).cnt);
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
