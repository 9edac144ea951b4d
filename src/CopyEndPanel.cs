/*
 * Shows the end-of-level result panel and decides what happens after a level ends. OnLevelFinish
 * picks one of four pages (tower, simple, team or camp) from the level config and the win flag.
 * Award helpers read the current level's config to choose a reward tier, then fill the item grids
 * and star sprites. The team page also adds friend and clan bonuses to a slider and an exp
 * percentage. Update then either runs a delayed player-info request and a periodic button refresh
 * for team levels, or counts down in server seconds and leaves the level when time runs out.
 * OnDisable clears the per-result state, so each showing starts with no bonuses and all pages
 * hidden.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NetSocket.Request;
using NetworkManager;
using Mogo.Util;
using Cross;

public class CopyEndPanel : PadBase {

    public GuiBagItem templateBg;
    public GameObject starParent;
    public GameObject ItemParent;
    public UILabel RemainTime;
    public UITexture WinLoseSp;
    public GameObject swinEff;
    public GameObject sloseEff;
    public GameObject LoseHide;
    public UILabel LoseHideExp;
    public UILabel loseLabel;
    public UIPlayTween StarsPlayTween;
    /// <summary>
    /// Gains 4 on z once per real second in the non-team branch of Update; gap holds the
    /// realtimeSinceStartup value of the last step.
    /// </summary>
    private Vector3 Rotation=new Vector3();

    /// <summary>
    /// Reward grids for the simple page. setAward builds them on first use and fills them left to
    /// right with exp, gold and one item.
    /// </summary>
    public GuiBagItem[] bagitems;
    private double gap = 0;

    /// <summary>
    /// Absolute deadline in the same second count as cur_server_tm / 1000. Zero means no countdown.
    /// Update leaves the level once the current second reaches it.
    /// </summary>
    private double _remainTime = 0f;
    private double _startTm = 0f;
    /// <summary>
    /// Counted down by Time.deltaTime in the non-team branch of Update; once it drops below zero it
    /// is set back to zero and the level is left.
    /// </summary>
    private double exitTime = 0;

    public UITexture WinOrLose;
    public GameObject twinEff;
    public GameObject tloseEff;
    public GameObject TowerlevelBtn;
    public GameObject TowerToNextBtn;
    public UILabel TowerRemainTime;
    public Transform TowerItemsParent;
    public UILabel failLabel;

    public GameObject SimplePage;
    public GameObject TowerPage;
    public GameObject ZuDuiPage;
    public GameObject CampPage;
    public UILabel camp1Pt;
    public UILabel camp2Pt;
    public UISprite titlesp;

    public UILabel utilityTiem;
    public UILabel TeamTimer;
    public UISlider addSlider;
    public UILabel addExpLable;
    public UILabel plyLv;
    public UISlider plyExpSlider;
    public CopyEndPlayerItem[] TeamPlayerItems;
    public UITexture teamBg;
    public GuiBagItem[] Teambagitems;
    public GameObject TeamStarParent;
    public UIPlayTween TeamStarsPlayTween;

    /// <summary>
    /// Exp bonus in percent for the team page. The friend bonus and the clan bonus each add 10, and
    /// setTeamAward shows the exp reward plus that share. Cleared in OnDisable.
    /// </summary>
    private int _addExp = 0;

    /// <summary>
    /// Level tpids read once from a comma-separated common config entry and then kept; a tpid found
    /// here makes OnLevelFinish skip the panel and leave the level on a timer.
    /// </summary>
    private string[] _endLevelIds;

    /// <summary>
    /// Sum of the positive exp passed to _updateGetEXP; read through expLevelExp and cleared only
    /// by clearLeveExp.
    /// </summary>
    private int _expLevelExp = 0;
    private float restTm;
    /// <summary>
    /// Server second after which Update sends the type 60 request. SendPly_msg60 sets it to the
    /// current second plus 2, so the send happens in the first frame whose second count is past
    /// that.
    /// </summary>
    private long endTm;
    private long now_tm;
    private uint _id=0;
    /// <summary>
    /// Guards the delayed send so that one SendPly_msg60 call yields one message; Update clears it
    /// before sending.
    /// </summary>
    private bool _isSend;
    
    /// <summary>
    /// IsTower is set when a tower-style page is shown, and TONext when the player chose the next
    /// tower level. LeaveTo returns true only when both are set.
    /// </summary>
    private bool IsTower=false;
    private bool TONext=false;


    private bool _isZuDui = false;
    /// <summary>
    /// Cached like _endLevelIds. A tpid in hideLevel also skips the panel; zuduilevel lists the
    /// levels that use the team page.
    /// </summary>
    private string[] hideLevel;
    private string[] zuduilevel;
    /// <summary>
    /// Level tpid given through SetLeveTpid. SetSimpleWinOrLose(false) uses it for the hide-all
    /// lookup and for setPvpAward; OnDisable sets it back to -1.
    /// </summary>
    private int nowLeveTpid = -1;
    /// <summary>
    /// Set true when the simple lose page is shown, and set false by OnClickNextTower before moving
    /// on.
    /// </summary>
    public bool isdead = false;

    /// <summary>
    /// Teammates other than the local player, rebuilt by initTeamMsg; the friend and clan bonus
    /// counts both iterate it.
    /// </summary>
    private List<team_teammate> _teamData;
    private int _friendCount = 0;
    private int _menpeiFriendCount = 0;
    /// <summary>
    /// Each flag makes its bonus apply at most once per showing; OnDisable clears the flags
    /// together with both counts.
    /// </summary>
    private bool _isAddFrdCount = false;
    private bool _isAddMenPeiCount = false;

    void Awake() {
      
    }

    /// <summary>
    /// Runs from the inspector context menu. It destroys whatever sits under ItemParent and
    /// rebuilds four grids 85 units apart through CreateGuiBagItems.
    /// </summary>
    [ContextMenu("creatckbag")]
    public void creatckbag() {
        bagitems = null;
        NGUITools.DestroyChildren(ItemParent.transform);
        if (bagitems == null || bagitems.Length == 0)
        {
            bagitems = this.CreateGuiBagItems(ItemParent.transform,4,85);
        }
    }

    /// <summary>
    /// Clones templateBg column times under tf and lays the copies out in a row at x = width * i,
    /// with y and z at zero; column 4 and width 85 give x 0, 85, 170 and 255. Each copy gets
    /// Maincreat and an empty icon before it is stored at index i.
    /// </summary>
    public GuiBagItem[] CreateGuiBagItems(Transform tf, int column, float width)
    {
        var bags = new GuiBagItem[column];
        var vPos = Vector3.zero;
        for (int i = 0; i < column; i++)
        {
            var bagItemTs = GameObject.Instantiate(templateBg.gameObject) as GameObject;
            bagItemTs.transform.parent = tf;
            vPos.x = width * i;
            bagItemTs.transform.localPosition = vPos;
            bagItemTs.transform.localScale = Vector3.one;
            var bagItem = bagItemTs.transform.GetComponent<GuiBagItem>();
            bagItem.Maincreat();
            bagItem.SetIcon(string.Empty);
            bags[i] = bagItem;
        }

        return bags;
    }

    /// <summary>
    /// Only positive amounts count, so zero or negative exp leaves the total unchanged.
    /// </summary>
    public void _updateGetEXP(int exp) {
        if (exp>0) {
            _expLevelExp += exp;
        }
    }

    public int expLevelExp
    {
        get { return _expLevelExp; }
    }

    public void clearLeveExp() {
        _expLevelExp = 0;
    }

    /// <summary>
    /// Stores the id and a deadline two seconds past the current server second. Update checks that
    /// deadline only while a team level is active, so the request goes out only in that mode.
    /// </summary>
    public void SendPly_msg60(uint id)
    {
        endTm = NetSocket.Connection.cur_server_tm/1000 + 2;
        _id = id;
        _isSend = true;
    }

    void Update()
    {
        // Team levels use this branch: the delayed request, plus a button refresh whenever restTm,
        // which adds frame time, passes one second and is reset.
        if (_isZuDui)
        {
            if (_isSend)
            {
                now_tm = NetSocket.Connection.cur_server_tm/1000;
                if (now_tm > endTm)
                {
                    _isSend = false;
                    //发送包 获取对方信息
                    c2s_ply_msg msg = new c2s_ply_msg();
                    msg.tp = 60;
                    msg.id = _id;
                    ClientHandle.Send(msg);
                }
            }
            restTm += Time.deltaTime;
            if (restTm > 1f)
            {
                restTm = 0;
                SetButtonState();
            }
        }
        else
        {
            if ((Time.realtimeSinceStartup - gap) > 1)
            {
                gap = Time.realtimeSinceStartup;
                Rotation = Rotation + new Vector3(0, 0, 4);

            }
            if (_remainTime > 0f)
            {
                // dt is the seconds left. With close_tm 1000 and a current second of 990, the
                // active page shows 10. Once the current second reaches 1000, the level is left
                // and _remainTime is zeroed so the exit fires once. The cast to uint is reached
                // only for dt >= 0.
                double dt = _remainTime - NetSocket.Connection.cur_server_tm / 1000;
                if (SimplePage.activeSelf)
                {
                    if (dt >= 0)
                    {
                        RemainTime.text = DebugTrace.Printf(SystemManager.database.GetLanguagePark("newpanel", "leaveBySecond"),new string[] {((uint)dt).ToString()});
                    }
                }
                else if (TowerPage.activeSelf)
                {
                    if (dt >= 0)
                    {
                        TowerRemainTime.text = DebugTrace.Printf(SystemManager.database.GetLanguagePark("newpanel", "leaveBySecond"), new string[] { ((uint)dt).ToString() });
                    }
                }
                if (dt <= 0)
                {
                    OnClickExit();
                    _remainTime = 0;
                }
            }
            if (exitTime > 0)
            {
                exitTime -= Time.deltaTime;
                if (exitTime < 0 && exitTime != 0)
                {
                    exitTime = 0;
                    OnClickExit();
                }
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// Resets the per-showing state so that the next OnLevelFinish starts with no bonuses, no team
    /// flags and all four pages hidden. It also releases the three textures that the pages load by
    /// name.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        nowLeveTpid = -1;
        _friendCount = 0;
        _menpeiFriendCount = 0;
        _addExp = 0;
        _isAddMenPeiCount = false;
        _isAddFrdCount = false;
        TowerPage.SetActive(false);
        SimplePage.SetActive(false);
        ZuDuiPage.SetActive(false);
        CampPage.SetActive(false);
        LuaHelper.UnloadObject("uibg2", false);
        LuaHelper.UnloadObject("uiwin", false);
        LuaHelper.UnloadObject("uilose", false);
    }

    //返回是否下一步操作
    public bool GetToNext()
    {
        return TONext;
    }

    //设置是否下一步操作
    public void SetToNext(bool flag)
    {
        TONext = flag;
    }

    public void OnLevelFinish(Variant lvlConf, s2c_lvl_fin data)
    {
        // Nothing is shown on a cut-scene map.
        if (MapManager.Instance.IsCurmapCutSceneMap())
        {
            return;
        }
        IsTower = false;
        // Both lists are read once and cached. For a tpid in either list the panel steps aside and
        // the level is left after 4000 ms. For a tpid in _endLevelIds, an out-level action that
        // shows the exp info on the main panel is registered first.
        if (hideLevel == null)
        {
            hideLevel = LoadConfigManager.clientGeneralConfig.GetCommonConf("need_hide_suc_ltpid")._str.split(",");
        }
        //击败boss队友退出副本场景
        if (_endLevelIds == null) 
        {
            _endLevelIds = LoadConfigManager.clientGeneralConfig.GetCommonConf("judgment")._str.split(",");
        }
        bool isExpLevel = false;
        if (_endLevelIds != null && Array.IndexOf(_endLevelIds, lvlConf["tpid"]._str) > -1)
        {
            isExpLevel = true;
        }
        bool ishide = false;
        if (hideLevel != null && Array.IndexOf(hideLevel, lvlConf["tpid"]._str) > -1)
        {
            ishide = true;
        }
        if (ishide || isExpLevel)
        {
            TimerHeap.AddTimer(4000, 0, () =>
            {
                if (isExpLevel)
                {
                    GameDataManager.levelData.SetOutLevelAction(() => { GUIManager.MainGUIPanel.ShowFbExpInfo(true); });
                    isExpLevel = false;
                }
                GameDataManager.levelData.OutLevel();
            });
            return;
        }

        //隐藏GuidPanel
        GUIManager.CopyGuidePanel.ShowPad (false);
        GUIManager.MainGUIPanel.ShowPad(false);
        // From here the page is chosen in a fixed priority: tower config, then hide-all, then
        // team, then camp (tpid 501 only), then the simple page. A loss follows the same order,
        // with the simple page as the final fallback.
        bool isHideAll = LoadConfigManager.clientGeneralConfig.GetHidAllUI(lvlConf["tpid"]._int);
        _isZuDui = _IsZuiDuiFB(lvlConf["tpid"]._int);
        bool isCamp = lvlConf["tpid"]._int== 501 ? true: false;
        LoseHideExp.gameObject.SetActive(false);
        if (data.real_win)
        {
            //胜利
            if (GameDataManager.levelData._cur_level != null)
            {
                // A win shows a page only when a current level record exists. All pages are hidden
                // first, so only the page chosen below stays active.
                TowerPage.SetActive(false);
                SimplePage.SetActive(false);
                ZuDuiPage.SetActive(false);
                CampPage.SetActive(false);
                //无尽试炼
                Variant tempLvlConf = LoadConfigManager.svrLevelConfig.get_levelmis_data(lvlConf["tpid"]._uint);
                if (tempLvlConf != null && !ishide)
                {                    
                    IsTower = true;
                    
                    TowerPage.SetActive(true);
                    ZuDuiPage.SetActive(false);
                    ShowPad(true);
                    // close_tm from the server becomes the deadline that Update counts down
                    // against.
                    _remainTime = data.close_tm;
                    TowerlevelBtn.transform.localPosition = new Vector3(-105, -248, 0);
                    TowerlevelBtn.SetActive(true);
                    TowerToNextBtn.SetActive(true);
                    TowerItemsParent.gameObject.SetActive(true);
                    failLabel.gameObject.SetActive(false);
                    twinEff.SetActive(true);
                    tloseEff.SetActive(false);
                    LuaHelper.LoadTexture("uiwin", (tex) =>
                    {
                        if (tex != null) WinOrLose.mainTexture = tex;
                    });

                    setToweAward(lvlConf["tpid"]._uint);
                }
                //主动隐藏显示
                else if (isHideAll)
                {
                    TowerPage.SetActive(true);
                    ZuDuiPage.SetActive(false);
                    ShowPad(true);
                    _remainTime = data.close_tm;
                    TowerlevelBtn.transform.localPosition = new Vector3(20, -248, 0);
                    TowerlevelBtn.SetActive(true);
                    TowerToNextBtn.SetActive(false);
                    TowerItemsParent.gameObject.SetActive(true);
                    failLabel.gameObject.SetActive(false);
                    twinEff.SetActive(true);
                    tloseEff.SetActive(false);
                    LuaHelper.LoadTexture("uiwin", (tex) =>
                    {
                        if (tex != null) WinOrLose.mainTexture = tex;
                    });
                    setPvpAward(lvlConf["tpid"]._uint,data.real_win);
                }
                //组队功能显示
                else if(_isZuDui)
                {
                    ShowPad(true);
                    TowerPage.SetActive(false);
                    SimplePage.SetActive(false);
                    ZuDuiPage.SetActive(true);
                    CampPage.SetActive(false);
                    // Order matters here. initTeamMsg zeroes the slider and rebuilds the teammate
                    // list that the friend and clan checks read. Those checks raise _addExp before
                    // setTeamAward writes the exp label with that percentage.
                    initTeamMsg();
                    UpdateFriendMsg();
                    UpdateMenpeiMsg();
                    setTeamAward(true);
                    SetButtonState();
                    SetEndMsg();
                    ResetTeamUITween();
                }
                //势力战功能显示
                else if (isCamp)
                {
                    ShowPad(true);
                    TowerPage.SetActive(false);
                    SimplePage.SetActive(false);
                    ZuDuiPage.SetActive(false);
                    CampPage.SetActive(true);
                    _setCampPt(true);
                }
                //不主功能显示
                else if (!ishide)
                {
                    SetSimpleWinOrLose(true);
                    
                    // Level start is end_tm minus the configured length tm in minutes; for
                    // example, end_tm 1600 and tm 10 give 1000.
                    _startTm = (long)(ulong)GameDataManager.levelData._cur_level.end_tm - (int)lvlConf["tm"] * 60;
                    _remainTime = data.close_tm;
                    ResetUITween();
                }
            }
        }
        else
        {
            //失败
            //无尽试炼
            Variant tempLvlConf = LoadConfigManager.svrLevelConfig.get_levelmis_data(lvlConf["tpid"]._uint);
            // On a loss the tower page hides its items and shows only the fail text and the lose
            // texture, with the single level button at x 20.
            if (tempLvlConf != null && !ishide)
            {
                IsTower = true;
                TowerPage.SetActive(true);
                ShowPad(true);
                TowerItemsParent.gameObject.SetActive(false);
                _remainTime = data.close_tm;
                TowerlevelBtn.transform.localPosition = new Vector3(20, -248, 0);
                TowerlevelBtn.SetActive(true);
                TowerToNextBtn.SetActive(false);
                TowerItemsParent.gameObject.SetActive(false);
                failLabel.gameObject.SetActive(true);
                failLabel.text =SystemManager.database.GetLanguagePark("newpanel", "lvlFail");
                twinEff.SetActive(false);
                tloseEff.SetActive(true);
                LuaHelper.LoadTexture("uilose", (tex) =>
                {
                    if (tex != null) WinOrLose.mainTexture = tex;
                });
            }
            //主动隐藏显示
            else if (isHideAll)
            {
                TowerPage.SetActive(true);
                ShowPad(true);
                TowerItemsParent.gameObject.SetActive(false);
                _remainTime = data.close_tm;
                TowerlevelBtn.transform.localPosition = new Vector3(20, -248, 0);
                TowerlevelBtn.SetActive(true);
                TowerToNextBtn.SetActive(false);
                TowerItemsParent.gameObject.SetActive(true);
                failLabel.gameObject.SetActive(true);
                failLabel.text = SystemManager.database.GetLanguagePark("scriptenter", "loseLabel");
                twinEff.SetActive(false);
                tloseEff.SetActive(true);
                LuaHelper.LoadTexture("uilose", (tex) =>
                {
                    if (tex != null) WinOrLose.mainTexture = tex;
                });
                setPvpAward(lvlConf["tpid"]._uint,data.real_win);
            }
            //组队功能显示
            else if (_isZuDui)
            {
                ShowPad(true);
                TowerPage.SetActive(false);
                SimplePage.SetActive(false);
                ZuDuiPage.SetActive(true);
                CampPage.SetActive(false);
                initTeamMsg();
                UpdateFriendMsg();
                UpdateMenpeiMsg();
                SetButtonState();
                setTeamAward(false);
                SetEndMsg();
                // Resetting the slider here runs after setTeamAward, so on a loss it also wipes
                // the friend and clan steps added before it.
                SetAddStarSlid(false);
            }
            //势力战功能显示
            else if (isCamp)
            {
                ShowPad(true);
                TowerPage.SetActive(false);
                SimplePage.SetActive(false);
                ZuDuiPage.SetActive(false);
                CampPage.SetActive(true);
                _setCampPt(false);
            }
            //不主功能显示
            else
            {
                // A simple loss; its hide-all check uses nowLeveTpid rather than this lvlConf.
                SetSimpleWinOrLose(false);
            }
        }
        //显示GuiPanel
        GUIManager.MainGUIPanel.ShowPad(false);
        GUIManager.pad_CopyMap.reflushPageData(0);
    }


    protected void _setCampPt(bool iswin) {
        if (iswin)
        {
            titlesp.spriteName = "势力战胜利1";
        }
        else
        {
            titlesp.spriteName = "势力战失败1";
        }
        
        Vector3 v1;
        Vector3 v2;
        v1 = new Vector3(0, 0, 0);
        v2 = new Vector3(0, 0, 0);

        // The two point labels go into the slots (-107,-36) and (117,-36). Camp 1 takes the left
        // slot when the result is a win and the player is in camp 1, or when it is a loss and the
        // player is in another camp. Camp 2 takes the other slot.
        if (iswin)
        {
            if (PlayerManager.characterInfo.camp == 1)
            {
                v1 = new Vector3(-107, -36, 0);
                v2 = new Vector3(117, -36, 0);
            }
            else
            {
                v1 = new Vector3(117, -36, 0);
                v2 = new Vector3(-107, -36, 0);
            }
        }
        else
        {
            if (PlayerManager.characterInfo.camp == 1)
            {
                v1 = new Vector3(117, -36, 0);
                v2 = new Vector3(-107, -36, 0);
            }
            else
            {
                v1 = new Vector3(-107, -36, 0);
                v2 = new Vector3(117, -36, 0);
            }
        }
        

        // Each sideid 1 or 2 entry writes its language prefix plus its points into that camp's
        // label. Other side ids, and a null or empty record, leave the labels as they were.
        s2c_enter_lvl_res pointinfo = GameDataManager.levelData.get_curr_lvl_info();

        if (pointinfo != null) {
            if (pointinfo.sidept.Count > 0) {
                for (int i = 0; i < pointinfo.sidept.Count; i++) {
                    if (pointinfo.sidept[i].sideid == 1) {
                        camp1Pt.text = SystemManager.database.GetLanguagePark("campwar", "1") + pointinfo.sidept[i].pt.ToString();
                        camp1Pt.transform.localPosition = v1;
                    }
                    else if (pointinfo.sidept[i].sideid == 2) {
                        camp2Pt.text = SystemManager.database.GetLanguagePark("campwar", "2") + pointinfo.sidept[i].pt.ToString();
                        camp2Pt.transform.localPosition = v2;
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Rewinds every star tween and plays them again. tp is indexed with the count of ts, so each
    /// star needs a scale tween and a position tween in matching number.
    /// </summary>
    private void ResetUITween()
    {
        TweenScale[] ts = starParent.GetComponentsInChildren<TweenScale>();
        TweenPosition[] tp = starParent.GetComponentsInChildren<TweenPosition>();
        for (int i = 0; i < ts.Length; i++)
        {
            ts[i].ResetToBeginning();
            tp[i].ResetToBeginning();
        }

        StarsPlayTween.Play(true);
    }

    /// <summary>
    /// Loads the team level list once and compares the tpid with each entry. int.Parse throws
    /// FormatException for an entry that is not a whole number.
    /// </summary>
    private bool _IsZuiDuiFB(int ltpid) {
        bool flag = false;
        if (zuduilevel == null)
        {
            zuduilevel = LoadConfigManager.clientGeneralConfig.GetCommonConf("zuduilevel")._str.split(",");
        }
        for (int i = 0; i < (int)zuduilevel.Length; i++) {
            if (ltpid == int.Parse(zuduilevel[i]))
            {
                flag = true;
                return flag;
            }
        }
        return false;
    }

    /// <summary>
    /// A win fills the simple page with rewards and replays the star tweens. A loss shows either
    /// the tower page layout for hide-all levels with a 5 second exit deadline, or the simple page
    /// with the lose label, a 4 second deadline and isdead set.
    /// </summary>
    private void SetSimpleWinOrLose (bool flag) {
        if (flag)
        {
            IsTower = false;
            //打开胜利面板方法
            TowerPage.SetActive(false);
            ZuDuiPage.SetActive(false);
            SimplePage.SetActive(true);
            CampPage.SetActive(false);
            setAward(flag);
            ShowPad(true);
            ResetUITween();
            swinEff.SetActive(true);
            sloseEff.SetActive(false);
            LuaHelper.LoadTexture("uiwin", (tex) =>
            {
                if (tex != null) WinLoseSp.mainTexture = tex;
            });
            LoseHide.SetActive(true);
            loseLabel.gameObject.SetActive(false);

        }
        else
        {
            bool isHideAll = LoadConfigManager.clientGeneralConfig.GetHidAllUI(nowLeveTpid);
            if (isHideAll)
            {
                TowerPage.SetActive(true);
                ZuDuiPage.SetActive(false);
                ShowPad(true);
                TowerItemsParent.gameObject.SetActive(false);
                // Current server second plus 5, so Update leaves the level about five seconds
                // later.
                _remainTime = NetSocket.Connection.cur_server_tm / 1000 + 5;
                TowerlevelBtn.transform.localPosition = new Vector3(20, -248, 0);
                TowerlevelBtn.SetActive(true);
                TowerToNextBtn.SetActive(false);
                TowerItemsParent.gameObject.SetActive(true);
                failLabel.gameObject.SetActive(true);
                twinEff.SetActive(false);
                tloseEff.SetActive(true);
                LuaHelper.LoadTexture("uilose", (tex) =>
                {
                    if (tex != null) WinOrLose.mainTexture = tex;
                });
                failLabel.text = SystemManager.database.GetLanguagePark("scriptenter", "loseLabel");
                setPvpAward((uint)nowLeveTpid,false);
            }
            else
            {
                IsTower = false;
                TowerPage.SetActive(false);
                ZuDuiPage.SetActive(false);
                SimplePage.SetActive(true);
                CampPage.SetActive(false);
                ShowPad(true);
                swinEff.SetActive(false);
                sloseEff.SetActive(true);
                LuaHelper.LoadTexture("uilose", (tex) =>
                {
                    if (tex != null) WinLoseSp.mainTexture = tex;
                });
                setAward(flag);
                LoseHide.SetActive(true);
                loseLabel.text = SystemManager.database.GetLanguagePark("scriptenter", "loseLabel");
                loseLabel.gameObject.SetActive(true);
                _remainTime = NetSocket.Connection.cur_server_tm / 1000 + 4f;
                isdead = true;
            }
            
            
        }
    }

    public void SetLeveTpid(int tempTpid)
    {
        nowLeveTpid = tempTpid;
    }

    private void setAward(bool isWin)
    {
        Variant curLevel = GameDataManager.levelData.get_curr_lvl_conf();
        if (curLevel == null)
        {
            return;
        }
        uint currentDiff = GameDataManager.levelData.current_diff;
        // The diff_lvl entry is chosen by current_diff.
        Variant curDiff = curLevel["diff_lvl"][currentDiff];
        if (bagitems == null)
        {
            bagitems = GuiBagItemTools.instance.CreateGuiBagItems(ItemParent.transform, 3, 85);
        }
        Variant targetLevelAward = null;
        // Tiers are sorted by tm in ascending order, which reorders the config list itself, and
        // the first tier whose tm is not below the elapsed time dt is chosen. With start 1000 and
        // now 1150, dt is 150; tiers 120, 180 and 300 pick index 1, giving SetStar(1) and that
        // tier's award. A dt beyond every tier picks none.
        if (curDiff.ContainsKey("score_awd_tm"))
        {
            starParent.SetActive(true);
            List<Variant> tempList = curDiff["score_awd_tm"]._arr;
            tempList.Sort(new Comparison<Variant>((small, big) =>
            {
                return small["tm"]._int - big["tm"]._int;
            }));
            //这关用时
            double dt = NetSocket.Connection.cur_server_tm / 1000 - ((long)(ulong)GameDataManager.levelData._cur_level.end_tm - (int)curLevel["tm"] * 60);
            for (int i = 0; i < tempList.Count; i++)
            {
                int passTm = (int)tempList[i]["tm"];
                if (dt <= passTm)
                {
                    SetStar(i);
                    targetLevelAward = tempList[i];
                    break;
                }
            }
        }
        else
        {
            starParent.SetActive(false);
        }

        //如果胜利
        if (isWin)
        {
            // A win_awd or lose_awd entry replaces the time tier. A win gives SetStar(0) and
            // win_awd[0]; a loss gives SetStar(3) and lose_awd[0].
            if (curDiff.ContainsKey("win_awd"))
            {
                List<Variant> tempList = curDiff["win_awd"]._arr;
                SetStar(0);
                targetLevelAward = tempList[0];
            }
        }
        else
        {
            if (curDiff.ContainsKey("lose_awd"))
            {
                List<Variant> tempList = curDiff["lose_awd"]._arr;
                SetStar(3);
                targetLevelAward = tempList[0];
            }
        }

        // All grids are hidden and then filled in the order exp, gold, first item, each taking the
        // next index. Exp goes into a grid with value 454 and gold into one with 453. With no
        // gold, the item takes index 1. Three grids cover the three possible keys.
        for (int i = 0; i < bagitems.Length; i++)
        {
            bagitems[i].gameObject.SetActive(false);
        }
        if (targetLevelAward != null)
        {
            int gridIndex = 0;
            if (targetLevelAward.ContainsKey("exp"))
            {
                bagitems[gridIndex].gameObject.SetActive(true);
                bagitems[gridIndex].SetValue(454);
                bagitems[gridIndex].SetItemNum(targetLevelAward["exp"]._int);
                gridIndex++;
            }
            if (targetLevelAward.ContainsKey("gld"))
            {
                bagitems[gridIndex].gameObject.SetActive(true);
                bagitems[gridIndex].SetValue(453);
                bagitems[gridIndex].SetItemNum(targetLevelAward["gld"]._int);
                gridIndex++;
            }
            if (targetLevelAward.ContainsKey("itm"))
            {
                bagitems[gridIndex].gameObject.SetActive(true);
                bagitems[gridIndex].SetValue(targetLevelAward["itm"][0]["id"]._int);
                bagitems[gridIndex].SetItemNum(targetLevelAward["itm"][0]["cnt"]._int);
            }
        }

    }

    /// <summary>
    /// Reads rewards from the second diff_lvl entry whatever the current difficulty: win_awd[0] on
    /// a win, lose_awd[0] on a loss. Its itm list fills the TowerItemsParent children by index and
    /// the remaining children get SetValue(null). Two items and four children therefore fill 0 and
    /// 1 and clear 2 and 3; the list must not be longer than the child count.
    /// </summary>
    private void setPvpAward(uint id,bool isWin)
    {
        Variant lvlData = LoadConfigManager.svrLevelConfig.get_level_data(id);
        if (lvlData == null)
        {
            return;
        }
        List<Variant> bagitemsData = new List<Variant>();
        Variant winOrLoel = new Variant();
        if (lvlData.ContainsKey("diff_lvl"))
        {
            if (isWin)
            {
                if (lvlData["diff_lvl"][1].ContainsKey("win_awd"))
                {
                    winOrLoel = lvlData["diff_lvl"][1]["win_awd"][0];
                }
                else
                {
                    winOrLoel = null;
                }
            }
            else
            {
                if (lvlData["diff_lvl"][1].ContainsKey("lose_awd"))
                {
                    winOrLoel = lvlData["diff_lvl"][1]["lose_awd"][0];
                }
                else
                {
                    winOrLoel = null;
                }
            }
        }

        if (winOrLoel != null && winOrLoel.ContainsKey("itm"))
        {
            bagitemsData = winOrLoel["itm"]._arr;
        }

        for (int i = 0; i < bagitemsData.Count; i++)
        {
            TowerItemsParent.GetChild(i).GetComponent<GuiBagItem>().SetValue(bagitemsData[i]["id"]._int);
            TowerItemsParent.GetChild(i).GetComponent<GuiBagItem>().SetItemNum(bagitemsData[i]["cnt"]._int);
        }
        for (int i = bagitemsData.Count; i < TowerItemsParent.childCount; i++)
        {
            TowerItemsParent.GetChild(i).GetComponent<GuiBagItem>().SetValue(null);
        }
    }

    /// <summary>
    /// Fills the tower item row the same way as setPvpAward, but from fin_awd.itm; it is called on
    /// a tower win.
    /// </summary>
    private void setToweAward(uint id)
    {

        Variant lvlData = LoadConfigManager.svrLevelConfig.get_level_data(id);
        if (lvlData == null)
        {
            return;
        }
        List<Variant> bagitemsData = new List<Variant>();
        Variant finAllShow = new Variant();
        if (lvlData.ContainsKey("fin_awd"))
        {
            finAllShow = lvlData["fin_awd"]["itm"];
        }
        if (finAllShow != null)
        {
            bagitemsData = finAllShow._arr;
        }

        for (int i = 0; i < bagitemsData.Count; i++)
        {
            TowerItemsParent.GetChild(i).GetComponent<GuiBagItem>().SetValue(bagitemsData[i]["id"]._int);
            TowerItemsParent.GetChild(i).GetComponent<GuiBagItem>().SetItemNum(bagitemsData[i]["cnt"]._int);
        }
        for (int i = bagitemsData.Count; i < TowerItemsParent.childCount; i++)
        {
            TowerItemsParent.GetChild(i).GetComponent<GuiBagItem>().SetValue(null);
        }
    }

    /// <summary>
    /// Each child sprite's number is read from its name with "star" removed. Numbers at or above
    /// count get the first of the two sprite names, and lower numbers get the second. With star0 to
    /// star2, count 1 changes only star0, count 0 changes none and count 3 changes all three.
    /// </summary>
    private void SetStar(int count)
    {
        UISprite[] starSprites = starParent.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < starSprites.Length; i++)
        {
            int indexTemp = starSprites[i].name.Replace("star", string.Empty).ToInt();
            if (indexTemp >= count)
            {
                starSprites[i].spriteName = "星星";
            }
            else
            {
                starSprites[i].spriteName = "星星灰";
            }
        }
    }

    public void UpdateInfo()
    {

    }

    //返回键关掉结算面板也离开副本, 和点退出一样
    public override void ShowPad(bool isShow)
    {
        // Exit fires only for a hide request made in the frame Escape is released while the object
        // is still active; the base ShowPad runs in every case.
        if (!isShow && gameObject.activeSelf && Input.GetKeyUp(KeyCode.Escape))
        {
            OnClickExit();
        }
        base.ShowPad(isShow);
    }

    /// <summary>
    /// Plays the button sound and leaves the level; both countdowns in Update end up here.
    /// </summary>
    public void OnClickExit()
    {
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        GameDataManager.levelData.OutLevel();
    }

    /// <summary>
    /// Looks up the level whose tpid Get_towerLvlData returns and reads its minimum level from
    /// diff_lvl[0].attchk[0].min. A player at or above it, such as level 32 against 30, sets TONext
    /// and triggers the onNextLvl callback. The level is left either way.
    /// </summary>
    public void OnClickNextTower()
    {
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        Variant curData = GUIManager.pad_CopyMap.Get_towerLvlData();
        Variant nextLvlConf = LoadConfigManager.svrLevelConfig.get_level_data(curData["tpid"]._uint);
        bool attiAttach = false;
        if (nextLvlConf != null)
        {
            int level = nextLvlConf["diff_lvl"]._arr[0]["attchk"][0]["min"]._int;
            if (PlayerManager.characterInfo.level >= level)
            {
                attiAttach = true;
            }
        }
        //CopyMap.cs获得读取下一关卡数据
        if (attiAttach)
        {
            SetToNext(true);
            GUIManager.CopyEndPanel.isdead = false;
            GUIManager.CopyGuidePanel.loseCallback("onNextLvl", null);
        }
        GameDataManager.levelData.OutLevel();
    }
    
    /// <summary>
    /// True only for a tower page with TONext set; every other case gives false.
    /// </summary>
    public bool LeaveTo()
    {
        if (IsTower)
        {
            if (!TONext)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// fail 1 shows the tower fail layout and fail 2 the simple loss path; any other value only
    /// shows or hides the panel.
    /// </summary>
    public override void ShowPad(bool isShow,int fail = 0)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            if (fail == 1 )
            {
                showfail();
            }
            if (fail ==2)
            {
                showfail2();
            }
        }
    }
    
    public void showfail() {
        IsTower = true;

        TowerPage.SetActive(true);
        // ShowPad(true) resolves to the one-argument overload, so this call does not loop back
        // through the fail switch.
        ShowPad(true);
        // Deadline 15 seconds past the current server second.
        _remainTime = NetSocket.Connection.cur_server_tm / 1000 + 15;
        TowerItemsParent.gameObject.SetActive(false);
        TowerlevelBtn.transform.localPosition = new Vector3(20, -248, 0);
        TowerlevelBtn.SetActive(true);
        TowerToNextBtn.SetActive(false);
        TowerItemsParent.gameObject.SetActive(false);
        failLabel.gameObject.SetActive(true);
        failLabel.text = SystemManager.database.GetLanguagePark("newpanel", "lvlFail");
        twinEff.SetActive(false);
        tloseEff.SetActive(true);
        LuaHelper.LoadTexture("uilose", (tex) =>
        {
            if (tex != null) WinOrLose.mainTexture = tex;
        });
    }

    public void showfail2()
    {
        SetSimpleWinOrLose(false);
    }
    #region 组队副本 
    //初始化队伍信息
    private void initTeamMsg()
    {
        // Zeroes the bonus slider, clears the timer text and collects the teammates whose cid
        // differs from the local player's. Every player item is cleared before the others are
        // filled in order, so TeamPlayerItems needs at least as many entries as there are other
        // teammates.
        addSlider.value = 0f;
        utilityTiem.text=SystemManager.database.GetLanguagePark("newpanel", "passTime");
        TeamTimer.text = string.Empty;
        LuaHelper.LoadTexture("uibg2", (tex) =>
        {
            if (teamBg != null)
                teamBg.mainTexture = tex;
        });
        _teamData = new List<team_teammate>();
        for (int i = 0; i < GameDataManager.teamData.TeamPlayNum(); i++)
        {
            team_teammate item = GameDataManager.teamData.teamdata[i];
            if (item.cid != PlayerManager.characterInfo.cid)
            {
                _teamData.Add(item);
            }
        }

        for (int i = 0; i < TeamPlayerItems.Length; i++)
        {
            TeamPlayerItems[i].SetPlayerData(null);
        }

        if(_teamData!=null)
        {
            for(int i=0;i<_teamData.Count;i++)
            {
                TeamPlayerItems[i].SetPlayerData(_teamData[i]);
            }
        }
    }

    private void SetEndMsg()
    {
        plyLv.text = "Lv " + PlayerManager.characterInfo.level.ToString();
        // Fraction of the current level's exp; for example, 300 of 1200 gives 0.25.
        plyExpSlider.value = (float)PlayerManager.characterInfo.exp / (float)PlayerManager.characterInfo.max_exp_;
    }

    /// <summary>
    /// Same rewind and replay as ResetUITween for the team stars, with the same need for matching
    /// tween counts.
    /// </summary>
    private void ResetTeamUITween()
    {
        TweenScale[] ts = TeamStarParent.GetComponentsInChildren<TweenScale>();
        TweenPosition[] tp = TeamStarParent.GetComponentsInChildren<TweenPosition>();
        for (int i = 0; i < ts.Length; i++)
        {
            ts[i].ResetToBeginning();
            tp[i].ResetToBeginning();
        }

        TeamStarsPlayTween.Play(true);
    }

    /// <summary>
    /// Works like setAward on the team page, and also writes the elapsed time on a win or a fail
    /// caption on a loss. On a loss, SetTeamStar(3) runs even when there is no lose_awd.
    /// </summary>
    private void setTeamAward(bool isWin)
    {
        Variant curLevel = GameDataManager.levelData.get_curr_lvl_conf();
        if (curLevel == null)
        {
            return;
        }
        uint currentDiff = GameDataManager.levelData.current_diff;
        Variant curDiff = curLevel["diff_lvl"][currentDiff];
        if (Teambagitems == null)
        {
            Teambagitems = GuiBagItemTools.instance.CreateGuiBagItems(ItemParent.transform, 3, 85);
        }
        Variant targetLevelAward = null;
        if (curDiff.ContainsKey("score_awd_tm"))
        {
            TeamStarParent.SetActive(true);
            List<Variant> tempList = curDiff["score_awd_tm"]._arr;
            tempList.Sort(new Comparison<Variant>((small, big) =>
            {
                return small["tm"]._int - big["tm"]._int;
            }));
            //这关用时
            double dt = NetSocket.Connection.cur_server_tm / 1000 - ((long)(ulong)GameDataManager.levelData._cur_level.end_tm - (int)curLevel["tm"] * 60);

            if (isWin)
            {
                utilityTiem.text = SystemManager.database.GetLanguagePark("newpanel", "passTime2");
                TeamTimer.text = UIUtility.get_time((uint)dt);
            }
            else
            {
                utilityTiem.text = SystemManager.database.GetLanguagePark("newpanel", "passFail");
                TeamTimer.text = string.Empty;
            }

            for (int i = 0; i < tempList.Count; i++)
            {
                int passTm = (int)tempList[i]["tm"];
                if (dt <= passTm)
                {
                    SetTeamStar(i);
                    targetLevelAward = tempList[i];
                    break;
                }
            }
        }
        else
        {
            TeamStarParent.SetActive(false);
        }

        //如果胜利
        if (isWin)
        {
            if (curDiff.ContainsKey("win_awd"))
            {
                List<Variant> tempList = curDiff["win_awd"]._arr;
                SetTeamStar(0);
                targetLevelAward = tempList[0];
            }
        }
        else
        {
            if (curDiff.ContainsKey("lose_awd"))
            {
                List<Variant> tempList = curDiff["lose_awd"]._arr;
                targetLevelAward = tempList[0];
            }
            SetTeamStar(3);
        }

        for (int i = 0; i < Teambagitems.Length; i++)
        {
            Teambagitems[i].gameObject.SetActive(false);
        }
        if (targetLevelAward != null)
        {
            int gridIndex = 0;
            if (targetLevelAward.ContainsKey("exp"))
            {
                Teambagitems[gridIndex].gameObject.SetActive(true);
                Teambagitems[gridIndex].SetValue(454);
                Teambagitems[gridIndex].SetItemNum(targetLevelAward["exp"]._int);
                // The label adds the _addExp percentage to the exp reward: exp 200 with _addExp 20
                // shows 200 + 200 * 20 * 0.01 = 240, followed by (+20%).
                addExpLable.text = "[FFBB29]" + SystemManager.database.GetLanguagePark("itemname", "454") + "[-] +[00FF00]" + (targetLevelAward["exp"]._int + targetLevelAward["exp"]._int * _addExp * 0.01) + "[-][00FF00](+" + _addExp + "%)[-]";
                gridIndex++;
            }
            if (targetLevelAward.ContainsKey("gld"))
            {
                Teambagitems[gridIndex].gameObject.SetActive(true);
                Teambagitems[gridIndex].SetValue(453);
                Teambagitems[gridIndex].SetItemNum(targetLevelAward["gld"]._int);
                gridIndex++;
            }
            if (targetLevelAward.ContainsKey("itm"))
            {
                Teambagitems[gridIndex].gameObject.SetActive(true);
                Teambagitems[gridIndex].SetValue(targetLevelAward["itm"][0]["id"]._int);
                Teambagitems[gridIndex].SetItemNum(targetLevelAward["itm"][0]["cnt"]._int);
            }
        }
    }

    /// <summary>
    /// Same naming rule as SetStar, but each star given the first sprite name also raises the bonus
    /// slider by 0.2; count 0 over star0 to star2 adds 0.6.
    /// </summary>
    private void SetTeamStar(int count)
    {
        UISprite[] starSprites = TeamStarParent.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < starSprites.Length; i++)
        {
            int indexTemp = starSprites[i].name.Replace("star", string.Empty).ToInt();

            if (indexTemp >= count)
            {
                starSprites[i].spriteName = "星星";
                SetAddStarSlid(true);
            }
            else
            {
                starSprites[i].spriteName = "星星灰";
            }
        }
    }

    private void SetAddStarSlid(bool iswin)
    {
        if (iswin)
        {
            addSlider.value += 0.2f;
        }
        else
        {
            addSlider.value = 0;
        }
        
    }

    /// <summary>
    /// Counts teammates found in buddy list 1. Two or more give one +0.2 slider step and +10 exp
    /// percent, and set the flag so later calls return early. The count is not cleared here, so it
    /// keeps growing across calls until OnDisable.
    /// </summary>
    public void UpdateFriendMsg()
    {
        if (_isAddFrdCount) return;
        if (_teamData!=null)
        {
            for (int i = 0; i < _teamData.Count; i++)
            {
                if(GameDataManager.buddyData.isBuddyInList(1, _teamData[i].cid))
                {
                    _friendCount++;
                }
            }

            if (_friendCount > 1)
            {
                addSlider.value += 0.2f;
                _addExp += 10;
                _isAddFrdCount = true;
            }
        }
    }

    /// <summary>
    /// Same rule for clan members, checked only when the player has a clan id above zero and a
    /// non-empty clan name.
    /// </summary>
    public void UpdateMenpeiMsg()
    {
        if (_isAddMenPeiCount) return;
        if (PlayerManager.characterInfo.clanid > 0 && PlayerManager.characterInfo.clanname != string.Empty && _teamData != null)
        {
            for (int i = 0; i < _teamData.Count; i++)
            {
                if (GameDataManager.clanData.isClanPly(_teamData[i].cid))
                {
                    _menpeiFriendCount++;
                }
            }

            if (_menpeiFriendCount > 1)
            {
                addSlider.value += 0.2f;
                _addExp += 10;
                _isAddMenPeiCount = true;
            }
        }
    }


    /// <summary>
    /// Refreshes the friend and clan buttons of every player item; Update calls it about once per
    /// second on team levels.
    /// </summary>
    public void SetButtonState()
    {
        if(TeamPlayerItems!=null)
        {
            for (int i = 0; i < TeamPlayerItems.Length;i++)
            {
                TeamPlayerItems[i].SetButtonFriend();
                TeamPlayerItems[i].SetButtonMenPai();
            }
        }
    }

    /// <summary>
    /// Shows a confirm dialog with the inviter's name. Confirming accepts the clan invite through
    /// _yesAdd; the cancel button has no callback.
    /// </summary>
    public void SetInviteAdd(s2c_ply_msg msg)
    {
        UIToolTipManager.Instance.ShowDialogTip(
                    DebugTrace.Printf(SystemManager.database.GetLanguagePark("newpanel", "inviteClan"), new string[] { msg.name }),
                    _yesAdd,
                    null,
                    true,
                    "确 定", "取 消"
                    );
    }

    private void _yesAdd()
    {
        GameDataManager.clanData.agreeInvite_add_clan();
    }

    #endregion
}
