/*
 * Drives an in-level guide panel for a treasure or neutral map, showing the level countdown, boss
 * respawn status, reward icons and a mission line, and selling extra level time by hand or
 * automatically. _setModeD is the entry point: it shows the panel, rebuilds the reward icons
 * (SetAward, which also starts the timed slide of the left container through OnPlayerIn), fills
 * the boss rows and the mission text. Each frame, Update refreshes the countdown and possible
 * auto-buy (onPointProcess), refreshes the boss rows every two seconds, and steps the left
 * container's slide. State comes from GUIManager.CopyGuidePanel and GUIManager.GetTreasure; the
 * slide uses leftState and before.
 */
using UnityEngine;
using System.Collections.Generic;
using NetSocket.Request;
using Mogo.Util;

/// <summary>
/// 寻宝引导界面
/// </summary>
public class GetTreasureGuide : MonoBehaviour {

    public Transform ItemParent;//装备parent
    GuiBagItem[] bagitems;//装备icon组
    private string BossName;

    public UILabel[] BossBlood; //血量
    public UILabel num;
    public UILabel timeText;

    public UILabel timeText1;
    /// <summary>
    /// Slide state read by Update: 0 idle, 1 moving right toward x = 24 (shown), 2 moving left
    /// toward x = -339 (hidden).
    /// </summary>
    private int leftState;
    public GameObject LeftContainer1;//左侧大窗口
    public GameObject btn_arrow;
    private bool isPoint = false;
    /// <summary>
    /// Side where the container last came to rest: 1 after reaching x = 24, 2 after reaching x =
    /// -339; starts at 2, so the first OnClickLeftFade slides it toward 24.
    /// </summary>
    int before = 2;
    public UILabel missDesc;
    private string misid;
    private string[] mission;
    public GameObject bg;
    public GameObject title;
    public UILabel needMoneyLabel;
    public double _startTm = 0;

    /// <summary>
    /// Real-time seconds at the last boss-row refresh, so Update runs _setBossState at most once
    /// every two seconds.
    /// </summary>
    private float gap = 0;
    private int _expF = 0;

    private string bossid;
    private bool isAutoBuy = false;
    /// <summary>
    /// End time for which an auto-buy was already tried, so the 30-second trigger fires only once
    /// per end time.
    /// </summary>
    private double _autoBuyEndTm = 0;
    public UIToggle autoBuy;
    private void OnEnable()
    {
        // The toggle is cleared each time the panel is enabled; isAutoBuy follows it only through
        // ValueChanged.
        autoBuy.Set(false);
        CheckMoneyLabel();
    }

    /// <summary>
    /// 检查金额
    /// </summary>
    private void CheckMoneyLabel()
    {
        // Only the first "add_time" entry of the current level's config is used, here and when
        // buying; without that key the price label is blanked.
        Cross.Variant curLevelConfig = LoadConfigManager.svrLevelConfig.get_level_data(GUIManager.CopyGuidePanel._curLvlData.ltpid);
        if (!curLevelConfig.ContainsKey("add_time"))
        {
            needMoneyLabel.text = string.Empty;
            return;
        }
        Cross.Variant _curAddConf = curLevelConfig["add_time"][0];
        // Bracketed hex codes are NGUI colour tags and "[-]" ends the colour, so the price shows
        // in one colour inside a differently coloured bracket.
        needMoneyLabel.text = "[823801]([2c7400]" + _curAddConf["costyb"]._str + "[-]" + SystemManager.database.GetLanguagePark("newpanel", "perYb") + ")";
    }

    /// <summary>
    /// 淡出
    /// </summary>
    public void OnClickLeftFadeOut()
    {
        // The exact comparison works because Update snaps the container to -339 or 24 when a slide
        // ends; mid-slide no new slide starts. Setting state 1 moves the container right toward
        // 24.
        if (LeftContainer1.transform.localPosition.x == -339)
        {
            leftState = 1;
        }
        if (WorldManager.Instance != null)
        {
            WorldManager.Instance.ShowJoyStick(false);
        }     
    }
    /// <summary>
    /// 淡入
    /// </summary>
    public void OnClickLeftFadeIn()
    {
        // Starts the leftward slide to -339 only from the resting shown position; the joystick
        // comes back only when no pad is open.
        if (LeftContainer1.transform.localPosition.x == 24)
        {
            leftState = 2;
        }
        if (PadBase.activePadBaseListClone == null || PadBase.activePadBaseListClone.Count == 0)
        {
            if (WorldManager.Instance != null)
            {
                WorldManager.Instance.ShowJoyStick(true);
            }
        }
    }
    /// <summary>
    /// 是否显示任务面板
    /// </summary>
    /// <returns></returns>
    public bool IsLeftContainerShowed()
    {
        // While idle the real position decides; while moving, the target counts, so a container
        // sliding toward 24 already reports shown.
        if (leftState == 0)
        {
            return LeftContainer1.transform.localPosition.x >= 0;
        }
        if (leftState == 1)
        {
            return true;
        }
        else if (leftState == 2)
        {
            return false;
        }
        return false;
    }
    /// <summary>
    /// 开关
    /// </summary>
    public void OnClickLeftFade()
    {
        // before == 1 means it rests at 24, so this hides it; otherwise it slides it toward 24.
        if (before == 1)
        {
            OnClickLeftFadeIn();

        }
        else
        {
            OnClickLeftFadeOut();
        }
    }
    /// <summary>
    /// 角色进入
    /// </summary>
    public void OnPlayerIn()
    {
        // At 4 s the container toggles (from the initial hidden side it slides to 24, 363 units at
        // 10 per frame, about 37 frames); at 8 s it is hidden again, which happens only if it is
        // then resting at 24.
        APP.Instance.timer.doOnce(4000, OnClickLeftFade);
        APP.Instance.timer.doOnce(8000, OnClickLeftFadeIn);
    }

    void Update()
    {
        if (this.gameObject.activeInHierarchy)
        {
            onPointProcess();

            // Example: gap 10.0 and time 12.1 gives 2.1 > 2, so the rows refresh and gap becomes
            // 12.1.
            if (Time.realtimeSinceStartup - gap > 2f)
            {
                gap = Time.realtimeSinceStartup;
                _setBossState();
            }
        }

        //显示任务Container
        if (leftState == 1)
        {
            // Moves 10 units per frame, so the speed depends on frame rate; the overshoot past 24
            // is clamped below.
            LeftContainer1.transform.localPosition += new Vector3(10, 0, 0);
            if (this.LeftContainer1.transform.localPosition.x >= 24)
            {
                leftState = 0;
                before = 1;
                btn_arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
                LeftContainer1.transform.localPosition = new Vector3(24, 0, 0);
            }
        }
        //隐藏任务Container
        else if (leftState == 2)
        {
            LeftContainer1.transform.localPosition += new Vector3(-10, 0, 0);
            if (this.LeftContainer1.transform.localPosition.x <= -339)
            {
                leftState = 0;
                before = 2;
                btn_arrow.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                LeftContainer1.transform.localPosition = new Vector3(-339, 0, 0);
            }
        }
    }

    /// <summary>
    /// 刷新倒计时，自动购买延时
    /// </summary>
    public void onPointProcess()
    {
        // Server time is in milliseconds; dividing by 1000 matches _endTm, which is compared as
        // seconds.
        long curmtm = NetSocket.Connection.cur_server_tm / 1000;

        // Nothing is updated once the end time is reached, so the labels keep their last text.
        if (GUIManager.CopyGuidePanel._endTm > curmtm) { 
            // The subtraction is positive here because of the check above; e.g. end 1090, now 1000
            // gives 90 seconds to format.
            string time = UIUtility.get_time((uint)GUIManager.CopyGuidePanel._endTm - (uint)curmtm, true, true);
            timeText.text = time;
            timeText1.text = SystemManager.database.GetLanguagePark("newpanel", "endTimer") + time;
            // Runs every frame, so several frames can see exactly 30 seconds left; _autoBuyEndTm
            // makes only the first of them act. A frame that skips over the 30th second triggers
            // nothing.
            if (isAutoBuy && (int)GUIManager.CopyGuidePanel._endTm - (int)curmtm == 30 && _autoBuyEndTm != GUIManager.CopyGuidePanel._endTm)
            {
                // Recorded before the config and balance checks, so a missing config or too little
                // currency gives up for this end time with no retry.
                _autoBuyEndTm = GUIManager.CopyGuidePanel._endTm;
                Cross.Variant curLevelConfig = LoadConfigManager.svrLevelConfig.get_level_data(GUIManager.CopyGuidePanel._curLvlData.ltpid);
                if (!curLevelConfig.ContainsKey("add_time"))
                {
                    return;
                }
                Cross.Variant _curAddConf = curLevelConfig["add_time"][0];
                // Sends the same buy request as BuyDelayTimeBtn, one unit, without a confirm
                // dialog.
                if (PlayerManager.characterInfo.yb >= _curAddConf["costyb"]._int)
                {
                    c2s_ply_msg curRequest = new c2s_ply_msg();
                    curRequest.tp = (byte)e_ply_msg_tp.e_ply_add_time;
                    curRequest.subtp = (uint)e_add_time_ask_tp.buy;
                    curRequest.add_time_id = _curAddConf["id"]._uint;
                    curRequest.buy_cnt = 1;
                    NetworkManager.ClientHandle.Send(curRequest);
                }
            }
        } 
    }

    #region 界面显示set方法 ----------------------

    /// <summary>
    /// 设置击杀数
    /// </summary>
    /// <param name="txt"></param>
    public void SetKillCnt(string txt) {
        if (num != null) num.text = txt;
    }

    public void _updateGetEXP(int exp)
    {
        
    }

    /// <summary>
    /// 设置BOSS状态
    /// </summary>
    void _setBossState() {

        List<Cross.Variant> mons = GUIManager.GetTreasure.monsterArr;

        // Each label slot i shows monster i; slots past the monster list are blanked or show a
        // notice.
        for (int i = 0; i < BossBlood.Length; i++)
        {
            if (i < mons.Count)
            {
                BossBlood[i].gameObject.SetActive(true);
                Cross.Variant mon = mons[i];

                // A null entry leaves its label active with whatever text it had before.
                if (mon == null)
                {
                    continue;
                }

                uint respawntm;
                string _time = string.Empty;
                long curtm;
                int lefttime = 0;

                boss_spawn info = GUIManager.GetTreasure.GetBossReviveTime(mon["mid"]._uint);
                if (info != null)
                {
                    respawntm = info.respawntm;
                    curtm = NetSocket.Connection.cur_server_tm / 1000;
                    // Example: respawn 1500, now 1440 gives 60, shown as a countdown; at or below
                    // 0, or with no respawn record, the boss is shown as alive.
                    lefttime = (int)((long)respawntm - curtm);
                }

                if (lefttime > 0)
                {
                    _time = UIUtility.get_time((uint)lefttime, true, true);
                }
                else if (info == null || lefttime <= 0)
                {
                    _time = SystemManager.database.GetLanguagePark("worldBosssLvl", "alive");
                }

                string a = SystemManager.database.GetLanguagePark("areaName", mon["mid"]);
                var b = SystemManager.database.GetLanguagePark("monName", mon["mid"]);
                var c = _time;
                // Row layout: area name and monster name, both looked up by the monster's "mid",
                // then the time, each in its own colour.
                BossBlood[i].text = "[823801]" + a + "[-]  [b60000]" + b + "[-]  [823801]" + c;
            }
            else
            {
                // With three or fewer monsters only slot 3 is written (empty on page 4, a notice
                // text otherwise); slots 0–2 past the list keep their old text.
                if (mons.Count <= 3)
                {
                    if (i == 3)
                    {
                        if (GUIManager.GetTreasure._pageIdx == 4)
                        {
                            BossBlood[i].text = string.Empty;
                        }
                        else
                        {
                            BossBlood[i].text = SystemManager.database.GetLanguagePark("newpanel", "petOpen");
                        }

                    }
                }
                else
                {
                    BossBlood[i].text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// 显示BOSS掉落
    /// </summary>
    void _setBossDrop()
    {
        Cross.Variant data = GUIManager.CopyGuidePanel._getDropItem();
        if (data.isArr && data.Count > 0) {
            List<Cross.Variant> arr = data._arr;
            if (arr != null) SetBagItem(arr);
        }
    }

    /// <summary>
    /// Needs bagitems to hold at least data.Count icons, because it indexes them by position.
    /// </summary>
    public void SetBagItem(List<Cross.Variant> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            bagitems[i].SetActive(true);
            bagitems[i].SetValue(data[i]["tpid"]._int32);
        }
    }

    void SetAward()
    {
        int count = GUIManager.GetTreasure.NeutralMapDownData.Length;
        // Icons are always rebuilt: old children are destroyed and one icon is created per drop
        // entry, with 76 passed to the creator.
        NGUITools.DestroyChildren(ItemParent.transform);
        bagitems = null;
        if (bagitems == null)
        {
            bagitems = GuiBagItemTools.instance.CreateGuiBagItems(ItemParent.transform, count, 76f);
        }

        for (int i = 0; i < count; i++)
        {
            bagitems[i].gameObject.SetActive(true);
            bagitems[i].SetValue(GUIManager.GetTreasure.NeutralMapDownData._arr[i]["id"]._int);
        }
        // Starts the 4 s and 8 s slide timers each time awards are set.
        OnPlayerIn();
    }

    /// <summary>
    /// 刷新BOSS刷新情况
    /// </summary>
    public void flushBossSpawn(uint data) {
        if (this.gameObject.activeInHierarchy)
        {
            // Only refreshes when the spawned id equals the "boss" value of the current client
            // config and the panel is active.
            if (data == GUIManager.CopyGuidePanel._curClientConf["boss"]._uint)
            {
                _setBossState();
            }
        }
    }

    /// <summary>
    /// 中立图设置
    /// </summary>
    public void _setModeD() {
        this.gameObject.SetActive(true);

        missDesc.gameObject.SetActive(false);
        _expF = 0;

        SetAward();
        _setBossState();
        // The title is first placed higher, leaving room for the mission line; with no mission
        // config, or when _setMission hides the line, it moves down to y 76.
        title.transform.localPosition = new Vector3(-348, 129f, 0);
        misid = LoadConfigManager.clientGeneralConfig.GetTreasureMisssion((int)GUIManager.CopyGuidePanel._curLvlData.ltpid);
        if (misid != null)
        {
            // The mission config is a comma-separated list of mission types matched against each
            // entry's "tp".
            mission = misid.split(",");
            _setMission(PlayerManager.Instance.mission._content);
        }
        else
        {
            title.transform.localPosition = new Vector3(-348, 76f, 0);
        }
    }

    /// <summary>
    /// Checks each mission entry against each configured type. If the entry's text contains the
    /// base description (with "[/url]" removed), that part is swapped for the "_cur" text. If it
    /// has the talk-NPC title instead, everything from the title on is replaced by the completed
    /// text.
    /// </summary>
    public void _setMission(List<Cross.Variant> content)
    {
        if (misid == null)
            return;

        int allmissioncount = 0;
        if (!misid.IsNullOrEmpty())
        {
            for (int i = 0; i < content.Count; i++)
            {
                for (int j = 0; j < mission.Length; j++)
                {
                    if (content[i]["tp"]._str == mission[j])
                    {
                        string oldstr = content[i]["str"]._str;
                        string desc1 = SystemManager.database.GetLanguagePark("treasureMission", GUIManager.CopyGuidePanel._curLvlData.ltpid + "_" + mission[j]).Replace("[/url]", string.Empty);
                        string desc2 = SystemManager.database.GetLanguagePark("treasureMission", GUIManager.CopyGuidePanel._curLvlData.ltpid + "_" + mission[j] + "_cur");

                        if (oldstr.IndexOf(desc1) > -1)
                        {
                                string newstr = oldstr.Replace(desc1, desc2);
                                missDesc.gameObject.SetActive(true);
                                missDesc.text = newstr;
                                missDesc.ResizeCollider();
                        }
                        else if (oldstr.IndexOf(SystemManager.database.GetLanguagePark("mission_manager", "talk_npc_title")) > -1)
                        {
                            int index1 = oldstr.IndexOf(SystemManager.database.GetLanguagePark("mission_manager", "talk_npc_title"));
                            string oldstr1 = oldstr.Substring(index1);
                            string newstr1 = oldstr.Replace(oldstr1, SystemManager.database.GetLanguagePark("newpanel", "completeMis"));

                            missDesc.gameObject.SetActive(true);
                            missDesc.text = newstr1;
                        }


                        
                    }
                    else
                    {
                        // Counts entry–type pairs that do not match.
                        allmissioncount++;
                    }
                }
            }
        }
         
        // Example: 2 entries and 3 types give 6 pairs; 6 misses means nothing matched and the line
        // is hidden. A count of 0, which also happens with no entries, hides it too.
        if (allmissioncount == 0 || allmissioncount== content.Count*mission.Length)
        {
            missDesc.gameObject.SetActive(false);
            title.transform.localPosition = new Vector3(-348, 76f, 0);
        }
    }

    /// <summary>
    /// 中立图点击跳转
    /// </summary>
    /// <param name="btn"></param>
    public void GotoKillBoss(GameObject btn) {
        // Button names "1" to "4" pick monsterArr entries 0 to 3; monsterArr needs that many
        // entries, and other names do nothing.
        if (btn.name == "1")
        {

            GotoKill(GUIManager.GetTreasure.monsterArr[0]["x"]._uint, GUIManager.GetTreasure.monsterArr[0]["y"]._uint);
        }
        else if (btn.name == "2")
        {

            GotoKill(GUIManager.GetTreasure.monsterArr[1]["x"]._uint, GUIManager.GetTreasure.monsterArr[1]["y"]._uint);
        }
        else if (btn.name == "3")
        {
            GotoKill(GUIManager.GetTreasure.monsterArr[2]["x"]._uint, GUIManager.GetTreasure.monsterArr[2]["y"]._uint);
        }
        else if(btn.name == "4")
        { 
            GotoKill(GUIManager.GetTreasure.monsterArr[3]["x"]._uint, GUIManager.GetTreasure.monsterArr[3]["y"]._uint);
        }


    }

    /// <summary>
    /// Auto-kill goes to tile x, y on the map CopyGuidePanel reports as current.
    /// </summary>
    public void GotoKill(uint x, uint y) {
        uint map = GUIManager.CopyGuidePanel._getCurMap();
        GUIManager.CopyGuidePanel.autokillmon(map, x, y);
    }
    #endregion

    /// <summary>
    /// Refreshes the boss rows once for each entering monster whose mid equals bossid, so several
    /// matches mean several refreshes.
    /// </summary>
    public void _onAddMon(s2c_monster_enter_zone data) {
        if (this.gameObject.activeInHierarchy)
        {
            for (int i = 0; i < data.monsters.Count; i++)
            {
                if (data.monsters[i].mid == bossid.ToInt())
                {
                    _setBossState();
                }
            }
        }
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void OnClickExit()
    {
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false);
        // Confirming leaves the level; cancel has no handler.
        UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("newpanel", "quitCurLvl"), delegate ()
        {
            GameDataManager.levelData.OutLevel();

        }, null, true, "确 定", "取 消");
    }

    /// <summary>
    /// 买延时
    /// </summary>
    public void BuyDelayTimeBtn()
    {
        
        Cross.Variant curLevelConfig = LoadConfigManager.svrLevelConfig.get_level_data(GUIManager.CopyGuidePanel._curLvlData.ltpid);
        if (!curLevelConfig.ContainsKey("add_time"))
        {
            return;
        }
        Cross.Variant _curAddConf = curLevelConfig["add_time"][0];
        string content1 = SystemManager.database.GetLanguagePark("multiLvlInfo", "buyTmDesc");
        // The first add_time entry's cost is put into the localized description before asking to
        // confirm.
        content1 = DebugTrace.Printf(content1, _curAddConf["costyb"]._str);

        UIToolTipManager.Instance.ShowDialogTip(content1, delegate ()
        {
            // The balance is checked when the player confirms, not when the dialog opens; too
            // little opens a second dialog that sends them to shop tab 2.
            if (PlayerManager.characterInfo.yb < _curAddConf["costyb"]._int)
            {
                string content = SystemManager.database.GetLanguagePark("firstcharge", "notenoughmoney");
                UIToolTipManager.Instance.ShowDialogTip(content, delegate ()
                {
                    GUIManager.PadShop.SetCurrentToggle(2);
                    GUIManager.PadShop.ShowPad(true);
                }, null, true, "确 定", "取 消");
            }
            else
            {
                c2s_ply_msg curRequest = new c2s_ply_msg();
                curRequest.tp = (byte)e_ply_msg_tp.e_ply_add_time;
                curRequest.subtp = (uint)e_add_time_ask_tp.buy;
                curRequest.add_time_id = _curAddConf["id"]._uint;
                curRequest.buy_cnt = 1;
                NetworkManager.ClientHandle.Send(curRequest);
            }

        }, null, true, "确 定", "取 消");
    }

    /// <summary>
    /// 开关
    /// </summary>
    public void ValueChanged()
    {
        // Copies the toggle into isAutoBuy, which onPointProcess reads each frame.
        isAutoBuy = autoBuy.value;
    }
}
