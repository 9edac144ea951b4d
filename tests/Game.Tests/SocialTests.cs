using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("engine")]
public class SocialTests
{
    static GameObject Bob(uint cid)
    {
        Transform t = RemotePlayerManager.Instance.remotePlayerParent.transform.Find("RemotePlayer_" + cid);
        return t != null ? t.gameObject : null;
    }

    [Fact]
    public void FriendTeamPrivateChatAndWelcomeMailWithASecondPlayer()
    {
        StandInServer server = TestWorld.EnterWorld();
        TestWorld.Peer bob = null;
        try
        {
            uint hero = PlayerManager.characterInfo.cid;
            bob = new TestWorld.Peer(server, "bob");
            // 同一地图同一线上的玩家看得见对方
            Assert.True(TestWorld.Until(() => Bob(bob.cid) != null));

            // friends: add by name, bob befriends back, the list shows him online
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            TestWorld.Click("GUIManager/FriendPanel/Toggle_4");
            TestWorld.Click("GUIManager/FriendPanel/btn_add");
            Program.Command("type GUIManager/FriendPanel/friendName bob");
            TestWorld.Click("GUIManager/FriendPanel/addfriendPanel/btn_sure");
            Assert.True(TestWorld.Until(() => bob.Last<s2c_become_buddy>() != null && GameDataManager.buddyData.getBuddyCnt(1) == 1));
            bob.Send(new c2s_add_buddy { cid = hero, type = 1 });
            TestWorld.Click("GUIManager/FriendPanel/Toggle_1");
            Assert.True(TestWorld.Until(() => GameDataManager.buddyData.getOLBuddyCnt(1) == 1));

            // team: create, invite the friend, he accepts; only the leader hands over the lead; bob, made leader, kicks hero
            TestWorld.Click("GUIManager/MainGUIPanel/teamBtn");
            TestWorld.Click("GUIManager/TeamScript/CreatTeamBtn");
            Assert.True(TestWorld.Until(() => GameDataManager.teamData.team_id != 0));
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            TestWorld.Click("GUIManager/FriendPanel/listParent/template_firend0(Clone)");
            TestWorld.Click("GUIManager/FriendPanel/FriendOptPanel/btn_invite");
            bob.Wait<s2c_invite_join_team>();
            bob.Send(new c2s_cofirm_invite_join_team { cid = hero, cofirmed = true });
            Assert.True(TestWorld.Until(() => GUIManager.MainGUIPanel.teamLabel.text.Contains("bob")));
            bob.Send(new c2s_change_team_leader { cid = bob.cid });
            Program.Run(15);
            Assert.Equal(hero, GameDataManager.teamData.team_leader);
            TestWorld.Click("GUIManager/MainGUIPanel/teamContainer");
            TestWorld.Click("GUIManager/TeamScript/teamMember1");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolCheckInfoTip/promoteToCap");
            Assert.True(TestWorld.Until(() => GameDataManager.teamData.team_leader == bob.cid));
            bob.Send(new c2s_kick_team_member { cid = hero });
            Assert.True(TestWorld.Until(() => GameDataManager.teamData.team_id == 0 && GUIManager.MainGUIPanel.teamLabel.text == string.Empty));

            // private chat reaches bob; removing him reaches both lists
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            TestWorld.Click("GUIManager/FriendPanel/listParent/template_firend0(Clone)");
            TestWorld.Click("GUIManager/FriendPanel/FriendOptPanel/btn_private");
            Program.Command("type GUIManager/chattingroomPanel/input hello bob");
            Assert.True(TestWorld.Until(() => GUIManager.chattingroomPanel.privateChatCid == bob.cid));
            TestWorld.Click("GUIManager/chattingroomPanel/btn_send");
            Assert.Equal("hello bob", bob.Wait<s2c_chat_msg>().msg);
            Assert.True(TestWorld.Until(() => GUIManager.chattingroomPanel.msgLabel.text == "hello bob"));
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            TestWorld.Click("GUIManager/FriendPanel/listParent/template_firend0(Clone)");
            TestWorld.Click("GUIManager/FriendPanel/FriendOptPanel/btn_del");
            Assert.True(TestWorld.Until(() => GameDataManager.buddyData.getBuddyCnt(1) == 0 && bob.Last<s2c_rmv_buddy_res>() != null));

            // bob leaves the game: he goes from view
            bob.Dispose();
            Assert.True(TestWorld.Until(() => Bob(bob.cid) == null));

            // mail: the welcome mail opens; with its item still in it, it can't be deleted; its item goes into the bag, then it is deleted
            int held = PlayerManager.bagPacks.BagItemPackIndexs.Count;
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_mail");
            TestWorld.Click("GUIManager/mailPanel/mailParant/template_mail0(Clone)");
            Assert.True(TestWorld.Until(() => GUIManager.MailPanel.mailTitle.text.Length > 0));
            TestWorld.Click("GUIManager/mailPanel/btn_del");
            Assert.True(TestWorld.Until(() => UIToolTipManager.Instance.ToolPopTip.msgLabel.text == "邮件里还有未领取的附件，不能删除"));
            TestWorld.Click("GUIManager/mailPanel/btn_get");
            Assert.True(TestWorld.Until(() => GameDataManager.mailData._mail_list[0].itms_cnt == 0 && PlayerManager.bagPacks.BagItemPackIndexs.Count == held + 1));
            TestWorld.Click("GUIManager/mailPanel/btn_del");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolSystemTip/btnSure");
            Assert.True(TestWorld.Until(() => GameDataManager.mailData._mail_list.Count == 0));
        }
        finally
        {
            if (bob != null)
            {
                bob.Dispose();
            }
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void AJoinRequestToAPublishedTeamShowsToTheLeaderWhoRefusesOnceThenAccepts()
    {
        StandInServer server = TestWorld.EnterWorld();
        TestWorld.Peer bob = null;
        try
        {
            // the team with a target is published
            TestWorld.Click("GUIManager/MainGUIPanel/teamBtn");
            TestWorld.Click("GUIManager/TeamScript/CreatTeamBtn");
            Assert.True(TestWorld.Until(() => GameDataManager.teamData.team_id != 0));
            TestWorld.Click("GUIManager/TeamScript/list2Tween/btn_baoshifb");
            TestWorld.Click("GUIManager/TeamScript/AddGoalBtn");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolDialogTip/btnSure");
            Program.Run(15);

            bob = new TestWorld.Peer(server, "bob");
            uint team = GameDataManager.teamData.team_id;
            bob.Send(new c2s_join_team_req { team_id = team });
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/MainGUIPanel/BottomTip6") != null));
            TestWorld.Click("GUIManager/MainGUIPanel/BottomTip6");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTeamTip/JoinPage/btn_refuse");
            Assert.Equal(team, bob.Wait<s2c_refuse_join_team_req>().team_id);
            Assert.DoesNotContain("bob", GUIManager.MainGUIPanel.teamLabel.text);

            bob.Send(new c2s_join_team_req { team_id = team });
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/MainGUIPanel/BottomTip6") != null));
            TestWorld.Click("GUIManager/MainGUIPanel/BottomTip6");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTeamTip/JoinPage/btn_agree");
            Assert.True(TestWorld.Until(() => GUIManager.MainGUIPanel.teamLabel.text.Contains("bob")));
        }
        finally
        {
            if (bob != null)
            {
                bob.Dispose();
            }
            TestWorld.Stop(server);
        }
    }
}
