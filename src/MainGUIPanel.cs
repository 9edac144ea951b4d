/*
 * Runs the main HUD from calls made by other systems. It shows the player's name, level, hp, exp
 * and currency, a task-tracking text, team members and team buttons, a timed collect bar, function
 * red points, bottom tips and the auto-play toggle. Red point and bottom tip states are stored by
 * index in dictionaries, so queries work even without a matching GameObject. Update times the
 * collect bar with unscaled time and fires its callback once when full.
 */
using System;
using System.Collections.Generic;
using Cross;
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 主界面: 角色头像血条经验, 任务追踪, 队伍, 采集条, 各功能红点
/// </summary>
public class MainGUIPanel : PadBase
{
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel hpLabel;
    public UISlider hpSlider;
    public UILabel expLabel;
    public UISlider expSlider;
    public UILabel ybLabel;
    public UILabel goldLabel;

    //任务追踪
    public UILabel taskTrackLabel;

    //队伍
    public GameObject teamBtn;
    public GameObject teamContainer;
    public UILabel teamLabel;
    public UISprite autoffSprite;
    public GameObject genSuiBtn;
    public GameObject chuanSongBtn;

    //采集条
    public GameObject collectBar;
    public UISlider collectSlider;

    //寻路特效 / 箭头
    public GameObject findEff;
    public GameObject arrow;

    //选中的其他玩家头像
    public GameObject otherPlayerHead;
    public UILabel otherPlayerName;

    //副本经验信息
    public GameObject fbExpInfo;

    //功能按钮红点
    public GameObject[] RedPoints;
    public GameObject redTip;
    public GameObject buddyRedPoint;
    public GameObject selfRedPoint;

    //底部提示按钮
    public GameObject[] BottomTips;

    public GameObject mainUI;
    public UISprite autoGameSprite;

    /// <summary>
    /// True while auto-play is on; OnClickAutoGame toggles it and AutoGame sets it.
    /// </summary>
    public bool isAutoGame = false;

    /// <summary>
    /// Red point states by button index; ShowUIRemind scans them to decide the overall reminder.
    /// </summary>
    private Dictionary<int, bool> _redStates = new Dictionary<int, bool>();
    private Dictionary<int, bool> _bottomTips = new Dictionary<int, bool>();

    /// <summary>
    /// Collect bar state: SetCollectBar sets the callback, duration and unscaled start time, and
    /// the flag tells Update to advance the bar.
    /// </summary>
    private Action _collectCallback;
    private float _collectTime;
    private float _collectStart;
    private bool _isCollecting = false;

    /// <summary>
    /// Last member list passed to set_Team_reqs, reused to redraw the team and to tell whether a
    /// team exists.
    /// </summary>
    private List<team_teammate> _teammates;

    public MainGUIPanel()
    {
        //常驻界面, 打开时不关闭其他面板
        isOne = false;
    }

    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            UpdateRoleValue();
            //技能栏第一次显示时还空着: 放上进入地图时收到的技能
            PlayerSkillUseController bar = PlayerSkillUseController.Instance;
            if (bar != null && bar.skillbutton0.skillId == 0 && PlayerManager.SkillRefreshed)
            {
                GameDataManager.skillData.RefreshSkillListAndSkillBtn();
            }
        }
    }

    private void Update()
    {
        if (_isCollecting)
        {
            // Progress is elapsed unscaled time over duration; e.g. 1.5 s into a 3 s collect gives
            // 0.5. Unscaled time keeps the bar running when the time scale changes.
            float pro = (Time.unscaledTime - _collectStart) / _collectTime;
            if (pro >= 1f)
            {
                // The callback is saved before StopCollect clears it, then invoked after the bar
                // is hidden, so it can start a new collect.
                Action cb = _collectCallback;
                StopCollect();
                if (cb != null)
                {
                    cb();
                }
            }
            else
            {
                collectSlider.value = pro;
            }
        }
    }

    /// <summary>
    /// 刷新角色名字, 等级, 血量, 经验, 金钱
    /// </summary>
    public void UpdateRoleValue()
    {
        RoleInfo info = PlayerManager.characterInfo;
        if (info == null)
        {
            return;
        }
        nameLabel.text = info.name;
        levelLabel.text = info.level.ToString();
        hpLabel.text = info.hp + "/" + info.max_hp;
        // A zero maximum gives an empty slider instead of dividing by zero; e.g. hp 250 of 1000
        // shows 0.25.
        hpSlider.value = info.max_hp > 0 ? (float)info.hp / (float)info.max_hp : 0f;
        expLabel.text = info.exp + "/" + info.max_exp_;
        expSlider.value = info.max_exp_ > 0 ? (float)info.exp / (float)info.max_exp_ : 0f;
        ybLabel.text = info.yb.ToString();
        goldLabel.text = info.gold.ToString();
    }

    /// <summary>
    /// 功能按钮红点
    /// </summary>
    public void RedBack(bool isShow, int index)
    {
        // The state is stored even when the index is outside RedPoints, so GetRedState and the
        // overall reminder still see it.
        _redStates[index] = isShow;
        if (RedPoints != null && index >= 0 && index < RedPoints.Length && RedPoints[index] != null)
        {
            RedPoints[index].SetActive(isShow);
        }
        ShowUIRemind();
    }

    public bool GetRedState(int index)
    {
        bool state;
        // Unknown indexes read as false.
        return _redStates.TryGetValue(index, out state) && state;
    }

    /// <summary>
    /// 有任何红点时显示总提醒
    /// </summary>
    public void ShowUIRemind()
    {
        bool show = false;
        foreach (bool state in _redStates.Values)
        {
            if (state)
            {
                show = true;
                break;
            }
        }
        // Charge-back tips are checked only when no stored red point is on; any positive entry
        // lights the reminder.
        if (!show && GameDataManager.lguiNewKfActivityData != null && GameDataManager.lguiNewKfActivityData.ChargeBackRedTips != null)
        {
            foreach (int tip in GameDataManager.lguiNewKfActivityData.ChargeBackRedTips)
            {
                if (tip > 0)
                {
                    show = true;
                    break;
                }
            }
        }
        redTip.SetActive(show);
    }

    public void CheckSelfRedPoint()
    {
        // Red point index 0 drives the self red point.
        selfRedPoint.SetActive(GetRedState(0));
    }

    public void setBuddyRedPoint()
    {
        buddyRedPoint.SetActive(GUIManager.FriendPanel.IsNeedShowRed());
    }

    /// <summary>
    /// 任务追踪
    /// </summary>
    public void SetTaskTrack(List<Variant> content)
    {
        if (content == null)
        {
            taskTrackLabel.text = string.Empty;
            return;
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < content.Count; i++)
        {
            if (content[i] == null)
            {
                continue;
            }
            // Null entries are skipped, and lines are joined by newlines with none at the end.
            if (sb.Length > 0)
            {
                sb.Append("\n");
            }
            sb.Append(content[i]["str"]._str);
        }
        taskTrackLabel.text = sb.ToString();
    }

    /// <summary>
    /// 主界面队伍成员
    /// </summary>
    public void set_Team_reqs(List<team_teammate> teammates)
    {
        _teammates = teammates;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (teammates != null)
        {
            for (int i = 0; i < teammates.Count; i++)
            {
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append(teammates[i].name);
                sb.Append(" Lv.");
                // E.g. a member named Hero at level 30 gives "Hero Lv.30".
                sb.Append(teammates[i].level);
            }
        }
        teamLabel.text = sb.ToString();
    }

    public void refresh_teamRemotePlayerData(s2c_member_att_change data)
    {
        // Redraws the team label from the list stored by the last set_Team_reqs call.
        set_Team_reqs(_teammates);
    }

    public void OnClickTeamBtnWithoutLUA()
    {
        // A team exists when the stored list has at least one member; the container and the team
        // button then show opposite states.
        bool hasTeam = _teammates != null && _teammates.Count > 0;
        teamContainer.SetActive(hasTeam);
        JoinTeam(hasTeam);
    }

    public void JoinTeam(bool isJoin)
    {
        teamBtn.SetActive(!isJoin);
        // Leaving a team also hides the teleport and follow buttons.
        if (!isJoin)
        {
            chuanSongBtn.SetActive(false);
            genSuiBtn.SetActive(false);
        }
    }

    public void ChanegeAutoffSpriteWhenTidChanege(bool hasTeam)
    {
        autoffSprite.spriteName = hasTeam ? "zd_dw" : "zd_zj";
    }

    /// <summary>
    /// 取消跟随
    /// </summary>
    public void QuXiaoGenSui()
    {
        genSuiBtn.SetActive(false);
    }

    /// <summary>
    /// 队长创建队伍后可传送/跟随
    /// </summary>
    public void SetChuanAndGen(s2c_create_team_res data)
    {
        // Teleport and follow are shown only when the team's cid is not the player's own, compared
        // against characterInfo.
        bool isLeader = data.cid == PlayerManager.characterInfo.cid;
        chuanSongBtn.SetActive(!isLeader);
        genSuiBtn.SetActive(!isLeader);
    }

    public void ShowBottomTip(int index, bool isShow)
    {
        // Works like red points: the state is stored even for indexes outside BottomTips.
        _bottomTips[index] = isShow;
        if (BottomTips != null && index >= 0 && index < BottomTips.Length && BottomTips[index] != null)
        {
            BottomTips[index].SetActive(isShow);
        }
    }

    public bool IsBottomTipShow(int index)
    {
        bool state;
        return _bottomTips.TryGetValue(index, out state) && state;
    }

    public void ShowFindEff(bool isShow)
    {
        findEff.SetActive(isShow);
    }

    public void ShowArrow(bool isShow, bool isRight)
    {
        arrow.SetActive(isShow);
        // Pointing right rotates the arrow 180 degrees around z; otherwise its rotation is reset
        // to zero.
        arrow.transform.localEulerAngles = isRight ? new Vector3(0, 0, 180) : Vector3.zero;
    }

    public void ShowOtherPlayerHead(bool isShow, BaseController bc)
    {
        otherPlayerHead.SetActive(isShow);
        // The name changes only when showing with a controller; hiding keeps the last name.
        if (isShow && bc != null)
        {
            otherPlayerName.text = bc.name;
        }
    }

    public void ShowFbExpInfo(bool isShow)
    {
        fbExpInfo.SetActive(isShow);
    }

    public void HideMainUI()
    {
        mainUI.SetActive(false);
    }

    /// <summary>
    /// 采集进度条, time秒后完成并回调
    /// </summary>
    public void SetCollectBar(float time, Action callback)
    {
        _collectCallback = callback;
        // A non-positive duration becomes 0.01 s, so progress never divides by zero and completes
        // almost at once.
        _collectTime = time > 0 ? time : 0.01f;
        _collectStart = Time.unscaledTime;
        _isCollecting = true;
        collectSlider.value = 0f;
        collectBar.SetActive(true);
    }

    public void StopCollect()
    {
        _isCollecting = false;
        // The callback is cleared, so a collect stopped early never runs it.
        _collectCallback = null;
        collectBar.SetActive(false);
    }

    public bool IsCollecting()
    {
        return _isCollecting;
    }

    /// <summary>
    /// 挂机按钮
    /// </summary>
    public void OnClickAutoGame()
    {
        if (isAutoGame)
        {
            isAutoGame = false;
            // The flag and sprite change even when the player controller or its AI manager is
            // missing; the AI is stopped only when present.
            autoGameSprite.spriteName = "zd_zd";
            if (PlayController.Instance != null && PlayController.Instance.components != null && PlayController.Instance.components.aiMgr != null)
            {
                PlayController.Instance.components.aiMgr.stop();
            }
        }
        else
        {
            AutoGame();
        }
    }

    public void AutoGame()
    {
        // The flag and sprite are set first, then the AI manager is started when present.
        isAutoGame = true;
        autoGameSprite.spriteName = "zd_qx";
        if (PlayController.Instance != null && PlayController.Instance.components != null && PlayController.Instance.components.aiMgr != null)
        {
            PlayController.Instance.components.aiMgr.AutoGame();
        }
    }
}
