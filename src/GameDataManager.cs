/*
 * Keeps one shared instance of each gameplay data object in public static fields and sends
 * incoming server messages to them. On first use of the class, the static constructor creates
 * every object through Init. It then registers MsgManager handlers: team messages first, then
 * buddy messages, then the rest. Handlers that forward to a data object read its static field only
 * when a message arrives, so Dispos can rebuild every object with Init and later messages reach
 * the new objects without registering again. A few handlers act outside the data objects: the two
 * team refusal messages show a pop tip, and the lotpt message writes straight to
 * PlayerManager.characterInfo.
 */
using System.Collections.Generic;
using NetSocket;
using NetSocket.Request;
using Mogo.Util;

/// <summary>
/// 游戏数据管理: 保存各个玩法的数据对象
/// </summary>
public class GameDataManager
{
    /// <summary>
    /// All of these fields are public and writable, and Init overwrites every one of them. Any code
    /// that keeps its own reference to one of these objects still holds the old object after Init
    /// runs.
    /// </summary>
    public static LevelData levelData;
    public static TeamData teamData;
    public static MissionData missionData;
    public static ClanData clanData;
    public static BuddyData buddyData;
    public static Cross.RMissionData rmissionData;
    public static NewActivityData newActivityData;
    public static MailData mailData;
    public static LGUINewKfActivityData lguiNewKfActivityData;
    public static ItemData itemData;
    public static PlayerFunData playerFunData;
    public static CardData cardData;
    public static SkillData skillData;
    public static DmissionData dmissionData;
    public static AchivesData achivesData;
    public static SystemData systemData;
    public static OlAwardData olAwardData;
    public static PlayerEnterData playerEnterData;
    public static MarryData marryData;
    public static AwardData awardData;
    public static ActivityData activityData;
    public static VipInfoData vipInfoData;
    public static GeneralData generalData;
    public static WorldBossData worldboss;
    public static ChatData chatData;
    public static EducationData educationData;

    /// <summary>
    /// The C# runtime runs this once, before the first access to any static member, so the objects
    /// exist and the handlers are registered even if nobody calls Init. Init runs first so that
    /// each field already holds an object by the time a handler can fire. If an outside call to
    /// Init is the first access, every object is created twice: once here and once for that call.
    /// </summary>
    static GameDataManager()
    {
        Init();
        // This is the only place handlers are registered, so each message type gets its handler
        // exactly once per run.
        _addTeamListeners();
        _addBuddyListeners();
        _addDataListeners();
    }

    /// <summary>
    /// 创建全部数据对象
    /// </summary>
    public static void Init()
    {
        // Each call replaces all twenty-six objects and registers no handlers, so calling it
        // repeatedly never doubles handlers. Whatever state a new object starts with comes from
        // its own constructor.
        levelData = new LevelData();
        teamData = new TeamData();
        missionData = new MissionData();
        clanData = new ClanData();
        buddyData = new BuddyData();
        rmissionData = new Cross.RMissionData();
        newActivityData = new NewActivityData();
        mailData = new MailData();
        lguiNewKfActivityData = new LGUINewKfActivityData();
        itemData = new ItemData();
        playerFunData = new PlayerFunData();
        cardData = new CardData();
        skillData = new SkillData();
        dmissionData = new DmissionData();
        achivesData = new AchivesData();
        systemData = new SystemData();
        olAwardData = new OlAwardData();
        playerEnterData = new PlayerEnterData();
        marryData = new MarryData();
        awardData = new AwardData();
        activityData = new ActivityData();
        vipInfoData = new VipInfoData();
        generalData = new GeneralData();
        worldboss = new WorldBossData();
        chatData = new ChatData();
        educationData = new EducationData();
    }

    /// <summary>
    /// 切换角色时清空所有数据
    /// (消息只在静态构造时登记一次, 登记的处理都转给当前的数据对象, 所以这里只需重建对象)
    /// </summary>
    public static void Dispos()
    {
        // Nothing is cleared in place. The old objects simply stop being referenced by these
        // fields.
        Init();
    }

    //队伍数据(TeamData)的消息
    static void _addTeamListeners()
    {
        // Each lambda reads teamData when the message arrives. A method group such as
        // teamData.add_req would bind to whatever object existed at registration and would keep
        // calling it after Dispos.
        MsgManager.AddListener<s2c_join_team_req>(data => teamData.add_req(data));
        // Only the cid from the cancel message is passed on, so the pending request is removed by
        // that id alone.
        MsgManager.AddListener<s2c_cancel_join_team_req>(data => teamData.remove_req(data.cid));
        MsgManager.AddListener<s2c_player_join_team>(data => teamData.add_teammate(data));
        MsgManager.AddListener<s2c_leave_team>(data => teamData.remove_teammate(data));
        MsgManager.AddListener<s2c_member_att_change>(data => teamData.refresh_teammate_RemotePlayerData(data));
        MsgManager.AddListener<s2c_publish_team_res>(data => teamData.publish_team_res(data));
        MsgManager.AddListener<s2c_get_pubed_team_res>(data => teamData.pulished_team_res(data));
        MsgManager.AddListener<s2c_invite_join_team>(data => teamData.OnInviteAddTeam(data));
        MsgManager.AddListener<s2c_team_change>(data => teamData.OnTeamChange(data));
        MsgManager.AddListener<s2c_room_operate_res>(data => teamData.OnRoomOperateRes(data));
        // These four go to the static methods below, which also read teamData at call time.
        MsgManager.AddListener<s2c_create_team_res>(_onCreateTeamRes);
        MsgManager.AddListener<s2c_join_team_res>(_onJoinTeamRes);
        MsgManager.AddListener<s2c_change_team_leader>(_onChangeTeamLeader);
        MsgManager.AddListener<s2c_team_setting>(_onTeamSetting);
        // For both refusal messages, the language entry from the "gamedata" table (teamdata7 or
        // teamdata8) is passed with data.name to DebugTrace.Printf, and the result is shown as a
        // SYSMSG_TYPE_MIDMSG pop tip. No team state changes.
        MsgManager.AddListener<s2c_refuse_invite_join_team>(data => UIToolTipManager.Instance.ShowPopTipMessage(DebugTrace.Printf(SystemManager.database.GetLanguagePark("gamedata", "teamdata7"), data.name), PopTipMsgType.SYSMSG_TYPE_MIDMSG));
        MsgManager.AddListener<s2c_refuse_join_team_req>(data => UIToolTipManager.Instance.ShowPopTipMessage(DebugTrace.Printf(SystemManager.database.GetLanguagePark("gamedata", "teamdata8"), data.name), PopTipMsgType.SYSMSG_TYPE_MIDMSG));
    }

    //队伍设置: 直接入队, 队伍目标
    static void _onTeamSetting(s2c_team_setting data)
    {
        // Both values are copied from the server message. No callback follows, so anything showing
        // them has to read teamData itself.
        teamData.dir_join = data.dir_join;
        teamData.team_ltpid = data.ltpid;
    }

    //入队时: 自己队伍的id, 队长和队员
    static void _onJoinTeamRes(s2c_join_team_res data)
    {
        // The id and leader are written before set_teammates runs, so anything set_teammates reads
        // from team_id or team_leader already holds the new team's values.
        teamData.team_id = data.tid;
        teamData.team_leader = data.leader;
        teamData.set_teammates(data.plys);
    }

    //换队长时: 新队长
    static void _onChangeTeamLeader(s2c_change_team_leader data)
    {
        // The leader is stored before ChangeleaderCallBack runs, so the callback sees the new
        // leader's cid.
        teamData.team_leader = data.cid;
        teamData.ChangeleaderCallBack();
    }

    //c2s_create_team 各个tp的回复
    static void _onCreateTeamRes(s2c_create_team_res data)
    {
        // Any tp not listed here, such as 2 or 9, falls through with no effect.
        switch (data.tp)
        {
            // Only tp 1 passes just the new team id. Every other case hands over the whole message
            // for that TeamData method to read.
            case 1:
                teamData.on_create_team(data.tid);
                break;
            case 3:
                teamData.refreshAskTeamCondition(data);
                break;
            case 4:
                teamData.refreshAskTeamBack(data);
                break;
            case 5:
                teamData.SetSvreCentPly(data);
                break;
            case 6:
                teamData.SetShowCentPly(data);
                break;
            case 7:
                teamData.SetSendTp7(data);
                break;
            case 8:
                teamData.SetSendTp8(data);
                break;
            case 10:
                teamData.refreshChuansong(data);
                break;
            case 11:
                teamData.refreshChuansongSid(data);
                break;
        }
    }

    //好友数据(BuddyData)的消息
    static void _addBuddyListeners()
    {
        // Buddy messages are forwarded the same way, reading buddyData at message time.
        MsgManager.AddListener<s2c_add_buddy_res>(data => buddyData.addBuddy(data));
        MsgManager.AddListener<s2c_get_buddy_res>(data => buddyData.setBuddyList(data));
        MsgManager.AddListener<s2c_become_buddy>(data => buddyData.becomeBuddy(data));
        MsgManager.AddListener<s2c_get_buddy_ol_res>(data => buddyData.getOLBuddy(data));
        // Only the cid and type fields reach rmvBuddy, not the whole message.
        MsgManager.AddListener<s2c_rmv_buddy_res>(data => buddyData.rmvBuddy(data.cid, data.type));
    }

    //各数据对象的消息: 转给当前的数据对象
    static void _addDataListeners()
    {
        // The remaining handlers are grouped by the data object they feed: levels, missions, clan,
        // mail, items, skills, then single messages for other objects.
        MsgManager.AddListener<s2c_enter_lvl_res>(data => levelData.OnEnterLvlRes(data));
        MsgManager.AddListener<s2c_leave_lvl>(data => levelData.OnLeaveLvl(data));
        MsgManager.AddListener<s2c_lvl_fin>(data => levelData.OnLvlFin(data));
        MsgManager.AddListener<s2c_get_associate_lvls_res>(data => levelData.OnGetAssociateLvlsRes(data));
        MsgManager.AddListener<s2c_get_lvl_info_res>(data => levelData.OnGetLvlInfoRes(data));
        MsgManager.AddListener<s2c_lvl_pvpinfo_board_res>(data => levelData.OnLvlPvpinfoBoardRes(data));
        MsgManager.AddListener<s2c_get_lvlmis_res>(data => levelData.OnGetLvlmisRes(data));
        MsgManager.AddListener<s2c_clanter_res>(data => levelData.OnClanterRes(data));

        MsgManager.AddListener<s2c_accept_mis_res>(data => missionData.OnAcceptMisRes(data));
        MsgManager.AddListener<s2c_comit_mis_res>(data => missionData.OnComitMisRes(data));
        MsgManager.AddListener<s2c_abord_mis_res>(data => missionData.OnAbordMisRes(data));
        MsgManager.AddListener<s2c_mis_data_modify>(data => missionData.OnMisDataModify(data));
        MsgManager.AddListener<s2c_get_fined_mis_state_res>(data => missionData.OnGetFinedMisStateRes(data));
        MsgManager.AddListener<s2c_get_mis_line_state_res>(data => missionData.OnGetMisLineStateRes(data));
        // The rmis and dmis results go to rmissionData and dmissionData rather than missionData.
        MsgManager.AddListener<s2c_rmis_res>(data => rmissionData.OnRmisRes(data));
        MsgManager.AddListener<s2c_dmis_res>(data => dmissionData.OnDmisRes(data));

        MsgManager.AddListener<s2c_get_clan_info_res>(data => clanData.OnGetClanInfoRes(data));
        MsgManager.AddListener<s2c_get_clan_selfinfo_res>(data => clanData.OnGetClanSelfInfoRes(data));
        MsgManager.AddListener<s2c_clan_donate_res>(data => clanData.OnClanDonateRes(data));
        MsgManager.AddListener<s2c_join_clan_req>(data => clanData.OnJoinClanReq(data));
        MsgManager.AddListener<s2c_pl_join_clan>(data => clanData.OnPlJoinClan(data));
        MsgManager.AddListener<s2c_pl_leave_clan>(data => clanData.OnPlLeaveClan(data));
        MsgManager.AddListener<s2c_get_clans_list_res>(data => clanData.OnGetClanListRes(data));
        MsgManager.AddListener<s2c_clan_msg>(data => clanData.OnClanMsg(data));
        // The marry result is registered in the clan block but is handled by marryData.
        MsgManager.AddListener<s2c_marry_res>(data => marryData.OnMarryInfo(data));

        MsgManager.AddListener<s2c_get_mail_list>(data => mailData.OnGetMailList(data));
        MsgManager.AddListener<s2c_get_mail>(data => mailData.OnGetMail(data));
        MsgManager.AddListener<s2c_got_new_mail>(data => mailData.OnGotNewMail(data));
        MsgManager.AddListener<s2c_get_mail_item_res>(data => mailData.OnGetMailItemRes(data));
        MsgManager.AddListener<s2c_del_mail_res>(data => mailData.OnDelMailRes(data));

        MsgManager.AddListener<s2c_get_items_res>(data => itemData.OnGetItemsRes(data));
        MsgManager.AddListener<s2c_item_change>(data => itemData.OnItemChange(data));
        // This handler bypasses the data objects and writes straight to
        // PlayerManager.characterInfo.lotexpt, storing the value converted by the int cast.
        MsgManager.AddListener<s2c_lotpt_res>(data => PlayerManager.characterInfo.lotexpt = (int)data.lotexpt);
        MsgManager.AddListener<s2c_repo_get_items_res>(data => itemData.OnRepoGetItemsRes(data));
        MsgManager.AddListener<s2c_trans_repo_itm_res>(data => itemData.OnTransRepoItmRes(data));
        MsgManager.AddListener<s2c_change_eqp_res>(data => itemData.OnChangeEqpRes(data));
        MsgManager.AddListener<s2c_equip_change>(data => itemData.OnEquipChange(data));
        MsgManager.AddListener<s2c_buy_item_res>(data => itemData.OnBuyItemRes(data));
        MsgManager.AddListener<s2c_item_droped>(data => itemData.OnItemDroped(data));
        MsgManager.AddListener<s2c_pick_dpitem_res>(data => itemData.OnPickDpitemRes(data));

        MsgManager.AddListener<s2c_get_skill_info_res>(data => skillData.OnGetSkillInfoRes(data));
        MsgManager.AddListener<s2c_skill_learn>(data => skillData.OnSkillLearn(data));
        MsgManager.AddListener<s2c_skillup_res>(data => skillData.OnSkillupRes(data));

        MsgManager.AddListener<s2c_get_ract_res>(data => newActivityData.OnGetRactRes(data));
        MsgManager.AddListener<s2c_get_cards_res>(data => cardData.OnGetCardsRes(data));
        MsgManager.AddListener<s2c_fetch_card_awd_res>(data => cardData.OnFetchCardAwdRes(data));
        // The item card result and the card award result both go to the same OnFetchCardAwdRes
        // handler.
        MsgManager.AddListener<s2c_item_card_res>(data => cardData.OnFetchCardAwdRes(data));
        MsgManager.AddListener<s2c_feed_back_res>(data => playerFunData.OnFeedBackRes(data));
        MsgManager.AddListener<s2c_get_archives_res>(data => achivesData.OnGetArchivesRes(data));
        MsgManager.AddListener<s2c_cur_archive_change>(data => achivesData.OnCurArchiveChange(data));
        MsgManager.AddListener<s2c_get_ol_tm_res>(data => olAwardData.OnGetOlTmRes(data));
        MsgManager.AddListener<s2c_get_undo_exp_res>(data => olAwardData.OnGetUndoExpRes(data));
        MsgManager.AddListener<s2c_award_res>(data => awardData.OnAwardRes(data));
        MsgManager.AddListener<s2c_get_vip_res>(data => vipInfoData.OnGetVipRes(data));
        MsgManager.AddListener<s2c_pk_state_change>(data => generalData.OnPkStateChange(data));
        // The world boss info goes to the object held in the worldboss field.
        MsgManager.AddListener<s2c_get_worldboss_info_res>(data => worldboss.OnGetBossInfo(data));
        MsgManager.AddListener<s2c_chat_msg>(data => chatData.OnChatMsg(data));
    }
}
