/*
 * Drives a team panel: it shows the player's own team and its members, lists published teams whose
 * target matches a chosen instance, and sends create, change-target, publish, enter and recruit
 * requests through GameDataManager.teamData and the network client. ShowPad opens the panel and
 * runs _setTeamPanelInfo, _openPanlLogic and SetFbLv in that order. Team-data callbacks such as
 * set_teammates, add_teammate, remove_teammate and get_publish_team update the shared lists and
 * redraw only while the panel is shown. Two instance ids are kept side by side: NowServCopyTpid is
 * the target reported for the team, and CopyTpid is the one picked locally; setTitleMsg and
 * SetTeamTeamData compare them to decide which buttons and lists appear. Level data for the two
 * instance categories is read from client and server config, and SvrLevelData keeps the first
 * entry whose level range fits the character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetSocket;
using NetSocket.Request;
using UnityEngine;
using XLua;
using Mogo.Util;
/// <summary>
/// Marks the class for XLua hotfix, so its methods can be replaced from Lua at runtime.
/// </summary>
[Hotfix]
public class TeamScript : PadBase
{
    private const int _maxTeamMemberNum = 10;

    public UITexture MainBg;
    public Transform TeamPrefabList;
    public UIToggle toggle1;
    public UIToggle toggle2;
    public GameObject teampage;
    public GameObject youdui;
    public GameObject wudui;
    public UILabel copyName;
    public UILabel copyNum;
    public GameObject select1;
    public GameObject select2;
    public UILabel lableName1;
    public UILabel lableName2;
    /// <summary>
    /// Toggle and GameObject for the receive-apply option; setTitleMsg shows or hides the
    /// GameObject depending on leadership and target state.
    /// </summary>
    public UIToggle _receiveApply;
    public GameObject receiveApply;
    public GameObject CreatTeamBtn;
    public GameObject QuitTeamBtn;
    public GameObject recruitBtn;
    public GameObject ExitNoBtn;
    public GameObject enterCopyBtn;
    public GameObject AddGoalBtn;
    public GameObject ChangeGoalBtn;
    public GameObject applyBtn;
    public GameObject applyRed;
    public GameObject TeamTeamObj;
    public Transform teamTeamLis;
    public GameObject teamTeamItem;
    public GameObject noLabel;
    public GameObject down;
    public GameObject eventLisn;
    /// <summary>
    /// Activated by _openPanlLogic when a category was preselected through SetSelectCopMap.
    /// </summary>
    public GameObject list2Tween;
    /// <summary>
    /// Countdown label shown by AskTeamBack after a failed enter check and hidden by
    /// _updateTeampopTime when it reaches zero.
    /// </summary>
    public UILabel timer;
    /// <summary>
    /// Shown in place of enterCopyBtn by setTitleMsg while leastTime is above zero.
    /// </summary>
    public GameObject enterCopyBtnGray;
    public GameObject helpTips;

    /// <summary>
    /// Set after the first set_teammates call, so _onRefreshTeamPanel runs from there only once.
    /// </summary>
    private bool _isRegProcess;
    /// <summary>
    /// Next server time at which _shouldUpdateTeamMbInfo lets member queries through; 0 lets the
    /// first call pass.
    /// </summary>
    private long _update_teamMbInfo_tm = 0;
    /// <summary>
    /// Interval added to the current server time after each allowed member query.
    /// </summary>
    private long _update_teamMbInfo_tmspace = 120000;
    /// <summary>
    /// Page index set by ShowPad or initTeamPanel; -1 until then. Page 1 drives the member list,
    /// and refrsh reloads published teams only on page 3.
    /// </summary>
    private int _CurPageIndex = -1;
    /// <summary>
    /// Repeating one-second timer; AskTeamBack creates it once and reuses it for later countdowns.
    /// </summary>
    private TimerHandler _timerHandle;
    /// <summary>
    /// Flipped on each eventLisn click; the down object is shown while it is false.
    /// </summary>
    private bool isUp;
    /// <summary>
    /// Category last picked: 1 from the OnClickExpfb handlers, 2 from OnClickBaoShifb, 0 before any
    /// pick. enterLevel chooses its chat text from it and sends an empty string while it is 0.
    /// </summary>
    private int levelState = 0;
    /// <summary>
    /// Cleared when the first OnClickExpfb click while teamless passes the level check, so the help
    /// tips appear once.
    /// </summary>
    bool isFistClick = true;
    /// <summary>
    /// Target instance reported for the team through SetNowServCopyltpid; 0 means the team has no
    /// target. Enter, publish, recruit and chat links use this id, not CopyTpid.
    /// </summary>
    int NowServCopyTpid;
    /// <summary>
    /// Set by OnClickExitNo so the next setTitleMsg turns toggle1 back on and clears the flag.
    /// </summary>
    bool isExit = false;
    /// <summary>
    /// Server level entry last loaded; SvrLevelData and SetNowLevelCosttp both overwrite it.
    /// </summary>
    Cross.Variant LvlDataSvr = new Cross.Variant();
    Cross.Variant autolvl;
    /// <summary>
    /// maxlvl from the auto-level config of the entry SvrLevelData last read; shown in the recruit
    /// text.
    /// </summary>
    int uimax;
    /// <summary>
    /// Locally chosen target instance; 0 means none. Reset to 0 whenever the panel is disabled or
    /// the player leaves the team.
    /// </summary>
    int CopyTpid;
    /// <summary>
    /// Cost type read from cost_ch[0].tp of the current entry; teamCreat sends it only when it is
    /// non-zero.
    /// </summary>
    int ctop;
    /// <summary>
    /// Minimum team size from the chosen entry; enterLevel refuses to start below it, and
    /// setTitleMsg shows it as the member count.
    /// </summary>
    int minPly;//minply
    /// <summary>
    /// Difficulty from the entry's lv field; starts at 1 before any entry is read.
    /// </summary>
    uint diff_lvl = 1;
    /// <summary>
    /// Target description built by SvrLevelData and put in front of the instance name in the
    /// recruit text.
    /// </summary>
    string sendStrmsg;
    /// <summary>
    /// Level range of the entry SvrLevelData last read; max is replaced by showlvl max when that
    /// key exists.
    /// </summary>
    int min;
    int max;
    /// <summary>
    /// Lazily built cache of the ids listed in the singleLvlChkCarrlvl common config.
    /// </summary>
    List<int> ltpidsint;
    /// <summary>
    /// One-shot request from SetSelectCopMap: type 0 opens the first category and 1 the second;
    /// _openPanlLogic consumes it and clears SelectCopMap.
    /// </summary>
    int SelectCurrentType = -1;
    bool SelectCopMap = false;
    /// <summary>
    /// Teammate list received in set_teammates; its entries are changed in place (idx, isFaraway,
    /// carrlvl, data) by the methods below.
    /// </summary>
    private List<team_teammate> _selfTeamMates;
    /// <summary>
    /// Join requests from set_join_reqs; add_teammate removes the request of each player who joins.
    /// </summary>
    private List<team_join_reqs> _applyTeamArr = new List<team_join_reqs>();
    /// <summary>
    /// Published teams from the last get_publish_team response, before filtering.
    /// </summary>
    private List<team_info> _pubedTeamArr = new List<team_info>();
    /// <summary>
    /// Passed to the recruit input dialog; true only for its first opening.
    /// </summary>
    bool isFirstInput = true;

    /// <summary>
    /// 选项
    /// </summary>
    public teamprefab[] _teamMemberArr;

    /// <summary>
    /// Next time, in seconds of server time, at which _updateTeammateInfo may query teammates
    /// again.
    /// </summary>
    protected long _lastUpdateTm = 0;
    protected int UPDATE_TM = 300000;

    private bool _isFirstOpenTeamInfo = true;

    /// <summary>
    /// Seconds left before the enter button is usable again after a failed enter check.
    /// </summary>
    float leastTime = 0;

    /// <summary>
    /// Resource names registered through AddRoleBG and unloaded in OnDisable.
    /// </summary>
    List<string> rolebgs = new List<string>();
    // Use this for initialization
    protected override void Awake()
    {
        // The click on eventLisn toggles the down panel through SetUpDown.
        UIEventListener.Get(eventLisn).onClick = SetUpDown;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The background texture loads asynchronously; a null result leaves the current texture in
        // place.
        LuaHelper.LoadTexture("uibg2", (obj) =>
        {
            if (obj != null)
                MainBg.mainTexture = obj;
        });
    }

    void SetUpDown(GameObject GO)
    {
        // The down object is visible while isUp is false, so each click alternates it.
        isUp = !isUp;
        down.SetActive(!isUp);
    }

    /// <summary>
    /// 选择队伍标签切换
    /// </summary>
    public void ChangTogNew()
    {
        // Reacts only when a toggle in group 110 is switched on. Title drops the local target to
        // 0, shows down, hides both category markers and redraws the title and list; Title1 does
        // nothing.
        if (UIToggle.current.value)
        {
            if (UIToggle.current.group == 110)
            {
                if (UIToggle.current.name == "Title")
                {
                    down.SetActive(true);
                    select1.SetActive(false);
                    select2.SetActive(false);
                    CopyTpid = 0;
                    setTitleMsg();
                    SetTeamTeamData();
                }
                else if (UIToggle.current.name == "Title1")
                {
                }

            }
        }
    }

    public void OnClickHelpTips()
    {
        // Hides the tips that SvrLevelData shows on the first category click.
        helpTips.SetActive(false);
    }

    public void OnClickExpfbChangeMsg()
    {
        // Unlike OnClickExpfb, always reloads the category data, even inside a team, and never
        // shows the help tips.
        levelState = 1;

        toggle1.Set(false);
        toggle2.Set(true);
        select1.SetActive(true);
        select2.SetActive(false);
        SvrLevelData(1, false);
        setTitleMsg();
        SetTeamTeamData();
    }


    public void OnClickExpfb()
    {
        // Inside a team the level data is not reloaded, so CopyTpid keeps its value and
        // setTitleMsg compares it with the team's target.
        levelState = 1;

        toggle1.Set(false);
        toggle2.Set(true);
        select1.SetActive(true);
        select2.SetActive(false);
        if (GameDataManager.teamData.team_id == 0)
        {
            // The help tips appear only while isFistClick is still true and the level check in
            // SvrLevelData passes.
            SvrLevelData(1, isFistClick);
        }
        setTitleMsg();
        SetTeamTeamData();
    }

    public void OnClickBaoShifb()
    {
        // Second category: SvrLevelData is called with type 2 and never shows the help tips.
        levelState = 2;

        toggle1.Set(false);
        toggle2.Set(true);
        select1.SetActive(false);
        select2.SetActive(true);
        SvrLevelData(2, false);
        setTitleMsg();
        SetTeamTeamData();
    }

    /// <summary>
    /// Fills both category labels with the entry requirement. For each category it reads the first
    /// configured entry and, if the character level is above that entry's minimum, walks the list
    /// and stops at the first entry whose check fits. Example with ranges 10–29, 30–49, 50–69 and
    /// level 35: the first fails, the second fits, and the label shows 30 in green. At level 5 the
    /// walk is skipped and the label shows 10 in red. If nothing fits, the last entry's values
    /// remain.
    /// </summary>
    public void SetFbLv()
    {
        //经验副本 从配置最小值和角色等级对比 若大于最小 向下走一个
        Cross.Variant jingyanfb;
        jingyanfb = LoadConfigManager.clientGeneralConfig.GetSinglelvlInfos(1);
        // The first element of GetSinglelvlInfos(1) holds this category's comma-separated entry
        // ids.
        string[] jingYan_fbId = jingyanfb[0]["ltpid"]._str.split(",");
        Cross.Variant svrLevelJingYanlevel;
        svrLevelJingYanlevel = LoadConfigManager.svrLevelConfig.get_level_data(uint.Parse(jingYan_fbId[0]));
        int levelMin = svrLevelJingYanlevel["diff_lvl"]._arr[0]["attchk"]._arr[0]["min"]._int;
        int levelMax = svrLevelJingYanlevel["diff_lvl"]._arr[0]["attchk"]._arr[0]["max"]._int;
        if (svrLevelJingYanlevel["diff_lvl"]._arr[0].ContainsKey("showlvl"))
        {
            levelMax = svrLevelJingYanlevel["diff_lvl"]._arr[0]["showlvl"]._arr[0]["max"]._int;
        }
        // At a level equal to the minimum the walk is skipped, because the first entry already
        // loaded is the one that applies.
        if (PlayerManager.characterInfo.level > levelMin)
        {

            for (int i1 = 0; i1 < jingYan_fbId.Length; i1++)
            {
                svrLevelJingYanlevel = LoadConfigManager.svrLevelConfig.get_level_data(uint.Parse(jingYan_fbId[i1]));
                levelMin = svrLevelJingYanlevel["diff_lvl"]._arr[0]["attchk"]._arr[0]["min"]._int;
                levelMax = svrLevelJingYanlevel["diff_lvl"]._arr[0]["attchk"]._arr[0]["max"]._int;
                if (svrLevelJingYanlevel["diff_lvl"]._arr[0].ContainsKey("showlvl"))
                {
                    levelMax = svrLevelJingYanlevel["diff_lvl"]._arr[0]["showlvl"]._arr[0]["max"]._int;
                }
                var attchk_t = svrLevelJingYanlevel["diff_lvl"]._arr[0]["attchk"]._arr[0];
                // When the converted check has a carrlvl key, the range is compared with carrlvl
                // instead of the character level.
                Cross.Variant attchk = checks.ChkToObj(svrLevelJingYanlevel["diff_lvl"]._arr[0]["attchk"]._arr[0]);
                if (attchk.ContainsKey("carrlvl"))
                {
                    if (levelMin <= PlayerManager.characterInfo.carrlvl &&
                        levelMax >= PlayerManager.characterInfo.carrlvl
                        )
                    {
                        break;
                    }
                }
                else
                {

                    var minTf = 0;
                    var maxTf = 0;

                    // With chkok equal to 2, the second check element supplies a carrlvl range
                    // that must fit as well as the level range; any other chkok value means the
                    // entry never matches.
                    if (svrLevelJingYanlevel["diff_lvl"]._arr[0]["attchk"]._arr[0].ContainsKey("chkok"))
                    {
                        if (svrLevelJingYanlevel["diff_lvl"]._arr[0]["attchk"]._arr[0]["chkok"]._int == 2)
                        {
                            minTf = svrLevelJingYanlevel["diff_lvl"]._arr[0]["attchk"]._arr[1]["min"]._int;
                            maxTf = svrLevelJingYanlevel["diff_lvl"]._arr[0]["attchk"]._arr[1]["max"]._int;
                            if (levelMin <= PlayerManager.characterInfo.level &&
                                levelMax >= PlayerManager.characterInfo.level &&
                                minTf <= PlayerManager.characterInfo.carrlvl &&
                                maxTf >= PlayerManager.characterInfo.carrlvl)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (levelMin <= PlayerManager.characterInfo.level &&
                            levelMax >= PlayerManager.characterInfo.level)
                        {
                            break;
                        }
                    }
                }
            }
        }
        //宝石副本 从配置最小值和角色等级对比 若大于最小 向下走一个
        Cross.Variant baoshifb;
        baoshifb = LoadConfigManager.clientGeneralConfig.GetSinglelvlInfos(2);
        // GetSinglelvlInfos(2) is read at index 1, matching the type - 1 index used by
        // SvrLevelData.
        string[] baoShi_fbId = baoshifb[1]["ltpid"]._str.split(",");
        Cross.Variant svrLevelBaoShilevel;
        svrLevelBaoShilevel = LoadConfigManager.svrLevelConfig.get_level_data(uint.Parse(baoShi_fbId[0]));
        int levelMin1 = svrLevelBaoShilevel["diff_lvl"]._arr[0]["attchk"]._arr[0]["min"]._int;
        int levelMax1 = svrLevelBaoShilevel["diff_lvl"]._arr[0]["attchk"]._arr[0]["max"]._int;
        if (svrLevelBaoShilevel["diff_lvl"]._arr[0].ContainsKey("showlvl"))
        {
            levelMax1 = svrLevelBaoShilevel["diff_lvl"]._arr[0]["showlvl"]._arr[0]["max"]._int;
        }
        if (PlayerManager.characterInfo.level > levelMin1)
        {

            for (int i1 = 0; i1 < baoShi_fbId.Length; i1++)
            {
                svrLevelBaoShilevel = LoadConfigManager.svrLevelConfig.get_level_data(uint.Parse(baoShi_fbId[i1]));
                levelMin1 = svrLevelBaoShilevel["diff_lvl"]._arr[0]["attchk"]._arr[0]["min"]._int;
                levelMax1 = svrLevelBaoShilevel["diff_lvl"]._arr[0]["attchk"]._arr[0]["max"]._int;
                if (svrLevelBaoShilevel["diff_lvl"]._arr[0].ContainsKey("showlvl"))
                {
                    levelMax1 = svrLevelBaoShilevel["diff_lvl"]._arr[0]["showlvl"]._arr[0]["max"]._int;
                }
                Cross.Variant attchk = checks.ChkToObj(svrLevelBaoShilevel["diff_lvl"]._arr[0]["attchk"]._arr[0]);
                if (attchk.ContainsKey("carrlvl"))
                {
                    if (levelMin1 <= PlayerManager.characterInfo.carrlvl &&
                        levelMax1 >= PlayerManager.characterInfo.carrlvl
                        )
                    {
                        break;
                    }
                }
                else
                {

                    var minTf = 0;
                    var maxTf = 0;

                    if (svrLevelBaoShilevel["diff_lvl"]._arr[0]["attchk"]._arr[0].ContainsKey("chkok"))
                    {
                        if (svrLevelBaoShilevel["diff_lvl"]._arr[0]["attchk"]._arr[0]["chkok"]._int == 2)
                        {
                            minTf = svrLevelBaoShilevel["diff_lvl"]._arr[0]["attchk"]._arr[1]["min"]._int;
                            maxTf = svrLevelBaoShilevel["diff_lvl"]._arr[0]["attchk"]._arr[1]["max"]._int;
                            if (levelMin1 <= PlayerManager.characterInfo.level &&
                                levelMax1 >= PlayerManager.characterInfo.level &&
                                minTf <= PlayerManager.characterInfo.carrlvl &&
                                maxTf >= PlayerManager.characterInfo.carrlvl)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (levelMin1 <= PlayerManager.characterInfo.level &&
                            levelMax1 >= PlayerManager.characterInfo.level)
                        {
                            break;
                        }
                    }
                }
            }
        }
        // Uses the entry left by the first walk. Labels are red when the character is below the
        // minimum and green otherwise, and show either a transfer name keyed by that minimum or
        // the minimum level with text.
        Cross.Variant attchk1 = checks.ChkToObj(svrLevelJingYanlevel["diff_lvl"]._arr[0]["attchk"]._arr[0]);
        if (attchk1.ContainsKey("carrlvl"))
        {
            var name = SystemManager.database.GetLanguagePark("transfer", "transfar_" + levelMin);
            if ((int)PlayerManager.characterInfo.carrlvl < levelMin)
            {
                lableName1.text = "[FF0000](" + name + ")[-]";
            }
            else
            {
                lableName1.text = "[00ff00](" + name + ")[-]";
            }
        }
        else
        {
            // This branch compares level_, while the walk above compares level.
            if ((int)PlayerManager.characterInfo.level_ < levelMin)
            {
                lableName1.text = "[FF0000](" + levelMin + SystemManager.database.GetLanguagePark("lan_panel", "xunshou2") + ")[-]";
            }
            else
            {
                lableName1.text = "[00ff00](" + levelMin + SystemManager.database.GetLanguagePark("lan_panel", "xunshou2") + ")[-]";
            }
        }
        // Same label logic for the second category, using the entry left by the second walk.
        Cross.Variant attchkBao = checks.ChkToObj(svrLevelBaoShilevel["diff_lvl"]._arr[0]["attchk"]._arr[0]);
        if (attchkBao.ContainsKey("carrlvl"))
        {
            var name = SystemManager.database.GetLanguagePark("transfer", "transfar_" + levelMin1);
            if ((int)PlayerManager.characterInfo.carrlvl < levelMin1)
            {
                lableName2.text = "[FF0000](" + name + ")[-]";
            }
            else
            {
                lableName2.text = "[00ff00](" + name + ")[-]";
            }
        }
        else
        {
            if ((int)PlayerManager.characterInfo.level_ < levelMin1)
            {
                lableName2.text = "[FF0000](" + levelMin1 + SystemManager.database.GetLanguagePark("lan_panel", "xunshou2") + ")[-]";
            }
            else
            {
                lableName2.text = "[00ff00](" + levelMin1 + SystemManager.database.GetLanguagePark("lan_panel", "xunshou2") + ")[-]";
            }
        }
    }

    public void SetTeamTeamData()
    {
        // Teamless players and leaders whose local pick differs from the team's target see the
        // published-team list; everyone else sees their own member list.
        if (GameDataManager.teamData.team_id == 0)
        {
            // Requests published teams; the answer arrives in get_publish_team and is filtered by
            // CopyTpid.
            _refreshPubedTeamData();
            TeamTeamObj.SetActive(true);
        }
        else if ((GameDataManager.teamData.team_leader == PlayerManager.characterInfo.cid && GameDataManager.teamData.team_id != 0) && NowServCopyTpid != CopyTpid)
        {
            _refreshPubedTeamData();
            TeamTeamObj.SetActive(true);
            TeamPrefabList.gameObject.SetActive(false);
        }
        else
        {
            TeamTeamObj.SetActive(false);
            noLabel.SetActive(false);
            TeamPrefabList.gameObject.SetActive(true);
        }
    }

    public void OnClickChangeTeamType()
    {
        // The confirmation names the locally chosen instance; on yes the team target changes to
        // CopyTpid with the current cost type and difficulty.
        var _data = SystemManager.database.GetLanguagePark("lan_panel", "team1") + SystemManager.database.GetLanguagePark("zuduifuben", "zuduifuben_" + CopyTpid) + "？";
        UIToolTipManager.Instance.ShowDialogTip(_data, _yesChanger);
    }
    private void _yesChanger()
    {
        GameDataManager.teamData.change_teamType((uint)CopyTpid, (uint)ctop, diff_lvl);
    }

    /// <summary>
    /// 打开多人匹配界面
    /// </summary>
    public void OnClickFindTeam()
    {
        // Opens the multi-player matching panel.
        UIToolTipManager.Instance.ShowTeamPanelTip();
    }

    public void OnClickApplyBtn()
    {
        // Opens the join-request panel.
        GUIManager.MainGUIPanel.ShowBottomTip(6,false);
        UIToolTipManager.Instance.ShowApplyPanelTip();
    }

    public void SetNowServCopyltpid(int id)
    {
        // A message appears only when the target actually changes: team2 for a cleared target,
        // team3 plus the instance name otherwise.
        if (NowServCopyTpid != id)
        {
            if (id == 0)
            {
                UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("lan_panel", "team2"), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
            }
            else
            {
                UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("lan_panel", "team3") +
                                                            SystemManager.database.GetLanguagePark("zuduifuben", "zuduifuben_" + id), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
            }
        }
        NowServCopyTpid = id;
        // Both ids are made equal before _openPanlLogic, which may pick the category again and
        // replace CopyTpid through SvrLevelData.
        CopyTpid = NowServCopyTpid;
        _openPanlLogic();
    }

    public void OnClickExitNo()
    {
        // Clears the team target to 0 and calls publish_team with 3 and the old target; isExit
        // makes the next setTitleMsg switch back to toggle1.
        isExit = true;
        GameDataManager.teamData.change_teamType(0, 0, diff_lvl);
        GameDataManager.teamData.publish_team(3, (uint)NowServCopyTpid, (uint)diff_lvl);
    }

    public void OnClickEnterLevel()
    {
        // Asks for the team condition on the team's target; the answer is handled in
        // SetAskTeamCondition.
        GameDataManager.teamData.AskTeamCondition((uint)NowServCopyTpid, (uint)ctop, diff_lvl);
    }

    public void SetAskTeamCondition()
    {
        //返回队伍状态
        SetNowLevelCosttp();
        GameDataManager.teamData.AskEnterCondition((uint)NowServCopyTpid, (uint)ctop, diff_lvl);
    }

    public void SetShowCentPly(s2c_create_team_res data)
    {
        // Hides this panel and the matching tip, then shows the team confirmation panel.
        ShowPad(false);
        UIToolTipManager.Instance.ToolTeamPanelTip.Show(false);
        GUIManager.TeamConfirm.ShowPad(true);
    }
    public void AskTeamBack(s2c_create_team_res data)
    {
        // For the leader, success starts the instance and failure starts a 10-second cooldown on
        // the enter button; other members only get a message. On failure everyone's confirmation
        // panel closes and this panel reopens on page 1.
        var _bool = data.res;
        var bacCid_t = data.cid;
        if (GameDataManager.teamData.team_leader == PlayerManager.characterInfo.cid)
        {
            if (_bool)
            {
                enterLevel();
            }
            else
            {
                UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("lan_panel", "team4"), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
                // The cooldown becomes visible through setTitleMsg, which runs again from
                // ShowPad(true, 1) below and shows the gray enter button while leastTime is above
                // zero.
                leastTime = 10;
                timer.text = "[ff0000]" + leastTime + "S[-]";
                timer.gameObject.SetActive(true);
                // The repeating timer is created only once; later failures reset leastTime and the
                // same loop counts down again.
                if (_timerHandle == null)
                {
                    _timerHandle = APP.Instance.timer.doLoop(1000, _updateTeampopTime) as TimerHandler;
                }
            }
        }
        else
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("lan_panel", "team5"), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
        }
        if (!_bool)
        {
            GUIManager.TeamConfirm.ShowPad(false);
            ShowPad(true, 1);
        }
    }


    void enterLevel()
    {
        // Requires at least minPly members; only the leader creates the level and posts the
        // announcement.
        var num = GameDataManager.teamData.TeamPlayNum();//获取队伍实际人数
        if (num >= minPly)
        {
            if (GameDataManager.teamData.team_leader == PlayerManager.characterInfo.cid)
            {
                teamCreat();
                string s1 = string.Empty;
                if (levelState == 1)
                {
                    // The announcement text depends on levelState; with no category chosen, s1
                    // stays empty.
                    s1 = DebugTrace.Printf(SystemManager.database.GetLanguagePark("char", "team_jingyan"), PlayerManager.characterInfo.name);
                }
                else if (levelState == 2)
                {
                    s1 = DebugTrace.Printf(SystemManager.database.GetLanguagePark("char", "team_baoshi"), PlayerManager.characterInfo.name);
                }
                GameDataManager.chatData.chat_msg(7, s1, 0, false);
            }
            else
            {
                var data1 = SystemManager.database.GetLanguagePark("lan_panel", "team6");
                UIToolTipManager.Instance.ShowPopTipMessage(data1, PopTipMsgType.SYSMSG_TYPE_MIDMSG);
            }

        }
        else
        {
            var data1 = SystemManager.database.GetLanguagePark("lan_panel", "team7");
            UIToolTipManager.Instance.ShowPopTipMessage(data1, PopTipMsgType.SYSMSG_TYPE_MIDMSG);
        }
    }

    /// <summary>
    /// Builds the level-create request for the team's target. npcid is always 0, and cost_tp is set
    /// only when ctop is non-zero.
    /// </summary>
    void teamCreat()
    {
        c2s_create_lvl msg = new c2s_create_lvl();
        msg.npcid = (0);
        msg.ltpid = ((uint)NowServCopyTpid);
        msg.diff_lvl = (diff_lvl);
        if (ctop != 0)
        {
            msg.cost_tp = (ctop);
        }
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// Sets the title, target name, member count and button visibility from team state. Teamless
    /// players see the no-team view and only the target text. Members other than the leader get
    /// every action button hidden. The leader's buttons depend on how NowServCopyTpid and CopyTpid
    /// relate.
    /// </summary>
    public void setTitleMsg()
    {
        // Consumes the flag set by OnClickExitNo, so toggle1 turns back on once after leaving a
        // target.
        if (isExit)
        {
            isExit = false;
            toggle1.Set(true);
        }
        // Target 0 shows the team8 text in both labels; otherwise the instance name and minPly are
        // shown.
        if (GameDataManager.teamData.team_id == 0)//没有队伍时
        {
            SetIsAddTeam(false);
            if (CopyTpid == 0)
            {
                copyName.text = SystemManager.database.GetLanguagePark("lan_panel", "team8");
                copyNum.text = SystemManager.database.GetLanguagePark("lan_panel", "team8");
            }
            else
            {
                copyName.text = SystemManager.database.GetLanguagePark("zuduifuben", "zuduifuben_" + CopyTpid);
                copyNum.text = minPly.ToString();
            }
        }
        else
        {
            if (GameDataManager.teamData.team_leader != PlayerManager.characterInfo.cid)
            {
                ExitNoBtn.SetActive(false);
                recruitBtn.SetActive(false);
                enterCopyBtn.SetActive(false);
                AddGoalBtn.SetActive(false);
                ChangeGoalBtn.SetActive(false);
                receiveApply.SetActive(false);
                applyBtn.SetActive(false);
                if (CopyTpid != 0)
                {
                    copyName.text = SystemManager.database.GetLanguagePark("zuduifuben", "zuduifuben_" + CopyTpid);
                    copyNum.text = minPly.ToString();
                }
                else
                {
                    copyName.text = SystemManager.database.GetLanguagePark("lan_panel", "team8");
                    copyNum.text = SystemManager.database.GetLanguagePark("lan_panel", "team8");
                }
            }
            else if (GameDataManager.teamData.team_leader == PlayerManager.characterInfo.cid)
            {
                // Team target set and equal to the local pick: exit, recruit and enter actions,
                // with the enter button gray while the cooldown runs.
                if (NowServCopyTpid != 0 && NowServCopyTpid == CopyTpid)//存在队伍且目标与服务器匹配
                {
                    ExitNoBtn.SetActive(true);
                    recruitBtn.SetActive(true);

                    if (leastTime > 0)
                    {
                        enterCopyBtn.SetActive(false);
                        enterCopyBtnGray.SetActive(true);
                    }
                    else
                    {
                        enterCopyBtn.SetActive(true);
                        enterCopyBtnGray.SetActive(false);
                    }
                    receiveApply.SetActive(true);
                    applyBtn.SetActive(true);
                    AddGoalBtn.SetActive(false);
                    ChangeGoalBtn.SetActive(false);
                }
                else if (NowServCopyTpid != 0 && NowServCopyTpid != CopyTpid && CopyTpid != 0)
                {
                    ChangeGoalBtn.SetActive(true);
                    applyBtn.SetActive(true);
                    recruitBtn.SetActive(false);
                    ExitNoBtn.SetActive(false);
                    AddGoalBtn.SetActive(false);
                    enterCopyBtnGray.SetActive(false);
                    enterCopyBtn.SetActive(false);
                    receiveApply.SetActive(false);
                }
                else if (NowServCopyTpid != 0 && NowServCopyTpid != CopyTpid && CopyTpid == 0)
                {
                    applyBtn.SetActive(true);
                    ChangeGoalBtn.SetActive(false);
                    recruitBtn.SetActive(false);
                    ExitNoBtn.SetActive(false);
                    AddGoalBtn.SetActive(false);
                    enterCopyBtn.SetActive(false);
                    receiveApply.SetActive(false);
                    enterCopyBtnGray.SetActive(false);
                }
                else if (NowServCopyTpid == 0 && CopyTpid != 0)
                {
                    applyBtn.SetActive(true);
                    AddGoalBtn.SetActive(true);
                    receiveApply.SetActive(false);
                    recruitBtn.SetActive(false);
                    ChangeGoalBtn.SetActive(false);
                    ExitNoBtn.SetActive(false);
                    enterCopyBtn.SetActive(false);
                }
                else if (NowServCopyTpid == 0 && CopyTpid == 0)
                {
                    applyBtn.SetActive(true);
                    receiveApply.SetActive(true);
                    recruitBtn.SetActive(true);
                    AddGoalBtn.SetActive(false);
                    ChangeGoalBtn.SetActive(false);
                    ExitNoBtn.SetActive(false);
                    enterCopyBtn.SetActive(false);
                    copyName.text = SystemManager.database.GetLanguagePark("lan_panel", "team8");
                    copyNum.text = SystemManager.database.GetLanguagePark("lan_panel", "team8");
                }
                else
                {
                    applyBtn.SetActive(true);
                    receiveApply.SetActive(true);
                    AddGoalBtn.SetActive(false);
                    recruitBtn.SetActive(false);
                    ChangeGoalBtn.SetActive(false);
                    ExitNoBtn.SetActive(false);
                    enterCopyBtn.SetActive(false);
                    copyName.text = SystemManager.database.GetLanguagePark("lan_panel", "team8");
                    copyNum.text = SystemManager.database.GetLanguagePark("lan_panel", "team8");
                }
                // The leader's labels are always rewritten here from CopyTpid, so the label text
                // set in the branches above is replaced.
                if (CopyTpid == 0)
                {
                    copyName.text = SystemManager.database.GetLanguagePark("lan_panel", "team8");
                    copyNum.text = SystemManager.database.GetLanguagePark("lan_panel", "team8");
                }
                else
                {
                    copyName.text = SystemManager.database.GetLanguagePark("zuduifuben", "zuduifuben_" + CopyTpid);
                    copyNum.text = minPly.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Reads the entry ids of category type, refuses with a message when the first entry's minimum
    /// level is above the character level, and otherwise walks the entries until one fits. Each
    /// visited entry overwrites min, max, diff_lvl, ctop and uimax, but CopyTpid, minPly and
    /// sendStrmsg change only on a match. Example with ranges 10–29 and 30–49 at level 35: the
    /// first entry is read and rejected, and the second sets CopyTpid.
    /// </summary>
    void SvrLevelData(int type, bool fist = false)
    {
        Cross.Variant jingyanfb = LoadConfigManager.clientGeneralConfig.GetSinglelvlInfos(type);
        // The category's data sits at index type - 1 of its own config result.
        string[] fbId = jingyanfb[type - 1]["ltpid"]._str.split(",");
        if (fbId != null && fbId.Length > 0)
        {
            LvlDataSvr = LoadConfigManager.svrLevelConfig.get_level_data(uint.Parse(fbId[0]));
            var level = LvlDataSvr["diff_lvl"]._arr[0]["attchk"]._arr[0]["min"]._int;
            // On refusal nothing else changes: no help tips, isFistClick stays true, and CopyTpid
            // keeps its earlier value.
            if (level > PlayerManager.characterInfo.level)
            {
                var _a2 = DebugTrace.Printf(SystemManager.database.GetLanguagePark("lan_panel", "team9"), level.ToString());
                UIToolTipManager.Instance.ShowPopTipMessage(_a2, PopTipMsgType.SYSMSG_TYPE_MIDMSG);
                return;
            }
            if (fist)
            {
                isFistClick = false;
                helpTips.SetActive(true);
            }
            for (int i = 0; i < fbId.Length; i++)
            {
                LvlDataSvr = LoadConfigManager.svrLevelConfig.get_level_data(uint.Parse(fbId[i]));
                autolvl = LoadConfigManager.clientGeneralConfig.GetAutoToLevel(uint.Parse(fbId[i]));
                min = LvlDataSvr["diff_lvl"]._arr[0]["attchk"]._arr[0]["min"]._int;
                max = LvlDataSvr["diff_lvl"]._arr[0]["attchk"]._arr[0]["max"]._int;
                if (LvlDataSvr["diff_lvl"]._arr[0].ContainsKey("showlvl"))
                {
                    max = LvlDataSvr["diff_lvl"]._arr[0]["showlvl"]._arr[0]["max"]._int;
                }
                // Difficulty and cost type are taken before the range check, so after a walk with
                // no match they hold the last entry's values.
                diff_lvl = LvlDataSvr["diff_lvl"]._arr[0]["lv"]._uint;
                ctop = (int)LvlDataSvr["diff_lvl"]._arr[0]["cost_ch"]._arr[0]["tp"];

                uimax = (int)autolvl["maxlvl"];

                Cross.Variant attchk = checks.ChkToObj(LvlDataSvr["diff_lvl"]._arr[0]["attchk"]._arr[0]);
                if (attchk.ContainsKey("carrlvl"))
                {
                    if (min <= PlayerManager.characterInfo.carrlvl &&
                        max >= PlayerManager.characterInfo.carrlvl
                        )
                    {
                        // A carrlvl match builds its text from the transfer names of the range
                        // ends instead of level numbers.
                        CopyTpid = LvlDataSvr["tpid"]._int;
                        minPly = LvlDataSvr["minply"]._int;
                        string s1 = SystemManager.database.GetLanguagePark("singlelvl", "carrlvlchk");
                        string minTf = SystemManager.database.GetLanguagePark("transfer", "carr_" + min);
                        string maxTf = SystemManager.database.GetLanguagePark("transfer", "carr_" + max);
                        sendStrmsg = DebugTrace.Printf(s1, minTf, maxTf);
                        break;
                    }
                }
                else
                {

                    var minTf = 0;
                    var maxTf = 0;

                    if (LvlDataSvr["diff_lvl"]._arr[0]["attchk"]._arr[0].ContainsKey("chkok"))
                    {
                        if (LvlDataSvr["diff_lvl"]._arr[0]["attchk"]._arr[0]["chkok"]._int == 2)
                        {
                            // The second check element holds the carrlvl range that must fit
                            // together with the level range.
                            minTf = LvlDataSvr["diff_lvl"]._arr[0]["attchk"]._arr[1]["min"]._int;
                            maxTf = LvlDataSvr["diff_lvl"]._arr[0]["attchk"]._arr[1]["max"]._int;
                            if (min <= PlayerManager.characterInfo.level &&
                                max >= PlayerManager.characterInfo.level &&
                                minTf <= PlayerManager.characterInfo.carrlvl &&
                                maxTf >= PlayerManager.characterInfo.carrlvl)
                            {
                                CopyTpid = LvlDataSvr["tpid"]._int;
                                minPly = LvlDataSvr["minply"]._int;
                                // The recruit text shows the entry minimum and the auto-level
                                // maximum, not the range max.
                                sendStrmsg = DebugTrace.Printf(SystemManager.database.GetLanguagePark("lan_panel", "team10"), min.ToString(), uimax.ToString());
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (min <= PlayerManager.characterInfo.level &&
                            max >= PlayerManager.characterInfo.level)
                        {
                            CopyTpid = LvlDataSvr["tpid"]._int;
                            minPly = LvlDataSvr["minply"]._int;
                            sendStrmsg = DebugTrace.Printf(SystemManager.database.GetLanguagePark("lan_panel", "team10"), min.ToString(), uimax.ToString());
                            break;
                        }
                    }
                       
                }


            }
        }
    }

    /// <summary>
    /// Returns whether ltpid is listed in the singleLvlChkCarrlvl common config. The list is parsed
    /// once and kept, so config changes after the first call are not seen. The int-to-uint
    /// comparison is done on widened values, so negative entries never match.
    /// </summary>
    public bool isShowCarrLvlChk(uint ltpid)
    {
        if (ltpidsint == null)
        {
            ltpidsint = new List<int>();
            var ltpids = LoadConfigManager.clientGeneralConfig.GetCommonConf("singleLvlChkCarrlvl");
            string[] ltpidsarr = ltpids._str.split(",");
            for (int i = 0; i < ltpidsarr.Length; i++)
            {
                ltpidsint.Add(ltpidsarr[i].ToInt());
            }
        }
        for (int i = 0; i < ltpidsint.Count; i++)
        {
            if (ltpidsint[i] == ltpid)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据不同副本 获取花费道具类型
    /// </summary>
    void SetNowLevelCosttp()
    {
        // Looks up the team's target in the first category's ids, then in the second's, and loads
        // cost type and difficulty from the first match. With no match ctop and diff_lvl keep
        // their values.
        Cross.Variant jingyanfb = LoadConfigManager.clientGeneralConfig.GetSinglelvlInfos(1);
        string[] fbId = jingyanfb[0]["ltpid"]._str.split(",");
        for (int i = 0; i < fbId.Length; i++)
        {
            // int.Parse throws if a configured id is not a number.
            if (NowServCopyTpid == int.Parse(fbId[i]))
            {
                LvlDataSvr = LoadConfigManager.svrLevelConfig.get_level_data((uint)NowServCopyTpid);
                ctop = (int)LvlDataSvr["diff_lvl"]._arr[0]["cost_ch"]._arr[0]["tp"];
                diff_lvl = LvlDataSvr["diff_lvl"]._arr[0]["lv"]._uint;
                return;
            }
        }
        Cross.Variant baoshifb = LoadConfigManager.clientGeneralConfig.GetSinglelvlInfos(2);
        string[] fbId1 = baoshifb[1]["ltpid"]._str.split(",");
        for (int i = 0; i < fbId1.Length; i++)
        {
            if (NowServCopyTpid == int.Parse(fbId1[i]))
            {
                LvlDataSvr = LoadConfigManager.svrLevelConfig.get_level_data((uint)NowServCopyTpid);
                ctop = (int)LvlDataSvr["diff_lvl"]._arr[0]["cost_ch"]._arr[0]["tp"];
                diff_lvl = LvlDataSvr["diff_lvl"]._arr[0]["lv"]._uint;
                return;
            }
        }
    }

    private teamTeamItem CreatTeamItem()
    {
        // Assigning transform.parent keeps the world transform, so the local scale is reset to one
        // afterwards to undo any scaling from the new parent.
        var go = Instantiate(teamTeamItem);
        go.transform.parent = teamTeamLis;
        go.transform.localScale = Vector3.one;
        return go.GetComponent<teamTeamItem>();
    }

    public void get_publish_team(s2c_get_pubed_team_res data)
    {
        // The raw list is kept even while hidden; it is filtered and drawn only while the panel is
        // shown.
        _pubedTeamArr = data.teaminfo;
        if (_shouldSetTeamPanel())
        {
            _getNearbyData();
        }
    }

    /// <summary>
    /// 传远端队伍数据，外加过滤
    /// </summary>
    private void _getNearbyData()
    {
        if (_pubedTeamArr != null)
        {
            List<team_info> tempTeamArr = new List<team_info>();
            for (int i = 0; i < _pubedTeamArr.Count; i++)
            {
                if (GameDataManager.teamData.team_id == 0)
                {
                    if (CopyTpid == _pubedTeamArr[i].ltpid)
                    {
                        tempTeamArr.Add(_pubedTeamArr[i]);
                    }
                }
                else
                {
                    if (GameDataManager.teamData.team_id != _pubedTeamArr[i].tid && CopyTpid == _pubedTeamArr[i].ltpid)
                    {
                        tempTeamArr.Add(_pubedTeamArr[i]);
                    }
                }
            }
            if (tempTeamArr != null)
            {
                RefreshNearTeambyData(tempTeamArr);
            }
        }
    }
    /// <summary>
    /// Reuses the existing list items: extra items are hidden, missing ones are created, and the
    /// first data.Count items get the data and are shown. An empty list shows noLabel and hides
    /// every existing item.
    /// </summary>
    private void RefreshNearTeambyData(List<team_info> data)
    {
        if (data == null || data.Count <= 0)
        {
            noLabel.SetActive(true);
        }
        else
        {
            noLabel.SetActive(false);
        }
        if (data != null)
        {
            if (teamTeamLis.childCount > data.Count)
            {
                for (int i = data.Count; i < teamTeamLis.childCount; i++)
                {
                    teamTeamLis.GetChild(i).gameObject.SetActive(false);
                }
                for (int i = 0; i < data.Count; i++)
                {
                    teamTeamLis.GetChild(i).GetComponent<teamTeamItem>().SetData(data[i]);
                    teamTeamLis.GetChild(i).gameObject.SetActive(true);
                }
            }
            else if (teamTeamLis.childCount < data.Count)
            {
                // The loop bounds are fixed before the loop, so each created item increases
                // childCount and GetChild below can reach every index up to data.Count - 1.
                for (int i = teamTeamLis.childCount; i < data.Count; i++)
                {
                    CreatTeamItem();
                }
                for (int i = 0; i < data.Count; i++)
                {
                    teamTeamLis.GetChild(i).GetComponent<teamTeamItem>().SetData(data[i]);
                    teamTeamLis.GetChild(i).gameObject.SetActive(true);
                }
            }
            else if (teamTeamLis.childCount == data.Count)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    teamTeamLis.GetChild(i).GetComponent<teamTeamItem>().SetData(data[i]);
                    teamTeamLis.GetChild(i).gameObject.SetActive(true);
                }
            }
            // The grid component is enabled only when data is not null.
            teamTeamLis.GetComponent<UIGrid>().enabled = true;
        }
    }

    protected void _changeTog()
    {
        // Only page 1 shows teampage; other indexes leave it as it is.
        if (_CurPageIndex == 1)
        {
            teampage.SetActive(true);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Dropping the local pick here means every reopening starts without one until
        // _openPanlLogic or a category click sets it.
        CopyTpid = 0;
        LuaHelper.UnloadObject("uibg2", false);
        // Unloads each background registered through AddRoleBG, then starts a fresh list.
        for (int i = 0; i < rolebgs.Count; i++)
        {
            LuaHelper.UnloadObject(rolebgs[i], false);
        }
        rolebgs = new List<string>();
    }

    public override void ShowPad(bool isShow, int index = 1)
    {
        // The index is not passed to the base call; it is kept in _CurPageIndex instead.
        base.ShowPad(isShow);
        if (isShow)
        {
            _CurPageIndex = index;
            _changeTog();
            // Order matters: member state is refreshed first, _openPanlLogic then picks the
            // category and redraws the title, and SetFbLv finally fills the category labels.
            _setTeamPanelInfo();
            _openPanlLogic();
            SetFbLv();
        }
    }

    public void SetSelectCopMap(int type, bool bl)
    {
        // Takes effect the next time _openPanlLogic runs, and only once.
        SelectCopMap = bl;
        SelectCurrentType = type;
    }

    private void _openPanlLogic()
    {
        // A pending preselection wins: type 0 or 1 opens that category, and the request is cleared
        // afterwards.
        if (SelectCopMap)
        {
            if (SelectCurrentType == 0)
            {
                OnClickExpfbChangeMsg();
            }
            else if (SelectCurrentType == 1)
            {
                OnClickBaoShifb();
            }
            if (!list2Tween.activeSelf)
            {
                list2Tween.SetActive(true);
            }
            SelectCopMap = false;
        }
        else
        {
            // Without a team or without a team target, the panel opens on toggle1 with no local
            // pick. Otherwise it opens on toggle2 in the category whose id list contains the
            // team's target, compared as strings. An id listed in both lists runs both handlers,
            // and the second one decides.
            if (GameDataManager.teamData.team_id == 0 || NowServCopyTpid == 0)
            {
                toggle1.Set(true);
                CopyTpid = 0;
                setTitleMsg();
                SetTeamTeamData();
            }
            else
            {
                toggle2.Set(true);
                Cross.Variant jingyanfb = LoadConfigManager.clientGeneralConfig.GetSinglelvlInfos(1);
                Cross.Variant baoshifb = LoadConfigManager.clientGeneralConfig.GetSinglelvlInfos(2);
                string[] fbId = jingyanfb[0]["ltpid"]._str.split(",");
                string[] fbId1 = baoshifb[1]["ltpid"]._str.split(",");
                if (fbId.Contains(NowServCopyTpid.ToString()))
                {
                    OnClickExpfbChangeMsg();
                }
                if (fbId1.Contains(NowServCopyTpid.ToString()))
                {
                    OnClickBaoShifb();
                }
            }
        }
    }

    public void close()
    {
        // Hiding goes through ShowPad, so none of the open-time refreshes run.
        ShowPad(false);
    }

    public void initTeamPanel()
    {
        // Sets page 1 and refreshes the member area without the target or category logic that
        // ShowPad also runs.
        _CurPageIndex = 1;
        _changeTog();
        _setTeamPanelInfo();
    }
    /// <summary>
    /// 自动接收
    /// </summary>
    public void setAutoReceive()
    {
        // Flips the stored auto-receive flag locally and plays the click sound.
        if (GameDataManager.teamData.CheckBoxApplyStatus)
        {
            GameDataManager.teamData.CheckBoxApplyStatus = false;
        }
        else
        {
            GameDataManager.teamData.CheckBoxApplyStatus = true;
        }
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    /// <summary>
    /// 收到申请
    /// </summary>
    public void setReceiveApply()
    {
        // Sends the opposite of the current invite status through msg_set_dir_join; the stored
        // flag is not changed here.
        if (GameDataManager.teamData.CheckBoxInvStatus)
        {
            GameDataManager.teamData.msg_set_dir_join(false);
        }
        else
        {
            GameDataManager.teamData.msg_set_dir_join(true);
        }
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    /// <summary>
    /// Sets state 0 for the player's own slot and for online members found by get_iid_by_cid, state
    /// 1 for online members not found there, and state 2 for offline members.
    /// </summary>
    public void SetInviteTeamPlayer(teamprefab itemdata)
    {
        if (PlayerManager.characterInfo.cid == itemdata.cid)
        {
            itemdata.SetPlyState(0);
        }
        else
        {
            uint iid = RemotePlayerManager.Instance.get_iid_by_cid(itemdata.cid);
            if (itemdata.online)
            {
                if (iid != 0u)
                {
                    itemdata.SetPlyState(0);
                }
                else
                {
                    itemdata.SetPlyState(1);
                }
            }
            else
            {
                itemdata.SetPlyState(2);
            }
        }
    }

    /// <summary>
    /// Builds the team summary text from the teammates, the leader name and a marker for members
    /// not in the remote player list.
    /// </summary>
    private void _openTips()
    {
        if (_selfTeamMates == null || _selfTeamMates.Count == 0)
        {
            return;
        }
        Dictionary<uint, RemotePlayerInfo> remoteDatas = RemotePlayerManager.Instance.RemotePlayerInfos;
        // { cur | max }人{br} 队长： { leaderName}{away}{br}队员1{ name}{away}{br}tips_memnum_{ n }
        string s;
        string teamNumCurString = SystemManager.database.GetLanguagePark("UIMUTeaminfo", "curTeamNum");
        teamNumCurString = DebugTrace.Printf(teamNumCurString, _selfTeamMates.Count.ToString());
        s = teamNumCurString;
        string teamLender = SystemManager.database.GetLanguagePark("UIMUTeaminfo", "teamLeader");
        string leaderName = string.Empty;
        string teamLeaderString;
        string teamUser = SystemManager.database.GetLanguagePark("UIMUTeaminfo", "teamMember");
        string memberName = string.Empty;
        string aaa = string.Empty;
        string teamUserNumSting = string.Empty;
        string awayString = SystemManager.database.GetLanguagePark("UIMUTeaminfo", "away");
        for (int i = 0; i < _selfTeamMates.Count; i++)
        {
            team_teammate ply = _selfTeamMates[i];
            if (ply.cid == GameDataManager.teamData.team_leader)
            {
                leaderName = ply.name;
                foreach (KeyValuePair<uint, RemotePlayerInfo> pair in remoteDatas)
                {
                    uint key = pair.Key;
                    RemotePlayerInfo value = pair.Value;
                    if (key == ply.cid)
                    {
                        teamLeaderString = string.Empty;
                        break;
                    }
                    teamLeaderString = awayString;
                    leaderName = leaderName + teamLeaderString;
                }
            }
            else
            {
                //队队员tips
                memberName = ply.name;
                foreach (KeyValuePair<uint, RemotePlayerInfo> pair in remoteDatas)
                {
                    uint key = pair.Key;
                    RemotePlayerInfo value = pair.Value;
                    // Members are matched on the stored info's cid, while the leader is matched on
                    // the dictionary key.
                    if (value.cid == ply.cid)
                    {
                        teamUserNumSting = string.Empty;
                        break;
                    }
                    teamUserNumSting = awayString;
                }
                aaa += teamUser + memberName + teamUserNumSting + "{br}";
            }
        }
        if (aaa == string.Empty)
        {
            aaa = "{br}";
        }
        teamLender = DebugTrace.Printf(teamLender, leaderName);
        s += teamLender;
        s += aaa;
        // The closing text key ends with the member count, so each team size needs its own
        // tips_memnum_ entry.
        string teamNumMaxString = SystemManager.database.GetLanguagePark("UIMUTeaminfo", "tips_memnum_" + _selfTeamMates.Count.ToString());
        s += teamNumMaxString;
        if (IsShow())
        {
        }
    }

    public void creatTeam()
    {

        // Creates a team on the local pick, then sends the current invite status so the new team
        // takes the checkbox setting.
        GameDataManager.teamData.create_teamToLtpid((uint)CopyTpid, (uint)ctop, diff_lvl, false);
        GameDataManager.teamData.msg_set_dir_join(GameDataManager.teamData.CheckBoxInvStatus);
    }
    public void leaveTeam()
    {
        // Leaving asks for confirmation first; _yesLeave sends the request and plays the click
        // sound.
        var _data = SystemManager.database.GetLanguagePark("lan_panel", "team11");
        UIToolTipManager.Instance.ShowDialogTip(_data, _yesLeave);

    }
    public void _yesLeave()
    {
        GameDataManager.teamData.leave_team();
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    public void refrsh()
    {
        // Published teams reload only when the page index is 3; the click sound plays in every
        // case.
        if (_CurPageIndex == 3)
        {
            _refreshPubedTeamData();
        }
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    private void SetRefrshGret(System.Action fun)
    {
        // Stores the loop in the same field AskTeamBack checks, so after this call AskTeamBack
        // will not start its own countdown loop.
        _timerHandle = APP.Instance.timer.doLoop(1000, fun) as TimerHandler;
    }

    public void openSendTeamMsg()
    {
        // Without a team target the dialog is filled with the team14 default text; otherwise with
        // sendStrmsg, the instance name and team15, plus team17 for target ids above 2023.
        // isFirstInput is true only for the first opening.
        if (NowServCopyTpid == 0)
        {
            UIToolTipManager.Instance.ShowWriteTip(SystemManager.database.GetLanguagePark("lan_panel", "team12"),
                SystemManager.database.GetLanguagePark("lan_panel", "team13"),
                SystemManager.database.GetLanguagePark("lan_panel", "team14"),
                              _sendTeamMsg, isFirstInput);
        }
        else
        {
            string aa = string.Empty;
            if (NowServCopyTpid > 2023)
            {
                 aa = SystemManager.database.GetLanguagePark("lan_panel", "team17");
            }
            UIToolTipManager.Instance.ShowWriteTip(SystemManager.database.GetLanguagePark("lan_panel", "team12"),
                SystemManager.database.GetLanguagePark("lan_panel", "team13"),
                       sendStrmsg + SystemManager.database.GetLanguagePark("zuduifuben", "zuduifuben_" + NowServCopyTpid) + SystemManager.database.GetLanguagePark("lan_panel", "team15") + aa,
                       _sendTeamMsg, isFirstInput);
        }
        isFirstInput = false;
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    public void _sendTeamMsg(string msg)
    {
        // An empty or null message sends nothing.
        if (msg == string.Empty || msg == null)
        {
            return;
        }
        int IsDir;
        if (GameDataManager.teamData.CheckBoxInvStatus)
        {
            IsDir = 1;
        }
        else
        {
            IsDir = 0;
        }
        // Wraps the text in a chat link carrying team id, direct-join flag, target and difficulty.
        // Example: team 12, invite status on, target 3001, difficulty 2 gives
        // ApplyTeam_12_1_3001_2. It needs _selfTeamMates to be set, because its count is shown in
        // the link.
        msg = "[url=ApplyTeam_" + GameDataManager.teamData.team_id + "_" + IsDir + "_" + NowServCopyTpid + "_" + diff_lvl + "][u][00ff00]<" + SystemManager.database.GetLanguagePark("lan_panel", "team16") + "(" + _selfTeamMates.Count + "/5)>[-][/u][/url]" + msg;
        GameDataManager.chatData.chat_msg(7, msg, 0, false);
    }

    private void _onRefreshTeamPanel()
    {
        // Throttled by _shouldUpdateTeamMbInfo. Each teammate's info is requested, and the answer
        // updates carrlvl in _getTeamMbDetailInfo.
        if (_shouldUpdateTeamMbInfo())
        {
            for (int i = 0; i < _selfTeamMates.Count; i++)
            {
                team_teammate team = _selfTeamMates[i];
                RemotePlayerManager.Instance.GetPlayerInfoByCid(team.cid, _getTeamMbDetailInfo);
            }
            if (_shouldSetTeamPanel())
            {
                _setTeamPanelInfo();
            }
        }
    }

    private bool _shouldUpdateTeamMbInfo()
    {
        // Allows one refresh per interval. Example: at server time 500000 it returns true and sets
        // the next time to 620000; calls before that return false.
        if (NetSocket.Connection.cur_server_tm >= _update_teamMbInfo_tm)
        {
            _update_teamMbInfo_tm = NetSocket.Connection.cur_server_tm + _update_teamMbInfo_tmspace;
            return true;
        }
        else
        {
            return false;
        }
    }

    private void _getTeamMbDetailInfo(uint cid, s2c_query_ply_info_res info)
    {
        // Copies carrlvl into the first teammate with this cid, then removes the pending entry for
        // that cid.
        for (int i = 0; i < _selfTeamMates.Count; i++)
        {
            if (_selfTeamMates[i].cid == cid)
            {
                _selfTeamMates[i].carrlvl = info.carrlvl;
                break;
            }
        }
        if (RemotePlayerManager.Instance.backActlist.ContainsKey(cid))
        {
            RemotePlayerManager.Instance.backActlist.Remove(cid);
        }
    }

    private bool _shouldSetTeamPanel()
    {
        if (IsShow())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool _shouldSetTeamInfo()
    {
        return IsShow();
    }

    /// <summary>
    /// Distance flags come first, so the member slots drawn for page 1 use the current state.
    /// </summary>
    private void _setTeamPanelInfo()
    {

        _teamMemberIsNear();
        if (_CurPageIndex == 1)
        {
            _alwaysSetTeamInfo();
        }
    }

    private void _alwaysSetTeamInfo()
    {
        // Order: member indexes, throttled info queries, team buttons, then the member slots or,
        // without a team, hiding every slot.
        _updateTeamMemberIdx();
        _updateTeammateInfo();
        SetSelfTeamInfo();
        if (GameDataManager.teamData.selfHasTeam)
        {
            RefreshSelfTeamMates(_selfTeamMates);
        }
        else
        {
            if (_teamMemberArr != null)
            {
                for (int i = 0; i < _teamMemberArr.Length; i++)
                {
                    _teamMemberArr[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// With a team, create is hidden and quit shown, and recruit appears only for the leader;
    /// without one, only create is shown.
    /// </summary>
    private void SetSelfTeamInfo()
    {
        if (GameDataManager.teamData.selfHasTeam)
        {
            CreatTeamBtn.SetActive(false);
            QuitTeamBtn.SetActive(true);
            if (GameDataManager.teamData.isLeader)
            {
                recruitBtn.SetActive(true);
            }
            else
            {
                recruitBtn.SetActive(false);
            }
        }
        else
        {
            CreatTeamBtn.SetActive(true);
            QuitTeamBtn.SetActive(false);
            recruitBtn.SetActive(false);
        }
    }
    /// <summary>
    /// 刷新队伍成员信息
    /// </summary>
    public void RefreshSelfTeamMates(List<team_teammate> plyArr)
    {
        // Every slot is cleared, made clickable only for the leader and shown, so slots past the
        // member count appear empty. plyArr must not have more entries than _teamMemberArr has
        // slots.
        for (int i = 0; i < _teamMemberArr.Length; i++)
        {
            _teamMemberArr[i].SetData(null);
            if (GameDataManager.teamData.team_leader == PlayerManager.characterInfo.cid)
            {
                _teamMemberArr[i].SetIsClick(true);
            }
            else
            {
                _teamMemberArr[i].SetIsClick(false);
            }

            _teamMemberArr[i].gameObject.SetActive(true);
        }
        team_teammate curPly;

        for (int i = 0; i < plyArr.Count; i++)
        {
            curPly = plyArr[i];
            _teamMemberArr[i].SetData(curPly);
            SetInviteTeamPlayer(_teamMemberArr[i]);
        }
    }

    /// <summary>
    /// Marks every teammate as far away unless its cid is a key in the remote player list; a cid of
    /// 0 always stays far away.
    /// </summary>
    private void _teamMemberIsNear()
    {
        if (_selfTeamMates == null)
        {
            return;
        }
        Dictionary<uint, RemotePlayerInfo> remoteDatas = RemotePlayerManager.Instance.RemotePlayerInfos;
        for (int i = 0; i < _selfTeamMates.Count; i++)
        {
            _selfTeamMates[i].isFaraway = true;
            if (_selfTeamMates[i].cid > 0)
            {
                foreach (KeyValuePair<uint, RemotePlayerInfo> pair in remoteDatas)
                {
                    uint key = pair.Key;
                    RemotePlayerInfo value = pair.Value;
                    if (_selfTeamMates[i].cid == key)
                    {
                        _selfTeamMates[i].isFaraway = false;
                    }
                }
            }
        }
    }

    private void _refreshPubedTeamData()
    {
        // The response arrives in get_publish_team.
        GameDataManager.teamData.get_pubed_team(0, 10, 0);
    }

    public void set_join_reqs(List<team_join_reqs> reqs)
    {
        // The list is kept as given; add_teammate removes entries from it.
        _applyTeamArr = reqs;
    }

    /// <summary>
    /// Numbers teammates in list order while skipping the leader, who gets 0. Example: [A, L, B, C]
    /// with L as leader gives A 1, L 0, B 2, C 3.
    /// </summary>
    protected void _updateTeamMemberIdx()
    {
        if (_selfTeamMates != null)
        {
            bool isLeaderIdxOver = false;
            for (int i = 0; i < _selfTeamMates.Count; i++)
            {
                team_teammate apt = _selfTeamMates[i];
                if (apt.idx > 0)
                {
                    apt.idx = 0;
                }
                if (GameDataManager.teamData.team_leader == apt.cid)
                {
                    isLeaderIdxOver = true;
                }
                else if (isLeaderIdxOver)
                {
                    apt.idx = i;
                }
                else
                {
                    apt.idx = i + 1;
                }
            }
        }
    }

    protected void _updateTeammateInfo()
    {
        // Server time divided by 1000. The next allowed time is that value plus UPDATE_TM: at
        // 1000000 server time, tm is 1000 and the next query waits until tm reaches 301000.
        int tm = (int)(Connection.cur_server_tm / 1000);
        if (tm < _lastUpdateTm)
        {
            return;
        }
        _lastUpdateTm = tm + UPDATE_TM;
        if (_selfTeamMates != null)
        {
            for (int i = 0; i < _selfTeamMates.Count; i++)
            {
                RemotePlayerManager.Instance.GetPlayerInfoByCid(_selfTeamMates[i].cid, PlyInfoRes);
            }
        }
    }
    /// <summary>
    /// 队伍成员加入
    /// </summary>
    private void _setTeamInfo()
    {
        // The summary is built only when a teammate list exists.
        if (_selfTeamMates != null)
        {
            _openTips();
        }
    }

    public void SetIsAddTeam(bool bl)
    {
        // youdui is shown with a team and wudui without one; setTitleMsg calls this with false
        // when teamless.
        youdui.SetActive(bl);
        wudui.SetActive(!bl);
    }

    public void setApplyRed(bool bl)
    {
        // The red dot and the button's scale tween go on and off together; turning them off resets
        // the scale to 1, because a disabled tween leaves the last scale it applied.
        applyRed.SetActive(bl);
        applyBtn.GetComponent<TweenScale>().enabled = bl;
        if (!bl)
        {
            applyBtn.GetComponent<TweenScale>().transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Stores the list first, since add_teammate and the redraws read _selfTeamMates. Each member
    /// then passes through add_teammate, which removes its join request, queries info for other
    /// players and redraws while the panel is shown.
    /// </summary>
    public void set_teammates(List<team_teammate> plys)
    {
        _selfTeamMates = plys;
        if (!_isRegProcess)
        {
            _onRefreshTeamPanel();
            _isRegProcess = true;
        }
        _teamMemberIsNear();
        for (int i = 0; i < plys.Count; i++)
        {
            team_teammate ply = plys[i];
            add_teammate(ply);
        }
        openTeamInfo();
    }

    public void add_teammate(team_teammate ply)
    {
        if (_applyTeamArr != null)
        {
            team_join_reqs joinitem = null;
            // Only the first join request with this cid is removed.
            for (int i = 0; i < _applyTeamArr.Count; i++)
            {
                joinitem = _applyTeamArr[i];
                if (joinitem.cid == ply.cid)
                {
                    _applyTeamArr.RemoveAt(i);
                    break;
                }
            }
        }
        // Info is queried for other players only; the answer is stored by PlyInfoRes.
        if (ply.cid != PlayerManager.characterInfo.cid)
        {
            RemotePlayerManager.Instance.GetPlayerInfoByCid(ply.cid, PlyInfoRes);
        }
        if (_shouldSetTeamPanel())
        {
            _setTeamPanelInfo();
        }
        if (_shouldSetTeamInfo())
        {
            _setTeamInfo();
        }
    }

    public void changeAllTeamMate()
    {
        // Hides every member item and replaces the list with an empty one, but only when a list
        // already exists.
        if (_selfTeamMates != null)
        {
            for (int i = 0; i < TeamPrefabList.childCount; i++)
            {
                TeamPrefabList.GetChild(i).gameObject.SetActive(false);
            }
            _selfTeamMates = new List<team_teammate>();
        }
    }

    public void remove_teammate(uint cid)
    {
        // When the player removed is the player's own character, the panel shows the no-team view
        // and both targets and the cost type are cleared; the redraw runs in every case.
        if (cid == PlayerManager.characterInfo.cid)
        {
            SetIsAddTeam(false);
            SetLeave_teamData();
        }
        OnTeamChange();
    }

    public void SetLeave_teamData()
    {
        NowServCopyTpid = 0;
        CopyTpid = 0;
        ctop = 0;
    }

    public void OnTeamChange()
    {
        if (_shouldSetTeamPanel())
        {
            _setTeamPanelInfo();
            _setTeamInfo();
            SetTeamTeamData();
        }

    }

    public void set_team_leader(uint cid)
    {
        // The cid is not used; the whole panel is redrawn while shown.
        if (_shouldSetTeamPanel())
        {
            _setTeamPanelInfo();
        }
    }

    /// <summary>
    /// Stores the queried info on the first teammate with this cid and removes the pending entry
    /// for it. _selfTeamMates must be set before any answer arrives.
    /// </summary>
    protected void PlyInfoRes(uint cid, s2c_query_ply_info_res data)
    {
        int i = 0;
        while (i < _selfTeamMates.Count)
        {
            team_teammate ply = _selfTeamMates[i];
            if (ply.cid == cid)
            {
                ply.data = data;
                break;
            }
            i++;
        }
        if (RemotePlayerManager.Instance.backActlist.ContainsKey(cid))
        {
            RemotePlayerManager.Instance.backActlist.Remove(cid);
        }
    }

    public void openTeamInfo()
    {
    }

    protected void _msgBox()
    {
    }

    /// <summary>
    /// Called every second by the loop from AskTeamBack. From 10 it shows 9 down to 1, and at 0 it
    /// hides the label and re-enables the enter button. The next tick takes it to -1 and repeats
    /// that reset once; after that, ticks return early.
    /// </summary>
    public void _updateTeampopTime()
    {
        if (leastTime < 0)
        {
            return;
        }
        leastTime--;
        if (leastTime > 0)
        {
            timer.text = "[ff0000]" + leastTime + "S[-]";
        }
        else
        {
            timer.gameObject.SetActive(false);
            enterCopyBtn.SetActive(true);
            enterCopyBtnGray.SetActive(false);

        }

    }

    /// <summary>
    /// Names added here are unloaded and forgotten when the panel is disabled.
    /// </summary>
    public void AddRoleBG(string s)
    {
        rolebgs.Add(s);
    }
}
