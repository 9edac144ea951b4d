/*
 * Builds the mission-tracking text shown on the main screen and in the task panel, and turns
 * clicks on that text into automatic play. getMissionContent walks the accepted missions, then the
 * acceptable ones, and formats each as a colour-tagged entry with [url=...] links, using
 * get_goal_detail for the goal lines. It then adds the level-count, recommendation and quiz
 * entries, sorts everything by misline order and returns the list. _refreshMissionTrack and
 * RefreshMisTrack push that list to the track and task panels. The daily and RJ rmis handlers keep
 * _dailyMissionData and _dailyRjMissionData, cached player info and completion flags in step with
 * server change notices. Localised strings, colours and id lists load on first use and stay cached
 * in fields.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using Cross;
using Mogo.Util;


/// <summary>
/// The fields below are shared by every method. Some are caches that load on first use. Others are
/// per-build flags that getMissionContent resets at the start of each pass and that get_goal_detail
/// sets while formatting goals. A new instance has only an empty _playerMiss, and nothing is loaded
/// in the constructor.
/// </summary>
public class Mission
{
    /// <summary>
    /// The rmis type value returned by GetRmisType that sends a finished or unaccepted rmis mission
    /// to the RJ_TASK tab of TaskPanel. setMissions and AutoMis test it right after
    /// NORMAL_RMISSION.
    /// </summary>
    public const int RJ_RMISSION = 3;

    public Variant _playerMiss;

    // 主线分支
    protected string _newline = "\n";
    /// <summary>
    /// Integer copies of the Const.MISS_LINE values, compared with get_mis_type results to choose
    /// an entry's bucket and track "type" code. MAIN gives 2, EXTENSION and ACT give 6, DAILY and
    /// ENTRUST give 4, JOB gives 7 and LOOP gives 8 in getMissionContent.
    /// </summary>
    private int LINE_MAIN = (int)Const.MISS_LINE.MAIN;
    private int LINE_EXTENSION = (int)Const.MISS_LINE.EXTENSION;
    private int LINE_LOOP = (int)Const.MISS_LINE.LOOP;
    private int LINE_DAILY = (int)Const.MISS_LINE.DAILY;
    private int LINE_ENTRUST = (int)Const.MISS_LINE.ENTRUST;
    private int LINE_LEVEL = (int)Const.MISS_LINE.LEVEL;
    private int LINE_JOB = (int)Const.MISS_LINE.JOB;
    private int LINE_ACT = (int)Const.MISS_LINE.ACT;
    private int LINE_EXTENSION_1 = (int)Const.MISS_LINE.EXTENSION_1;//合服支线
    private int LINE_EXTENSION_2 = (int)Const.MISS_LINE.EXTENSION_2;//开服支线
    private int LINE_EXTENSION_3 = (int)Const.MISS_LINE.EXTENSION_3;//常规支线

    /// <summary>
    /// The last list built by _refreshMissionTrack. GetMissionStr searches it by "tp".
    /// RefreshMisTrack builds its own list and does not replace this one.
    /// </summary>
    public List<Variant> _content;
    /// <summary>
    /// The rmis type value that sends a mission to the LATERAL_TASK tab. setMissions also compares
    /// it with TaskPanel.currType before relabelling the daily page.
    /// </summary>
    public const int NORMAL_RMISSION = 2;
    /// <summary>
    /// The t_ and c_ strings start empty and are filled only by init_string, which runs through
    /// showMisTrack. getMissionContent reads t_timeLeft and t_misLose for timed missions, so those
    /// prefixes stay empty until showMisTrack has been called.
    /// </summary>
    protected string t_trans = string.Empty;
    protected string t_timeLeft = string.Empty;
    protected string t_misLose = string.Empty;
    protected string t_lvlCourse = string.Empty;
    protected string t_CanAcceptMis = string.Empty;
    protected string c_point = string.Empty;
    protected string c_openMis = string.Empty;
    protected string c_timeLeft = string.Empty;
    protected string c_misLose = string.Empty;
    protected string c_clanterritory = string.Empty;
    protected string c_npc = string.Empty;
    protected string c_missionShow = string.Empty;
    protected string c_lvlName = string.Empty;
    protected string c_clanPoints = string.Empty;
    protected string c_pt_now = string.Empty;
    protected string c_pt_nowEnough = string.Empty;
    /// <summary>
    /// These goal strings are loaded by initMissGoalText on the first get_goal_detail call. The
    /// kill texts are formats with three %s slots: colour, movetomap link and count or progress.
    /// </summary>
    protected string t_goal_detail_talk;
    protected string t_goal_detail_microclient;
    protected string t_goal_detail_itemUse;
    protected string t_goal_detail_aQuse;
    protected string t_goal_detail_kill;
    protected string t_goal_detail_kill_total;
    protected string t_goal_detail_Worldkill;
    protected string t_goal_detail_jionClan;
    protected string t_goal_detail_enterLvl;
    protected string flvl_title;
    protected string fin_lvl_title;
    protected string fin_lvl_title_s;
    protected string fin_lvl_title_ss;
    protected string fin_lvl_title_sss;
    protected string use_eqp_title;
    protected string kill_mon_title;
    protected string talk_npc_title;
    protected string on_prac_title;
    protected string market_title;
    protected string clan_title;
    protected string compose_title;
    protected string enter_lvl_title;
    protected string go_finlvl;
    protected string go_practice;
    protected string go_getitem;
    protected string go_first_charge;
    protected string go_compose;
    protected string go_forge;
    protected string go_stone;
    protected string go_jiuchongtianguan;
    protected string go_clan;
    protected string go_market;
    protected string go_lvl;
    protected string go_lvl_name;
    protected string complete_mis;
    /// <summary>
    /// LevelMisList appends the per-link descriptions only while this is true. It is never changed
    /// in this class.
    /// </summary>
    private bool current_mission_levelMisStr_show = true;
    /// <summary>
    /// Guards initMissGoalText, so the mission_manager strings are fetched once per instance.
    /// </summary>
    private bool _isInitStr = false;
    //任务分类标题
    protected string _mis_type_1 = null;
    /// <summary>
    /// A null _mis_type_1 is the marker that getMissionContent uses to load every category, title
    /// and special title string in one batch. Checking this one field is enough because they are
    /// all assigned together.
    /// </summary>
    protected string _mis_type_2 = null;
    protected string _mis_type_3 = null;
    protected string _mis_type_4 = null;
    protected string _mis_type_5 = null;
    protected string _mis_type_6 = null;
    protected string _mis_type_7 = null;
    /// <summary>
    /// Category titles substituted into the "%s" slot at the head of each entry. Type 1 is used for
    /// main, 2 is the default extension title, 4 daily and entrust, 7 job and 8 act. getLevelStr
    /// reads the type_6 key itself.
    /// </summary>
    protected string _misTitle_type_1;
    protected string _misTitle_type_2;
    protected string _misTitle_type_3;
    protected string _misTitle_type_4;
    protected string _misTitle_type_5;
    protected string _misTitle_type_6;
    protected string _misTitle_type_7;
    protected string _misTitle_type_8;

    //特殊任务标题
    protected string _sp_misTitle_1;
    protected string _sp_misTitle_2;
    protected string _sp_misTitle_3;
    protected string _sp_misTitle_4;
    protected string _sp_misTitle_5;
    protected string _sp_misTitle_6;
    protected string _sp_misTitle_7;

    //已完成
    protected string _hasComplete = string.Empty;
    //未完成
    protected string _noComplete = string.Empty;
    //支线
    protected string _lateral;
    //日常
    protected string _daly;
    //待领取
    protected string _canAccept;
    //日常任务是否全部完成
    protected bool _rmisIsAllComplete = true;
    /// <summary>
    /// Reset to false at the start of each build and set to true by get_goal_detail when any shown
    /// goal has "colitm". RefreshMisTrack("itemChange") rebuilds only when it is true.
    /// </summary>
    protected bool _isNeedItemChangeRefresh = false;
    /// <summary>
    /// Set when a timed mission's deadline is still ahead of server time.
    /// RefreshMisTrack("timeChange") rebuilds only then, so the countdown updates while no other
    /// change triggers a refresh.
    /// </summary>
    protected bool _has_tm_mis = false;
    /// <summary>
    /// Starts true each build and is cleared by any main, daily, entrust or job entry. While it is
    /// true, getMissionContent appends the recommended-activity entry.
    /// </summary>
    protected bool _showAutoGame = true;

    protected bool _t_Difficulty_initFlag = false;
    protected string t_Difficulty_coin = string.Empty;
    protected string t_Difficulty_more = string.Empty;
    protected string t_Difficulty_less = string.Empty;
    protected string t_Difficulty_item = string.Empty;
    protected string t_Difficulty_cost = string.Empty;
    protected string t_Difficulty_none = string.Empty;

    private bool _initMis = true;
    /// <summary>
    /// Created empty by _refreshDailyMission when null. Nothing else in this class reads it.
    /// </summary>
    public Variant _lastData;
    /// <summary>
    /// True when the daily rmis finish count has reached its dalycnt. For example, fincnt 10 with
    /// dalycnt 10 gives true.
    /// </summary>
    public bool _completeAll = false;
    /// <summary>
    /// The quality cap for rmis refreshes. _refreshRjMissStar pops a message instead of refreshing
    /// when the offered quality is already at or above it, and both refresh paths pass it to
    /// RefreshQualRmis.
    /// </summary>
    public uint _max_qual = 10;
    /// <summary>
    /// Holds the "rmis" and "misid" of the RJ daily mission the panel shows. PlayerRjRmisChanged
    /// replaces "misid" when the current one is no longer accepted.
    /// </summary>
    public Variant _dailyRjMissionData;
    /// <summary>
    /// Player progress for the RJ rmis, re-fetched from rmissionData on every change notice and
    /// refresh.
    /// </summary>
    public Variant _playerRjRmisInfo;
    public Variant _lastRjData;
    /// <summary>
    /// RJ counterpart of _completeAll. It blocks further quality refreshes in _refreshRjMissStar.
    /// </summary>
    public bool _RjMissCompleteAll = false;
    /// <summary>
    /// Comma-separated mission ids from the no_comlete_mis setting, split once. Listed missions
    /// still get a titled entry, but their goal or accept line is left out.
    /// </summary>
    private string hideMissStr;
    private string[] hideMissArr;
    /// <summary>
    /// Colour tag prefixes read once from taskColor config. Every prefix written into an entry is
    /// closed later with "[-]".
    /// </summary>
    private string mainBranchColor = string.Empty;
    private string titleColor = string.Empty;
    private string completeColor = string.Empty;
    private string hasFinishTimerColor = string.Empty;
    private string hasfailTimerColor = string.Empty;
    private string verbColor = string.Empty;
    private string misDescColor = string.Empty;
    private string dailytitleColor = string.Empty;
    private string dailydescColor = string.Empty;
    private string dailyColor = string.Empty;
    private string dailyOpenUIColor = string.Empty;
    private string hasitemColor = string.Empty;
    private string killmonColor = string.Empty;
    private string dailyNumberColor = string.Empty;
    /// <summary>
    /// Order of misline values from the missionSortByline setting. misSortByMisline ranks entries
    /// by their index in this array.
    /// </summary>
    private string[] _missionSortByline;

    /// <summary>
    /// Mission ids from ware_eqp_mis. For these, a "ware" goal whose action text has three parts
    /// gets two extra links.
    /// </summary>
    private string[] wareEqpMissArr;
    /// <summary>
    /// llid is the raw lvlMisID setting and llids is its split form. _checkLevelMis matches ids
    /// against it to keep those missions out of the track and out of setMissions.
    /// </summary>
    private string llid;
    private string[] llids;
    protected Variant _singleLvlConf;
    /// <summary>
    /// Cached GetMisTrackShowLevel result that getLevelStr iterates over.
    /// </summary>
    private Variant _showLevel = null;
    private bool _initMutilTower = true;
    private string _timeoutStr;
    private string _leftFloorMonStr;
    private string _fixedFloorAwdStr;
    private string _extraFloorAwdStr;
    private string _gotoNextFloorStr;
    private string _costYbToNextFloorStr;
    private string _canGoGetAwd;
    private int _mapTimeOut = 0;
    private bool _isMapChange = false;
    private uint _curMapId = 0;

    private string _levelTimeoutStr = null;
    protected bool _firstOpenLevelPro = true;

    //外部数据
    public Variant _playerRmisInfo = null;
    /// <summary>
    /// Set from outside this class. _dailyMissionData carries the daily "rmis" and "misid".
    /// _playerRmisInfo is refreshed from rmissionData and read for "appgoal" by refreshStarByYb.
    /// </summary>
    public Variant _dailyMissionData = null;

    /// <summary>
    /// Only creates _playerMiss. Strings, colours and id lists are loaded lazily by the methods
    /// that need them.
    /// </summary>
    public Mission()
    {
        _playerMiss = new Variant();
        InitMissionData();
    }

    #region 初始化配置内容

    /// <summary>
    /// Loads the t_ and c_ track strings. Call it before relying on the timed-mission prefixes in
    /// getMissionContent.
    /// </summary>
    public void showMisTrack()
    {

        init_string();
    }

    protected void init_string()
    {
        // Each field takes the UI_Class_mission_track entry whose key is the field name without
        // its prefix letter.
        t_trans = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "t_trans");
        t_timeLeft = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "t_timeLeft");
        t_misLose = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "t_misLose");
        t_lvlCourse = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "t_lvlCourse");
        t_CanAcceptMis = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "t_CanAcceptMis");
        c_pt_nowEnough = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "c_pt_nowEnough");
        c_pt_now = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "c_pt_now");
        c_clanPoints = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "c_clanPoints");
        c_lvlName = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "c_lvlName");
        c_npc = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "c_npc");
        c_missionShow = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "c_missionShow");
        c_clanterritory = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "c_clanterritory");
        c_misLose = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "c_misLose");
        c_timeLeft = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "c_timeLeft");
        c_openMis = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "c_openMis");
        c_point = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "c_point");
    }

    /// <summary>
    /// Linear search of the last built _content by "tp", returning that entry's "str" or an empty
    /// string when no id matches. _content must already exist, because foreach over a null list
    /// throws.
    /// </summary>
    public string GetMissionStr(uint misid)
    {
        foreach (Variant con_v in _content)
        {
            if (con_v["tp"]._int == misid)
            {
                return con_v["str"]._str;
            }
        }
        return string.Empty;
    }

    public void PlayerRmisChangedCarry(uint rmisid)
    {
        return;
    }

    /// <summary>
    /// True when the daily misid is either waiting for its award in rmissionData (GetAppawdRmis) or
    /// in the accepted-mission table. It is false when no daily data or no "misid" key is set.
    /// </summary>
    public bool curMisAccept
    {
        get
        {
            if (_dailyMissionData == null)
                return false;

            if (!_dailyMissionData.ContainsKey("misid"))
                return false;

            Variant m = GameDataManager.rmissionData.GetAppawdRmis((int)_dailyMissionData["misid"]);
            Variant a = GameDataManager.missionData.get_accept_mis_info((uint)_dailyMissionData["misid"]);

            return m != null || a != null;
        }
    }

    /// <summary>
    /// Same test as curMisAccept for the RJ daily entry. It checks for null data but not for the
    /// "misid" key.
    /// </summary>
    public bool curRjMisAccept
    {
        get
        {
            if (_dailyRjMissionData == null)
                return false;

            Variant m = GameDataManager.rmissionData.GetAppawdRmis((int)_dailyRjMissionData["misid"]);
            Variant a = GameDataManager.missionData.get_accept_mis_info((uint)_dailyRjMissionData["misid"]);

            return m != null || a != null;
        }
    }

    /// <summary>
    /// Handles a server notice that an rmis changed. It ignores the notice while the task panel is
    /// hidden, while no RJ data is held, or when the id is a different rmis.
    /// </summary>
    public void PlayerRjRmisChanged(uint rmisid)
    {
        if (!GUIManager.TaskPanel.IsShow())
            return;
        if (_dailyRjMissionData == null)
            return;
        if (rmisid == (uint)_dailyRjMissionData["rmis"])
        {
            _playerRjRmisInfo = GameDataManager.rmissionData.GetPlayerRmisInfo((int)_dailyRjMissionData["rmis"]);

            // While the current mission is still accepted, only the label changes. Otherwise the
            // next misid from the player info replaces the shown one, award and goal views are
            // cleared with 0, and refreshRjMission redraws.
            if (curRjMisAccept)
            {
                GUIManager.TaskPanel.changeRjLabel();
            }
            else
            {
                // This must run before refreshRjMission, which reads "misid" back out of
                // _dailyRjMissionData.
                _dailyRjMissionData["misid"] = _playerRjRmisInfo["misid"];
                GUIManager.TaskPanel.setRjAwdData(0);
                GUIManager.TaskPanel.setRjGoalData(0);
                refreshRjMission();
            }
        }
    }


    /// <summary>
    /// Needs both keys, otherwise it logs and stops. It re-fetches player info, recomputes
    /// _RjMissCompleteAll, and redraws the panel only while it is shown.
    /// </summary>
    public void refreshRjMission()
    {
        if (!_dailyRjMissionData.ContainsKey("rmis") || !_dailyRjMissionData.ContainsKey("misid"))
        {
            Debug.Log("数据异常");
            return;
        }
        int rmis = (int)_dailyRjMissionData["rmis"];
        _playerRjRmisInfo = GameDataManager.rmissionData.GetPlayerRmisInfo(rmis);
        if (_playerRjRmisInfo == null)
            return;

        int misid = (int)_dailyRjMissionData["misid"];
        if (_lastRjData == null)
            _lastRjData = new Variant();

        Variant rmisdesc = GameDataManager.rmissionData.GetRmisDesc((int)_dailyRjMissionData["rmis"]);

        // For example, fincnt 3 against dalycnt 5 gives false, so quality refreshes stay allowed.
        _RjMissCompleteAll = _playerRjRmisInfo["fincnt"]._int >= rmisdesc["dalycnt"]._int;

        if (GUIManager.TaskPanel.IsShow())
        {
            GUIManager.TaskPanel.changeRjLabel();
            GUIManager.TaskPanel.setRjAwdData((uint)misid);
            GUIManager.TaskPanel.setRjGoalData(misid);
        }
    }

    /// <summary>
    /// Daily-page twin of PlayerRjRmisChanged. It keeps the same order: copy the next misid, clear
    /// award and goal views, then call _refreshDailyMission.
    /// </summary>
    public void PlayerRmisChanged(uint rmisid)
    {
        if (!GUIManager.TaskPanel.IsShow())
            return;
        if (_dailyMissionData == null)
            return;
        if (rmisid == (uint)_dailyMissionData["rmis"])
        {
            _playerRmisInfo = GameDataManager.rmissionData.GetPlayerRmisInfo((int)_dailyMissionData["rmis"]);

            if (curMisAccept)
            {
                GUIManager.TaskPanel.changeLabel();
            }
            else
            {
                _dailyMissionData["misid"] = _playerRmisInfo["misid"];
                GUIManager.TaskPanel.setAwdData(0);
                GUIManager.TaskPanel.setGoalData(0);
                _refreshDailyMission();
            }
        }
    }

    /// <summary>
    /// 刷新支线任务刷新
    /// </summary>
    /// <param name="data"></param>
    public void _refreshRjMissStar(Variant data)
    {
        // Requests a quality refresh for the RJ mission. Nothing happens when no RJ data is held,
        // when the mission is accepted, or when every run is done.
        if (_dailyRjMissionData == null || curRjMisAccept || _RjMissCompleteAll)
            return;

        // An offer already at _max_qual or above only shows the max-quality message. With the
        // default of 10, qual 10 stops here.
        if ((uint)data["qual"] >= _max_qual)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("clientError", Const.HAS_MAST_QUAL.ToString()), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
            return;
        }

        // Free refreshes skip the gold check. Once freecnt reaches 0, gold must cover "rgld": with
        // rgld 500 and 300 gold the method returns silently, and both branches send the same
        // request.
        if (data["freecnt"]._int <= 0)
        {
            long gold = PlayerManager.characterInfo.gold;
            if (gold < (long)data["rgld"])
            {
                return;
            }
            GameDataManager.rmissionData.RefreshQualRmis((uint)_dailyRjMissionData["rmis"], (uint)data["id"], _max_qual);
        }
        else
        {
            GameDataManager.rmissionData.RefreshQualRmis((uint)_dailyRjMissionData["rmis"], (uint)data["id"], _max_qual);
        }
    }

    /// <summary>
    /// 使用元宝刷新
    /// </summary>
    public void refreshStarByYb()
    {
        // Pays for the daily quality refresh with "appgoal" prices. It is blocked only when both
        // balances fall short. For example, bndyb 10 against rbndyb 20 but yb 50 against ryb 30
        // still sends the request.
        Variant data = _playerRmisInfo[("appgoal")];
        long yb = PlayerManager.characterInfo.yb;
        long bndyb = PlayerManager.characterInfo.bndyb;
        if (bndyb < data["rbndyb"]._int && yb < data["ryb"]._int)
        {
            UIToolTipManager.Instance.ShowPopTipMessage("没有足够的元宝", PopTipMsgType.SYSMSG_TYPE_MIDMSG);
            return;
        }
        GameDataManager.rmissionData.RefreshQualRmis((uint)_dailyMissionData["rmis"], (uint)data["id"], _max_qual);
    }

    /// <summary>
    /// 刷新日常任务
    /// </summary>
    public void _refreshDailyMission()
    {
        // Re-fetches the daily player info and stops when there is none or when "misid" is
        // missing.
        int rmis = (int)_dailyMissionData["rmis"];
        // The "rmis" key is read before the null and key checks below, so _dailyMissionData must
        // be set before this runs.
        _playerRmisInfo = GameDataManager.rmissionData.GetPlayerRmisInfo(rmis);

        if (_playerRmisInfo == null)
            return;

        if (_dailyMissionData == null || !_dailyMissionData.ContainsKey("misid"))
            return;

        int misid = (int)_dailyMissionData["misid"];
        if (_lastData == null)
            _lastData = new Variant();

        Variant rmisdesc = GameDataManager.rmissionData.GetRmisDesc((int)_dailyMissionData["rmis"]);

        // Daily completion flag, computed from fincnt and dalycnt the same way as the RJ flag.
        _completeAll = _playerRmisInfo["fincnt"]._int >= rmisdesc["dalycnt"]._int;

        //刷新界面
        if (GUIManager.TaskPanel)
        {
            // Unlike refreshRjMission, this redraws whenever the TaskPanel object tests true, not
            // only while it is shown.
            GUIManager.TaskPanel.changeLabel();
            GUIManager.TaskPanel.setAwdData((uint)misid);
            GUIManager.TaskPanel.setGoalData(misid);
        }
    }

    /// <summary>
    /// Entry point after a mission changes, with misid 0 meaning no specific mission. Level
    /// missions from lvlMisID return before anything else, including the track rebuild. Every other
    /// call ends by refreshing the clan task list and rebuilding the track.
    /// </summary>
    public void setMissions(uint misid = 0)
    {
        if (_checkLevelMis(misid))
            return;

        // Acts only for a mission that has just met its goals but has not been turned in:
        // is_mis_complete is true while is_mis_has_complete is false.
        if (misid > 0 
            && !GameDataManager.missionData.is_mis_has_complete(misid)
            && GameDataManager.missionData.is_mis_complete(misid))
        {
            Variant item = LoadConfigManager.svrMissionConfig.get_mission_conf(misid, PlayerManager.characterInfo.camp);
            if (item != null)
            {
                int rtp = 0;
                if (item.ContainsKey("rmis"))
                {
                    rtp = GameDataManager.rmissionData.GetRmisType(item["rmis"]._int);
                }

                // Missions without an award npc are handed in through a panel. RJ_LATERAL and
                // RJ_DALY missions with an rmis open the clan panel's ClanTask tab or a task panel
                // tab.
                if (item["awards"]["npc"]._int <= 0)
                {
                    switch (GameDataManager.missionData.get_mis_type((int)misid))
                    {
                        case (int)Const.MIS_TYPE.RJ_LATERAL:
                        case (int)Const.MIS_TYPE.RJ_DALY:/*添加日常任务*/
                            if ((int)item["rmis"] > 0)
                            {
                                // count counts the clan rmis entries that differ. count equal to
                                // the list length means the rmis is not a clan one. For example,
                                // list {"5","7"} with rmis "9" gives count 2 and opens the task
                                // panel, while rmis "7" opens the clan panel.
                                string[] clanterr = LoadConfigManager.clientGeneralConfig.GetClanLvlRmis(1);
                                int count = 0;
                                for (int i = 0; i < clanterr.Length; i++)
                                {
                                    if (clanterr[i] == item["rmis"]._str)
                                    {
                                        GUIManager.ClanPanel.ShowPad(true);
                                        GUIManager.ClanPanel.SetTog("ClanTask");
                                    }
                                    else
                                    {
                                        count++;
                                    }
                                    
                                }
                                // Only non-clan rmis reach the task panel. Its tab follows the
                                // rmis type: 2 gives LATERAL_TASK, 3 gives RJ_TASK, and any other
                                // type opens nothing.
                                if (count == clanterr.Length)
                                {
                                    if (rtp == NORMAL_RMISSION)
                                    {
                                        GUIManager.TaskPanel.ShowPad(true, (int)GUIType.LATERAL_TASK);
                                    }
                                    else if (rtp == RJ_RMISSION)
                                    {
                                        GUIManager.TaskPanel.ShowPad(true, (int)GUIType.RJ_TASK);
                                    }
                                }
                                
                            }
                            break;
                    }
                }
            }

            // The accepted daily or RJ page is relabelled only when the panel is open on the
            // matching page type.
            if (GUIManager.TaskPanel.IsShow() && GUIManager.TaskPanel.currType == NORMAL_RMISSION && curMisAccept)
            {
                GUIManager.TaskPanel.changeLabel();
            }

            if (GUIManager.TaskPanel.IsShow() && GUIManager.TaskPanel.currType == 1 && curRjMisAccept)
            {
                GUIManager.TaskPanel.changeRjLabel();
            }


        }//-----end if
        // These two calls run for every misid that passed the level-mission check, whether or not
        // the block above ran.
        _setClanMisPanelInfo();
        _refreshMissionTrack();
    }

    /// <summary>
    /// 更新军团任务界面
    /// </summary>
    private void _setClanMisPanelInfo()
    {
        // Refreshes the clan panel's task list from current mission data.
        GUIManager.ClanPanel._clanTask.RefreshClanMis();
    }

    /// <summary>
    /// Full rebuild. It stores the list in _content so GetMissionStr sees it, then hands the same
    /// list to the main track, the task panel and, while active, the treasure guide.
    /// </summary>
    protected void _refreshMissionTrack()
    {
        _content = getMissionContent();
        GUIManager.MainGUIPanel.SetTaskTrack(_content);
        GUIManager.TaskPanel.SetTaskContent(_content);

        if (GUIManager.CopyGuidePanel._getTreasureGuild.gameObject.activeSelf)
        {
            GUIManager.CopyGuidePanel._getTreasureGuild._setMission(_content);
        }
    }

    /// <summary>
    ///刷新任务追踪界面
    /// </summary>
    public void RefreshMisTrack(string refreshType = "")
    {
       
        // "itemChange" and "timeChange" rebuild only when the previous build found item-collection
        // or running-timer goals. Any other value rebuilds unconditionally. This path updates
        // neither _content nor the treasure guide.
        if (refreshType == "itemChange" && !_isNeedItemChangeRefresh)
        {
            return;
        }
        if (refreshType == "timeChange" && !_has_tm_mis)
        {
            return;
        }
       List<Variant> content = new List<Variant>();

       content = getMissionContent();
       
       GUIManager.MainGUIPanel.SetTaskTrack(content);
       GUIManager.TaskPanel.SetTaskContent(content);
    }

    public void on_mouse_clk_mission_track_btn_goto()
    {
        AutoLineMis();
    }

    /// <summary>
    ///自动完成主线分支任务 Const.MISS_LINE.MAIN
    /// </summary>
    public void AutoLineMis()
    {
    }

    public void InitMissionData()
    {

    }

    /// <summary>
    /// Every goal text, verb title and "go_" link label comes from the mission_manager section.
    /// get_goal_detail calls this once through _isInitStr.
    /// </summary>
    private void initMissGoalText()
    {
        t_goal_detail_talk = SystemManager.database.GetLanguagePark("mission_manager", "t_goal_detail_talk");
        t_goal_detail_microclient = SystemManager.database.GetLanguagePark("mission_manager", "t_goal_detail_microclient");
        t_goal_detail_itemUse = SystemManager.database.GetLanguagePark("mission_manager", "t_goal_detail_itemUse");
        t_goal_detail_aQuse = SystemManager.database.GetLanguagePark("mission_manager", "t_goal_detail_aQuse");
        t_goal_detail_kill = SystemManager.database.GetLanguagePark("mission_manager", "t_goal_detail_kill");
        t_goal_detail_kill_total = SystemManager.database.GetLanguagePark("mission_manager", "t_goal_detail_kill_total");
        t_goal_detail_Worldkill = SystemManager.database.GetLanguagePark("mission_manager", "t_goal_detail_Worldkill");
        t_goal_detail_jionClan = SystemManager.database.GetLanguagePark("mission_manager", "t_goal_detail_jionClan");
        t_goal_detail_enterLvl = SystemManager.database.GetLanguagePark("mission_manager", "t_goal_detail_enterLvl");
        complete_mis = SystemManager.database.GetLanguagePark("mission_manager", "complete_mis");
        flvl_title = SystemManager.database.GetLanguagePark("mission_manager", "flvl_title");
        fin_lvl_title = SystemManager.database.GetLanguagePark("mission_manager", "fin_lvl_title");
        fin_lvl_title_s = SystemManager.database.GetLanguagePark("mission_manager", "fin_lvl_title_s");
        fin_lvl_title_ss = SystemManager.database.GetLanguagePark("mission_manager", "fin_lvl_title_ss");
        fin_lvl_title_sss = SystemManager.database.GetLanguagePark("mission_manager", "fin_lvl_title_sss");
        use_eqp_title = SystemManager.database.GetLanguagePark("mission_manager", "use_eqp_title");
        kill_mon_title = SystemManager.database.GetLanguagePark("mission_manager", "kill_mon_title");
        talk_npc_title = SystemManager.database.GetLanguagePark("mission_manager", "talk_npc_title");
        on_prac_title = SystemManager.database.GetLanguagePark("mission_manager", "on_prac_title");
        market_title = SystemManager.database.GetLanguagePark("mission_manager", "market_title");
        clan_title = SystemManager.database.GetLanguagePark("mission_manager", "clan_title");
        compose_title = SystemManager.database.GetLanguagePark("mission_manager", "compose_title");
        enter_lvl_title = SystemManager.database.GetLanguagePark("mission_manager", "enter_lvl_title");

        go_finlvl = SystemManager.database.GetLanguagePark("mission_manager", "go_finlvl");
        go_practice = SystemManager.database.GetLanguagePark("mission_manager", "go_practice");
        go_getitem = SystemManager.database.GetLanguagePark("mission_manager", "go_getitem");
        go_first_charge = SystemManager.database.GetLanguagePark("mission_manager", "go_first_charge");
        go_compose = SystemManager.database.GetLanguagePark("mission_manager", "go_compose");
        go_forge = SystemManager.database.GetLanguagePark("mission_manager", "go_forge");
        go_stone = SystemManager.database.GetLanguagePark("mission_manager", "go_stone");
        go_jiuchongtianguan = SystemManager.database.GetLanguagePark("mission_manager", "go_jiuchongtianguan");
        go_clan = SystemManager.database.GetLanguagePark("mission_manager", "go_clan");
        go_market = SystemManager.database.GetLanguagePark("mission_manager", "go_market");
        go_lvl = SystemManager.database.GetLanguagePark("mission_manager", "go_lvl");
        go_lvl_name = SystemManager.database.GetLanguagePark("mission_manager", "go_lvl_name");
    }

    /// <summary>
    /// 得到用于表现的任务列表
    /// </summary>
    public List<Variant> getMissionContent()
    {
        // Colours are read once per instance and reused for every entry built later.
        if (string.IsNullOrEmpty(mainBranchColor))
        {
            mainBranchColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["mainBranchColor"]["val"];
            titleColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["titleColor"]["val"];
            completeColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["completeColor"]["val"];
            hasFinishTimerColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["hasFinishTimerColor"]["val"];
            hasfailTimerColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["hasfailTimerColor"]["val"];
            verbColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["verbColor"]["val"];
            misDescColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["misDescColor"]["val"];
            dailytitleColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["dailytitleColor"]["val"];
            dailydescColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["dailydescColor"]["val"];
            dailyColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["dailyColor"]["val"];
            dailyOpenUIColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["dailyOpenUIColor"]["val"];
            hasitemColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["hasitemColor"]["val"];
            killmonColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["killmonColor"]["val"];
            dailyNumberColor = (string)LoadConfigManager.clientGeneralConfig.taskColor["dailyNumberColor"]["val"];
        }
        
        // Category, title and special-title strings load together the first time, keyed off
        // _mis_type_1 staying null.
        if (_mis_type_1 == null)
        {
            _mis_type_1 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "mis_type_1");
            _mis_type_2 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "mis_type_2");
            _mis_type_3 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "mis_type_3");
            _mis_type_4 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "mis_type_4");
            _mis_type_5 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "mis_type_5");
            _mis_type_6 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "mis_type_6");
            _mis_type_7 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "mis_type_7");

            _misTitle_type_1 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "misTitle_type_1");
            _misTitle_type_2 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "misTitle_type_2");
            _misTitle_type_3 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "misTitle_type_3");
            _misTitle_type_4 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "misTitle_type_4");
            _misTitle_type_5 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "misTitle_type_5");
            _misTitle_type_6 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "misTitle_type_6");
            _misTitle_type_7 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "misTitle_type_7");
            _misTitle_type_8 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "misTitle_type_8");
            

            _sp_misTitle_1 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "sp_misTitle_1");
            _sp_misTitle_2 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "sp_misTitle_2");
            _sp_misTitle_3 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "sp_misTitle_3");
            _sp_misTitle_4 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "sp_misTitle_4");
            _sp_misTitle_5 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "sp_misTitle_5");
            _sp_misTitle_6 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "sp_misTitle_6");
            _sp_misTitle_7 = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "sp_misTitle_7");

            // These two are reset to empty on the first load rather than looked up.
            _hasComplete = string.Empty;
            _noComplete = string.Empty;
            _lateral = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "lateral");
            _daly = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "daly");
            _canAccept = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "canAcceptMis");
        }

        // Per-build flags are reset here. The loops and get_goal_detail then set them again from
        // what this pass actually shows.
        _rmisIsAllComplete = true;
        _isNeedItemChangeRefresh = false;
        _has_tm_mis = false;
        _showAutoGame = true;
        List<Variant> content = new List<Variant>();
        string _TitleMain = string.Empty;
        string _TitleBranch = string.Empty;
        string _TitleDay = string.Empty;
        string _TitleDaly = string.Empty;
        string tail_title = string.Empty;
        // mis_str is replaced for each mission. After the loops it holds the last entry built, or
        // stays empty when no mission was processed, which the recommendation check below relies
        // on.
        StringBuilder mis_str = new StringBuilder();
        int type = 0;
        Variant mis_data = new Variant();
        //任务推荐
        int sp_cnt = 0;
        // Handler names passed to get_goal_detail for its link markup.
        string onClickStr = "onMissTrackClick";
        string onOverStr = "onMissTrackOver";
        string onOutStr = "onMissTrackOut";
        // The hidden-goal id list is split once and cached for later builds.
        if (hideMissStr.IsNullOrEmpty())
        {
            hideMissStr = (string)LoadConfigManager.clientGeneralConfig.GetCommonConf("no_comlete_mis");
            hideMissArr = hideMissStr.Split(',');
        }
        RoleInfo ri = PlayerManager.characterInfo;
        
        Variant md;
        Variant goal;
        Variant mis_conf;
        // First pass: missions the player has already accepted, taken from misacept.
        foreach (Variant mis in GameDataManager.missionData.misacept._uintdct.Values)
        {
            // Each entry starts with a colour tag and a "%s" placeholder. The category branch
            // below fills that slot with its title through DebugTrace.Printf.
            mis_str = new StringBuilder();
            mis_str.Append(mainBranchColor);
            mis_str.Append("%s[-]");
            md = mis["configdata"];
            if (md == null)
                continue;
            // Missions listed in lvlMisID never appear in the track.
            if (_checkLevelMis((uint)md["id"]))
                continue;
            mis_conf = LoadConfigManager.svrMissionConfig.get_mission_conf((uint)md["id"], PlayerManager.characterInfo.camp);
            // get_goal_detail returns null when goal config is missing, for example an unknown
            // mission target, skill or level-mission id. Such missions are left out of this build.
            goal = get_goal_detail(md, null, "#c1472b", onClickStr, true, onOverStr, onOutStr);
            if (goal == null)
                continue;
            bool is_mis_complete = goal["complete"];

            uint npc = (uint)md["awards"]["npc"];
            // The special-show config decides the title format and whether extension entries may
            // show.
            Variant missionShowConf = getSpShowMissTitle((int)mis["misid"]);
            string base_title = string.Empty;
            // An rmis mission that is no longer acceptable is dropped from the track, and it is
            // also abandoned when is_cant_abord_mis returns true for it.
            if (md.ContainsKey("rmis"))
            {
                if (!GameDataManager.missionData.is_can_accept_able_rmis(mis["configdata"]))
                {
                    if (GameDataManager.missionData.is_cant_abord_mis((int)mis["configdata"]["id"], mis_conf))
                    {
                        GameDataManager.missionData.AbordMis((int)mis["configdata"]["id"]);
                    }
                    continue;
                }
                base_title = SystemManager.database.GetLanguagePark("rmisName", md["rmis"]._str);
            }
            else
            {
                base_title = LoadConfigManager.svrMissionConfig.getMisName((uint)md["id"]);
            }

            // Titles with level-count info get two values, the remaining and total counts from
            // getSpShowMissTitle.
            if (missionShowConf != null && missionShowConf.ContainsKey("cnt") && missionShowConf.ContainsKey("cntNum"))
                base_title = DebugTrace.Printf(base_title, new string[] { (string)missionShowConf["cnt"], (string)missionShowConf["cntNum"] });

            type = GameDataManager.missionData.get_mis_type((int)mis["misid"]);
            // Daily and entrust titles end with a "done/total" count. getRmisCnt returns empty
            // once the count reaches dalycnt, and those entries are skipped. For example, "3/10"
            // is appended while 3 of 10 are done.
            if (type == LINE_ENTRUST || type == LINE_DAILY)
            {
                tail_title = getRmisCnt((int)md["rmis"]);
                if (tail_title == string.Empty)
                {
                    continue;
                }
                _rmisIsAllComplete = false;
                base_title += tail_title;
            }

            // Finished act-line missions are not shown.
            if (is_mis_complete && type == LINE_ACT)
                continue;

            base_title = titleColor + base_title + "[-]";
            mis_str.Append(base_title);
            mis_str.Append("\n");

            mis_data = GameDataManager.missionData.get_accept_mis_info(md["id"]._uint);
            // Level gate: when the first attchk minimum of goal 0 is above the player's level, the
            // level hint from LevelMisList replaces the hand-in text of a completed mission.
            Variant item = GameDataManager.missionData.get_mission_goal(md, 0);
            string str_lvl = string.Empty;
            if (item.ContainsKey("attchk")
                && ri.level < (uint)item["attchk"][0]["min"]
                )
            {
                str_lvl = LevelMisList((int)mis["misid"], (int)item["attchk"][0]["min"]);
            }

            // Timed missions add one line. Remaining seconds are fintm minus server ms / 1000:
            // fintm 1000 at 940 shows 60 seconds and sets _has_tm_mis. A passed deadline shows the
            // lose text. The newline is added even when no fintm is stored.
            if (item.ContainsKey("tm"))
            {
                if (
                    mis_data != string.Empty && mis_data["data"].ContainsKey("fintm")
                    )
                {
                    long cur = NetSocket.Connection.cur_server_ms_tm / 1000;

                    if (
                        mis_data["data"]["fintm"]._int > cur
                        )
                    {
                        mis_str.Append(hasFinishTimerColor);
                        mis_str.Append(t_timeLeft);
                        mis_str.Append(TimerManager.get_time_ydms((uint)(mis_data["data"]["fintm"]._int - cur)) + "[-]");
                        _has_tm_mis = true;
                    }
                    else
                    {
                        mis_str.Append(hasfailTimerColor);
                        mis_str.Append(t_misLose);
                        mis_str.Append("[-]");

                    }
                }
                mis_str.Append("\n");
            }
            // Ids in the hidden list keep their title line but get no goal or hand-in text.
            if (System.Array.IndexOf<string>(hideMissArr, md["id"]._str) < 0)
            {
                // A finished mission shows a hand-in link instead of its goals. Finished extension
                // missions are also counted into sp_cnt, which is passed to
                // refreshBranchMissBtnState.
                if (is_mis_complete)
                {
                    if (type == LINE_EXTENSION)
                        sp_cnt++;

                    // Clan-territory missions get no hand-in text. Level-gated ones get the level
                    // hint.
                    if (md["accept"].ContainsKey("clan_territory") && (bool)md["accept"]["clan_territory"])
                    {
                    }
                    else if (str_lvl != null && str_lvl != string.Empty)
                    {
                        mis_str.Append(str_lvl);
                    }
                    else
                    {

                        // The link label is the award npc's name, or a completion text when there
                        // is no npc. Extension missions use complete_mis and the rest use
                        // complete.
                        string scom = "";
                        if (npc > 0)
                        {
                            scom = SystemManager.database.GetLanguagePark("npcName", npc.ToString());
                        }
                        else if (type == LINE_EXTENSION)
                        {
                            scom = SystemManager.database.GetLanguagePark("mission_manager", "complete_mis");
                        }
                        else
                        {
                            scom = SystemManager.database.GetLanguagePark("mission_manager", "complete");
                        }

                        // With an award npc, the talk verb is placed before the AutoMis_<id> link,
                        // and get_npc_trans_event output follows it.
                        if (npc > 0)
                        {

                            mis_str.Append(verbColor);
                            mis_str.Append(talk_npc_title);
                            mis_str.Append("[-]");
                            mis_str.Append("[u]");
                            mis_str.Append(misDescColor);
                            mis_str.Append("[url=AutoMis_");
                            mis_str.Append(mis["misid"]._str);
                            mis_str.Append("]");
                            mis_str.Append(scom);
                            mis_str.Append("[/url][-][/u]");
                            mis_str.Append(get_npc_trans_event(npc, (uint)mis["misid"],"onMissTrackClick","fly"));

                        }
                        else
                        {
                            mis_str.Append("[u]");
                            mis_str.Append(misDescColor);
                            mis_str.Append("[url=AutoMis_");
                            mis_str.Append(mis["misid"]._str);
                            mis_str.Append("]");
                            mis_str.Append(scom);
                            mis_str.Append("[/url][-][/u]");
                        }
                    }
                }
                else
                {
                    // An unfinished mission shows the goal text that get_goal_detail built.
                    mis_str.Append(goal["str"]._str);
                }
            }
            //根据任务类型分类
            Variant track = new Variant();
            // The track entry keeps the mission id as "tp", which misSortByMisline uses to look up
            // the misline, and the line type as "linetp". The "wm" value is copied when the config
            // has one.
            track["tp"] = md["id"];


            track["linetp"] = type;
            if (md.ContainsKey("wm"))
            {
                track["wm"] = md["wm"];
            }
            // Only main, daily, entrust and job entries clear _showAutoGame. Loop and extension
            // entries leave the recommendation in place.
            if (type == LINE_MAIN)
            {
                _TitleMain += mis_str.ToString();
                _showAutoGame = false;
                _TitleMain = DebugTrace.Printf(_TitleMain, new string[] { _misTitle_type_1 });
                track["type"] = 2;
                track["str"] = DebugTrace.Printf(mis_str.ToString(), new string[] { _misTitle_type_1 });
            }
            else if (type == LINE_EXTENSION)
            {
                // Extension entries appear only when the special-show config allows them. For
                // example, getSpShowMissTitle hides them once no level runs are left.
                if (missionShowConf == null || !(bool)missionShowConf["isCanShow"])
                    continue;
                _TitleBranch += mis_str.ToString();
                _TitleBranch = DebugTrace.Printf(_TitleBranch, new string[] { _misTitle_type_2 });
                track["type"] = 6;
                int Exmistype = GameDataManager.missionData.get_Exmis_type((int)md["id"]);
                track["ExmistypeTemp"] = Exmistype;
                track["str"] = DebugTrace.Printf(mis_str.ToString(), new string[] { _misTitle_type_2 });
            }
            else if (type == LINE_LOOP)
            {
                _TitleDay += mis_str.ToString();
                track["type"] = 8;
                track["str"] = mis_str.ToString();
            }
            else if (type == LINE_DAILY || type == LINE_ENTRUST)
            {
                // Daily and entrust entries also record rmistype, so the panel can tell normal
                // rmis from RJ rmis.
                _TitleDaly += mis_str;
                _showAutoGame = false;
                _TitleDaly = DebugTrace.Printf(_TitleDaly, new string[] { _misTitle_type_4 });
                track["type"] = 4;
                track["misine"] = 4;
                track["rmistype"] = GameDataManager.rmissionData.GetRmisType(md["rmis"]._int);
                track["str"] = DebugTrace.Printf(mis_str.ToString(), new string[] { _misTitle_type_4 });
            }
            else if (type == LINE_JOB)
            {
                _TitleDaly += mis_str.ToString();
                _showAutoGame = false;
                _TitleDaly = DebugTrace.Printf(_TitleDaly, new string[] { _misTitle_type_7 });
                track["type"] = 7;
                track["str"] = DebugTrace.Printf(mis_str.ToString(), new string[] { _misTitle_type_7 });
            }
            else if (type == LINE_ACT)
            {
                _TitleBranch += mis_str.ToString();
                _TitleBranch = DebugTrace.Printf(_TitleBranch, new string[] { _misTitle_type_8 });
                track["type"] = 6;
                int Exmistype = GameDataManager.missionData.get_Exmis_type((int)md["id"]);
                track["ExmistypeTemp"] = Exmistype;
                track["str"] = DebugTrace.Printf(mis_str.ToString(), new string[] { _misTitle_type_8 });
            }
            // The "complete" flag is only set on accepted-mission entries. misSortByComplete
            // treats entries without it as equal.
            track["complete"] = is_mis_complete;
            content.Add(track);
        }
        //---begin--支线 日常 每日一环的显示----


        List<Variant> array = GameDataManager.rmissionData.GetPlayerAcceptedRmis();
        // array starts as the rmis ids the player has already accepted. Every rmis considered
        // below is added to it, so at most one acceptable entry per rmis is shown.
        uint rmis = 0;
        // Second pass: missions the player could accept now.
        List<Variant> acceptable = GameDataManager.missionData.acceptable_mis;
      

        // For example, with two acceptable missions of rmis 12, the one equal to the current
        // quality mission is shown and 12 is recorded. The other is skipped either by that id
        // check or by IsArrayHasValue.
        for (int i = 0; i < acceptable.Count; i++)
        {
            md = acceptable[i];
            // Accept data comes from the server config for the player's camp, not from the
            // acceptable-list entry.
            mis_conf = LoadConfigManager.svrMissionConfig.get_mission_conf((uint)md["id"], PlayerManager.characterInfo.camp);
            Variant accept = mis_conf["accept"];
            // 不显示
            if (_checkLevelMis((uint)md["id"]))
                continue;

            // The line type decides title colouring, the count suffix and the category branch
            // below.
            type = GameDataManager.missionData.get_mis_type((int)md["id"]);
            if (mis_conf.ContainsKey("rmis"))
            {
                rmis = (uint)mis_conf["rmis"];
                // Clan rmis missions are hidden from players without a clan (clanid of 0 or less).
                string[] clanterr = LoadConfigManager.clientGeneralConfig.GetClanLvlRmis(1);
                if (clanterr != null && System.Array.IndexOf<string>(clanterr, rmis.ToString()) >= 0 && PlayerManager.characterInfo.clanid <= 0)
                {
                    continue;
                }
                if (RMissionData.IsArrayHasValue(array, (int)rmis))
                {
                    continue;
                }

                // An rmis that cannot be accepted now is recorded and skipped. One that can is
                // shown only for the mission rmissionData names as its current quality choice.
                if (GameDataManager.rmissionData.IsRmisCanAccept((int)rmis))
                {
                    if ((uint)mis_conf["id"] != GameDataManager.rmissionData.GetPlayerRmisCurrQualMis(rmis))
                    {
                        continue;
                    }
                    array.Add(rmis);
                }
                else
                {
                    array.Add(rmis);
                    continue;
                }
            }

            // Acceptable entries use dailyColor and the same "%s" title slot as accepted ones.
            mis_str = new StringBuilder();
            mis_str.Append(dailyColor);
            mis_str.Append("%s[-]");


            Variant acp = mis_conf["accept"];
            // The accept npc supplies the "talk to" label and the transfer link.
            uint get_npc = (uint)mis_conf["accept"]["npc"];
            Variant t_npc = LoadConfigManager.svrNpcConfig.get_npc_data(get_npc);
            string base_title = string.Empty;
            // rmis missions are titled by the rmisName text and the rest by the configured mission
            // name.
            if (mis_conf.ContainsKey("rmis"))
            {
                base_title = SystemManager.database.GetLanguagePark("rmisName", rmis.ToString());
            }
            else
            {
                base_title = LoadConfigManager.svrMissionConfig.getMisName((uint)md["id"]);
            }

            Variant missionShowConf = getSpShowMissTitle((int)mis_conf["id"]);
            if (missionShowConf != null && missionShowConf.ContainsKey("cnt") && missionShowConf.ContainsKey("cntNum"))
                base_title = DebugTrace.Printf(base_title, new string[] { (string)missionShowConf["cnt"], (string)missionShowConf["cntNum"] });
            // The count suffix is taken from the acceptable-list entry's rmis. An empty suffix
            // means all runs are done, and the mission is skipped.
            if (type == LINE_ENTRUST || type == LINE_DAILY)
            {
                if (md.ContainsKey("rmis"))
                {
                    tail_title = getRmisCnt((int)md["rmis"]);
                }
                if (tail_title == string.Empty)
                {
                    continue;
                }

                _rmisIsAllComplete = false;
                // The count gets its own colour inside the title colour.
                base_title = base_title + dailyNumberColor + tail_title + "[-]";
            }

            base_title = dailytitleColor + base_title + "[-]";
            mis_str.Append(base_title);
            mis_str.Append("\n");
            bool create_mis_str = true;


            // Any "level" check whose minimum is above the player's level swaps the accept link
            // for the LevelMisList hint.
            if (accept.ContainsKey("attchk"))
            {
                List<Variant> chks = accept["attchk"]._arr;
                for (int j = 0; j < chks.Count; j++)
                {
                    if ((string)chks[j]["name"] == "level"

                        && PlayerManager.characterInfo.level_ < (uint)chks[j]["min"]
                        )
                    {
                        mis_str.Append(LevelMisList((int)md["id"], (int)chks[j]["min"]));
                        create_mis_str = false;
                    }
                    else if ((string)chks[j]["name"] == "joblvl" //根据job 的转生次数判断
                        && (string)chks[j]["name"] == "level"//=转生等级
                      && PlayerManager.characterInfo.joblvl < (int)chks[j]["min"])
                    {
                        mis_str.Append(LevelMisList((int)md["id"], (int)chks[j]["min"]));
                        create_mis_str = false;
                    }
                }
            }

            // Hidden-list ids and clan-territory missions keep their title but get no accept link.
            if (System.Array.IndexOf<string>(hideMissArr, mis_conf["id"]._str) > -1)
            {
                create_mis_str = false;
            }

            if (acp.ContainsKey("clan_territory") && acp["clan_territory"]._bool)
            {
                create_mis_str = false;
            }

            if (create_mis_str)
            {
                bool str2 = false;
                string str3 = string.Empty;
                bool str4 = false;
                bool skexp_enough = false;
                string skexp_title = string.Empty;
                Variant wmData = null;
                // The link label is chosen in order: accept npc name, then the skill-exp
                // requirement, then the job skill-book progress, then a generic accept text.
                if (t_npc != null)
                {
                    str3 = SystemManager.database.GetLanguagePark("npcName", (string)t_npc["id"]);
                }
                else if (acp.ContainsKey("skexp"))
                {
                    // The skill-exp requirement shows the player's value in green when it meets
                    // the requirement and in red otherwise, followed by the required amount.
                    int skexp = PlayerManager.characterInfo.skexp;
                    skexp_title = SystemManager.database.GetLanguagePark("transfer", "need_skexp_tile");
                    str3 = SystemManager.database.GetLanguagePark("transfer", "need_skexp_txt");
                    string tempStr = string.Empty;
                    // Requirements of 100000 or more are shortened to the floored count of 100000s
                    // followed by the "0万" literal, so 250000 becomes "2" plus that suffix.
                    // Smaller values are shown as they are.
                    if ((int)acp["skexp"] >= 100000)
                    {
                        tempStr = (string)(Math.Floor((double)acp["skexp"] / 100000) + "0万");
                    }
                    else
                    {
                        tempStr = (string)acp["skexp"];
                    }
                    if (skexp >= (int)acp["skexp"])
                    {
                        str3 = DebugTrace.Printf(str3, new string[] { "[00FF00]" + skexp + "[-]", tempStr });
                    }
                    else
                    {
                        str3 = DebugTrace.Printf(str3, new string[] { "[FF0000]" + skexp + "[-]", tempStr });
                    }
                    str4 = true;
                    if (skexp >= (int)acp["skexp"])
                    {
                        skexp_enough = true;
                    }
                }
                else if (type == LINE_JOB && isNeedLearenBook(mis_conf))
                {
                    // For job missions that need a skill book, the label is the book progress text
                    // from getTranserMisLearnSkillName.
                    str2 = true;
                    wmData = getTranserMisLearnSkillName(mis_conf);
                    if (wmData != null)
                        str3 = wmData["str"]._str;
                }
                else
                {
                    str3 = SystemManager.database.GetLanguagePark("mission", "accept");
                }
                // Missions with an accept npc get the talk verb in front of the link.
                if (t_npc != null)
                {
                    mis_str.Append(verbColor);
                    mis_str.Append(talk_npc_title);
                    mis_str.Append("[-]");
                }

                // Link target: a book not yet at its top level opens the skill UI, and enough
                // skill exp leads to AutoMis. Too little skill exp leads to LearnBook_<id>. Every
                // other case links AutoMis_<id>.
                if (str2 && wmData != null && !(bool)wmData["isCanAcept"])
                {
                    mis_str.Append(dailyOpenUIColor);
                    mis_str.Append("[url=openui_skill_2]");
                    mis_str.Append(str3);
                    mis_str.Append("[/url][-]");
                }
                else if (str4)
                {
                    mis_str.Append(skexp_title);
                    if (skexp_enough)
                    {
                        mis_str.Append(dailyOpenUIColor);
                        mis_str.Append("[url=AutoMis_");
                        mis_str.Append(md["id"]._str);
                        mis_str.Append("]");
                        mis_str.Append(str3);
                        mis_str.Append("[/url][-]");
                    }
                    else
                    {
                        mis_str.Append(dailyOpenUIColor);
                        mis_str.Append("[url=LearnBook_");
                        mis_str.Append(md["id"]._str);
                        mis_str.Append("]");
                        mis_str.Append(str3);
                        mis_str.Append("[/url][-]");
                    }
                }
                else
                {
                    mis_str.Append(dailyOpenUIColor);
                    mis_str.Append("[url=AutoMis_");
                    mis_str.Append(md["id"]._str);
                    mis_str.Append("]");
                    mis_str.Append(str3);
                    mis_str.Append("[/url][-]");
                }
                // The accept npc's transfer text follows the link.
                mis_str.Append(get_npc_trans_event(get_npc, (uint)md["id"], "onMissTrackClick", "fly"));
            }


            // Ids in no_accept_mis get no line break after their accept line. This setting is read
            // and split on every loop pass.
            string[] no_acp = LoadConfigManager.clientGeneralConfig.GetCommonConf("no_accept_mis")._str.Split(',');
            if (System.Array.IndexOf<string>(no_acp, mis_conf["id"]._str) < 0)
            {
                mis_str.Append(_newline);
            }


            // Skill-exp missions get two extra hint lines about earning skill exp.
            if (acp.ContainsKey("skexp"))
            {
                string skexp_1 = SystemManager.database.GetLanguagePark("mission", "getskexp");
                mis_str.Append(skexp_1);
                mis_str.Append(_newline);
                string skexp_2 = SystemManager.database.GetLanguagePark("mission", "getskexp1");
                mis_str.Append(skexp_2);
                mis_str.Append(_newline);
            }
            // Job missions needing a book add a link that opens the skill UI on its book page.
            if (type == LINE_JOB && isNeedLearenBook(mis_conf))
            {
                string skexp_3 = SystemManager.database.GetLanguagePark("mission", "getskbook");
                mis_str.Append("[url=openui_skill_2_1]");
                mis_str.Append(skexp_3);
                mis_str.Append("[/url]");
                mis_str.Append(_newline);
            }

            // md is reused as the new entry. Like accepted entries, it carries tp, the optional
            // wm, type and str, but no "complete" key.
            md = new Variant();
            md["tp"] = mis_conf["id"];
            if (mis_conf.ContainsKey("wm"))
            {
                md["wm"] = mis_conf["wm"];
            }
            // The type codes match the accepted-mission pass, but job entries are collected with
            // the branch text here.
            if (type == LINE_MAIN)
            {
                _TitleMain += mis_str.ToString();
                _showAutoGame = false;
                _TitleMain = DebugTrace.Printf(_TitleMain, new string[] { _misTitle_type_1 });
                md["type"] = 2;
                md["str"] = DebugTrace.Printf(mis_str.ToString(), new string[] { _misTitle_type_1 });
            }
            else if (type == LINE_EXTENSION)
            {
                // Extension entries use the special-show "title" rather than the fixed
                // _misTitle_type_2.
                if (missionShowConf == null || !(bool)missionShowConf["isCanShow"])
                    continue;
                _TitleBranch += mis_str.ToString();
                _TitleBranch = DebugTrace.Printf(_TitleBranch, new string[] { (string)missionShowConf["title"] });
                md["type"] = 6;
                int Exmistype = GameDataManager.missionData.get_Exmis_type((int)mis_conf["id"]);
                md["ExmistypeTemp"] = Exmistype;
                md["str"] = DebugTrace.Printf(mis_str.ToString(), new string[] { (string)missionShowConf["title"] });
            }
            else if (type == LINE_JOB)
            {
                _TitleBranch += mis_str.ToString();
                _TitleBranch = DebugTrace.Printf(_TitleBranch, new string[] { _misTitle_type_7 });
                md["type"] = 7;
                md["str"] = DebugTrace.Printf(mis_str.ToString(), new string[] { _misTitle_type_7 });
            }
            else if (type == LINE_LOOP)
            {
                _TitleDay += mis_str.ToString();
                md["type"] = 8;
                md["str"] = mis_str.ToString();
            }
            else if (type == LINE_DAILY || type == LINE_ENTRUST)
            {
                // rmistype falls back to 0 when the mission config has no rmis.
                _TitleDaly += DebugTrace.Printf(mis_str.ToString(), new string[] { _misTitle_type_4 });
                _showAutoGame = false;
                _TitleDaly = DebugTrace.Printf(_TitleDaly, new string[] { _misTitle_type_4 });
                md["type"] = 4;
                md["str"] = DebugTrace.Printf(mis_str.ToString(), new string[] { _misTitle_type_4 });
                if (mis_conf.ContainsKey("rmis"))
                {
                    md["rmistype"] = GameDataManager.rmissionData.GetRmisType(mis_conf["rmis"]._int);
                }
                else
                {
                    md["rmistype"] = 0;
                }

            }
            content.Add(md);
        }

        //---end--支线 日常 每日一环的显示----
        string levelStr = getLevelStr();
        // Level-count entries use type 12 with tp 0. misSortByMisline then looks up mission id 0
        // for them.
        if (!levelStr.IsNullOrEmpty())
        {
            Variant a = new Variant();
            a["tp"] = 0;
            a["str"] = levelStr;
            a["type"] = 12;
            content.Add(a);
        }

        // The recommendation (tp 1, type 0) is added when no mission was processed, or when no
        // main, daily, entrust or job entry appeared.
        if (mis_str.ToString() == string.Empty
            || _showAutoGame
            )
        {
            // 推荐任务
            string ss = _recommendAutoGame();
            Variant md1 = new Variant();
            md1["tp"] = 1;
            md1["str"] = ss;
            md1["type"] = 0;
            content.Add(md1);
        }

        //pvp答题
        if (PlayerManager.characterInfo.level >= 52)
        {
            // The quiz entry needs level 52 and answer data. It shows while set 1 has fewer than
            // 20 answers. After that it needs ProbOfAnswer(1) of at least 0.6 plus either a
            // non-empty set 2 without award_flag 1, or an empty set 2 before EndTime. For example,
            // 25 answers at 0.5 hide it.
            md = new Variant();
            md["tp"] = "2";//活动类型  1:节日 2：公共
            md["type"] = 4;
            md["str"] = "[FAA000][问答][-]参与答题\n[00FF00][url=openui_qa]立即参加[-]";
            if (GameDataManager.playerFunData.answerdata != null)
            {
                if (GameDataManager.playerFunData.answerdata[1].Count < 20)
                {
                    content.Add(md);
                }
                else if (GameDataManager.playerFunData.ProbOfAnswer(1) >= 0.6)
                {
                    if (GameDataManager.playerFunData.answerdata.ContainsKey(2) && GameDataManager.playerFunData.answerdata[2].Count > 0)
                    {
                        if (GameDataManager.playerFunData.award_flag != 1)
                        {
                            content.Add(md);
                        }
                    }
                    else
                    {
                        if (GameDataManager.playerFunData.EndTime >= NetSocket.Connection.cur_server_tm)
                        {
                            content.Add(md);
                        }
                    }
                }
            }
        }
        // Ranks entries by misline order. List.Sort is not stable, so entries of equal rank may
        // change places between builds.
        content.Sort(misSortByMisline);
        // sp_cnt is the number of finished extension missions seen in the accepted pass.
        refreshBranchMissBtnState(sp_cnt);

        return content;
    }

    public void refreshRmis()
    {
    }


    #region Mission Exec

    /// <summary>
    /// Click handler for AutoMis_&lt;id&gt; links. It returns when the mission has no config for
    /// the player's camp. Depending on the mission it starts AI actions, sends an accept request or
    /// opens a panel.
    /// </summary>
    public void AutoMis(uint misid)
    {

        // Config lookup uses the player's camp, the same as the track builder, so the ids in links
        // resolve to the same data.
        Variant conf = LoadConfigManager.svrMissionConfig.get_mission_conf(misid, PlayerManager.characterInfo.camp);
        if (conf == null)
            return;
        int rtype = 0;
        if (conf.ContainsKey("rmis"))
        {
            rtype = GameDataManager.rmissionData.GetRmisType(conf["rmis"]._int);
        }
        // Like setMissions, a finished RJ mission without an award npc is handed in through the
        // clan or task panel. That panel opens in addition to the steps below, not instead of
        // them.
        if (!conf["awards"].ContainsKey("npc") || conf["awards"]["npc"]._int <= 0)
        {
            switch (GameDataManager.missionData.get_mis_type((int)misid))
            {
                case (int)Const.MIS_TYPE.RJ_LATERAL:
                case (int)Const.MIS_TYPE.RJ_DALY:/*检查是否是总领，主题，支线任务*/
                    if (GameDataManager.missionData.is_mis_complete(misid))
                    {
                        string[] clanterr = LoadConfigManager.clientGeneralConfig.GetClanLvlRmis(1);
                        int count = 0;
                        for (int i = 0; i < clanterr.Length; i++)
                        {
                            if (clanterr[i] == conf["rmis"]._str)
                            {
                                GUIManager.ClanPanel.ShowPad(true);
                                GUIManager.ClanPanel.SetTog("ClanTask");
                            }
                            else
                            {
                                count++;
                            }

                        }
                        if (count == clanterr.Length)
                        {
                            if (rtype == NORMAL_RMISSION)
                            {
                                GUIManager.TaskPanel.ShowPad(true, (int)GUIType.LATERAL_TASK);
                            }
                            else if (rtype == RJ_RMISSION)
                            {
                                GUIManager.TaskPanel.ShowPad(true, (int)GUIType.RJ_TASK);
                            }

                        }
                    }
                    break;
            }
        }

        bool acceptmis = GameDataManager.missionData.is_accepted_mis(misid);
        // Line missions without an rmis follow their misline through AIActDoMisLine. This happens
        // when they are accepted or on the main line.
        if (conf.ContainsKey("misline") && conf["misline"]._int > 0 && !conf.ContainsKey("rmis"))
        {

            if (acceptmis || conf["misline"]._int == (int)Const.MISS_LINE.MAIN)

            {
                PlayController.Instance.components.aiMgr.stop();
                AIActDoMisLine action1 = new AIActDoMisLine(APP.createGroup(new object[] { "misline", conf["misline"]._int }));
                PlayController.Instance.components.aiMgr.doAct(action1);
            }
            else
            {
                // An unaccepted line mission with no accept npc is accepted by a direct server
                // request, and no AI action starts.
                uint npc = conf["accept"]["npc"]._uint;
                if (npc <= 0)
                {
                    NetSocket.Request.c2s_accept_mis msg = new NetSocket.Request.c2s_accept_mis();
                    msg.misid = misid;
                    NetworkManager.ClientHandle.Send(msg);
                }
                else
                {
                    PlayController.Instance.components.aiMgr.stop();
                    AIActDoMisLine action1 = new AIActDoMisLine(APP.createGroup(new object[] { "misline", conf["misline"]._int }));
                    PlayController.Instance.components.aiMgr.doAct(action1);
                }
            }
        }
        else if (conf.ContainsKey("rmis"))
        {
            // rmis missions without an accept npc run AIActDoMission once accepted. Before that
            // they open the clan panel or the task tab by rmis type, using the same count test as
            // setMissions.
            if (!conf["accept"].ContainsKey("npc") || conf["accept"]["npc"]._int <= 0)
            {
                if (acceptmis)
                {
                    PlayController.Instance.components.aiMgr.stop();
                    AIActDoMission mainAction = new AIActDoMission(APP.createGroup(new object[] { "misid", misid }));
                    PlayController.Instance.components.aiMgr.doAct(mainAction);
                }
                else
                {
                    string[] clanterr = LoadConfigManager.clientGeneralConfig.GetClanLvlRmis(1);
                    int count = 0;
                    for (int i = 0; i < clanterr.Length; i++)
                    {
                        if (clanterr[i] == conf["rmis"]._str)
                        {
                            GUIManager.ClanPanel.ShowPad(true);
                            GUIManager.ClanPanel.SetTog("ClanTask");
                        }
                        else
                        {
                            count++;
                        }

                    }
                    if (count == clanterr.Length)
                    {
                        if (rtype == NORMAL_RMISSION)
                        {
                            GUIManager.TaskPanel.ShowPad(true, (int)GUIType.LATERAL_TASK);
                        }
                        else if (rtype == RJ_RMISSION)
                        {
                            GUIManager.TaskPanel.ShowPad(true, (int)GUIType.RJ_TASK);
                        }

                    }
                }

            }
            else
            {
                // rmis missions with an accept npc walk to the award npc once complete, otherwise
                // to the accept npc. Both the move and the mission action are queued when an npc
                // id is found.
                int npcid = 0;
                if (GameDataManager.missionData.is_mis_complete(misid))
                {
                    if (conf["awards"].ContainsKey("npc") && conf["awards"]["npc"]._int > 0)
                        npcid = (int)conf["awards"]["npc"];
                }
                else if (conf["accept"]["npc"] != null)
                {
                    npcid = (int)conf["accept"]["npc"];
                }
                if (npcid > 0)
                {
                    PlayController.Instance.components.aiMgr.stop();
                    AIActCrossMapMove action = new AIActCrossMapMove(APP.createGroup(new object[] { "npcid", npcid }));
                    AIActDoMission mainAction = new AIActDoMission(APP.createGroup(new object[] { "misid", misid }));
                    PlayController.Instance.components.aiMgr.doAct(mainAction);
                    PlayController.Instance.components.aiMgr.doAct(action);
                }
                else
                {
                    PlayController.Instance.components.aiMgr.stop();
                    AIActDoMission mainAction = new AIActDoMission(APP.createGroup(new object[] { "misid", misid }));
                    PlayController.Instance.components.aiMgr.doAct(mainAction);
                }
            }
        }
        else
        {
            // Any other mission starts AIActDoMission without first stopping the running AI
            // action.
            AIActDoMission mainAction = new AIActDoMission(APP.createGroup(new object[] { "misid", misid }));
            PlayController.Instance.components.aiMgr.doAct(mainAction);
        }

    }


    public void AutoAceptMission(uint misid)
    {
        Variant conf = LoadConfigManager.svrMissionConfig.get_mission_conf(misid, PlayerManager.characterInfo.camp);
        uint npc = conf["accept"]["npc"]._uint;
        // Sends the accept request only for missions with no accept npc, and does nothing
        // otherwise. The config lookup result is used without a null check.
        if (npc <= 0)
        {
            NetSocket.Request.c2s_accept_mis msg = new NetSocket.Request.c2s_accept_mis();
            msg.misid = misid;
            NetworkManager.ClientHandle.Send(msg);
        }
    }

    #endregion
    #region UI
    private void refreshBranchMissBtnState(int i)
    {
    }
    #endregion
    #endregion

    #region  事件应答：sort任务
    /// <summary>
    /// 排序 按照 完成>接取未完成
    /// </summary>
    /// <param name="misA"></param>
    /// <param name="misB"></param>
    /// <returns></returns>
    public int misSortByComplete(Variant misA, Variant misB)
    {
        // Sort comparer: complete entries come before incomplete ones. Pairs where either entry
        // lacks "complete" compare as equal.
        if (misA.ContainsKey("complete") && misB.ContainsKey("complete"))
        {
            if (misA["complete"]._bool && !misB["complete"]._bool)
            {
                return -1;
            }
            else if (misB["complete"]._bool && !misA["complete"]._bool)
            {
                return 1;
            }
        }
        return 0;
    }
    /// <summary>
    /// 排序 按照 misline类型排序
    /// </summary>
    /// <param name="misA"></param>
    /// <param name="misB"></param>
    /// <returns></returns>
    public int misSortByMisline(Variant misA, Variant misB)
    {
        // The missionSortByline order is split once and kept.
        if (_missionSortByline == null)
        {
            string temp = (string)LoadConfigManager.clientGeneralConfig.GetCommonConf("missionSortByline");
            _missionSortByline = temp.split(",");
        }

        // Both entries need a "tp" with a mission config. Otherwise the pair compares equal.
        if (misA.ContainsKey("tp") && misB.ContainsKey("tp"))
        {
            Variant ma = LoadConfigManager.svrMissionConfig.get_mission_conf((uint)misA["tp"], PlayerManager.characterInfo.camp);
            Variant mb = LoadConfigManager.svrMissionConfig.get_mission_conf((uint)misB["tp"], PlayerManager.characterInfo.camp);
            if (ma != null && mb != null)
            {
                string lineA = (string)ma["misline"];
                string lineB = (string)mb["misline"];

                if (System.Array.IndexOf<string>(_missionSortByline, lineA) < System.Array.IndexOf<string>(_missionSortByline, lineB))
                {
                    return -1;
                }
                else if (System.Array.IndexOf<string>(_missionSortByline, lineA) > System.Array.IndexOf<string>(_missionSortByline, lineB))
                {
                    return 1;
                }
            }
        }
        return 0;
    }

    #endregion

    #region mission detail
    /// <summary>
    /// Builds one mission's goal text and completion state. Each goal kind appends strings into
    /// step buckets on _o through _add_mis_step, and _get_mis_goal_detail_info then flattens them.
    /// It returns null when mis is null or when needed target, skill or level-mission config is
    /// missing. isaccept false treats progress as not started, and onClkNm "notrans" suppresses
    /// transfer text.
    /// </summary>
    public Variant get_goal_detail(Variant mis, Variant cur = null, string color = "#FF0000", string onClkNm = "onMissTrackClick", bool isaccept = true, string onOverNm = "onMissTrackOver", string onOutNm = "onMissTrackOut")
    {
        // _white replaces the caller's colour in the kill-count texts once their goal is met.
        string _white = "#ffffff";
        if (mis == null)
            return null;

        // Goal strings load on the first call only.
        if (!_isInitStr)
        {
            _isInitStr = true;
            initMissGoalText();
        }

        Variant _o = new Variant();
        _o.setToDct();
        Variant goals = null;
        // Career-specific goals win when "carr_goal" exists, indexed by the player's carr. Unlike
        // get_mission_goal, there is no fallback when that career is missing.
        Variant carr_goal = mis["carr_goal"];
        if (carr_goal != null)
        {
            int carr = PlayerManager.characterInfo.carr;
            goals = carr_goal[carr];
        }
        else
        {
            goals = mis["goal"];
        } 

        int id = (int)mis["id"];
        int type = GameDataManager.missionData.get_mis_type(id);

        Variant _arr;
        string order_0 = string.Empty;
        string goal_str = string.Empty;
        string active_text = string.Empty;
        string active_key = string.Empty;
        string task_str = string.Empty;
        string mon_name = string.Empty;
        string kilmon_fincnt_str = string.Empty;
        // complete starts true. Each goal kind can set it false, and several kinds assign it
        // outright, so the final value depends on which kinds the config contains.
        bool complete = true;
        uint fincnt = 0;
        int cur_killmon_fincnt = 0;
        int colmon_fincnt = 0;
        uint npc = (uint)mis["awards"]["npc"];
        Variant npc_config = LoadConfigManager.svrNpcConfig.get_npc_data(npc);
        // The accepted-mission record supplies live progress: colm, km, pzckp, pzkp and kp counts.
        Variant current_det = GameDataManager.missionData.get_accept_mis_info(mis["id"]._uint);
        string is_complete_mission_goal = string.Empty;
        bool tmpShowTime = false;

        int index = 0;
        #region 任务目标点
        // mis_tar goals list target ids. The mission counts as complete when any one target is
        // done. For example, targets [101,102] with only 102 done give true.
        Variant t_goals = goals["mis_tar"];
        if (goals != null
            && t_goals != null
            && t_goals._arr != null)
        {
            complete = false;
            for (int itx = 0; itx < t_goals._arr.Count; itx++)
            {
                uint cur_target = (uint)t_goals._arr[itx];
                if (GameDataManager.missionData.isMissTarComplete(cur_target))
                {
                    complete = true;
                    break;
                }
            }
            // The miscnt and finlvl kinds stop the whole target loop after their first match. The
            // forge, market and contrast kinds add a step and move on to the next target.
            for (index = 0; index < t_goals._arr.Count; index++)
            {
                uint target = (uint)t_goals._arr[index];
                uint mistarid = target;
                is_complete_mission_goal = string.Empty;
                // A miss_active_text entry keyed "miss_<id>" can name the UI action for the link.
                // A result equal to the key, or empty, is treated as no configured action.
                active_key = "miss_" + id;
                active_text = SystemManager.database.GetLanguagePark("miss_active_text", active_key);

                // tmpShowTime marks the step as done and switches its link to AutoMis_<id>.
                tmpShowTime = GameDataManager.missionData.isMissTarComplete(mistarid);

                Variant _missTarInfo = LoadConfigManager.svrGeneralConfig.GetMissTarInfoByMissid((int)mistarid);
                if (_missTarInfo == null)
                {
                    return null;
                }


                if (_missTarInfo != null)
                {
                    // Activity targets read the player's rmistar entry with the same acpmis. It is
                    // done when cnt equals cnt_tar. Otherwise cnt 3 of cnt_tar 5 fills the format
                    // as "3" and "5".
                    if (_missTarInfo.ContainsKey("miscnt"))//活动目标
                    {
                        if (PlayerManager.characterInfo.rmistar != null)
                        {
                            is_complete_mission_goal = string.Empty;
                            uint nowNum = 0;
                            uint fullNum = 0;
                            
                            for (int i = 0; i < PlayerManager.characterInfo.rmistar.Count;i++ )
                            {
                                msg_rmis_tar data = PlayerManager.characterInfo.rmistar[i];
                                
                                if (data.acpmis == (uint)_missTarInfo["miscnt"][0]["acpmis"])
                                {
                                    
                                    if (data.cnt == data.cnt_tar)
                                    {
                                        tmpShowTime = true;
                                    }
                                    else
                                    {
                                        tmpShowTime = false;
                                        task_str = SystemManager.database.GetLanguagePark("mission_fin", "rmis" + data.mistarid);
                                        nowNum = data.cnt;
                                        fullNum = data.cnt_tar;
                                    }
                                    break;
                                }
                            }

                            is_complete_mission_goal += hasitemColor + DebugTrace.Printf(task_str, new string[] { nowNum.ToString(), fullNum.ToString() }) + "[-]";

                        }
                        _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
                        break;
                    }


                    // Level-clear targets link the level name. A finished target goes to AutoMis
                    // and an unfinished one goes to the configured action, with openui_teamlvl as
                    // the default.
                    if (_missTarInfo.ContainsKey("finlvl"))
                    {
                        _arr = _missTarInfo["finlvl"][0];
                        int tp_id = (int)_arr["ltpid"];
                        order_0 = string.Empty;
                        if (active_text == active_key || active_text == string.Empty)
                        {
                            active_text = "openui_teamlvl";
                        }

                        Variant iei = LoadConfigManager.svrLevelConfig.get_level_data((uint)tp_id);
                        // With a best time, num counts the score-time thresholds that besttm
                        // exceeds: 0 gives the sss title, 1 ss and 2 s. Any other count falls back
                        // to the plain title. For example, thresholds 60, 90 and 120 with besttm
                        // 100 give num 2.
                        if (_arr.ContainsKey("besttm")
                            && iei != null
                            )
                        {
                            Variant ltpData = GameDataManager.playerEnterData.GetDiff(iei);
                            Variant diffLvlInfo = iei["diff_lvl"][ltpData["lv"]._int];

                            int num = 0;
                            if (diffLvlInfo != null)
                            {
                                

                                if (diffLvlInfo.ContainsKey("score_awd_tm"))
                                {
                                    List<Variant> arr = diffLvlInfo["score_awd_tm"]._arr;
                                    for (int i = 0; i < arr.Count; i++)
                                    {
                                        if (_arr["besttm"]._uint > arr[i]["tm"]._uint)
                                        {
                                            num++;
                                        }
                                    }
                                }
                                if (num == 0)
                                {
                                    order_0 = verbColor + fin_lvl_title_sss + "[-]";
                                }
                                else if (num == 1)
                                {
                                    order_0 = verbColor + fin_lvl_title_ss + "[-]";
                                }
                                else if (num == 2)
                                {
                                    order_0 = verbColor + fin_lvl_title_s + "[-]";
                                }
                            }
                        }//end
                        if (order_0 == string.Empty)
                        {
                            order_0 = verbColor + fin_lvl_title + "[-]";
                        }
                        string lvlStr = SystemManager.database.GetLanguagePark("levelName", tp_id.ToString());
                        is_complete_mission_goal += order_0;
                        if (!lvlStr.IsNullOrEmpty())
                        {
                            if (tmpShowTime)
                                is_complete_mission_goal += dailyOpenUIColor + "[url=AutoMis_" + mis["id"]._str + "]" + lvlStr + "[/url][-]";
                            else
                                is_complete_mission_goal += dailyOpenUIColor + "[url=" + active_text + "]" + lvlStr + "[/url][-]";
                        }
                        _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
                        break;
                    }
                    else if (_missTarInfo.ContainsKey("forge"))
                    {
                        // Forge targets pick their text from the first present sub-key in this
                        // order: merge, embed, addition, dropatt. Each has its own default UI
                        // action. stntp supplies the stone type named in merge and embed texts.
                        _arr = _missTarInfo["forge"][0];
                        int stntpid = 0;
                        if (_arr.ContainsKey("stntp"))
                        {
                            stntpid = (int)_arr["stntp"][0]["tp"];
                        }
                        if (_arr.ContainsKey("merge"))
                        {
                            if (active_text == active_key || active_text == string.Empty)
                            {
                                active_text = "openui_compose";
                            }
                            task_str = SystemManager.database.GetLanguagePark("mission_manager", "merge_text");
                            int num = (int)_arr["merge"];
                            string name = SystemManager.database.GetLanguagePark("stntp_name", "tp_" + stntpid);
                            task_str = DebugTrace.Printf(task_str, new string[] { num.ToString(), name });
                            order_0 = verbColor + compose_title + "[-]";
                            is_complete_mission_goal += order_0;
                            if (!task_str.IsNullOrEmpty())
                            {
                                //是否显示clickevent 该成就任务是否完成
                                if (tmpShowTime)
                                    is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + task_str + "[/url]";
                                else
                                    is_complete_mission_goal += "[url=" + active_text + "]" + task_str + " [/url]";
                            }
                            _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
                        }
                        else if (_arr.ContainsKey("embed"))
                        {
                            if (active_text == active_key || active_text == string.Empty)
                            {
                                active_text = "openui_smithy_1";
                            }
                            task_str = SystemManager.database.GetLanguagePark("mission_manager", "embed_text");
                            int num = (int)_arr["embed"];
                            string name = SystemManager.database.GetLanguagePark("stntp_name", "tp_" + stntpid);
                            task_str = DebugTrace.Printf(task_str, new string[] { num.ToString(), name });
                            order_0 = verbColor + flvl_title + "[-]";
                            is_complete_mission_goal += order_0;
                            if (!task_str.IsNullOrEmpty())
                            {
                                //是否显示clickevent 该成就任务是否完成
                                if (tmpShowTime)
                                    is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + task_str + "[/url]";
                                else
                                    is_complete_mission_goal += "[url=" + active_text + "]" + task_str + " [/url]";
                            }
                            _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
                        }
                        else if (_arr.ContainsKey("addition"))
                        {
                            if (active_text == active_key || active_text == string.Empty)
                            {
                                active_text = "openui_addition";
                            }
                            task_str = SystemManager.database.GetLanguagePark("mission_manager", "addition");

                            order_0 = verbColor + compose_title + "[-]";
                            is_complete_mission_goal += order_0;
                            if (!task_str.IsNullOrEmpty())
                            {
                                //是否显示clickevent 该成就任务是否完成
                                if (tmpShowTime)
                                    is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + task_str + "[/url]";
                                else
                                    is_complete_mission_goal += "[url=" + active_text + "]" + task_str + " [/url]";
                            }
                            _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
                        }
                        else if (_arr.ContainsKey("dropatt"))
                        {
                            if (active_text == active_key || active_text == string.Empty)
                            {
                                active_text = "openui_dropatt";
                            }
                            task_str = SystemManager.database.GetLanguagePark("mission_manager", "dropatt");

                            order_0 = verbColor + compose_title + "[-]";
                            is_complete_mission_goal += order_0;
                            if (!task_str.IsNullOrEmpty())
                            {
                                //是否显示clickevent 该成就任务是否完成
                                if (tmpShowTime)
                                    is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + task_str + "[/url]";
                                else
                                    is_complete_mission_goal += "[url=" + active_text + "]" + task_str + " [/url]";
                            }
                            _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
                        }
                    }
                    // Market and contrast targets share the market text filled with "sell", and
                    // link to openui_market_1 while unfinished.
                    if (_missTarInfo.ContainsKey("market"))
                    {
                        order_0 = verbColor + market_title + "[-]";
                        is_complete_mission_goal += order_0;
                        task_str = SystemManager.database.GetLanguagePark("mission_manager", "market_info");
                        _arr = _missTarInfo["market"][0];
                        task_str = DebugTrace.Printf(task_str, new string[] { (string)_arr["sell"] });

                        if (!task_str.IsNullOrEmpty())
                        {
                            if (tmpShowTime)
                                is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + task_str + "[/url]";
                            else
                                is_complete_mission_goal += "[url=" + "openui_market_1" + "]" + task_str + " [/url]";
                        }
                        _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
                    }
                    if (_missTarInfo.ContainsKey("contrast"))
                    {
                        order_0 = verbColor + market_title + "[-]";
                        is_complete_mission_goal += order_0;
                        task_str = SystemManager.database.GetLanguagePark("mission_manager", "market_info");
                        _arr = _missTarInfo["contrast"][0];
                        task_str = DebugTrace.Printf(task_str, new string[] { (string)_arr["sell"] });

                        if (!task_str.IsNullOrEmpty())
                        {
                            if (tmpShowTime)
                                is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + task_str + "[/url]";
                            else
                                is_complete_mission_goal += "[url=" + "openui_market_1" + "]" + task_str + " [/url]";
                        }
                        _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
                    }
                }
            }
        }
        #endregion
        #region 技能学习
        // Skill targets check only the first listed skill. complete becomes whether that skill is
        // learned, replacing anything set by earlier kinds.
        Variant ownskill_str = goals["ownskil"];
        if (ownskill_str != null)
        {
            is_complete_mission_goal = string.Empty;
            List<Variant> ownskill_list = ownskill_str._arr;
            string skill_name = SystemManager.database.GetLanguagePark("skillName", (string)ownskill_list[0]["skil"]);
            Variant skilldata = LoadConfigManager.svrSkillConfig.get_skill_conf((int)ownskill_list[0]["skil"]);
            if (skilldata == null)
            {
                return null;
            }
            // The skill type chooses the skill UI page for the unlearned link.
            int skill_type = (int)skilldata["skill_type"];

            if (skilldata != null)
            {
                complete = GameDataManager.skillData.isLearnSkill((int)ownskill_list[0]["skil"]);
                tmpShowTime = complete;
                skill_type = (int)skilldata["skill_type"];
            }
            else
            {
                complete = false;
                tmpShowTime = false;
            }
            order_0 = verbColor + on_prac_title + "[-]";
            is_complete_mission_goal += order_0;
            if (complete)
            {
                if (!skill_name.IsNullOrEmpty())
                {
                    is_complete_mission_goal += dailyOpenUIColor + "[url=AutoMis_" + (string)mis["id"] + "]" + skill_name + "[/url]" + "[-]" + "[-]";
                }
            }
            else
            {
                // An unlearned skill links its skill page. Two special skill types also add a shop
                // or first-charge link when those labels exist.
                is_complete_mission_goal += dailyOpenUIColor + "[url=openui_skill_" + skill_type + "][ff0000]" + skill_name + "[/url]" + "[-]";
                if (skill_type == (long)Const.SKILL_TYPE_CHEATS)
                {
                    if (!go_getitem.IsNullOrEmpty())
                    {
                        is_complete_mission_goal += _newline;
                        is_complete_mission_goal += dailyOpenUIColor + "[url=openui_shop_1]" + go_getitem + "[/url]" + "[-]";
                    }

                }
                else if (skill_type == (long)Const.SKILL_TYPE_CHEATS_OTHER)
                {
                    if (!go_first_charge.IsNullOrEmpty())
                    {
                        is_complete_mission_goal += _newline;
                        is_complete_mission_goal += dailyOpenUIColor + "[url=openui_firstCharge]" + go_first_charge + "[/url]" + "[-]";
                    }
                }
            }

            _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
        }
        #endregion
        #region 客户端目标
        // Client goals are numbered entries in the mission cgoal table. A "complete" key gives a
        // commit link. Otherwise each unfinished rmis sub-goal adds its link and
        // "(fincnt/cnt){br}", so 2 of 5 reads "(2/5){br}", and finished sub-goals add nothing.
        Variant clientgoal_str = goals["clientgoal"];
        if (clientgoal_str != null)
        {
            int clientgoal_int = (int)clientgoal_str;
            Variant m_cgoal = GameDataManager.missionData.get_mis_cgoal_arr();
            Variant cgoals_item = m_cgoal[clientgoal_int.ToString()];
            if (cgoals_item != null)
            {
                if (cgoals_item.ContainsKey("complete"))
                {
                    is_complete_mission_goal += "[url=AutoMis_" + id + "]" + SystemManager.database.GetLanguagePark("mission", "commit_mis") + "[/url]";
                    complete = true;
                    tmpShowTime = true;
                }
                else
                {
                    Variant cgoals = cgoals_item["cgoals"];
                    string cgoals_str = string.Empty;
                    for (int i = 0; i < cgoals.Length; i++)
                    {
                        Variant goal_item = cgoals[i];
                        switch (goal_item["type"]._str)
                        {
                            case "rmis":
                                int cnt = (int)goal_item["cnt"];
                                int goal_fincnt = (int)goal_item["fincnt"];
                                string rmis_str;
                                if (goal_fincnt < cnt)
                                {
                                    rmis_str = (string)goal_item["link"] + "(" + goal_fincnt + "/" + cnt + "){br}";
                                }
                                else
                                {
                                    rmis_str = string.Empty;
                                }
                                cgoals_str += rmis_str;
                                break;
                        }
                    }
                    is_complete_mission_goal += cgoals_str;
                    complete = false;
                    tmpShowTime = false;
                }
            }
            _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
        }
        #endregion

        #region 操作
        // Operate goals count as done when no operate record exists, or when it is complete and
        // isaccept is true. Done ones show the award npc name link.
        if (goals.ContainsKey("operate"))
        {
            is_complete_mission_goal = string.Empty;
            Variant operate = GameDataManager.missionData.get_mis_operate((string)goals["operate"]);

            if (operate == null
                || ((bool)operate["complete"]
                    && isaccept))
            {
                //跳转提示
                is_complete_mission_goal += "[fefefe][url=AutoMis_" + mis["id"]._str + "]" + (string)npc_config["name"] + "onclick='" + onClkNm + "[/url][-]";
                //如果任务下一步是跳转那么在播选项中加入
                is_complete_mission_goal += get_npc_trans_event(npc, (uint)mis["id"]);
               
                complete = true;
                tmpShowTime = true;
            }
            else
            {
                //跳转提示
                if ("getNpcBuff" == (string)goals["operate"])
                {
                    // An unfinished "getNpcBuff" operate still shows the npc link. Other
                    // unfinished operates add an empty step.
                    is_complete_mission_goal += "[fefefe][url=AutoMis_" + mis["id"]._str + "]" + (string)npc_config["name"] + "onclick='" + onClkNm + "[/url][-]";
                }
                complete = false;
                tmpShowTime = false;
            }
            _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
        }
        #endregion

        #region 问答
        // Q&A goals always link the award npc. An unanswered quiz marks the mission incomplete,
        // while an answered one only marks this step done.
        if (goals.ContainsKey("qa"))
        {
            is_complete_mission_goal = string.Empty;
            uint qa_misid = (uint)goals["qa"]["qamis"];
            Variant qa_mis = GameDataManager.missionData.get_mis_qa((int)qa_misid);
            if (qa_mis != null)
            {
                if (!(bool)qa_mis["complete"])
                {
                    is_complete_mission_goal += dailyOpenUIColor + "[url=AutoMis_" + mis["id"]._str + "]" + (string)npc_config["name"] + "[/url][-]";
                    complete = false;
                    tmpShowTime = false;
                }
                else
                {
                    is_complete_mission_goal += dailyOpenUIColor + "[url=AutoMis_" + mis["id"]._str + "]" + (string)npc_config["name"] + "[/url][-]";
                    tmpShowTime = true;
                }
            }
            if (onClkNm != "notrans")
            {
                is_complete_mission_goal += get_npc_trans_event(npc, (uint)mis["id"]);
            }
            _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
        }
        #endregion

        #region 采集
        // Gather goals show "(done/needed)" per entry, with done counts from the accepted record's
        // colm array at the same index.
        if (goals.ContainsKey("colmon"))
        {
            List<Variant> t_arr = goals["colmon"]._arr;
            for (int i = 0; i < t_arr.Count; i++)
            {
                //还得重新获取完成情况
                is_complete_mission_goal = string.Empty;
                Variant colmon = t_arr[i];
                // Progress is read only while isaccept is true and the record has colm data.
                if (current_det != null && current_det["data"] != null && current_det["data"].ContainsKey("colm") && isaccept == true)
                {
                    colmon_fincnt = (int)current_det["data"]["colm"][i]["cnt"];
                }

                // Any gather entry short of its count makes the whole mission incomplete.
                if (colmon_fincnt < colmon["cnt"]._int)
                {
                    complete = false;
                }
                string fincnt_str = "(" + colmon_fincnt + "/" + (string)colmon["cnt"] + ")";

                if (colmon_fincnt != (int)colmon["cnt"])
                {
                    tmpShowTime = false;
                    is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + (string)colmon["name"] + fincnt_str + "[/url]";
                }
                else
                {
                    tmpShowTime = true;
                    is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + (string)colmon["name"] + fincnt_str + "[/url]";
                }

                if (colmon.ContainsKey("mis_step"))
                {
                    _add_mis_step(_o, is_complete_mission_goal, tmpShowTime, (int)colmon["mis_step"]);
                }
                else
                {
                    _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
                }
            }
        }
        #endregion

        #region 采集物
        // Item goals set _isNeedItemChangeRefresh, so bag changes later trigger
        // RefreshMisTrack("itemChange").
        if (goals.ContainsKey("colitm"))
        {
            _isNeedItemChangeRefresh = true;
            List<Variant> t_arr = goals["colitm"]._arr;
            for (int i = 0; i < t_arr.Count; i++)
            {
                //还得重新获取完成情况
                is_complete_mission_goal = string.Empty;
                Variant colitm = t_arr[i];
                // An item id without item config makes the mission incomplete and adds no step.
                Variant itm = LoadConfigManager.svrItemConfig.get_item_conf((uint)colitm["tpid"]);
                if (itm == null)
                {
                    complete = false;
                    continue;
                }
                // The count is taken from the bag only when isaccept is true. Otherwise fincnt
                // keeps its earlier value.
                if (isaccept == true)
                {
                    fincnt = (uint)PlayerManager.bagPacks.GetItemCount(colitm["tpid"]._int);

                }

                if (fincnt < (uint)colitm["cnt"])
                {
                    complete = false;
                }
                // The shown count is capped at the requirement, so 7 in the bag against 5 needed
                // reads "(5/5)".
                if (fincnt > (uint)colitm["cnt"])
                {
                    fincnt = (uint)colitm["cnt"];
                }

                string fincnt_str = "(" + fincnt + "/" + (string)colitm["cnt"] + ")";

                task_str = SystemManager.database.GetLanguagePark("itemname", (string)itm["conf"]["id"]);
                // With kilmonitm, the line also names the monster at the same index that drops the
                // item. Entries after the first start on a new line.
                if (goals.ContainsKey("kilmonitm"))
                {
                    string t_monName = SystemManager.database.GetLanguagePark("monName", (string)goals["kilmonitm"][i]["monids"][0]);
                    string order = string.Empty;
                    if (i > 0)
                    {
                        order = _newline + SystemManager.database.GetLanguagePark("mission_manager", "kill_mon_title");
                    }
                    else
                    {
                        order = SystemManager.database.GetLanguagePark("mission_manager", "kill_mon_title");
                    }
                    string order_6 = SystemManager.database.GetLanguagePark("mission_manager", "acquisition");
                    if (fincnt != (uint)colitm["cnt"])
                    {
                        tmpShowTime = false;
                        is_complete_mission_goal += killmonColor + order + "[-]";
                        if (!t_monName.IsNullOrEmpty())
                            is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + t_monName + "[/url]";
                        is_complete_mission_goal += killmonColor + order_6 + "[-]";
                        is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + task_str + fincnt_str + "[/url]";
                    }
                    else
                    {
                        tmpShowTime = true;
                        is_complete_mission_goal += killmonColor + order + "[-]";
                        if (!t_monName.IsNullOrEmpty())
                            is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + t_monName + "[/url]";
                        is_complete_mission_goal += killmonColor + order_6 + "[-]";
                        is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + task_str + fincnt_str + "[/url]";
                    }
                }
                else
                {
                    if (fincnt != (uint)colitm["cnt"])
                    {
                        tmpShowTime = false;
                        is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + task_str + fincnt_str + "[/url]";
                    }
                    else
                    {
                        tmpShowTime = true;
                        is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + task_str + fincnt_str + "[/url]";
                    }
                }



                // An npc transfer is appended only for items tied to an npc and not to a level or
                // a position.
                if (!colitm.ContainsKey("level_id")
                    && !colitm.ContainsKey("pos")
                    && colitm.ContainsKey("npcid")
                    && onClkNm != "notrans"
                    )
                {
                    is_complete_mission_goal += get_npc_trans_event((uint)colitm["npcid"], 0);
                }

                if (colitm.ContainsKey("mis_step"))
                {
                    _add_mis_step(_o, is_complete_mission_goal, tmpShowTime, (int)colitm["mis_step"]);
                }
                else
                {
                    _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
                }
            }
        }
        #endregion

        #region 拥有部位
        // Owned-item goals follow the item-goal rules, but each entry's text starts with "@@".
        if (goals.ContainsKey("ownitm"))
        {
            List<Variant> t_arr = goals["ownitm"]._arr;
            for (int i = 0; i < t_arr.Count; i++)
            {
                is_complete_mission_goal = string.Empty;
                Variant ownitm = t_arr[i];
                Variant itm = LoadConfigManager.svrItemConfig.get_item_conf((uint)ownitm["tpid"]);
                if (itm == null)
                {
                    complete = false;
                    continue;
                }

                if (isaccept == true)
                {
                    fincnt = (uint)PlayerManager.bagPacks.GetItemCount((int)ownitm["tpid"]);
                }
                if (fincnt < (uint)ownitm["cnt"])
                {
                    complete = false;
                }
                if (fincnt > (uint)ownitm["cnt"])//超过则等于
                {
                    fincnt = (uint)ownitm["cnt"];
                }
                string fincnt_str = "(" + fincnt + "/" + (string)ownitm["cnt"] + ")";

                is_complete_mission_goal += "@@";
                task_str = SystemManager.database.GetLanguagePark("itemname", (string)itm["conf"]["id"]);


                if (fincnt != (uint)ownitm["cnt"])
                {
                    tmpShowTime = false;
                    is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + task_str + fincnt_str + "[/url]";
                }
                else
                {
                    tmpShowTime = true;
                    is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + task_str + fincnt_str + "[/url]";
                }
                if (!ownitm.ContainsKey("level_id")
                    && !ownitm.ContainsKey("pos")
                    && ownitm.ContainsKey("npcid")
                    && onClkNm != "notrans"
                    )
                {
                    is_complete_mission_goal += get_npc_trans_event((uint)ownitm["npcid"], 0);
                }

                if (ownitm.ContainsKey("mis_step"))
                {
                    _add_mis_step(_o, is_complete_mission_goal, tmpShowTime, (int)ownitm["mis_step"]);
                }
                else
                {
                    _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
                }
            }//end for
        }
        #endregion

        #region 击杀怪物
        // Kill goals compare the kill count against cnt * 100 / 100, which equals cnt. Progress
        // comes from the "km" entry with the same monid.
        if (goals.ContainsKey("kilmon"))
        {
            List<Variant> t_arr = goals["kilmon"]._arr;
            for (int i = 0; i < t_arr.Count; i++)
            {
                //还得重新获取完成情况
                is_complete_mission_goal = string.Empty;
                Variant kilmon = t_arr[i];
                Variant mon = LoadConfigManager.svrMonsterConfig.get_monster_data((uint)kilmon["monid"]);
                if (mon == null)
                {
                    complete = false;
                    continue;
                }
                fincnt = 0;
                int scale = 100;
                cur_killmon_fincnt = kilmon["cnt"]._int * scale / 100;

                // Without an accepted record, a mission already turned in shows full progress.
                // Otherwise progress is 0.
                if (current_det != null && current_det.ContainsKey("data") && isaccept != false)
                {
                    List<Variant> t = current_det["data"]["km"]._arr;
                    if (t == null)
                        continue;
                    for (int j = 0; j < t.Count; j++)
                    {
                        Variant tar = t[j];
                        if (tar["monid"]._int == kilmon["monid"]._int)
                        {
                            fincnt = (uint)tar["cnt"];
                            break;
                        }
                    }
                }
                else if (GameDataManager.missionData.is_mis_has_complete(mis["id"]._uint))
                {
                    fincnt = (uint)cur_killmon_fincnt;
                }
                // Extra kills are capped, so 12 of 10 reads "(10/10)". Any shortfall marks the
                // mission incomplete.
                if (fincnt > cur_killmon_fincnt)
                {
                    fincnt = (uint)cur_killmon_fincnt;
                }
                if (fincnt < cur_killmon_fincnt)
                {
                    complete = false;
                }

                kilmon_fincnt_str = "(" + fincnt.ToString() + "/" + cur_killmon_fincnt + ")";

                // An "ltpid" names the level map used for the second link below.
                bool _isHvMonRefInfo = false;
                string _mapName = string.Empty;
                if (kilmon.ContainsKey("ltpid"))
                {
                    _isHvMonRefInfo = true;
                    _mapName = SystemManager.database.GetLanguagePark("levelName", (string)kilmon["ltpid"]);
                }

                if (kilmon.ContainsKey("name"))
                {
                    mon_name = SystemManager.database.GetLanguagePark("monName", (string)kilmon["name"]);
                }
                else
                {
                    mon_name = SystemManager.database.GetLanguagePark("monName", (string)mon["name"]);
                }

                order_0 = verbColor + kill_mon_title + "[-]";
                is_complete_mission_goal += order_0;

                //界面点击前往
                active_key = "miss_" + id;
                active_text = SystemManager.database.GetLanguagePark("miss_active_text", active_key);
                // The action text splits on "||". The first part links the monster and the
                // optional second part links the level, or an empty AutoMis link when no ltpid is
                // given.
                string[] _urls = active_text.split("||");
                // Unfinished kills are shown in red and finished ones in green.
                if (fincnt != cur_killmon_fincnt)
                {
                    tmpShowTime = false;
                    if (active_text != active_key && active_text != string.Empty)
                    {
                        is_complete_mission_goal += "[url=" + _urls[0] + "][ff0000]" + mon_name + kilmon_fincnt_str + "[-] [/url]";
                        if (_urls.Length == 2)
                        {
                            if (_isHvMonRefInfo)
                            {
                                is_complete_mission_goal += "[url=" + _urls[1] + "]" + DebugTrace.Printf(go_lvl_name, new string[]{_mapName}) + "[/url]";
                            }
                            else
                            {
                                is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "][/url]";
                            }
                        }
                    }
                    else
                    {
                        is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "][ff0000]" + mon_name + kilmon_fincnt_str + "[-][/url]";
                    }
                }
                else
                {
                    tmpShowTime = true;
                    is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "][2c7400]" + mon_name + kilmon_fincnt_str + "[-][/url]";
                }
                // Removes the empty AutoMis link so it leaves no blank markup.
                is_complete_mission_goal = is_complete_mission_goal.Replace("[url=AutoMis_" + (string)mis["id"] + "][/url]", string.Empty);

                // Daily and entrust kills at a fixed position, outside any level, get a transfer
                // text from get_killMon_trans_event.
                if (!kilmon.ContainsKey("level_id") 
                    && !kilmon.ContainsKey("ltpid")
                    && kilmon.ContainsKey("pos"))
                {
                    if (type == LINE_ENTRUST || type == LINE_DAILY)
                    {
                        if (onClkNm != "notrans")
                        {
                            is_complete_mission_goal += get_killMon_trans_event((int)kilmon["pos"][0]["mpid"], (int)kilmon["pos"][0]["x"], (int)kilmon["pos"][0]["y"]);
                        }
                    }

                }
                //是日常（单环式），追加完成选项
                if (type == LINE_DAILY)
                {
                    // Daily-line kill goals add a directgetawd_<id> completion link.
                    string str_action = SystemManager.database.GetLanguagePark("mission", "complete");
                    is_complete_mission_goal += "[url=" + "directgetawd_" + (string)mis["id"] + "]" + str_action + " [/url]";
                }

                if (kilmon.ContainsKey("mis_step"))
                {
                    _add_mis_step(_o, is_complete_mission_goal, tmpShowTime, (int)kilmon["mis_step"]);
                }
                else
                {
                    _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
                }
            }//end  for
        }//end if
        #endregion
        #region 声望
        // Reputation goals are done when the accepted record holds pzckp 1. A record with any
        // other value makes the mission incomplete.
        if (goals.ContainsKey("pzckp"))
        {
            is_complete_mission_goal = string.Empty;
            Variant pzckp = goals["pzckp"];
            if (current_det != null
                    && current_det.ContainsKey("data")
                    && current_det["data"].ContainsKey("pzckp")
                         && isaccept == true
                        )
            {
                if ((int)current_det["data"]["pzckp"] == 1)
                {
                    complete = true;
                }
                else
                {
                    complete = false;
                }
            }

            // The move link is "movetomap_mpid_x_y" from the first position, or "movetomap_0_0_0"
            // when none is given.
            string mid_js = "movetomap_";
            if (!pzckp[0].ContainsKey("pos"))
            {
                mid_js += "0_0_0";
            }
            else
            {
                mid_js += (string)pzckp[0]["pos"][0]["mpid"] + "_" + (string)pzckp[0]["pos"][0]["x"] + "_" + (string)pzckp[0]["pos"][0]["y"];
            }
            //未完成
            if (!complete)
            {
                tmpShowTime = false;
                is_complete_mission_goal += DebugTrace.Printf(t_goal_detail_kill, new string[] { color, mid_js, (string)goals["pzckp"][0]["cnt"] });
            }
            else
            {
                tmpShowTime = true;
                is_complete_mission_goal += DebugTrace.Printf(t_goal_detail_kill, new string[] { _white, mid_js, (string)goals["pzckp"][0]["cnt"] });
            }
            if (pzckp.ContainsKey("mis_step"))
            {
                _add_mis_step(_o, is_complete_mission_goal, tmpShowTime, (int)pzckp["mis_step"]);
            }
            else
            {
                _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
            }
        }
        #endregion

        #region 杀戮点
        // Kill-point goals compare the record's pzkp with the needed cnt and show "done/needed",
        // for example "3/10".
        if (goals.ContainsKey("pzkp"))
        {
            is_complete_mission_goal = string.Empty;
            Variant pzkp = goals["pzkp"];
            fincnt = 0;
            if (current_det != null
                    && current_det.ContainsKey("data")
                    && current_det["data"].ContainsKey("pzkp")
                    && isaccept == true
                    )
            {

                fincnt = (uint)current_det["data"]["pzkp"];
            }
            // Below the count the mission is incomplete, so the text uses the caller's colour
            // instead of _white.
            if (fincnt < (uint)goals["pzkp"][0]["cnt"])
            {
                complete = false;
            }

            string mid_js = "movetomap_";
            if (!pzkp[0].ContainsKey("pos"))
            {
                mid_js += "0_0_0";
            }
            else
            {
                mid_js += (string)pzkp[0]["pos"][0]["mpid"] + "_" + (string)pzkp[0]["pos"][0]["x"] + "_" + (string)pzkp[0]["pos"][0]["y"];
            }
            string fincnt_str = fincnt + "/" + (string)goals["pzkp"][0]["cnt"];
            if (!complete)
            {
                tmpShowTime = false;
                is_complete_mission_goal += DebugTrace.Printf(t_goal_detail_kill_total, new string[] { color, mid_js, fincnt_str });
            }
            else
            {
                tmpShowTime = true;
                is_complete_mission_goal += DebugTrace.Printf(t_goal_detail_kill_total, new string[] { _white, mid_js, fincnt_str });
            }

            if (pzkp.ContainsKey("mis_step"))
            {
                _add_mis_step(_o, is_complete_mission_goal, tmpShowTime, (int)pzkp["mis_step"]);
            }
            else
            {
                _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
            }
        }
        #endregion

        #region 世界杀戮点
        // World kill-point goals use the same logic with the "kp" record and the world text.
        if (goals.ContainsKey("kp"))
        {
            is_complete_mission_goal = string.Empty;
            Variant kp = goals["kp"];
            fincnt = 0;
            if (current_det != null
                    && current_det.ContainsKey("data")
                    && current_det["data"].ContainsKey("kp")
                    && isaccept == true
                    )
            {
                fincnt = (uint)current_det["data"]["kp"];
            }
            if (fincnt < (uint)goals["kp"][0]["cnt"])
            {
                complete = false;
            }

            string mid_js = "movetomap_";
            if (!kp[0].ContainsKey("pos"))
            {
                mid_js += "0_0_0";
            }
            else
            {
                mid_js += (string)kp[0]["pos"][0]["mpid"] + "_" + (string)kp[0]["pos"][0]["x"] + "_" + (string)kp[0]["pos"][0]["y"];
            }


            string fincnt_str = fincnt + "/" + (string)goals["kp"][0]["cnt"];
            if (!complete)
            {
                tmpShowTime = false;
                is_complete_mission_goal += DebugTrace.Printf(t_goal_detail_Worldkill, new string[] { color, mid_js, fincnt_str });
            }
            else
            {
                tmpShowTime = true;
                is_complete_mission_goal += DebugTrace.Printf(t_goal_detail_Worldkill, new string[] { _white, mid_js, fincnt_str });
            }
            if (kp.ContainsKey("mis_step"))
            {
                _add_mis_step(_o, is_complete_mission_goal, tmpShowTime, (int)kp["mis_step"]);
            }
            else
            {
                _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
            }
        }
        #endregion

        #region 加入军团跳转
        // Join-clan goals fail only while the player has no clan and isaccept is true. Otherwise
        // the step is marked done, and complete keeps whatever earlier kinds set.
        if (goals.ContainsKey("joinclan"))
        {
            is_complete_mission_goal = string.Empty;
            string order_4 = SystemManager.database.GetLanguagePark("tranmission", "joinclan");
            if (PlayerManager.characterInfo.clanid <= 0
                && isaccept
                )
            {
                complete = false;
                tmpShowTime = false;
            }
            else
            {
                tmpShowTime = true;
            }
            order_0 = verbColor + clan_title + "[-]";
            is_complete_mission_goal += order_0;
            // An incomplete mission opens the clan UI and a complete one goes through AutoMis.
            if (complete)
            {
                is_complete_mission_goal += "[url=AutoMis_" + (string)mis["id"] + "]" + order_4 + "[/url]";
            }
            else
            {
                is_complete_mission_goal += "[url=openui_clan_" + (string)mis["id"] + "]" + order_4 + "[/url]";
            }
            _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
        }
        #endregion
        #region 属性检查
        // Attribute checks print their condition per entry. lotcnt gets its own link. Other checks
        // print the equal condition, or the min and max conditions, plus an optional title
        // requirement.
        if (goals.ContainsKey("attchk"))
        {
            Variant attchk_item = null;
            List<Variant> attchks = goals["attchk"]._arr;
            for (int i = 0; i < attchks.Count; i++)
            {
                is_complete_mission_goal = string.Empty;
                attchk_item = attchks[i];


                string order = SystemManager.database.GetLanguagePark("attname", (string)attchk_item["name"]);

                bool a = true;
                if (a)
                {
                    tmpShowTime = true;
                }
                else
                {
                    complete = false;
                    tmpShowTime = false;
                }

                task_str = string.Empty;

                if ((string)attchk_item["name"] == "lotcnt")
                {
                    string lotcnt_1 = SystemManager.database.GetLanguagePark("mission_manager", "lotcnt");
                    task_str = DebugTrace.Printf(lotcnt_1, new string[] { (string)attchk_item["min"] });
                    is_complete_mission_goal += "[url=" + "lotcnt" + "]" + task_str + "[/url]";
                }
                else//原来的流程
                {
                    if (attchk_item.ContainsKey("equal"))
                    {
                        string order_2 = SystemManager.database.GetLanguagePark("mission_manager", "attchkup");
                        task_str = DebugTrace.Printf(order_2, new string[] { order, (string)attchk_item["equal"] });
                        is_complete_mission_goal += misDescColor + task_str + "[-]";
                    }
                    else
                    {
                        if (attchk_item.ContainsKey("min"))
                        {
                            string order_min = SystemManager.database.GetLanguagePark("mission_manager", "attchkmin");
                            task_str = DebugTrace.Printf(order_min, new string[] { order, (string)attchk_item["min"] });
                            is_complete_mission_goal += misDescColor + task_str + "[-]";
                        }
                        if (attchk_item.ContainsKey("max"))
                        {
                            string order_1 = SystemManager.database.GetLanguagePark("mission_manager", "attchkmax");
                            task_str = DebugTrace.Printf(order_1, new string[] { order, (string)attchk_item["max"] });
                            is_complete_mission_goal += misDescColor + task_str + "[-]";
                        }
                    }

                    if (attchk_item.ContainsKey("have"))
                    {
                        Variant tempData = new Variant();
                        tempData["achive"] = attchk_item["have"];
                        string achiveGotTitle = _get_current_title(tempData);
                        string order_3 = SystemManager.database.GetLanguagePark("mission_manager", "attchkhave");
                        task_str = DebugTrace.Printf(order_3, new string[] { achiveGotTitle });
                        is_complete_mission_goal += misDescColor + task_str + "[-]";
                    }
                }
                _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
            }
        }
        #endregion
        #region 进入副本跳转
        // Enter-level goals stay incomplete until the level has been entered and isaccept is true.
        if (goals.ContainsKey("enterlvl"))
        {
            is_complete_mission_goal = string.Empty;
            uint lvl = (uint)goals["enterlvl"];
            string enterlvl_str = SystemManager.database.GetLanguagePark("levelName", lvl.ToString());
            string order = SystemManager.database.GetLanguagePark("mission_manager", "enter_lvl");
            string active = "miss_" + mis["id"]._str;
            active_text = SystemManager.database.GetLanguagePark("miss_active_text", active);
            order_0 = verbColor + enter_lvl_title + "[-]";
            is_complete_mission_goal += order_0;
            // Both unfinished links use the miss_active_text action: one for the enter text and
            // one for the "go" label.
            if (!GameDataManager.levelData.has_enter_lvl((int)lvl) || !isaccept)
            {
                //进入副本
                complete = false;
                tmpShowTime = false;
                is_complete_mission_goal += dailyOpenUIColor + "[url=" + active_text + "]" + DebugTrace.Printf(order, new string[] { enterlvl_str }) + "[/url][-]";
                is_complete_mission_goal += dailyOpenUIColor + "[url=" + active_text + "]" + DebugTrace.Printf(go_lvl_name, new string[] { enterlvl_str }) + "[/url][-]";
            }
            else
            {
                tmpShowTime = true;
                is_complete_mission_goal += dailyOpenUIColor + "[url=AutoMis_" + (string)mis["id"] + "]" + DebugTrace.Printf(order, new string[] { enterlvl_str }) + "[/url][-]";
            }
            _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
        }
        #endregion
        #region 装备检查
        // Equipment checks evaluate the whole eqpchk list at once through chks.eqpchk. Every entry
        // gets the same result, and complete is overwritten with it.
        if (goals.ContainsKey("eqpchk"))
        {
            Variant eqpchk_item = null;
            List<Variant> eqpchks = goals["eqpchk"]._arr;
            for (int i = 0; i < eqpchks.Count; i++)
            {
                is_complete_mission_goal = string.Empty;
                eqpchk_item = goals["eqpchk"][i];

                Variant eqpdatas = goals["eqpchk"];

                complete = PlayerManager.chks.eqpchk(goals["eqpchk"]);


                if (complete)
                {
                    tmpShowTime = true;
                }
                else
                {
                    tmpShowTime = false;
                    complete = false;
                }
                string eqpchk_str = (string)eqpchk_item["name"];
                int cntNum = 0;
                if (eqpchk_item.ContainsKey("cnt"))
                {
                    cntNum = eqpchk_item["cnt"]._int;
                }
                
                // The ware_eqp_mis list is split once and cached.
                if (wareEqpMissArr == null)
                {
                    string strs = (string)LoadConfigManager.clientGeneralConfig.GetCommonConf("ware_eqp_mis")._str;
                    wareEqpMissArr = strs.split(",");
                }
               
                string order_5 = string.Empty;
                active_key = "miss_" + id;
                active_text = SystemManager.database.GetLanguagePark("miss_active_text", active_key);
                // Here the action text splits on a single '|', unlike the "||" used for kill
                // goals. The part count decides the extra links.
                string[] _urls = active_text.Split('|');
                // ware_eqp_single and ware_flvl show the item or mission text. When unfinished
                // they link the first action and, with two parts, a "get item" link.
                if (eqpchk_str == "ware_eqp_single")
                {
                    order_5 = getMisGoalShowinfoByEqpchk(eqpdatas, id);
                    if (order_5 == string.Empty)
                    {
                        order_5 = SystemManager.database.GetLanguagePark("mission_manager", "eqp_text_1");
                    }

                    order_0 = verbColor + use_eqp_title + "[-]";
                    is_complete_mission_goal += order_0;
                    if (tmpShowTime)
                    {
                        is_complete_mission_goal += dailyOpenUIColor + "[url=AutoMis_" + (string)mis["id"] + "]"
                            + order_5 + "[/url][-]";
                    }
                    else
                    {
                        is_complete_mission_goal += dailyOpenUIColor + "[url=" + _urls[0] + "]" + order_5 + "[/url][-]";
                        if (_urls.Length == 2)
                        {
                            is_complete_mission_goal += dailyOpenUIColor + "[url=" + _urls[1] + "]" + go_getitem + "[/url]" + "[-]";
                        }
                        
                    }
                }
                // A "ware" goal with three action parts adds two extra links only for missions
                // listed in ware_eqp_mis.
                if (eqpchk_str == "ware")
                {
                    order_5 = getMisGoalShowinfoByEqpchk(eqpdatas, id);
                    if (order_5 == string.Empty)
                    {
                        order_5 = SystemManager.database.GetLanguagePark("mission_manager", "eqp_text_1");
                    }

                    order_0 = verbColor + use_eqp_title + "[-]";
                    is_complete_mission_goal += order_0;
                    if (tmpShowTime)
                    {
                        is_complete_mission_goal += "[e64c2e][url=AutoMis_" + (string)mis["id"] + "]"
                     + order_5 + "[/url][-]";
                    }
                    else
                    {
                        string gotoStr = string.Empty;
                        gotoStr = _urls[0];
                        is_complete_mission_goal += dailyOpenUIColor + "[url=" + gotoStr + "]" + order_5 + "[/url][-]";
                        if (_urls.Length == 2)
                        {
                            is_complete_mission_goal += "\n" + dailyOpenUIColor + "[url=" +_urls[1] + "]" + go_getitem + "[/url]" + "[-]";
                           
                        }
                        else if (_urls.Length == 3)
                        {
                            string ware_eqp_1 = SystemManager.database.GetLanguagePark("mission_manager", "ware_eqp_mis_title_1");
                            string ware_eqp_2 = SystemManager.database.GetLanguagePark("mission_manager", "ware_eqp_mis_title_2");
                            if (System.Array.IndexOf<string>(wareEqpMissArr, mis["id"]._str) > -1)
                            {
                                is_complete_mission_goal += "\n"+dailyOpenUIColor + "[url=" + _urls[1] + "]" + ware_eqp_1 + "[/url]" + "[-]";
                                is_complete_mission_goal += "\n"+dailyOpenUIColor + "[url=" + _urls[2] + "]" + ware_eqp_2 + "[/url]" + "[-]";
                            }
                        }
                    }
                }
                if (eqpchk_str == "ware_flvl")
                {
                    order_5 = getMisGoalShowinfoByEqpchk(eqpdatas, id);
                    if (order_5 == string.Empty)
                    {
                        order_5 = SystemManager.database.GetLanguagePark("mission_manager", "eqp_text_1");
                    }

                    order_0 = verbColor + use_eqp_title + "[-]";
                    is_complete_mission_goal += order_0;
                    if (tmpShowTime)
                    {
                        is_complete_mission_goal += dailyOpenUIColor + "[url=AutoMis_" + (string)mis["id"] + "]"
                           + order_5 + "[/url][-]";
                    }
                    else
                    {
                        is_complete_mission_goal += dailyOpenUIColor + "[url=" + _urls[0] + "]" + order_5 + "[/url][-]";
                        if (_urls.Length == 2)
                        {
                            is_complete_mission_goal += dailyOpenUIColor + "[url=" + _urls[1] + "]" + go_getitem + "[/url]" + "[-]";
                        }

                    }
                }

                // Forge-level checks show the equipment slot name (or a generic one) and the
                // needed level. When unfinished they link the smithy.
                if (eqpchk_str == "flvl")
                {
                    string key2 = SystemManager.database.GetLanguagePark("mission_manager", "flvl");
                    string pos_name;
                    if (eqpchk_item.ContainsKey("pos"))
                    {
                        pos_name = APP.GetPosName(eqpchk_item);
                    }
                    else
                    {
                        pos_name = SystemManager.database.GetLanguagePark("mission_manager", "eqp");
                    }
                    order_5 = DebugTrace.Printf(key2, new string[] { pos_name, (string)eqpchk_item["flvl"] });
                    order_0 = verbColor + flvl_title + "[-]";
                    is_complete_mission_goal += order_0;
                    if (tmpShowTime)
                    {
                        is_complete_mission_goal += dailyOpenUIColor + "[url=AutoMis_" + (string)mis["id"] + "]" +
                            order_5 + "[/url][-]";
                    }
                    else
                    {
                        is_complete_mission_goal += dailyOpenUIColor + "[url=openui_smithy]" + order_5 + "[/url][-]";
                    }
                }

                // stns, bcnt and kcnt only print their count text. Only stns gets an AutoMis link.
                if (eqpchk_str == "stns")
                {
                    string order_7 = SystemManager.database.GetLanguagePark("mission_manager", "stns");
                    order_5 = DebugTrace.Printf(order_7, new string[] { cntNum.ToString() });
                    is_complete_mission_goal += dailyOpenUIColor + "[url=AutoMis_" + (string)mis["id"] + "]" + order_5 + "[/url][-]";
                }
                if (eqpchk_str == "bcnt")
                {
                    string order_7 = SystemManager.database.GetLanguagePark("mission_manager", "bcnt");
                    order_5 = DebugTrace.Printf(order_7, new string[] { cntNum.ToString() });
                    is_complete_mission_goal += dailyOpenUIColor + order_5 + "[-]";
                }
                if (eqpchk_str == "kcnt")
                {
                    string order_7 = SystemManager.database.GetLanguagePark("mission_manager", "kcnt");
                    order_5 = DebugTrace.Printf(order_7, new string[] { cntNum.ToString() });
                    is_complete_mission_goal += dailyOpenUIColor + order_5 + "[-]";
                }

                _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
            }
        }

        #endregion

        #region
        if (goals.ContainsKey("finlvlmis"))
        {
            is_complete_mission_goal = string.Empty;

            string str3 = SystemManager.database.GetLanguagePark("mission_manager", "finlvlmis_text");
            // An unknown level-mission id makes the whole call return null, which drops the
            // mission from the track.
            Variant missdate = LoadConfigManager.svrLevelConfig.get_levelmis_info((int)goals["finlvlmis"]);
            if (missdate == null)
                return null;
            uint floorcnt = LoadConfigManager.svrLevelConfig.GetLevelMisFloor(missdate);
            str3 = DebugTrace.Printf(str3, new string[] { missdate["chapter"]._str, floorcnt.ToString() });
            NetSocket.Request.s2c_get_lvlmis_res lvlmisinfo = GameDataManager.levelData.get_lvlmis_data();
            complete = false;
            if (lvlmisinfo != null && lvlmisinfo.misline != null)
            {
                int lineid = LoadConfigManager.svrLevelConfig.GetlvlmisLine((uint)goals["finlvlmis"]);
                List<NetSocket.Request.s2c_get_lvlmis_res.mislineC> misline = lvlmisinfo.misline;
                for (int i = 0; i < misline.Count; i++)
                {
                    if (misline[i].lineid == lineid && misline[i].lmisid >= (uint)goals["finlvlmis"])
                    {
                        complete = true;
                        break;
                    }
                }
            }
            order_0 = verbColor + fin_lvl_title + "[-]";
            is_complete_mission_goal += order_0;
            tmpShowTime = complete;
            if (complete)
            {
                is_complete_mission_goal += dailyOpenUIColor + "[url=AutoMis_" + (string)mis["id"] + "]" + str3 + "[/url][-]";
            }
            else
            {
                is_complete_mission_goal += dailyOpenUIColor + "[url=openui_CopyMap_1]" + str3 + "[/url][-]";
            }
            _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
        }
        #endregion
        #region 通关难度副本
        // Difficulty-level goals prefix the lvldiff_<diff_lvl> text. While unentered they use the
        // mission's configured action when one exists, or enterlvl_<ltpid> otherwise.
        if (goals.ContainsKey("finlvldiff"))
        {
            is_complete_mission_goal = string.Empty;
            Variant return_item = goals["finlvldiff"][0];
            int lvl = (int)return_item["ltpid"];

            string enterlvl_str = SystemManager.database.GetLanguagePark("levelName", lvl.ToString());
            string order_ = SystemManager.database.GetLanguagePark("mission_manager", "lvldiff_" + return_item["diff_lvl"]._str);

            if (!GameDataManager.levelData.has_enter_lvl((int)lvl) || !isaccept)
            {
                complete = false;
                tmpShowTime = false;

                Variant misAction = LoadConfigManager.clientGeneralConfig.GetMisAction((int)mis["id"]);
                if (misAction)
                {
                    is_complete_mission_goal += dailyOpenUIColor + "[url=" + misAction["act"]._str + "]" + order_ + enterlvl_str + "[/url][-]";
                }
                else
                {
                    is_complete_mission_goal += dailyOpenUIColor + "[url=enterlvl_" + (int)lvl + "]" + order_ + enterlvl_str + "[/url][-]";
                }
            }
            else
            {
                tmpShowTime = true;
                is_complete_mission_goal += dailyOpenUIColor + "[url=AutoMis_" + (string)mis["id"] + "]" + order_ + enterlvl_str + "[/url][-]";
            }
            _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
        }
        #endregion
        #region 福利领取点
        // Welfare goals mirror dmissionData.isAllComplete. When it is complete they add an empty
        // step, and otherwise a link to the welfare UI.
        if (goals.ContainsKey("show_welfare"))
        {
            is_complete_mission_goal = string.Empty;
            string goStr = SystemManager.database.GetLanguagePark("sp_miss_goal_text", "miss_" + mis["id"]._str);
            complete = GameDataManager.dmissionData.isAllComplete;
            tmpShowTime = complete;
            if (complete)
            {
                is_complete_mission_goal = string.Empty;
            }
            else
            {
                is_complete_mission_goal += dailyOpenUIColor + "[url=openui_welfare_1]" + goStr + "[/url][-]";
            }
            _add_mis_step(_o, is_complete_mission_goal, tmpShowTime);
        }
        #endregion
        // Flattens the step buckets into one string, taking the lowest step number that has
        // entries.
        goal_str += _get_mis_goal_detail_info(_o);
        #region 跳转npc
        // The talk-npc line is used only when no other goal produced text. It names the award npc
        // once the mission is complete, and the talk npc before that.
        if (goal_str == string.Empty && goals.ContainsKey("talknpc"))
        {
            //如果完成显示下一个npc信息
            Variant plus_npc;
            if (complete)
            {
                plus_npc = LoadConfigManager.svrNpcConfig.get_npc_data((uint)mis["awards"]["npc"]);
            }
            else
            {
                plus_npc = LoadConfigManager.svrNpcConfig.get_npc_data((uint)goals["talknpc"]);
            }
            string talk_name = string.Empty;
            if (plus_npc == null)
            {
                if (type == LINE_EXTENSION)
                {
                    talk_name = SystemManager.database.GetLanguagePark("mission_manager", "complete_mis");
                }
                else
                {
                    talk_name = SystemManager.database.GetLanguagePark("mission_manager", "complete");
                }
            }
            else
            {
                talk_name = SystemManager.database.GetLanguagePark("npcName", (string)plus_npc["id"]);
            }
            order_0 = verbColor + talk_npc_title + "[-]";
            if (plus_npc != null)
            {

                goal_str += order_0;
                goal_str += dailyOpenUIColor + "[url=AutoMis_" + mis["id"]._str + "]" + talk_name + "[/url][-]";
            }
            //是否有需要npc转移
            if (onClkNm != "notrans")
            {
                // Transfer text is added unless the caller passed "notrans".
                goal_str += get_npc_trans_event((uint)goals["talknpc"], (uint)mis["id"]);
            }
        }

        #endregion

        // Besides str and complete, the result carries the monster name and counts of the last
        // kill goal processed, or their empty defaults.
        Variant o = new Variant();
        o["monnm"] = mon_name;
        o["real_km_cnt"] = cur_killmon_fincnt;
        o["kilmon_cnt"] = kilmon_fincnt_str;
        o["str"] = goal_str;
        o["complete"] = complete;
        return o;
    }
    /// <summary>
    /// Builds the hint shown while a mission waits on a level. It is empty when the mission has no
    /// mislinks entry. Otherwise the mainline text and each link description are wrapped in the
    /// "space" format, the level fills the remaining %s, and the whole is wrapped once more.
    /// </summary>
    public string LevelMisList(int misid, int level)
    {
        string str4 = string.Empty;
        string str2 = SystemManager.database.GetLanguagePark("mislinks", "space");
        Variant item = LoadConfigManager.clientGeneralConfig.GetMisLinksById(misid);
        if (item != null)
        {
            str4 += SystemManager.database.GetLanguagePark("mislinks", "mainline");
            if (current_mission_levelMisStr_show)
            {


                List<Variant> arr = item["link"]._arr;

                if (arr != null)
                {
                    for (int i = 0; i < arr.Count; i++)
                    {
                        str4 += DebugTrace.Printf(str2, new string[] { SystemManager.database.GetLanguagePark("mislinks", (string)arr[i]["desc"]) });
                    }
                }
            }
            str4 = DebugTrace.Printf(str4, new string[] { level.ToString() });
            str4 = DebugTrace.Printf(str2, new string[] { str4 });
        }


        return str4;
    }
    /// <summary>
    /// 获取 日常任务的长度
    /// </summary>
    /// <param name="rmis"></param>
    /// <returns></returns>
    protected string getRmisCnt(int rmis)
    {
        // Returns "count/dalycnt", or empty when there is no player info or the count has reached
        // dalycnt.
        Variant data = GameDataManager.rmissionData.GetPlayerRmisInfo(rmis);
        if (data != null)
        {
            int cnt = 0;
            Variant desc = GameDataManager.rmissionData.GetRmisDesc(rmis);
            // Type 1 counts down as dalycnt - cnt, so dalycnt 10 with cnt 4 gives "6/10". Types 2
            // and 3 use fincnt directly, so fincnt 3 gives "3/10".
            if ((int)data["type"] == 1)
            {
                cnt = desc["dalycnt"]._int - (int)data["cnt"];
            }
            else if ((int)data["type"] == 2)
            {
                cnt = (int)data["fincnt"];
            }
            else if ((int)data["type"] == 3)
            {
                cnt = (int)data["fincnt"];
            }
            if (desc != null)
            {
                // An empty result tells getMissionContent that the rmis is finished for now, and
                // the entry is skipped.
                if (cnt >= desc["dalycnt"]._int)
                {
                    return string.Empty;
                }

                string str = "" + cnt + "/" + desc["dalycnt"]._str;
                return str;
            }
        }
        return string.Empty;
    }

    public string get_npc_trans_event(uint npc_id, uint misid = 0, string onClkNm = "onMissTrackClick", string fly = "fly")
    {
        string show_text = string.Empty;
        uint map_id = LoadConfigManager.svrMapConfig.get_npc_map_id(npc_id);
        Variant npc_config = LoadConfigManager.svrNpcConfig.get_npc_data(npc_id);
        string str = string.Empty;
        Variant flyEvtStr = LoadConfigManager.clientGeneralConfig.GetCommonConf("flyEvtStr");
        string evstr = string.Empty;
        if (flyEvtStr != null)
        {
            evstr = flyEvtStr._str;
        }
        if (
            map_id != 0
            )
        {
            if (LoadConfigManager.svrLevelConfig.is_level_map(map_id)
                && npc_config.ContainsKey("level")
                )
            {
                show_text = string.Empty;
            }
            else
            {
                show_text = "   [fefefe][url=transnpc_" + npc_id + "_" + misid + "]传送[/url][-]";
            }
        }
        else
        {
            show_text = string.Empty;
        }
        return string.Empty;
    }


    /// <summary>
    /// Returns the career-specific goal when "carr_goal" has the player's carr, otherwise "goal".
    /// It returns null for null data.
    /// </summary>
    public Variant get_mission_goal(Variant data)
    {
        if (data == null)
            return null;

        if (data.ContainsKey("carr_goal"))
        {
            Variant carr_goal = data["carr_goal"];
            int carr = PlayerManager.characterInfo.carr;
            if (carr_goal.ContainsKey(carr))
                return carr_goal[carr];
        }

        return data["goal"];
    }

    protected bool _checkLevelMis(uint misid)
    {
        bool value = false;
        // lvlMisID is read and split on the first call. Every id is then compared as an integer,
        // so "1001,1002" matches missions 1001 and 1002.
        if (llid.IsNullOrEmpty())
        {
            llid = (string)LoadConfigManager.clientGeneralConfig.GetCommonConf("lvlMisID");
            llids = llid.Split(',');
        }

        for (int i = 0; i < llids.Length; i++)
        {
            if (llids[i].ToInt() == misid)
            {
                value = true;
                break;
            }
        }

        return value;
    }

    //判断是否有书本，有书本需要加入书本
    protected bool isNeedLearenBook(Variant mis_data)
    {
        // True exactly when the mission's accept block has skill_book_chk.
        if (mis_data == null
            || !mis_data["accept"].ContainsKey("skill_book_chk")
            )
        {
            return false;
        }
        if (mis_data["accept"].ContainsKey("skill_book_chk"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the entry title, whether it may show, and for level-count missions the values for
    /// the title format.
    /// </summary>
    private Variant getSpShowMissTitle(int misid)
    {
        Variant rs = new Variant();
        // Missions without special-show config use _misTitle_type_2 and may show.
        Variant conf = LoadConfigManager.clientGeneralConfig.GetOnlyShowMissObj(misid);
        if (conf == null)
        {
            rs["title"] = _misTitle_type_2;
            rs["isCanShow"] = true;
            return rs;
        }
        string title = _misTitle_type_2;
        bool isCanShow = true;
        int clipCnt = 0;
        int cntNum = 0;
        if (conf.ContainsKey("tile"))
        {
            title = SystemManager.database.GetLanguagePark("UI_Class_mission_track", (string)conf["tile"]);
        }
        // With LvlCntChk and cnt, runs left are buy_cnt + free_cnt. Runs left of 0 or fewer hide
        // the entry, and "cnt" becomes total minus left. For example, 3 left of 5 gives cnt 2 and
        // cntNum 5.
        if (conf.ContainsKey("LvlCntChk") && conf.ContainsKey("cnt"))
        {
                clipCnt = getCanShowSingleLvlSpMiss((int)conf["LvlCntChk"]);
                cntNum = GameDataManager.playerEnterData.GetLevelTallCntInfo((uint)conf["LvlCntChk"], 1);
                if (clipCnt <= 0)
                {
                    isCanShow = false;
                }
                clipCnt = cntNum - clipCnt;
            rs["title"] = title;
            rs["isCanShow"] = isCanShow;
            rs["cnt"] = clipCnt;
            rs["cntNum"] = cntNum;
            return rs;
        }
        rs["title"] = title;
        rs["isCanShow"] = isCanShow;
        return rs;
    }

    /// <summary>
    /// 单人本
    /// </summary>
    /// <returns></returns>
    private int getCanShowSingleLvlSpMiss(int ltpid)
    {

        // Loaded once here. Nothing else in this class reads this value.
        if (_singleLvlConf == null)
        {
            _singleLvlConf = LoadConfigManager.clientGeneralConfig.GetSinglelvlInfos(0);
        }
        // Returns 0 when no count info exists, which hides the related entry.
        Variant info = GameDataManager.playerEnterData.GetLevelCntInfo((uint)ltpid, 1);
        if (info == null)
        {
            return 0;
        }

        // Runs left are the bought plus free counts, for example 1 + 2 = 3.
        return info["buy_cnt"]._int + info["free_cnt"]._int;

    }


    /// <summary>
    /// Looks up the skill book required by a job mission and builds its progress label.
    /// </summary>
    protected Variant getTranserMisLearnSkillName(Variant mis_data)
    {
        if (mis_data == null
            || !mis_data["accept"].ContainsKey("skill_book_chk")
            )
        {
            return null;
        }
        Variant conf = null;
        if (mis_data["accept"].ContainsKey("skill_book_chk"))
        {
            int bookid = 0;
            RoleInfo rinfo = PlayerManager.characterInfo;
            string bookname = SystemManager.database.GetLanguagePark("transfer", "spneedSkill");
            // Walks the book ids for the player's career and camp and stops at the first book
            // whose carr_lvl matches the required carrlvl.
            foreach (string id in LoadConfigManager.clientGeneralConfig.getBookListCampId(1, rinfo.carr, (int)rinfo.camp))
            {
                bookid = System.Convert.ToInt32(id);
                conf = LoadConfigManager.svrSkillConfig.get_book_conf(bookid);
                if (conf == null)
                {
                    continue;
                }
                if ((int)conf["carr_lvl"] == (int)mis_data["accept"]["skill_book_chk"][0]["carrlvl"])
                {
                    break;
                }
            }
            if (conf != null)
            {
                string name = SystemManager.database.GetLanguagePark("bookName", bookid.ToString());
                bookname = DebugTrace.Printf(bookname, new string[] { name });

                // Current progress is the player's bk_lvl for that book, or 0 if the player does
                // not have it.
                Dictionary<uint, skillbooks> book_list = GameDataManager.skillData.get_book_list();
                int current_bookid = 0;
                if (book_list.ContainsKey((uint)bookid))
                {
                    current_bookid = (int)book_list[(uint)bookid].bk_lvl;

                }
                // The top level is the length of bk_lvl minus 1. With 6 levels, reaching 5 sets
                // isCanAcept and reads "(5/5)".
                int maxBookid = conf["bk_lvl"].Length - 1;
                string strTemp = bookname + "(" + current_bookid + "/" + maxBookid + ")";
                bool isCanAcept = false;
                if (current_bookid >= maxBookid)
                {
                    isCanAcept = true;
                }
                return APP.createGroup(new object[] { "str", strTemp, "isCanAcept", isCanAcept, "bkid", bookid });
            }
        }
        return null;
    }

    /// <summary>
    /// 刷新副本信息
    /// </summary>
    protected string getLevelStr()
    {
        // The list of levels to show is loaded once. Each level that passes the checks adds a
        // title and a link with its remaining runs.
        if (_showLevel == null)
        {
            _showLevel = LoadConfigManager.clientGeneralConfig.GetMisTrackShowLevel();
        }
        string result = string.Empty;
        string show_text = string.Empty;
        int prof_level = (int)PlayerManager.characterInfo.level;
        List<Variant> dataList = _showLevel._dct;
        for (int i = 0; i < _showLevel._dct.Count; i++)
        {
            Variant category = _showLevel._dct[i];
            Variant tempData = category;
            Variant t_data = LoadConfigManager.svrLevelConfig.get_level_data((uint)tempData["id"]);
            if (t_data == null)
            {
                continue;
            }
            // Levels are skipped when they have no config, when the player is below "level", or
            // when their required mission is neither accepted nor completed.
            if (tempData.ContainsKey("level") && prof_level < (int)tempData["level"])
            {
                continue;
            }
            if (tempData.ContainsKey("mis"))
            {
                if (GameDataManager.missionData.get_accept_mis_info(tempData["mis"]._uint) == null
                    && !GameDataManager.missionData.is_mis_has_complete(tempData["mis"]._uint)
                    )
                {
                    continue;
                }
            }
            string lvlName = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "misTitle_type_6");
            show_text = DebugTrace.Printf("%s", new string[] { lvlName });
            string lvlStr = SystemManager.database.GetLanguagePark("leveldesc", (string)tempData["id"]);
            Variant cnt_str = GameDataManager.playerEnterData.get_lvl_cnt_str((uint)tempData["id"]);
            string _cnt_str = SystemManager.database.GetLanguagePark("scriptenter", "vipbuycnt");
            string temp2 = SystemManager.database.GetLanguagePark("LGUIMission", "cntStr");
            string tempStr = string.Empty;

            // Runs are shown as "free+vip" when vip runs remain, for example "2+1", and as the
            // free count alone otherwise.
            if ((int)cnt_str["vip_cnt"] > 0)
            {
                tempStr = (string)cnt_str["free_cnt"] + "+" + (string)cnt_str["vip_cnt"];
            }
            else
            {
                tempStr = (string)cnt_str["free_cnt"];
            }
            // Levels with no runs left add nothing.
            if ((int)cnt_str["free_cnt"] + (int)cnt_str["vip_cnt"] > 0)
            {
                temp2 = DebugTrace.Printf(temp2, new string[] { tempStr });
                lvlStr += temp2;
                string s1 = show_text;
                show_text = s1 + "[u][url=" + tempData["openui"]._str + "]" + lvlStr + "[/url][/u]";
                result += show_text;
            }


            
        }
        
        return result;
    }

    private void get_course_string()
    {
        if (_course_string_flag)
        {
            return;
        }
        t_newline_0Px = "{br}";
        t_table = "         ";
        _course_string_flag = true;
    }

    private bool _course_string_flag = false;

    private string t_newline_0Px = "{br}";

    private string t_table = "         ";

    private bool _init_nm = false;


    private bool _initPointStrFlag = false;
    private string _myLvlPoint;
    private string _enterLvlTmStr;
    private string _hadCostStr;
    private string _nextCountTmStr;
    private string _nextCountNeedStr;
    private string _countRightNow;

    private string _ybcost;
    private string _goldcost;
    private string _enterLvlTime;
    private int _hadCost;
    private int _CountTime;
    private int _nextNeed;
    private string _nextCountNeed;
    private string t_levelFail = string.Empty;

    private string getPointLvlStr(Variant lvlconf)
    {
        string show_str = string.Empty;
        if (!_initPointStrFlag)
        {
            _initPointStrFlag = true;
            _myLvlPoint = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "myLvlPoint");
            _enterLvlTmStr = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "enterLvlTm");
            _hadCostStr = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "hadCost");
            _nextCountTmStr = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "nextCountTm");
            _nextCountNeedStr = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "nextCountNeed");
            _countRightNow = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "countRightNow");
            _ybcost = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "golds");
            _goldcost = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "corns");
        }
        int val = 0;
        if (PlayController.Instance != null)
        {
            val = (int)PlayerManager.characterInfo.batpt;
        }
        show_str += DebugTrace.Printf(_myLvlPoint, new string[] { val.ToString() }) + "{br}";
        show_str += DebugTrace.Printf(_enterLvlTmStr, new string[] { _enterLvlTime }) + "{br}";
        show_str += DebugTrace.Printf(_hadCostStr, new string[] { _hadCost.ToString() }) + "{br}";
        show_str += DebugTrace.Printf(_nextCountTmStr, new string[] { _CountTime.ToString() }) + "{br}";
        if (lvlconf.ContainsKey("tm_cost"))
        {
            Variant _tmCost = lvlconf["tm_cost"];
            if (_tmCost.ContainsKey("yb"))
            {
                _nextNeed = _tmCost["yb"]._int;
                _nextCountNeed = _nextNeed.ToString() + _ybcost;
            }
            if (_tmCost.ContainsKey("gold"))
            {
                _nextNeed = _tmCost["gold"]._int;
                _nextCountNeed = _nextNeed.ToString() + _goldcost;
            }
        }
        show_str += DebugTrace.Printf(_nextCountNeedStr, new string[] { _nextCountNeed }) + "{br}";
        show_str += _countRightNow + "{br}";
        return show_str;
    }

    /// <summary>
    /// Builds the recommended-activity text from the autogame link list, skipping links whose check
    /// fails for the player.
    /// </summary>
    protected string _recommendAutoGame()
    {
        string returnStr = string.Empty;
        Variant temp = LoadConfigManager.clientGeneralConfig.GetAutogameLinks();
        string _singleStr = string.Empty;
        string _doubleStr = string.Empty;
        List<Variant> arr = temp._arr;
        for (int i = 0; i < arr.Count; i++)
        {
            string tempStr = string.Empty;
            Variant t = arr[i];
            if (t.ContainsKey("check") && !checks.is_attchk(t["check"], PlayerManager.characterInfo))
            {
                continue;
            }
            // Type 1 needs an operate value with an underscore, and the part after it names the
            // map. Type 2 builds txt markup with a click handler.
            switch ((int)t["type"])
            {
                case 1:
                    string[] tempStrs = t["operate"]._str.split("_");
                    if (tempStrs.Length > 1)
                    {
                        _singleStr = "<txt text=\"" + SystemManager.database.GetLanguagePark("UI_Class_mission_track", (string)t["title"]) + "\"" + "format='" + (string)t["format"] + "'/>";
                        tempStr = SystemManager.database.GetLanguagePark("UI_Class_mission_track", (string)t["desc"])
                        + SystemManager.database.GetLanguagePark("mapName", tempStrs[1]);
                        _doubleStr = "[fefefe][url=" + t["operate"]._str + "]" + tempStr + "[/url][-]";
                    }
                    break;
                case 2:
                    _singleStr = "<txt text=\"" + SystemManager.database.GetLanguagePark("UI_Class_mission_track", (string)t["title"]) + "\"" + "format='" + (string)t["format"] + "'/>";
                    _doubleStr = "<txt text=\"" + SystemManager.database.GetLanguagePark("UI_Class_mission_track", (string)t["desc"]) + "\" underline='true' onclick='onMissTrackClick' clickpar='" + (string)t["operate"] + "' format='MtTfNPC'/>";
                    break;
            }
            returnStr += _singleStr + _doubleStr;
        }
        return returnStr;
    }

    /// <summary>
    /// Groups goal strings by step number. The bucket for a step, keyed by its string form, is
    /// created on first use, then one {str, complete} pair is appended. Step 0 is the default.
    /// </summary>
    protected void _add_mis_step(Variant mis_steps_arr, string mis_str, bool complete, int step = 0)
    {
        if (mis_steps_arr != null)
        {
            if (!mis_steps_arr.ContainsKey(step.ToString()))
            {
                mis_steps_arr[step.ToString()] = APP.createGroup(new object[] { "step", step, "step_str_array", new Variant() });
            }
            (mis_steps_arr[step.ToString()]["step_str_array"]).pushBack(APP.createGroup(new object[] { "str", mis_str, "complete", complete }));
        }
    }

    public string get_killMon_trans_event(int mapid, int x, int y, string onClkNm = "onMissTrackClick", string fly = "fly")
    {
        return string.Empty;
    }

    /// <summary>
    /// Builds a transMis_&lt;id&gt; link with the transfer label.
    /// </summary>
    public string get_Goal_trans_event(uint misid, string onClkNm = "onMissTrackClick", string fly = "fly")
    {
        string str = string.Empty;

        str = "     [u][url=transMis_" + misid + "]传送[/url][/u]";
        return str;
    }

    /// <summary>
    /// Delegates to missionData.get_need_item_str.
    /// </summary>
    protected string _get_need_item_str(Variant uitem, int mid)
    {
        return GameDataManager.missionData.get_need_item_str(uitem, mid);
    }

    public string _get_current_title(Variant data)
    {
        string str = string.Empty;
        if (data == null || !data.ContainsKey("achive"))
        {
            return str;
        }

        string str1 = string.Empty;

        return str1;
    }

    /// <summary>
    /// Only the first eqpchk entry is read. For single or forge-level checks, two or more item ids
    /// give the per-mission text. One id gives the item name, with the floor text in front when
    /// flvl is above 0.
    /// </summary>
    private string getMisGoalShowinfoByEqpchk(Variant eqpchk, int misid)
    {
        Variant eqpInfo = eqpchk[0];
        string name = (string)eqpInfo["name"];
        if (name == "ware_eqp_single"
            || name == "ware_flvl"
            )
        {
            List<Variant> tpids = eqpInfo["tpids"]._arr;
            int floor = (int)eqpInfo["flvl"];
            if (tpids.Count >= 2)
            {
                string desc_tip = SystemManager.database.GetLanguagePark("sp_miss_goal_text", "miss_" + misid);
                return desc_tip;
            }

            int tpid = (int)tpids[0];
            string str = SystemManager.database.GetLanguagePark("itemname", tpid.ToString());
           
            if (floor > 0)
            {
                string floor_str = SystemManager.database.GetLanguagePark("mission_manager", "flvl_info");
                floor_str = DebugTrace.Printf(floor_str, new string[] { floor.ToString() });
                return floor_str + str;
            }
            return str;
        }
        //ware会有多个tpid
        if (name == "ware")
        {
            string decript = SystemManager.database.GetLanguagePark("sp_miss_goal_text", "miss_" + misid);
            // "ware" checks use the per-mission text, filled with the count of equipped items of
            // the required quality when cnt and qual are set. Unknown names return empty, and the
            // caller then shows eqp_text_1.
            if (eqpInfo.ContainsKey("cnt") && eqpInfo.ContainsKey("qual"))
            {
                Variant tempData = new Variant();
                tempData.pushBack(APP.createGroup(new object[] { "name", "qual", "equal", eqpInfo["qual"] }));
                int cnt = PlayerManager.chks.GetEquipCntByChk(tempData);
                decript = DebugTrace.Printf(decript, new string[] { cnt.ToString() });
            }
            return decript;
        }
        return string.Empty;
    }


    /// <summary>
    /// Sorts the step buckets by ascending step number and returns the joined strings of the first
    /// bucket. Steps 0 and 2 yield only step 0's text. Every bucket holds at least one entry,
    /// because _add_mis_step creates a bucket only when appending.
    /// </summary>
    protected string _get_mis_goal_detail_info(Variant mis_steps_arr)
    {
        List<Variant> steps_arr = new List<Variant>();
        foreach (Variant step_item in mis_steps_arr._dct)
        {
            steps_arr.Add(step_item);
        }
        steps_arr.Sort(delegate(Variant small, Variant big)
        {
            return small["step"]._int - big["step"]._int;
        });
        for (int i = 0; i < steps_arr.Count; i++)
        {
            List<Variant> step_str_arr = steps_arr[i]["step_str_array"]._arr;
            /////循环到第一个未完成的步骤
            int j = 0;
            while (j < step_str_arr.Count)
            {
                string tip_str = string.Empty;
                for (j = 0; j < step_str_arr.Count; j++)
                {
                    tip_str += step_str_arr[j]["str"]._str;
                }
                return tip_str;
            }
        }
        return string.Empty;
    }

    private string getMultiTowerStr(Variant lvlconf)
    {
        string tempStr = string.Empty;
        if (_initMutilTower)
        {
            _initMutilTower = false;
            _timeoutStr = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "mutilTimeout");
            _leftFloorMonStr = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "leftFloorMon");
            _canGoGetAwd = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "canGoGetAwd");
            _fixedFloorAwdStr = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "fixedFloorAwd");
            _extraFloorAwdStr = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "extraFloorAwd");
            _costYbToNextFloorStr = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "costYbToNextFloor");
            _levelTimeoutStr = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "level_timeout");
            t_newline_0Px = "{br}";
        }

        int num = 0;
        string floorAwardBuf = string.Empty;
        string timeout = string.Empty;
        uint curMapId = MapManager.Instance._mapInfo.param.id;
        List<Variant> awardList;
        int monLeft = LoadConfigManager.svrLevelConfig.GetMonCntLeft((int)curMapId);
        Variant currMapConf = LoadConfigManager.svrLevelConfig.GetLevelMapById(lvlconf["tpid"]._uint, 1, curMapId);
        Variant nextMapConf = LoadConfigManager.svrLevelConfig.GetLevelNextMapById(lvlconf["tpid"]._uint, 1, curMapId);
        long curTm = NetSocket.Connection.cur_server_tm;
        Variant lvlConf = LoadConfigManager.clientGeneralConfig.GetNpcLevelConf(lvlconf["tpid"]._uint);
        if (lvlConf != null && lvlConf.ContainsKey("misdesc"))
        {
            tempStr += SystemManager.database.GetLanguagePark("UI_Class_mission_track", (string)lvlConf["misdesc"]) + t_newline_0Px;
        }
        if (_isMapChange && (bool)currMapConf)
        {

            _isMapChange = false;
            if (currMapConf.ContainsKey("tm_out"))
            {
                _mapTimeOut = (int)(curTm / 1000) + currMapConf["tm_out"]._int;
            }
            else if (lvlconf.ContainsKey("tm_out"))
            {
                _mapTimeOut = (int)(curTm / 1000) + lvlconf["tm_out"]._int;
            }
        }

        tempStr += DebugTrace.Printf(_timeoutStr, new string[] { timeout }) + t_newline_0Px;

        if (currMapConf != null && (bool)currMapConf["awdfin"])
        {
            tempStr += _canGoGetAwd + t_newline_0Px;
        }
        else
        {
            Variant _showMon = new Variant();
            List<Map_npcInfo> npcList = MapManager.Instance.getNpcs();
            for (int i = 0; i < npcList.Count; i++)
            {
                uint _nid = npcList[i].nid;
                _showMon = LoadConfigManager.clientGeneralConfig.GetNpcLevelData(lvlconf["tpid"]._uint, (int)_nid);
                if (_showMon!=null)
                {
                    break;
                }
            }
            if (_showMon == null || _showMon["showmon"] != null)
            {
                
                tempStr += DebugTrace.Printf(_leftFloorMonStr, new string[] { monLeft.ToString() }) + t_newline_0Px;
                
            }
        }
        if ((bool)nextMapConf && (bool)nextMapConf["awd"])
        {
            awardList = nextMapConf["awd"]._arr;
            for (num = 0; num < awardList.Count; num++)
            {
                floorAwardBuf += APP.Instance.GetAwardItemsText(awardList[num], APP.createGroup(new object[] {
					"flag", true,
					"short", true,
					"changeline", " ",
					"trans", true
				}));
            }
        }
        if (floorAwardBuf != string.Empty)
        {
            tempStr += DebugTrace.Printf(_fixedFloorAwdStr, new string[] { floorAwardBuf }) + t_newline_0Px;
        }
        return tempStr;
    }


    #endregion
    #region MissionBase
    //----------------------------外部数据接口----------------------->
    public bool IsMissionColiTm(Variant item)
    {
        // True when any accepted mission has an item-collection goal with the given item's tpid.
        Dictionary<int, Variant>.Enumerator iter = GameDataManager.missionData.misacept._uintdct.GetEnumerator();
        while (iter.MoveNext())
        {
            Variant misData = iter.Current.Value;
            Variant goal = misData["goal"];
            if (goal.ContainsKey("colitm"))
            {
                List<Variant> t_arr = goal["colitm"]._arr;
                for (int i = 0; i < t_arr.Count; i++)
                {

                    Variant colitm = t_arr[i];
                    if (colitm["tpid"]._int == item["tpid"]._int)
                    {
                        return true;
                    }

                }
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the first accepted mission whose rmis is in arr and is still acceptable, and returns
    /// its rmis and misid. Before that check, one no longer acceptable is abandoned when
    /// is_cant_abord_mis returns true for it.
    /// </summary>
    public Variant getRmisData(string[] arr)
    {
        Variant data = null;
        Variant mis;
        Dictionary<int, Variant>.Enumerator iter = GameDataManager.missionData.misacept._uintdct.GetEnumerator();
        while (iter.MoveNext())
        {
            mis = iter.Current.Value;
            if (System.Array.IndexOf<string>(arr, (string)mis["configdata"]["rmis"]) != -1)
            {
                if (!GameDataManager.missionData.is_can_accept_able_rmis(mis["configdata"]))
                {
                    if (GameDataManager.missionData.is_cant_abord_mis((int)mis["configdata"]["id"], null))
                    {
                        GameDataManager.missionData.AbordMis((int)mis["configdata"]["id"]);
                    }
                    continue;
                }
                data = APP.createGroup(new object[] { "rmis", mis["configdata"]["rmis"], "misid", mis["misid"] });
                return data;
            }
        }

        Variant misdata = null;
        Variant mis_conf;
        uint _rmis = 0;
        List<Variant> accepts = GameDataManager.missionData.acceptable_mis;
        // Next it tries acceptable missions whose rmis is in arr and whose id is the current
        // quality mission for that rmis.
        for (int i = 0; i < accepts.Count; i++)
        {
            misdata = accepts[i];
            if (System.Array.IndexOf<string>(arr, (string)misdata["rmis"]) == -1)
                continue;
            mis_conf = LoadConfigManager.svrMissionConfig.get_mission_conf((uint)misdata["id"],PlayerManager.characterInfo.camp);

            if (mis_conf.ContainsKey("rmis"))
            {
                _rmis = (uint)mis_conf["rmis"];
                if (GameDataManager.rmissionData.IsRmisCanAccept((int)_rmis)
                    && (uint)mis_conf["id"] == GameDataManager.rmissionData.GetPlayerRmisCurrQualMis(_rmis)
                    )
                {
                    data = APP.createGroup(new object[] { "rmis", misdata["rmis"], "misid", misdata["id"] });
                    return data;
                }

            }
        }
        // Failing both, it returns only the last rmis examined, or null when none was examined.
        if (_rmis != 0)
        {
            data = APP.createGroup(new object[] { "rmis", _rmis });
        }
        return data;
    }


    /// <summary>
    /// Level counts feed getLevelStr, so a count change triggers a full track rebuild.
    /// </summary>
    public void onLevelCntChange()
    {
        _refreshMissionTrack();
    }

    /// <summary>
    /// 进入副本时调用此方法
    /// </summary>
    /// <param name="level_info"></param>
    public void OnEnterLevel(NetSocket.Request.s2c_enter_lvl_res level_info)
    {
        Variant data = LoadConfigManager.svrLevelConfig.get_level_data(level_info.ltpid);
        Variant cfg = LoadConfigManager.clientGeneralConfig.GetLvlDirIds();
    }
    #endregion
}
