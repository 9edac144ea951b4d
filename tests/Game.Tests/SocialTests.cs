/*
 * Plays friends, private chat, teams and mail from end to end. The hero is driven by clicks on the
 * UI, while the other players are TestWorld.Peer objects that connect to the same StandInServer
 * over loopback and send protocol messages themselves. Each test enters the world first, then
 * alternates between clicking, sending from peers and polling with TestWorld.Until, which runs
 * frames until a condition holds. A peer's socket is read only when Wait or Last is called, so
 * those calls are what pull in the messages that have arrived. Every test closes its peers and
 * stops the server in finally, so a failed assertion still stops the server and resets the engine.
 */
using GameServer;
using NetSocket.Request;
using UnityEngine;
using Xunit;

// 好友和私聊, 组队, 邮件: 主角在界面上点按钮, 其他玩家经游戏自己的协议连上同一服务器
[Collection("engine")]
public class SocialTests
{
    /// <summary>
    /// Looks for the remote player's object under RemotePlayerManager's parent by the name
    /// "RemotePlayer_" followed by the cid. Returns null while that player is not spawned or after
    /// he has gone.
    /// </summary>
    static GameObject Remote(uint cid)
    {
        Transform t = RemotePlayerManager.Instance.remotePlayerParent.transform.Find("RemotePlayer_" + cid);
        return t != null ? t.gameObject : null;
    }

    [Fact]
    public void AFriendAddedByNameIsListedOnlineGetsAPrivateMessageAndIsRemoved()
    {
        StandInServer server = TestWorld.EnterWorld();
        TestWorld.Peer bob = null;
        try
        {
            // This is the cid bob names when he adds the hero back.
            uint hero = PlayerManager.characterInfo.cid;
            bob = new TestWorld.Peer(server, "bob");
            // 同一地图同一线上的玩家看得见对方
            Assert.True(TestWorld.Until(() => Remote(bob.cid) != null));

            // add by name, bob befriends back, the list shows him online
            TestWorld.Befriend("bob");
            // Adding bob by name reaches him as s2c_become_buddy. He then adds the hero with type
            // 1, and Toggle_1 shows the list whose online count for type 1 must reach 1.
            Assert.True(TestWorld.Until(() => bob.Last<s2c_become_buddy>() != null));
            bob.Send(new c2s_add_buddy { cid = hero, type = 1 });
            TestWorld.Click("GUIManager/FriendPanel/Toggle_1");
            Assert.True(TestWorld.Until(() => GameDataManager.buddyData.getOLBuddyCnt(1) == 1));

            // private chat reaches bob; removing him reaches both lists
            TestWorld.Click("GUIManager/FriendPanel/listParent/template_firend0(Clone)");
            // btn_private points the chat panel at bob. The test waits until privateChatCid equals
            // bob's cid before it sends, so the message is addressed to him.
            TestWorld.Click("GUIManager/FriendPanel/FriendOptPanel/btn_private");
            Program.Command("type GUIManager/chattingroomPanel/input hello bob");
            Assert.True(TestWorld.Until(() => GUIManager.chattingroomPanel.privateChatCid == bob.cid));
            TestWorld.Click("GUIManager/chattingroomPanel/btn_send");
            // Wait blocks on bob's socket until the chat message arrives. The hero's own label
            // must then show the same text.
            Assert.Equal("hello bob", bob.Wait<s2c_chat_msg>().msg);
            Assert.True(TestWorld.Until(() => GUIManager.chattingroomPanel.msgLabel.text == "hello bob"));
            // The friend panel is opened again and bob selected again before deleting. Success
            // needs the hero's count back at 0 and bob's receipt of s2c_rmv_buddy_res.
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            TestWorld.Click("GUIManager/FriendPanel/listParent/template_firend0(Clone)");
            TestWorld.Click("GUIManager/FriendPanel/FriendOptPanel/btn_del");
            Assert.True(TestWorld.Until(() => GameDataManager.buddyData.getBuddyCnt(1) == 0 && bob.Last<s2c_rmv_buddy_res>() != null));

            // bob leaves the game: he goes from view
            bob.Dispose();
            // Waits until the hero's scene no longer holds bob's remote player object.
            Assert.True(TestWorld.Until(() => Remote(bob.cid) == null));
        }
        finally
        {
            // This runs also when an assertion stopped the test before the bob.Dispose above.
            if (bob != null)
            {
                bob.Dispose();
            }
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void TheLeaderInvitesAFriendTakesAJoinRequestAfterRefusingItOnceAndAllEnterTheTeamLevelWhenTheyConfirm()
    {
        StandInServer server = TestWorld.EnterWorld();
        TestWorld.Peer bob = null;
        TestWorld.Peer cara = null;
        try
        {
            uint hero = PlayerManager.characterInfo.cid;
            bob = new TestWorld.Peer(server, "bob");
            cara = new TestWorld.Peer(server, "cara");
            // bob must be a friend before the friend menu can invite him. cara joins by request
            // instead, so she is never befriended.
            TestWorld.Befriend("bob");

            // the team made for its level is published; the friend menu invites bob, who accepts
            TestWorld.Click("GUIManager/MainGUIPanel/teamBtn");
            // Choosing btn_baoshifb before creating makes the team for that level; the wait checks
            // team_ltpid 2 as well as a nonzero team_id.
            TestWorld.Click("GUIManager/TeamScript/list2Tween/btn_baoshifb");
            TestWorld.Click("GUIManager/TeamScript/CreatTeamBtn");
            Assert.True(TestWorld.Until(() => GameDataManager.teamData.team_id != 0 && GameDataManager.teamData.team_ltpid == 2));
            // alone, the level that needs two is not entered
            TestWorld.Click("GUIManager/TeamScript/enterCopyBtn");
            // Entering with one member must fail, with a pop tip saying the team is short of
            // members.
            Assert.True(TestWorld.Until(() => TestWorld.PopTip() == "队伍人数不足"));
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_friend");
            TestWorld.Click("GUIManager/FriendPanel/Toggle_1");
            TestWorld.Click("GUIManager/FriendPanel/listParent/template_firend0(Clone)");
            TestWorld.Click("GUIManager/FriendPanel/FriendOptPanel/btn_invite");
            // bob answers only after the invite has reached him. cofirmed set to true makes him a
            // member, which shows once his name is in the main panel's team label.
            bob.Wait<s2c_invite_join_team>();
            bob.Send(new c2s_cofirm_invite_join_team { cid = hero, cofirmed = true });
            Assert.True(TestWorld.Until(() => GUIManager.MainGUIPanel.teamLabel.text.Contains("bob")));

            // cara asks to join: refused once, then taken
            uint team = GameDataManager.teamData.team_id;
            // cara's request shows up as BottomTip6 on the main panel. Refusing it sends cara
            // s2c_refuse_join_team_req, which carries the team id.
            cara.Send(new c2s_join_team_req { team_id = team });
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/MainGUIPanel/BottomTip6") != null));
            TestWorld.Click("GUIManager/MainGUIPanel/BottomTip6");
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTeamTip/JoinPage/btn_refuse");
            Assert.Equal(team, cara.Wait<s2c_refuse_join_team_req>().team_id);
            cara.Send(new c2s_join_team_req { team_id = team });
            Assert.True(TestWorld.Until(() => GameObject.Find("GUIManager/MainGUIPanel/BottomTip6") != null));
            // the second request has reached the leader's screen: the refused one took nobody in
            Assert.DoesNotContain("cara", GUIManager.MainGUIPanel.teamLabel.text);
            TestWorld.Click("GUIManager/MainGUIPanel/BottomTip6");
            // Agreeing this time adds cara, and her name then shows in the team label.
            TestWorld.Click("GUIManager/UIToolTipManager/ToolTeamTip/JoinPage/btn_agree");
            Assert.True(TestWorld.Until(() => GUIManager.MainGUIPanel.teamLabel.text.Contains("cara")));

            // the leader asks to enter the team's level; when both have said yes, all three are in it
            TestWorld.Click("GUIManager/MainGUIPanel/teamContainer");
            // teamContainer opens the team screen again before enterCopyBtn is clicked, now with
            // three members.
            TestWorld.Click("GUIManager/TeamScript/enterCopyBtn");
            // Each member waits for an s2c_create_team_res with tp 6 before confirming with tp 4
            // and back set to true. The Last call in the condition drains pending bytes from the
            // socket, so got is current when Exists scans it.
            foreach (TestWorld.Peer member in new[] { bob, cara })
            {
                // the client asks once the server has said the team can go: frames run meanwhile
                Assert.True(TestWorld.Until(() => member.Last<s2c_create_team_res>() != null && member.got.Exists(m => m is s2c_create_team_res && ((s2c_create_team_res)m).tp == 6)));
                member.Send(new c2s_create_team { tp = 4, back = true });
            }
            // The hero counts as in the level when levelData says so, the copy guide panel exists
            // and no map change is under way. Each peer must also receive s2c_enter_lvl_res.
            Assert.True(TestWorld.Until(() => GameDataManager.levelData.in_level && GameObject.Find("GUIManager/CopyGuidePanel") != null && !SystemManager.IsChangingMap));
            Assert.NotNull(bob.Wait<s2c_enter_lvl_res>());
            Assert.NotNull(cara.Wait<s2c_enter_lvl_res>());
        }
        finally
        {
            // Each peer that was created is closed before the server stops.
            if (bob != null)
            {
                bob.Dispose();
            }
            if (cara != null)
            {
                cara.Dispose();
            }
            TestWorld.Stop(server);
        }
    }

    [Fact]
    public void TheWelcomeMailOpensKeepsItsItemUntilTakenAndIsThenDeleted()
    {
        StandInServer server = TestWorld.EnterWorld();
        try
        {
            // with its item still in it, it can't be deleted; its item goes into the bag, then it is deleted
            int held = PlayerManager.bagPacks.BagItemPackIndexs.Count;
            TestWorld.Click("GUIManager/MainGUIPanel/FunctionBtns/btn_mail");
            TestWorld.Click("GUIManager/mailPanel/mailParant/template_mail0(Clone)");
            // A non-empty mail title shows that the mail's contents have been loaded.
            Assert.True(TestWorld.Until(() => GUIManager.MailPanel.mailTitle.text.Length > 0));
            TestWorld.Click("GUIManager/mailPanel/btn_del");
            // Deleting while the item is still attached is refused, with a pop tip saying that
            // unclaimed attachments block deletion.
            Assert.True(TestWorld.Until(() => TestWorld.PopTip() == "邮件里还有未领取的附件，不能删除"));
            TestWorld.Click("GUIManager/mailPanel/btn_get");
            // After btn_get, the first mail has no items left and the bag holds exactly one more
            // slot.
            Assert.True(TestWorld.Until(() => GameDataManager.mailData._mail_list[0].itms_cnt == 0 && PlayerManager.bagPacks.BagItemPackIndexs.Count == held + 1));
            TestWorld.Click("GUIManager/mailPanel/btn_del");
            // Deleting now asks for confirmation through the system tip. btnSure confirms it, and
            // the mail list must then be empty.
            TestWorld.Click("GUIManager/UIToolTipManager/ToolSystemTip/btnSure");
            Assert.True(TestWorld.Until(() => GameDataManager.mailData._mail_list.Count == 0));
        }
        finally
        {
            TestWorld.Stop(server);
        }
    }
}
