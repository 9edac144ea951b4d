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
    static void Click(string path)
    {
        Assert.True(GameObject.Find(path) != null, "not found: " + path);
        Program.Command("click " + path);
    }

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
            Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            Click("GUIManager/FriendPanel/Toggle_4");
            Click("GUIManager/FriendPanel/btn_add");
            Program.Command("type GUIManager/FriendPanel/friendName bob");
            Click("GUIManager/FriendPanel/addfriendPanel/btn_sure");
            Assert.True(TestWorld.Until(() => bob.Last<s2c_become_buddy>() != null && GameDataManager.buddyData.getBuddyCnt(1) == 1));
            bob.Send(new c2s_add_buddy { cid = hero, type = 1 });
            Click("GUIManager/FriendPanel/Toggle_1");
            Assert.True(TestWorld.Until(() => GameDataManager.buddyData.getOLBuddyCnt(1) == 1));

            // team: create, invite the friend, he accepts; only the leader hands over the lead; bob, made leader, kicks hero
            Click("GUIManager/MainGUIPanel/teamBtn");
            Click("GUIManager/TeamScript/CreatTeamBtn");
            Assert.True(TestWorld.Until(() => GameDataManager.teamData.team_id != 0));
            Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            Click("GUIManager/FriendPanel/listParent/template_firend0(Clone)");
            Click("GUIManager/FriendPanel/FriendOptPanel/btn_invite");
            bob.Wait<s2c_invite_join_team>();
            bob.Send(new c2s_cofirm_invite_join_team { cid = hero, cofirmed = true });
            Assert.True(TestWorld.Until(() => GUIManager.MainGUIPanel.teamLabel.text.Contains("bob")));
            bob.Send(new c2s_change_team_leader { cid = bob.cid });
            Program.Run(15);
            Assert.Equal(hero, GameDataManager.teamData.team_leader);
            Click("GUIManager/MainGUIPanel/teamContainer");
            Click("GUIManager/TeamScript/teamMember1");
            Click("GUIManager/UIToolTipManager/ToolCheckInfoTip/promoteToCap");
            Assert.True(TestWorld.Until(() => GameDataManager.teamData.team_leader == bob.cid));
            bob.Send(new c2s_kick_team_member { cid = hero });
            Assert.True(TestWorld.Until(() => GameDataManager.teamData.team_id == 0 && GUIManager.MainGUIPanel.teamLabel.text == string.Empty));

            // private chat reaches bob; removing him reaches both lists
            Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            Click("GUIManager/FriendPanel/listParent/template_firend0(Clone)");
            Click("GUIManager/FriendPanel/FriendOptPanel/btn_private");
            Program.Command("type GUIManager/chattingroomPanel/input hello bob");
            Assert.True(TestWorld.Until(() => GUIManager.chattingroomPanel.privateChatCid == bob.cid));
            Click("GUIManager/chattingroomPanel/btn_send");
            Assert.Equal("hello bob", bob.Wait<s2c_chat_msg>().msg);
            Assert.True(TestWorld.Until(() => GUIManager.chattingroomPanel.msgLabel.text == "hello bob"));
            Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            Click("GUIManager/FriendPanel/listParent/template_firend0(Clone)");
            Click("GUIManager/FriendPanel/FriendOptPanel/btn_del");
            Assert.True(TestWorld.Until(() => GameDataManager.buddyData.getBuddyCnt(1) == 0 && bob.Last<s2c_rmv_buddy_res>() != null));

            // bob leaves the game: he goes from view
            bob.Dispose();
            Assert.True(TestWorld.Until(() => Bob(bob.cid) == null));

            // mail: the welcome mail opens; with its item still in it, it can't be deleted; its item goes into the bag, then it is deleted
            int held = PlayerManager.bagPacks.BagItemPackIndexs.Count;
            Click("GUIManager/MainGUIPanel/FunctionBtns/btn_mail");
            Click("GUIManager/mailPanel/mailParant/template_mail0(Clone)");
            Assert.True(TestWorld.Until(() => GUIManager.MailPanel.mailTitle.text.Length > 0));
            Click("GUIManager/mailPanel/btn_del");
            Assert.True(TestWorld.Until(() => UIToolTipManager.Instance.ToolPopTip.msgLabel.text == "邮件里还有未领取的附件，不能删除"));
            Click("GUIManager/mailPanel/btn_get");
            Assert.True(TestWorld.Until(() => GameDataManager.mailData._mail_list[0].itms_cnt == 0 && PlayerManager.bagPacks.BagItemPackIndexs.Count == held + 1));
            Click("GUIManager/mailPanel/btn_del");
            Click("GUIManager/UIToolTipManager/ToolSystemTip/btnSure");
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
}
