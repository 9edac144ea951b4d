using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using Cross;
using Mogo.Util;

public class Pad_GiftBag : PadBase
{
    /// <summary>
    /// Page identifiers; they are stored in _clkRadioIdx, used as the "type" of _needShowArr
    /// entries and switched on by _setWelfarePanelInfo and setIconShow, so their numeric values
    /// matter more than their declaration order.
    /// </summary>
    public const uint LOGIN_AWD = 0U; //登录
    public const uint SIGN_AWD = 1U; //签到奖励
    public const uint ONLINE_PRIZE = 2U; //在线奖励
    public const uint LVL_PRIZE = 3U; //升级奖励
    public const uint UPDATE_BOARD = 7U; //好友留言板
    public const uint ACTIVE_XCHANGE = 5U; //激活码兑换
    public const uint OFFLINE_EXP = 4U; //离线经验
    public const uint ACTIVITY_EXP = 6U; //活动经验找回
    public const uint ACTIVITY_PACKAGE = 100U;//活动批量道具卡

    public UITexture MainBg;
    /// <summary>
    /// Red-dot objects by index: 0 is the sign-in page, 1 the activity page, 3 and 4 the get-back
    /// page, and 5 is hidden on every enable.
    /// </summary>
    public GameObject[] TipsRed;

    //toggles
    public GameObject[] Toggles;
    public UIGrid ToggleGrid;
    public UIToggle Login;
    public UIToggle Active;
    public UIToggle GetBack;
    public UIToggle ActiveItem;
    public UIToggle QuestionToggle;

    public GameObject LoginContent;
    public UILabel MonthLabel;
    public UILabel SignCount;
    public UITexture MonthTex;
    /// <summary>
    /// One child per day of the current month; updatesign addresses a day as GiftChilds[day - 1],
    /// so the array needs an entry for each day of the longest month.
    /// </summary>
    public GiftChildCtr[] GiftChilds;
    public UISprite Slider;

    /// <summary>
    /// The six cumulative sign-in reward boxes; onClkRadioBtn and onClkTreTip parse each box
    /// object's name as an int, so that name must be the box index into _awardArr.
    /// </summary>
    public UIButton[] LoginItems;
    public GameObject[] BoxEffect;
    /// <summary>
    /// Status labels under each reward box, written by SetBoxStatus only for the claimable and
    /// fetched states.
    /// </summary>
    public UILabel[] dayCount;
    public UIScrollView LoginItemScroll;
    public GameObject HelpTip;
    public UILabel helplabel;

    public GameObject ActiveContent;
    /// <summary>
    /// Rows for activity tasks; InitActiveContent fills them in order and hides the rest.
    /// </summary>
    public ActiveChild[] ActiveChilds;
    public UISprite ActiveSlider;
    public UILabel AcitveNumber;
    public UILabel ActiveTips;

    /// <summary>
    /// Claim buttons for the activity reward boxes, indexed in parallel with awdArr, ActiveEarned,
    /// ActiveEarnedEffect and ActiveBoxItem.
    /// </summary>
    public UIButton[] BingYBtn;
    public GuiBagItem[] ActiveBoxItem;
    public GameObject[] ActiveEarned;
    public GameObject[] ActiveEarnedEffect;

    public GameObject GetBackContent;
    public UISprite LeftButton;
    public UISprite RightButton;
    public GameObject OfflineContent;
    public GameObject GetBackResContent;

    public GetBackChild[] GetBackChilds;
    public GameObject RSprite;
    public GameObject LSprite;
    public UILabel GetBackTips1;
    public UILabel GetBackTips2;

    public UIGrid GetBackGrid;
    public GameObject NoTips;
    public UITexture getBackbg;

    public UILabel OffLineTime;
    public UILabel VIPLabel;
    public GuiBagItem[] OffLineItems;

    public UILabel expLabel1;
    public UILabel expLabel2;
    public UILabel expLabel3;
    public UILabel VipBtnLabel;

    public GameObject BuyJYJBtn;
    public GameObject BuyBBBtn;

    /// <summary>
    /// Read only by initSign, where a value from 1 to GiftChilds.Length - 2 makes the child after
    /// it refresh as the next day.
    /// </summary>
    public int currentDay = -1;
    public Transform CheckingEffect;
    public GameObject ActiveItemPage;
    public UITexture ActiveItemBg;
    public UIInput ActivationCode;

    //feedback
    public UITexture qabg;
    public GameObject QuestionContent;
    public QuestionChildCtr[] questionChildren;
    public UIButton QuestionButton;
    public UILabel QuestionLable;
    public UIGrid questionGrid;
    public GuiBagItem[] bagitems;
    public Transform ItemParent;
    public bool isNeedOpenOffLine = true;
    /// <summary>
    /// Questionnaire data cached in OnEnable and reloaded when the Q&amp;A tab is opened.
    /// </summary>
    private curr_feed_back qaData; 

    public UILabel NoQuestion;
    //---------------------------------------------------
    private bool _isFirstOpenWelfarePanel = true;
    /// <summary>
    /// Holds a page id constant rather than a list position; _setWelfarePanelInfo switches on it
    /// and DmisChange and UndoExpRes compare against it to learn which page is current.
    /// </summary>
    protected uint _clkRadioIdx = 0;
    protected uint _curpage = 0;
    /// <summary>
    /// Position of ONLINE_PRIZE in _confArr, written by _flushRadioList; with _confArr as declared
    /// it becomes 1, so _confArr[_curDimsRadioIdx] is ONLINE_PRIZE.
    /// </summary>
    protected uint _curDimsRadioIdx = 1;
    /// <summary>
    /// List of page entries ({type: id}) built once by _flushRadioList and walked by setIconShow.
    /// </summary>
    protected Cross.Variant _needShowArr = new Cross.Variant();
    /// <summary>
    /// Order of the fixed pages pushed into _needShowArr; moving ONLINE_PRIZE changes
    /// _curDimsRadioIdx.
    /// </summary>
    protected uint[] _confArr = { SIGN_AWD, ONLINE_PRIZE, OFFLINE_EXP, ACTIVITY_EXP, ACTIVE_XCHANGE };
    /// <summary>
    /// One day in seconds (86400); setIconShow lets a functp 3 card be claimed again once this long
    /// has passed since its last fetch.
    /// </summary>
    private uint _day_item_card_tm = 24 * 60 * 60;

    protected bool _plyLevelEff = false;
    /// <summary>
    /// Cards with functp 1 left after expiry filtering and sorting; getLvlPrizeNum counts over
    /// them.
    /// </summary>
    protected List<msg_tpawds> _lvlPrizeCards = new List<msg_tpawds>();

    /// <summary>
    /// Counter map filled by setIconShow, keyed by a card's "tp" or by "lvlawd", each value holding
    /// the entry position "idx" and a "count".
    /// </summary>
    private Cross.Variant _countObj = new Cross.Variant();
    /// <summary>
    /// Set to true by _openWelfarePanelCallBack before each page dispatch.
    /// </summary>
    private bool _flush = true;
   

    //-------------------------

    private bool _firstOpendailySign = true;
    /// <summary>
    /// Sign-in cumulative reward configs sorted by ascending "scnt" (the sign count a box needs);
    /// loaded once by getAwardArr, and SetBoxStatus and loginSlider read positions 0 to 5 of it.
    /// </summary>
    private Cross.Variant _awardArr;
    /// <summary>
    /// Claim state per reward box keyed by that box's "scnt"; a value of 2 means already fetched,
    /// and canGetAward and firstCanGet read it.
    /// </summary>
    private Cross.Variant _awardGet = new Cross.Variant();
    private bool firstShow = true;
    /// <summary>
    /// Vertical drag amount for the sign-in scroll view, kept so RequierLogin can restore it after
    /// the page is reopened.
    /// </summary>
    public float needPos = 0;

    /// <summary>
    /// Number of signed days this month; canGetAward compares it with each box's "scnt" to decide
    /// whether the box is claimable.
    /// </summary>
    private int _hasSign;
    /// <summary>
    /// _initSign and _initBtn let ToSetSigninawd skip redrawing the calendar and the box states;
    /// ResetDailySignInfo and UpdateRegister clear both.
    /// </summary>
    private bool _initSign;
    private bool _initBtn;

    /// <summary>
    /// Current server time as a DateTime, set by init_date and used for today's day number and
    /// month.
    /// </summary>
    private DateTime _dateData;
    /// <summary>
    /// One entry per day of the current month (text, bg, sign, cur, patch, idx), built by init_date
    /// and searched by getDay.
    /// </summary>
    private Cross.Variant _dayDataArr;
    /// <summary>
    /// Display values for the calendar: "mon" month number, "signed" today's flag and "signnum" the
    /// signed-day count.
    /// </summary>
    private Cross.Variant _showData = new Cross.Variant();

    private bool _firstOpenDmis = true;
    private Cross.Variant _dmisAwd;
    /// <summary>
    /// Activity point ceiling, 200 unless the config value "maxdmispt" is positive.
    /// </summary>
    private int _maxDmisPt = 200;

    /// <summary>
    /// Zero-based calendar position of the day the player asked to patch; _patchSignDay sends it as
    /// a 1-based day and skips everything while it is -1.
    /// </summary>
    protected int _anewday = -1;
    private int VipRate = 0;
    /// <summary>
    /// Activity reward entries in config order, each tagged with "canget" 0 (not reached), 1
    /// (claimable) or 2 (fetched); rebuilt by _setDmisAwd and read by GetItem1 to GetItem5.
    /// </summary>
    private Cross.Variant awdArr = new Cross.Variant();
    /// <summary>
    /// Last sign-in box clicked; onClkRadioBtn ignores a repeat click on the same box, and
    /// OnDisable resets it so the box can be clicked again after reopening.
    /// </summary>
    private int _curIndex = -1;

    /// <summary>
    /// Get-back config loaded once by refreshActGetableResource; the bottom tips are only written
    /// on that first load.
    /// </summary>
    private Cross.Variant _undoSvrConf;
    /// <summary>
    /// Get-back display entries (tp, cnt, info, bg, freetips, ybtips, yb) built by
    /// refreshActGetableResource and consumed by getAllResource.
    /// </summary>
    private Cross.Variant _undoShowData;
    /// <summary>
    /// _needrefresh asks refreshActGetableResource to rebuild on its next call; _firstrefresh makes
    /// the first call with no cached data send the initial request.
    /// </summary>
    private bool _needrefresh = true;
    private bool _firstrefresh = true;
    /// <summary>
    /// Makes RequierActive fill the activity reward icons only the first time the activity page is
    /// visible.
    /// </summary>
    private bool isAssign = false;

    /// <summary>
    /// Cost-type codes sent with get-back claims; getAllResource switches on the literals 1 to 4,
    /// which equal these values.
    /// </summary>
    private int ONE_FREE = 1;
    private int ONE_YB = 2;
    private int ALL_FREE = 3;
    private int ALL_YB = 4;

    /// <summary>
    /// Claim arguments kept in fields because getUndoExp may run later as a dialog confirm
    /// callback.
    /// </summary>
    private int _cost_tp;
    private int _exp_tp;

    private uint costMoney = 0;
    /// <summary>
    /// Online experience from the last InitOffLine; each offline claim path refuses to send while
    /// it is zero.
    /// </summary>
    private uint costexp = 0;
    private double offlinetime = 0;
    /// <summary>
    /// Required count of the tpid2 item for the double claim, and of the tpid3 item for the triple
    /// claim, both from the last InitOffLine.
    /// </summary>
    private int item_cnt_cost = 0;//愿力药水
    private int item_cnt_other_cost = 0;
    private int tpid2 = 0;//愿力药水
    private int tpid3 = 0;
    /// <summary>
    /// Items to buy before a claim: the shortfall when the bag holds too few, otherwise the full
    /// required count; needbuyitem1 and needbuyitem2 tell which case applied.
    /// </summary>
    private int needitem1cnt = 0;
    private int needitem2cnt = 0;
    private bool needbuyitem1 = false;
    private bool needbuyitem2 = false;
    
    public GameObject NotOpen;

    public UILabel getExpLabel1;
    public UILabel getExpLabel2;
    public UILabel getExpLabel10;

    /// <summary>
    /// Offline claim option picked in group 110: 1, 2 or 10; -1 until a toggle is picked.
    /// </summary>
    private int index = -1;

    private void Start()
    {
        ActiveTips.text = SystemManager.database.GetLanguagePark("ui_text", "mdlg_welfare_Tips");
    }

    /// <summary>
    /// Each enable reloads the background, re-evaluates which tabs the player's level opens, and
    /// reselects the sign-in tab before base.OnEnable runs.
    /// </summary>
    protected override void OnEnable()
    {   
		// Textures load asynchronously, so the assignment happens in the callback and is skipped
		// when the load gives null.
		LuaHelper.LoadTexture("uibg3", delegate(Texture2D tex) { if(tex != null) { MainBg.mainTexture = tex; } });

        CheckToggleShow();
        NotOpen.SetActive(!PlayerManager.characterInfo.isVip);

        Login.Set(true);
        Active.Set(false);
        GetBack.Set(false);
        ActiveItem.Set(false);
        QuestionToggle.Set(false);
        base.OnEnable();

        // Activity data is requested on every open so the activity page and its red dot stay
        // current even when another tab is selected.
        qaData = GameDataManager.playerFunData.GetCurrFeedBackInfo();
        //打开界面的时候，就请求数据，保证数据更新到最新
        RequierActive();

        LuaHelper.LoadTexture("tex_qabg", delegate(Texture2D obj) { qabg.mainTexture = obj; } );
        LuaHelper.LoadTexture("lxgj", delegate(Texture2D obj) { getBackbg.mainTexture = obj; });

        TipsRed[5].SetActive(false);
    }

    /// <summary>
    /// For each tab i from 0 to 4, reads open-system page i + 1 of group 2 and shows the tab only
    /// when the player's level is at least its OpenLevel; only the fifth lookup checks for a
    /// missing record, so the first four records must exist.
    /// </summary>
    private void CheckToggleShow()
    {
        OpenSystemPageData optionData = SystemManager.database.getOpenSystemPageDataById(2, 1);//登录
        if (PlayerManager.characterInfo.level < optionData.OpenLevel)
        {
            Toggles[0].SetActive(false);
        }
        else
        {
            Toggles[0].SetActive(true);
        }

        optionData = SystemManager.database.getOpenSystemPageDataById(2, 2);//活跃度
        if (PlayerManager.characterInfo.level < optionData.OpenLevel)
        {
            Toggles[1].SetActive(false);
        }
        else
        {
            Toggles[1].SetActive(true);
        }

        optionData = SystemManager.database.getOpenSystemPageDataById(2, 3);//愿力找回
        if (PlayerManager.characterInfo.level < optionData.OpenLevel)
        {
            Toggles[2].SetActive(false);
        }
        else
        {
            Toggles[2].SetActive(true);
        }

        optionData = SystemManager.database.getOpenSystemPageDataById(2, 4);//离线经验
        if (PlayerManager.characterInfo.level < optionData.OpenLevel)
        {
            Toggles[3].SetActive(false);
        }
        else
        {
            Toggles[3].SetActive(true);
        }

        optionData = SystemManager.database.getOpenSystemPageDataById(2, 5);//兑换
        if(optionData != null)
        {
            if (PlayerManager.characterInfo.level < optionData.OpenLevel)
            {
                Toggles[4].SetActive(false);
            }
            else
            {
                Toggles[4].SetActive(true);
            }
        }
        // Re-enables the tab grid after the visibility changes above.
        ToggleGrid.enabled = true;
    }

    public void Closed()
    {
        ShowPad(false);
    }

    /// <summary>
    /// On show, loads the calendar texture and starts the sign-in page; nothing happens on hide.
    /// </summary>
    private void SetLoginTextrureLoad(bool isShow)
    {
        if (isShow)
        {
            LuaHelper.LoadTexture("qdxct", delegate(Texture2D obj) { MonthTex.mainTexture = obj; });

			OpenWelfarePanel(SIGN_AWD);
		}
    }

    /// <summary>
    /// Starts the activity page through OpenWelfarePanel(ONLINE_PRIZE), then, only while
    /// ActiveContent is visible and only once, fills the reward box icons from the activity reward
    /// config.
    /// </summary>
    private void RequierActive()
    {
        OpenWelfarePanel(ONLINE_PRIZE);

        if (!ActiveContent.activeInHierarchy)
        {
            return;
        }

        if (!isAssign)
        {
            isAssign = true;
            // This local shadows the index field; it advances only for non-null config entries, so
            // ActiveBoxItem slots follow the dictionary's enumeration order.
            int index = 0;
            Cross.Variant awnArr = LoadConfigManager.svrMissionConfig.GetDmisAwd();
            var length = awnArr._uintdct.Count;
            foreach(var entry  in awnArr._uintdct)
            {
                Cross.Variant itemData = entry.Value;
                if (itemData == null)
                {
                    continue;
                }
                // Only the first award group is read: a "bndyb" award shows the fixed item id 1610
                // with its amount, otherwise the first "itm" entry's id and count are shown.
                if (itemData["award"]._dct[0].ContainsKey("bndyb"))
                {
                    ActiveBoxItem[index].SetValue(1610);
                    ActiveBoxItem[index].ShowSpecialNum(itemData["award"]._dct[0]["bndyb"]._str);
                }
                else if (itemData["award"]._dct[0].ContainsKey("itm"))
                {
                    ActiveBoxItem[index].SetValue(itemData["award"]._dct[0]["itm"][0]["id"]._int);
                    ActiveBoxItem[index].ShowSpecialNum(itemData["award"]._dct[0]["itm"][0]["cnt"]._str);
                }
                index++;
            }
        }
    }

    /// <summary>
    /// Reloads the calendar texture, redraws the sign-in page, then restores the scroll position
    /// kept in needPos.
    /// </summary>
    void RequierLogin()
    {
		LuaHelper.LoadTexture("qdxct", delegate (Texture2D tex) { MonthTex.mainTexture = tex; });
		OpenWelfarePanel(SIGN_AWD);
        LoginItemScroll.SetDragAmount(0, needPos, false);
    }

    /// <summary>
    /// Handler for the tab toggles in group 311; only the toggle that turns on switches pages, and
    /// its object name picks which content root stays visible, while the click sound plays on every
    /// call, including the call for the toggle turning off.
    /// </summary>
    public void LeftOptionValueChanged()
    {
        if (UIToggle.current.value && UIToggle.current.group == 311)
        {
            if (UIToggle.current.name == "Login")
            {
                LoginContent.SetActive(true);
                ActiveContent.SetActive(false);
                ActiveItemPage.SetActive(false);
                GetBackContent.SetActive(false);
                QuestionContent.SetActive(false);
                RequierLogin();
            }
            else if (UIToggle.current.name == "Active")
            {
                LoginContent.SetActive(false);
                ActiveContent.SetActive(true);
                GetBackContent.SetActive(false);
                ActiveItemPage.SetActive(false);
                QuestionContent.SetActive(false);
                RequierActive();
            }
            else if (UIToggle.current.name == "GetBack")//<领取物品
            {
                LoginContent.SetActive(false);
                ActiveContent.SetActive(false);
                GetBackContent.SetActive(true);
                ActiveItemPage.SetActive(false);
                QuestionContent.SetActive(false);
                NotOpen.SetActive(!PlayerManager.characterInfo.isVip);
                // The get-back tab opens on the offline subpage; the VIP-only overlay is refreshed
                // because the player's VIP state may have changed.
                OfflineRes();
            }
            else if (UIToggle.current.name == "ActiveItem")
            {
                LoginContent.SetActive(false);
                ActiveContent.SetActive(false);
                GetBackContent.SetActive(false);
                ActiveItemPage.SetActive(true);
                QuestionContent.SetActive(false);
                LuaHelper.LoadTexture("jhmbg", delegate (Texture2D obj) { ActiveItemBg.mainTexture = obj; });
                // The exchange page sends no request here; OpenWelfarePanel(ACTIVE_XCHANGE) only
                // records the page id.
                OpenWelfarePanel(ACTIVE_XCHANGE);
            }
            else if (UIToggle.current.name == "Q&A")
            {
                LoginContent.SetActive(false);
                ActiveContent.SetActive(false);
                GetBackContent.SetActive(false);
                ActiveItemPage.SetActive(false);
                QuestionContent.SetActive(true);
                qaData = GameDataManager.playerFunData.GetCurrFeedBackInfo();
                if (qaData != null)
                {
                    InitQuestions(qaData);
                }
                else
                {
                    InitQuestions(null);
                }   
            }
        }
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    //---------------------------------- QA -----------------------------------
    public void InitQuestions(curr_feed_back data)
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        NoQuestion.text = SystemManager.database.GetLanguagePark("lan_panel", "giftbag1");
        if (data == null)
        {
            for (int i = 0; i < questionChildren.Length; i++)
            {
                questionChildren[i].gameObject.SetActive(false);
            }
            QuestionButton.isEnabled = false;
            return;
        }
        
        for (int i = 0; i < questionChildren.Length; i++)
        {
            // Rows beyond the question count are hidden; the "no question" text is cleared as soon
            // as one row is shown.
            if (i < data.ques.Count)
            {
                NoQuestion.text = string.Empty;
                questionChildren[i].gameObject.SetActive(true);
                questionChildren[i].InitQuestions(data.ques[i], data.isgot);
            }
            else
            {
                questionChildren[i].gameObject.SetActive(false);
            }
        }

            //进行归位
        questionGrid.Reposition();

        // isgot marks the reward as already taken, so submit is disabled and the label switches to
        // its taken text.
        if (data.isgot)
        {
            QuestionButton.isEnabled = false;
            QuestionLable.text = SystemManager.database.GetLanguagePark("lan_panel", "giftbag2");
        }
        else
        {
            QuestionButton.isEnabled = true;
            QuestionLable.text = SystemManager.database.GetLanguagePark("lan_panel", "giftbag3");
        }

        // Reward slots are created once, sized to the reward count of the first data seen; later
        // calls reuse them and show at most that many rewards.
        if (bagitems == null || bagitems.Length == 0)
        {
            bagitems = GuiBagItemTools.instance.CreateGuiBagItems(ItemParent.transform, data.ques_itm.Count, 85);
        }

        for (int i = 0; i < bagitems.Length; i++)
        {
            bagitems[i].gameObject.SetActive(i < data.ques_itm.Count);
            if (i >= data.ques_itm.Count)
            {
                continue;
            }
            bagitems[i].SetValue((int)data.ques_itm[i].id);
            bagitems[i].SetItemNum((int)data.ques_itm[i].cnt);
        }
    }

    //问题答案提交
    public void QuestionClick()
    {
        List<msg_ques> choice = new List<msg_ques>();
        curr_feed_back qabone = GameDataManager.playerFunData.GetCurrFeedBackInfo();

        for (int i = 0; i < qabone.ques.Count; i++)
        {
            if (questionChildren[i].GetTenValue() == 0)
            {
                UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("welfarelabel", "question"), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
                return;
            }

            msg_ques qabtwo = new msg_ques();
            qabtwo.choice = (uint)questionChildren[i].GetTenValue();
            qabtwo.id = qabone.ques[i].id;
            choice.Add(qabtwo);
        }

        //这里进行服务器提交
        GameDataManager.playerFunData.GetFeedBackAward(choice);
    }

    /// <summary>
    /// Clears all five tabs, then turns on tab index 1 to 5 (sign-in, activity, get-back, exchange,
    /// Q&amp;A); any other value leaves every tab off.
    /// </summary>
    public void SetTog(int index)
    {
        Login.Set(false);
        Active.Set(false);
        GetBack.Set(false);
        ActiveItem.Set(false);
        QuestionToggle.Set(false);
        if (index == 1)
        {
            Login.Set(true);
        }
        else if (index == 2)
        {
            Active.Set(true);
        }
        else if (index == 3)
        {
            GetBack.Set(true);
        }
        else if (index == 4)
        {
            ActiveItem.Set(true);//激活码兑换
        }
        else if (index == 5)
        {
            QuestionToggle.Set(true);//问题反馈
        }
    }

    /// <summary>
    /// Releases the textures loaded by OnEnable and the tab handlers; _curIndex is reset first so
    /// the next open accepts a click on any reward box.
    /// </summary>
    protected override void OnDisable()
    {
        _curIndex = -1;
        base.OnDisable();
        LuaHelper.UnloadObject("jhmbg", false);
        LuaHelper.UnloadObject("qdxct", false);
        LuaHelper.UnloadObject("tex_qabg", false);
        LuaHelper.UnloadObject("lxgj", false);
        LuaHelper.UnloadObject("uibg3", false);
    }

    /// <summary>
    /// Showing the pad also loads the calendar texture and redraws the sign-in page through
    /// SetLoginTextrureLoad.
    /// </summary>
    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        SetLoginTextrureLoad(isShow);
    }

    /// <summary>
    /// Opens the pad on a given page: 2 shows the activity page directly and starts its data, 4
    /// selects the get-back tab; other values only show the pad, and because base.ShowPad is called
    /// directly the sign-in refresh of ShowPad is skipped.
    /// </summary>
    public void openPanel(bool isShow, uint num)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            LuaHelper.LoadTexture("qdxct", delegate(Texture2D obj) { MonthTex.mainTexture = obj; });
            if (num == 2)
            {
                LoginContent.SetActive(false);
                ActiveContent.SetActive(true);
                GetBackContent.SetActive(false);
                ActiveItemPage.SetActive(false);

                Login.value = false;
                Active.value = true;
                GetBack.value = false;
                ActiveItem.value = false;

                OpenWelfarePanel(ONLINE_PRIZE);
            }
            else if (num == 4)
            {
                Login.Set(false);
                Active.Set(false);
                ActiveItem.Set(false);

                GetBack.Set(true);
            }
        }
    }

    //[---------------------------------------------------------------------------]
    public void OpenWelfarePanel(uint idx = 0)
    {
         if (_isFirstOpenWelfarePanel)
        {
            _flushRadioList();
            _isFirstOpenWelfarePanel = false;
        }

        _curpage = 0;
        _clkRadioIdx = idx;
        _openWelfarePanelCallBack();
    }

    private void _openWelfarePanelCallBack()
    {
        _flush = true;
        _setWelfarePanelInfo();
    }

    /// <summary>
    /// Builds _needShowArr as one {type} entry per _confArr page in order, then gathers special
    /// cards (except those with functp ONLINE_PRIZE or OFFLINE_EXP) and every normal card, drops
    /// expired or not-yet-active ones, sorts them and keeps the functp 1 cards as level prize
    /// cards.
    /// </summary>
    protected void _flushRadioList()
    {
        _needShowArr = new Cross.Variant();
        int i = 0;
        Cross.Variant otherDt = new Cross.Variant();
        for (i = 0; i < _confArr.Length; ++i)
        {
            if (_confArr[i] == ONLINE_PRIZE)
            {
                _curDimsRadioIdx = (uint)i;
            }

            _needShowArr.pushBack(APP.createGroup("type", _confArr[i]));
        }

        //add the lvl prize cards
        List<msg_tpawds> tmp_cards = new List<msg_tpawds>();
        CardData play_card = GameDataManager.cardData;
        List<msg_tpawds> tpcards = play_card.get_special_cards();
        foreach (var crd in tpcards)
        {
            uint tp = crd.functp;
            if (tp == ONLINE_PRIZE || tp == OFFLINE_EXP)
            {
                continue;
            }
            tmp_cards.Add(crd);
        }
        List<msg_tpawds> nlcards = play_card.get_normal_cards();
        foreach (var ncrd in nlcards)
        {
            tmp_cards.Add(ncrd);
        }        
        _delete_expire_card(tmp_cards);

        // Ascending order of card tp; equal tp values compare as 0, so their relative order is not
        // fixed by this comparison.
        tmp_cards.Sort(delegate(msg_tpawds a, msg_tpawds b)
        {
            if (a.tp > b.tp)
            {
                return 1;
            }
            else if (a.tp == b.tp)
            {
                return 0;
            }
            return -1;        
        });

        _lvlPrizeCards = new List<msg_tpawds>();
        int sz = tmp_cards.Count;
        for (i = 0; i < sz; ++i)
        {
            if (tmp_cards[i].functp == 1)
            {
                _lvlPrizeCards.Add(tmp_cards[i]);
            }
        }
        // A LVL_PRIZE entry is appended only when at least one level prize card remains after
        // filtering.
        if (_lvlPrizeCards.Count > 0)
        {
             _needShowArr.pushBack(APP.createGroup("type", LVL_PRIZE));
        }
        if (_needShowArr.Length <= 0)
        {
            return;
        }
        setIconShow(_needShowArr);
    }

    /// <summary>
    /// Walks the page entries and updates _countObj; only ACTIVITY_PACKAGE and LVL_PRIZE entries
    /// write a count, every other type passes through unchanged.
    /// </summary>
    protected void setIconShow(Cross.Variant arr)
    {
        int i = 0;

		//upper icon
        for (i = 0; i < arr.Length; ++i)
        {
            Cross.Variant dt = arr[i];
            switch (dt["type"]._uint)
            {
                case LOGIN_AWD:
                    break;

                case ONLINE_PRIZE:
                    break;

                case ACTIVITY_PACKAGE:
                {
                    // A fetched value of 0 means not yet fetched; otherwise it is compared below
                    // as a time with the server time in seconds.
                    uint isGet = GameDataManager.cardData.is_card_fetched(dt["tp"]);
                    msg_tpawds activity = GameDataManager.cardData.get_tpawd(dt["tp"]);
					if (activity == null)
					{
						break;
					}
                    // An unfetched card counts only when the player's level reaches the card's
                    // lvl; a fetched functp 3 card counts again once a full day has passed, for
                    // example fetched at 1000 and now 87401 gives 1000 + 86400 < 87401.
                    bool can_run = isGet == 0;
                    if (can_run)
                    {
                        uint lvl = activity.lvl;
                        uint plylevel = PlayerManager.characterInfo.level;
                        if (plylevel < lvl)
                        {
                            can_run = false;
                        }
                    }
                    else if (activity.functp == 3 && isGet + _day_item_card_tm < NetSocket.Connection.cur_server_tm / 1000)
                    {
						// Day Items card can fetch everyday
						can_run = true;
                    }
                    
                    if (can_run)
                    {
                        _countObj.mergeFrom(APP.createGroup(dt["tp"], APP.createGroup("idx", i, "count", 1)));

                    }
                    else
                    {
                        _countObj.mergeFrom(APP.createGroup(dt["tp"], APP.createGroup("idx", i, "count", 0)));
                    }
                    break;
                }
                // The count for the level prize entry is the number of level prize cards
                // getLvlPrizeNum reports as claimable.
                case LVL_PRIZE:
                {
                    int num = getLvlPrizeNum();
                    _countObj.mergeFrom(APP.createGroup(dt["lvlawd"], APP.createGroup("idx", i, "count", num)));
                    break;
                }
                case OFFLINE_EXP:
                    break;

                case ACTIVITY_EXP:
                {
                    break;
                }
            };
        }
    }

    /// <summary>
    /// 获取等级奖励能领取的个数(城镇界面上显示的数字)
    /// </summary>
    /// <returns></returns>
    protected int getLvlPrizeNum()
    {
        int j = 0;
        for (int i = 0; i < _lvlPrizeCards.Count; ++i)
        {
            if (_is_card_level_can_get((int)_lvlPrizeCards[i].tp))
            {
                ++j;
            }
        }
        return j;
    }

    /// <summary>
    /// 该等级奖励是否可以领取
    /// </summary>
    /// <param name="cardtp"></param>
    /// <returns></returns>
    protected bool _is_card_level_can_get(int cardtp)
    {
        bool bl = false;
        return bl;
    }

    /// <summary>
	/// 删除过期的道具卡
	/// </summary>
	/// <param name="arr"></param>
    protected void _delete_expire_card(List<msg_tpawds> arr)
	{
        if (arr.Count > 0)
        {
            long now = NetSocket.Connection.cur_server_tm / 1000;
            for (int i = arr.Count - 1; i >= 0; i--)
            {
                msg_tpawds a = arr[i];
                if (a.fintm > 0)
                {
                    uint tm = a.fintm;
                    if (tm > 0 && tm < now)
                    {
                        arr.RemoveAt(i);
                    }
                }
                if (a.acttm > 0 && a.acttm > now)
                {
                    arr.RemoveAt(i);
                }
            }
        }
	}

    /// <summary>
    /// Starts the work for the stored page id; only SIGN_AWD, ONLINE_PRIZE, OFFLINE_EXP and
    /// ACTIVITY_EXP start anything, the other ids do nothing here.
    /// </summary>
    private void _setWelfarePanelInfo()
    {
        Cross.Variant crdesc = _needShowArr[_clkRadioIdx];
        switch (_clkRadioIdx)
        {
            case LOGIN_AWD:
                break;

            case SIGN_AWD:
                openDailySign();
                break;

            case ONLINE_PRIZE:
                openDmis();
                break;

            case ACTIVE_XCHANGE:
                break;

            case LVL_PRIZE:
                break;

            case UPDATE_BOARD://留言板
                break;

            case ACTIVITY_PACKAGE:
                break;

            case OFFLINE_EXP:
                openOffLineExp();
                break;

            case ACTIVITY_EXP:
                refreshActGetableResource();
                break;
        };
    }

    /// <summary>
    /// Loads the reward box config the first time, rebuilds the calendar for today on every call,
    /// then draws from cached sign-in data or, when none is cached yet, asks the server for it.
    /// </summary>
    public void openDailySign()//签到在客户端处理
    {
        if (_firstOpendailySign)
        {
            _firstOpendailySign = false;
            getAwardArr();
        }
        init_date();

        NetSocket.Request.s2c_award_res data = GameDataManager.awardData.GetAwardInfo();
        if (data != null && data.signin_awd != null)
        {
            ToSetSigninawd(data.signin_awd);
        }
        else
        {
            GameDataManager.awardData.SendGetAwardInfo();
        }
    }

    /// <summary>
    /// Handles a sign-in result: a positive signday marks that day signed, a positive fetch_scnt
    /// marks that box fetched, and then both init flags are cleared so the whole page redraws from
    /// the cached data.
    /// </summary>
    public void UpdateRegister(NetSocket.Request.s2c_award_res data)
    {
        if (data.signday > 0)
        {
            updatesign((int)data.signday);
        }

        if (data.fetch_scnt > 0)
        {
            OnGetAwardRes((int)data.fetch_scnt);
        }

        NetSocket.Request.s2c_award_res real = GameDataManager.awardData.GetAwardInfo();
        if (real != null && real.signin_awd != null)
        {
            _initSign = false;
            _initBtn = false;
            ToSetSigninawd(real.signin_awd);
        }
    }

    //[---外部调用---]
    public void OnGetAwardRes(int i)
    {
        _awardGet[i] = 2;
        SetBoxStatus();
    }

    /// <summary>
    /// Each fetched entry from the server is an "scnt" value and is marked as fetched before the
    /// boxes are redrawn.
    /// </summary>
    private void initBtnState(List<uint> arr)
    {
        foreach (var i in arr)
        {
            _awardGet[(int)i] = 2;
        }
        SetBoxStatus();
    }

    /// <summary>
    /// Redraws the six reward boxes and stops at the first position with no config; canGetAward
    /// gives 1 for claimable, 2 for fetched and 0 for neither.
    /// </summary>
    private void SetBoxStatus()
    {
        for (int i = 0; i < 6; i++)
        {
            Cross.Variant data = _awardArr[i];
            if (data == null)
            {
                return;
            }
            Cross.Variant tmp = UIUtility.GetAwardItems(data);

            int getTypeStatus = canGetAward(i);

            // A claimable box gets the normal state, the glow effect, the green status text and
            // the red dots; other boxes are disabled and their click shows the reward tip through
            // onClkTreTip instead.
            LoginItems[i].state = getTypeStatus == 1
                ? UIButtonColor.State.Normal
                : UIButtonColor.State.Disabled;

            LoginItems[i].transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = data["scnt"]._str + "天";

			LoginItems[i].enabled = (getTypeStatus == 1);
            // The help text is set only once, the first time box 0 is found claimable.
            if (i == 0 && LoginItems[i].state == UIButtonColor.State.Normal && firstShow)
            {
                helplabel.text = SystemManager.database.GetLanguagePark("wealtishi", "1");
                firstShow = false;
            }

            if (getTypeStatus == 1)
            {
                UIEventListener.Get(LoginItems[i].gameObject).onClick = null;
            }
            else
            {
				UIEventListener.Get(LoginItems[i].gameObject).onClick = onClkTreTip;
            }

			BoxEffect[i].SetActive(getTypeStatus == 1);
            // A box in state 0 keeps whatever status text it had before.
            if (getTypeStatus == 2)
            {
                dayCount[i].text = "[FF0000]" + SystemManager.database.GetLanguagePark("lan_panel", "giftbag2") + "[-]";
            }
            else if(getTypeStatus == 1)
            {
                dayCount[i].text = "[5BFF2F]" + SystemManager.database.GetLanguagePark("lan_panel", "giftbag4") + "[-]";
            }

            //红点提示
            if (getTypeStatus == 1)
            {
                TipsRed[0].SetActive(true);
                GUIManager.MainGUIPanel.RedBack(true, 4);
            }
        }

        // After the loop, the first box whose _awardGet value is 1 is enabled and given the glow.
        int firstCanGetIndex = firstCanGet();
        if (firstCanGetIndex >= 0)
        {
            LoginItems[firstCanGetIndex].isEnabled = true;
            BoxEffect[firstCanGetIndex].SetActive(true);
        }
    }

    public void OnClickHelpTip()
    {
        HelpTip.gameObject.SetActive(false);
        onClkRadioBtn(LoginItems[0].gameObject);
    }

    /// <summary>
    /// Returns the position of the first config entry whose stored claim state is 1, or -1 when
    /// there is none.
    /// </summary>
    private int firstCanGet()
    {
        for (int i = 0; i < _awardArr.Length; i++)
        {
            Cross.Variant data = _awardArr[i];
            if (data == null)
            {
                continue;
            }

            int status = 0;
            if (_awardGet != null && _awardGet.ContainsKey(data["scnt"]._int))
            {
                status = _awardGet[data["scnt"]._int]._int;
            }

            if (status == 1)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// 0.55 is treated as a request for the default position, which becomes 0.5 in a 31-day month
    /// and 0.7 otherwise; the value is applied now only if the sign-in page is visible, and is
    /// always kept in needPos.
    /// </summary>
    public void SetLoginScrollPos(float y)
    {
        if (y == 0.55f)
        {
            y = _dayDataArr.Length == 31 ? 0.5f : 0.7f;
        }
        if (LoginContent.activeSelf)
        {
            LoginItemScroll.SetDragAmount(0, y, false);
        }
        needPos = y;
    }

    /// <summary>
    /// Marks a 1-based day of this month as signed, counts it in _hasSign and refreshes that day's
    /// child and the next one; for example date 5 redraws GiftChilds[4] and refreshes
    /// GiftChilds[5].
    /// </summary>
    public void updatesign(int date)
    {
        Cross.Variant data = getDay(date);

        data["sign"] = true;
        if (date == _dateData.Day)
        {
            _showData["signed"] = true;
        }

        _hasSign++;
        GiftChilds[date - 1].InitGiftChild(true);
        if (date < GiftChilds.Length)
        {
            GiftChilds[date].RefreshNextGiftChild();
        }
            
        _showData["signnum"] = _hasSign;
        SignCount.text = _showData["signnum"]._str;
        loginSlider();
    }

    /// <summary>
    /// Picks the progress width from the highest reward threshold the sign count reaches, checking
    /// _awardArr[5] down to [0]; for example a count at least _awardArr[2].scnt but below
    /// _awardArr[3].scnt gives 280, and a count below _awardArr[0].scnt leaves the previous width.
    /// </summary>
    private void loginSlider()
    {
        if (_showData["signnum"]._int == 0)
        {
            Slider.enabled = false;
        }
        else
        {
            Slider.enabled = true;

			if (_showData["signnum"]._int >= _awardArr[5]["scnt"]._int)
			{
				Slider.width = 636;
			}
			else
			if (_showData["signnum"]._int >= _awardArr[4]["scnt"]._int)
			{
				Slider.width = 516;
			}
			else if (_showData["signnum"]._int >= _awardArr[3]["scnt"]._int)
			{
				Slider.width = 400;
			}
			else if (_showData["signnum"]._int >= _awardArr[2]["scnt"]._int)
			{
				Slider.width = 280;
			}
			else if (_showData["signnum"]._int >= _awardArr[1]["scnt"]._int)
			{
				Slider.width = 160;
			}
            else if(_showData["signnum"]._int >= _awardArr[0]["scnt"]._int)
            {
                Slider.width = 0;
            }

            Slider.width = (Slider.width <= 676) ? Slider.width : 676;
        }
    }

    /// <summary>
    /// Rebuilds the calendar for the current server date and forces the next ToSetSigninawd to
    /// redraw the days and boxes.
    /// </summary>
    public void ResetDailySignInfo()
    {
        init_date();

        _initSign = false;
        _initBtn = false;
    }

    /// <summary>
    /// Makes sure the box config is loaded, hides the sign-in red dot (SetBoxStatus turns it back
    /// on when a box is claimable), then redraws the calendar and boxes unless their flags say they
    /// are current.
    /// </summary>
    public void ToSetSigninawd(msg_signin_awd data)
    {
        getAwardArr();//get the award setting
        TipsRed[0].SetActive(false);
        if (!_initSign)
        {
            _initSign = true;
            if (data.signday != null)
            {
                initSign(data.signday);
            }
        }
        if (!_initBtn)
        {
            initBtnState(data.fetched);
        }
    }

    /// <summary>
    /// Month number of the calendar from _showData, or 0 before init_date has run.
    /// </summary>
    public int GetMonth()
    {
        if (_showData != null && _showData.ContainsKey("mon"))
        {
            return _showData["mon"]._int;
        }

        return 0;
    }

    /// <summary>
    /// Marks each listed day as signed, sets the signed count to the list length, and redraws the
    /// count, progress bar, month title and one child per day of the month, hiding the unused
    /// children.
    /// </summary>
    public void initSign(List<uint> arr)
    {
        foreach (uint n in arr)
        {
            Cross.Variant data = getDay((int)n);
            if (data == null)
            {
                continue;
            }

            data["sign"] = true;
            if ((int)n == _dateData.Day)
            {
                _showData["signed"] = new Cross.Variant();
                _showData["signed"] = true;
            }
        }

        // The count is the list length, so a day listed twice is counted twice.
        _hasSign = arr.Count;
        _showData["signnum"] = new Cross.Variant();
        _showData["signnum"] = arr.Count;
        SignCount.text = _showData["signnum"]._str;

        loginSlider();
        MonthLabel.text = SystemManager.database.GetLanguagePark("ui_text", "mdlg_welfare_month_" + _showData["mon"]._str);

        for (int i = 0; i < GiftChilds.Length; ++i)
        {
            if (i < _dayDataArr.Length)
            {
                GiftChilds[i].InitGiftChild(_dayDataArr[i], i);
            }
            else
            {
                GiftChilds[i].gameObject.SetActive(false);
            }
        }

        if (currentDay > 0 && currentDay < GiftChilds.Length - 1)
        {
            GiftChilds[currentDay + 1].RefreshNextGiftChild();
        }
    }

    /// <summary>
    /// Lays out a six-week grid of 42 cells starting on the weekday of the 1st, but keeps only the
    /// cells of the current month in _dayDataArr; for example if the 1st falls on a Wednesday
    /// (DayOfWeek 3), cell 3 becomes day 1 and cells 0 to 2 hold days from the previous month.
    /// </summary>
    private void init_date()
    {
        _dayDataArr = new Cross.Variant();

        long now = NetSocket.Connection.cur_server_tm / 1000;
        _dateData = APP.Instance.timer.ConvertIntDateTime(now);

        //上一个月的天数
        int lastNumsOfMonth = DateTime.DaysInMonth(_dateData.AddMonths(-1).Year, _dateData.AddMonths(-1).Month);

        //这个月第一天
        DateTime thisMonthFirstDay = new DateTime(_dateData.Year, _dateData.Month, 1);

        //这个月天数
        int numOfThisMonth = DateTime.DaysInMonth(_dateData.Year, _dateData.Month);

        //这个月的第一天
        DateTime firstDayInThisMonth = new DateTime(_dateData.Year, _dateData.Month, 1);

        //这个月的第一天是周几
        int week = (int)firstDayInThisMonth.DayOfWeek;

        //注册之日
        string reg = SystemManager.database.GetLanguagePark("register_award", "date_tile");

        //账户首次激活时间戳
        long _firstracttm = GameDataManager.activityData.firstracttmt;
        //账户首次激活时间天数
        long firstractDate = _firstracttm - _firstracttm % (long)(1 * 60 * 60 * 24);

        //时间显示json

        _showData["mon"] = new Cross.Variant();
        _showData["mon"] = (uint)_dateData.Month;
        //显示时间控制
        for (int i = 0; i < 42; i++)
        {
            // patch starts as true, so a day of this month can be patched unless it lies after
            // today, lies before the first activation day, or is today itself, which is flagged
            // cur instead.
            Cross.Variant data = APP.createGroup("text", 0, "bg", false, "sign", false, "cur", false, "patch", true, "idx", i);
            if (i < week)
            {
                data["text"]._int = lastNumsOfMonth - week + i + 1;
            }
            else if (numOfThisMonth + week <= i)
            {
                data["text"]._int = i - numOfThisMonth - week + 1;
            }
            else
            {
                data["bg"] = true;
                data["text"]._int = i - week + 1;

                firstDayInThisMonth = new DateTime(_dateData.Year, _dateData.Month, i - week + 1);
                // Timestamp of that day at the current time of day, compared with the first
                // activation day below.
                int dataAll = APP.Instance.timer.createByYMDHMS(_dateData.Year, _dateData.Month, firstDayInThisMonth.Day, _dateData.Hour, _dateData.Minute, _dateData.Second, _dateData.Millisecond);

                if ((data["text"]._int > _dateData.Day) || (dataAll < firstractDate))
                {
                    data["patch"]._bool = false;
                }

                if ((int)data["text"] == _dateData.Day)
                {
                    data["patch"]._bool = false;
                    data["cur"]._bool = true;
                }
                _dayDataArr.pushBack(data);
            }
        }
    }

    /// <summary>
    /// Returns the current-month entry whose day number is n, or null when no such day exists.
    /// </summary>
    private Cross.Variant getDay(int n)
    {
        foreach (Cross.Variant data in _dayDataArr._dct)
        {
            if ((int)data["text"] == n && data["bg"]._bool)
            {
                return data;
            }
        }

        return null;
    }

    /// <summary>
    /// Loads the sign-in reward config once and sorts it by ascending "scnt", so position 0 is the
    /// box that needs the fewest signed days; for example scnt values 7, 1, 3 become 1, 3, 7.
    /// </summary>
    private void getAwardArr()
    {
        if (_awardArr == null)
        {
            _awardArr = new Cross.Variant();

            Cross.Variant configArr = LoadConfigManager.svrGeneralConfig.GetSigninawd();
            foreach (Cross.Variant data in configArr._dct)
            {
                _awardArr.pushBack(data);
            }

            _awardArr._arr.Sort(delegate(Cross.Variant a, Cross.Variant b)
            {
                if (a["scnt"]._int > b["scnt"]._int)
                {
                    return 1;
                }
                else if (a["scnt"]._int == b["scnt"]._int)
                {
                    return 0;
                }
                return -1;
            });
        }
    }

    /// <summary>
    /// On first open reads the point ceiling and reward config and requests activity data from the
    /// server; later opens redraw straight from the cached activity data.
    /// </summary>
    private void openDmis()
    {
        if (_firstOpenDmis)
        {
            _firstOpenDmis = false;
            //取活跃度上限值
            int maxval = LoadConfigManager.clientGeneralConfig.GetCommonConf("maxdmispt")._int;
            if (maxval > 0)
            {
                _maxDmisPt = maxval;
            }
            _dmisAwd = LoadConfigManager.svrMissionConfig.GetDmisAwd();
            GameDataManager.dmissionData.GetDmis();
        }
        else
        {
            NetSocket.Request.s2c_dmis_res msg = GameDataManager.dmissionData.GetDmisData();
            ToSetDmisInfo(msg);
        }
    }

    /// <summary>
    /// Remembers which day to patch and the VIP rate, then asks for confirmation with a message
    /// formatted from the "anew_sign_in_yb" cost; confirming runs _patchSignDay.
    /// </summary>
    public void onClkPatch(int idx, int vipRate = 0)
    {
        _anewday = idx;
        VipRate = vipRate;

        string msg = SystemManager.database.GetLanguagePark("register_award", "regist_pre");

        int sub = (int)LoadConfigManager.svrGeneralConfig.get_game_general_data("anew_sign_in_yb");
        msg = DebugTrace.Printf(msg, new string[1] { sub.ToString() });
        string warning = SystemManager.database.GetLanguagePark("UIMBCheck", "not_warning_again");
        UIToolTipManager.Instance.ShowDialogTip(msg,  _patchSignDay, null, true, "确 定", "取 消");
    }

    /// <summary>
    /// With a VIP rate above 1 a non-VIP player can choose a normal claim or jump to the shop;
    /// otherwise the request goes straight out, with the day sent 1-based, for example _anewday 4
    /// sends 5.
    /// </summary>
    protected void _patchSignDay()
    {
        if (_anewday != -1)
        {
            if (VipRate > 1 && !PlayerManager.characterInfo.isVip)
            {
                UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("lan_panel", "giftbag6"), () => { GameDataManager.awardData.SendMendedRegist(_anewday + 1); }, () =>
                {
                    UrlTrigger.Linkfun("openui_shop_3");
                }, true, "普通领取 ", "VIP特权");
            }
            else
            {
                GameDataManager.awardData.SendMendedRegist(_anewday + 1);
            }
        }
    }

    /// <summary>
    /// Redraws the activity rewards after a claim result, but only while the pad object is active.
    /// </summary>
    public void GetDmisRes(int aid)
    {
        if (this.gameObject.activeSelf)
        {
            _setDmisAwd();
        }
        int point = GameDataManager.dmissionData.GetDmisPoint();
    }

    /// <summary>
    /// Rebuilds awdArr from the reward config: an entry is 2 when its prize was already taken, 1
    /// when the current points reach its "minpt", otherwise 0, and the progress line is redrawn
    /// afterwards.
    /// </summary>
    protected void _setDmisAwd()
    {
        int point = GameDataManager.dmissionData.GetDmisPoint();
        Cross.Variant cdawd = LoadConfigManager.svrMissionConfig.GetDmisAwd();
        bool hasShowFlg = false;
        int aleady_fetched_cnt = 0;
        awdArr = new Cross.Variant();
        foreach (var entry in cdawd._uintdct)
        {
            Cross.Variant dt = entry.Value;
            if (dt == null)
            {
                continue;
            }
            //物品已领取
            if (GameDataManager.dmissionData.IsGetPrize(dt["id"]._int))
            {
                dt["canget"] = 2;
            }
            else
            {
                dt["canget"] = 0;
                if (point >= dt["minpt"])
                {
                    dt["canget"] = 1;
                }
            }
            awdArr.pushBack(dt);
            ++aleady_fetched_cnt;
        }
        changeScheduleLine();
    }

    /// <summary>
    /// Drives each reward box from its "canget" state, turns the activity red dots on only when a
    /// box is claimable and the player's level opens the activity page, then sizes the point bar.
    /// </summary>
    private void changeScheduleLine()
    {
        int point = GameDataManager.dmissionData.GetDmisPoint();
        TipsRed[1].SetActive(false);
        for (int i = 0; i < awdArr.Length; i++)
        {
            BingYBtn[i].isEnabled = awdArr._arr[i]["canget"]._int == 1;

            if (awdArr._arr[i]["canget"]._int == 1)
            {
                ActiveEarned[i].SetActive(false);
                ActiveEarned[i].GetComponent<UISprite>().spriteName = "可领取";
                ActiveBoxItem[i].gameObject.GetComponent<BoxCollider>().enabled = false;
                ActiveEarnedEffect[i].SetActive(true);
            }
            else if (awdArr._arr[i]["canget"]._int == 2)
            {
                ActiveEarned[i].SetActive(true);
                ActiveEarned[i].GetComponent<UISprite>().spriteName = "已领取";
                ActiveEarnedEffect[i].SetActive(false);
            }
            else
            {
                ActiveEarned[i].SetActive(false);
                ActiveEarnedEffect[i].SetActive(false);
            }
            if (awdArr._arr[i]["canget"]._int == 1)
            {
                OpenSystemPageData optionData = SystemManager.database.getOpenSystemPageDataById(2, 2);
                if (PlayerManager.characterInfo.level >= optionData.OpenLevel)
                {
                    GUIManager.MainGUIPanel.RedBack(true, 4);
                    TipsRed[1].SetActive(true);
                }
                else
                {
                    GUIManager.MainGUIPanel.RedBack(false, 4);
                }
            }
        }
        AcitveNumber.text = point.ToString();
        if (point <= 0)
        {
            ActiveSlider.enabled = false;
        }
        else
        {
            ActiveSlider.enabled = true;

            // The bar is piecewise linear with segments that meet at each threshold: 10 gives 72,
            // 80 gives 207, 120 gives 331, 150 gives 466 and 180 gives 591; for example 100 points
            // gives 207 + 20 * 3.1 = 269.
            if (point >= 180)
            {
                ActiveSlider.width = 591 + (point - 180) * 3;
            }
            else if (point >= 150)
            {
                ActiveSlider.width = (int)(466 + (point - 150) * 4.16666651f);
            }
            else if (point >= 120)
            {
                ActiveSlider.width = (int)(331 + (point - 120) * 4.5f);
            }
            else if (point >= 80)
            {
                ActiveSlider.width = (int)(207 + (point - 80) * 3.1f);
            }
            else if (point >= 10)
            {
                ActiveSlider.width = (int)(72 + (point - 10) * 1.92857146f);
            }
            else
            {
                ActiveSlider.width = point *7;
            }
            // The width is capped at 676, which the top segment reaches from 209 points (591 + 29
            // * 3 = 678).
            if (ActiveSlider.width >= 676)
            {
                ActiveSlider.width = 676;
            }
        }
    }

    /// <summary>
    /// Claims a sign-in box by the index parsed from the object name, sending that box's "scnt"; a
    /// repeat click on the same index is ignored until _curIndex changes or OnDisable resets it.
    /// </summary>
    public void onClkRadioBtn(GameObject obj)
    {
        int idx = int.Parse(obj.name);
        if (_curIndex == idx)
        {
            return;
        }

        _curIndex = idx;
        Cross.Variant awardDt = _awardArr[idx];
        if (awardDt == null)
        {
            return;
        }

        Cross.Variant tipArr =  UIUtility.GetAwardItems(awardDt);
        int takePer = canGetAward(idx);

        GameDataManager.awardData.SendGetRegistAward(_awardArr[_curIndex]["scnt"]._int);

        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    /// <summary>
    /// Builds a tip listing the box's item rewards ("tpid" times "cnt") and experience, and shows
    /// it only when the box is not claimable right now.
    /// </summary>
    public void onClkTreTip(GameObject go)
    {
        int idx = int.Parse(go.name);
        Cross.Variant awardDt = _awardArr[idx];
        if (awardDt == null)
        {
            return;
        }

        Cross.Variant tipArr =  UIUtility.GetAwardItems(awardDt);

        string tip = SystemManager.database.GetLanguagePark("lan_panel", "giftbag7") + "\n[2c7400]";
        for (int i = 0; i < tipArr._arr.Count; ++i)
        {
            if (tipArr._arr[i].ContainsKey("tpid"))
            {
                tip += SystemManager.database.GetLanguagePark("itemname", (string)tipArr._arr[i]["tpid"]) + "*" + (string)tipArr._arr[i]["cnt"] + "\n";
                continue;
            }

            if (tipArr._arr[i].ContainsKey("exp"))
            {
                tip += SystemManager.database.GetLanguagePark("lan_panel", "giftbag8") + "*" + (string)tipArr._arr[i]["exp"];
            }

        }

        int takePer = canGetAward(idx);
        if (takePer != 1)
        {
            UIToolTipManager.Instance.ShowTextTip(DebugTrace.Printf(SystemManager.database.GetLanguagePark("lan_panel", "giftbag9"), new string[] { awardDt["scnt"]._str }), tip);
        }

    }

    /// <summary>
    /// Returns the claim state for a box position: 0 not allowed, 1 allowed, 2 fetched; a stored 2
    /// wins, otherwise enough signed days make it 1, for example scnt 7 with _hasSign 8 and nothing
    /// stored gives 1.
    /// </summary>
    private int canGetAward(int idx)
    {
        Cross.Variant data = _awardArr[idx];
        if (data == null)
        {
            return 0;
        }

        int takeType = 0; //能领取类型 - 0:不允许 1:允许 2:已领取
        if (_awardGet != null && _awardGet.Length > data["scnt"]._int)
        {
            if (_awardGet[data["scnt"]._int] != null)
            {
                takeType = _awardGet[data["scnt"]._int]._int;
            }
        }

        if (takeType != 2 && _hasSign >= data["scnt"]._int)
        {
            takeType = 1;
        }

        return takeType;
    }

    /// <summary>
    /// Rebuilds the activity task list: tasks with progress first, then accepted ids without
    /// progress shown at count 0, then finished ids at full count, skipping shared mission ids, ids
    /// with no config and tasks whose attribute check fails.
    /// </summary>
    public void ToSetDmisInfo(NetSocket.Request.s2c_dmis_res data)
    {
        _setDmisAwd();

        List<int> cfgsort = LoadConfigManager.clientGeneralConfig.GetDmisSort();
        bool hasSort = true;
        if (cfgsort == null || cfgsort.Count == 0)
        {
            hasSort = false;
        }

        //计算活跃度数据
        Cross.Variant dt;
        List<prog_ex> src = new List<prog_ex>();
        List<prog_ex> cont = new List<prog_ex>();
        // m1 holds the accepted ids, m2 the progress records and m3 the finished ids; missing
        // lists are replaced by empty ones so the loops below can run.
        List<uint> m1 = data.acp_ids;
        List<prog> m2 = data.prog;
        List<uint> m3 = data.fin_ids;
        if (m1 == null)
        {
            m1 = new List<uint>();
        }
        if (m2 == null)
        {
            m2 = new List<prog>();
        }
        if (m3 == null)
        {
            m3 = new List<uint>();
        }

        //已接活跃任务
        for (int i = 0; i < m2.Count; ++i)
        {
            prog pg = m2[i];

            //局部任务
            if (LoadConfigManager.clientGeneralConfig.IsShareMisid(pg.id))
            {
                continue;
            }
            dt = LoadConfigManager.svrMissionConfig.GetDmisById((int)pg.id);
            if (dt == null)
            {
                continue;
            }
            if (dt.ContainsKey("attchk") && dt["attchk"] != null && !checks.is_attchk(dt["attchk"], PlayerManager.characterInfo))
            {
                continue;
            }

            cont.Add(assembleDmisShowInfo(dt, false, (int)pg.cnt));
        }
        //已完成活跃任务
        for (int i = 0; i < m1.Count; ++i)
        { 
            //局部任务
            if (LoadConfigManager.clientGeneralConfig.IsShareMisid(m1[i]))
            {
                continue;
            }
            // An accepted id that already has a progress record was added above and is skipped
            // here.
            if (isRepeat(m2, (int)m1[i]))
            {
                continue;
            }
            dt = LoadConfigManager.svrMissionConfig.GetDmisById((int)m1[i]);

            if (dt == null)
            {
                continue;
            }
            if (dt.ContainsKey("attchk") && dt["attchk"] != null && !checks.is_attchk(dt["attchk"], PlayerManager.characterInfo))
            {
                continue;
            }
            cont.Add(assembleDmisShowInfo(dt));
        }

        // With a sort config, the unfinished tasks are ordered into src first and cont is emptied,
        // so the finished tasks are sorted on their own and appended after them.
        if (hasSort)
        {
            SortInfoArr(cfgsort, cont, src);
            cont.Clear();
        }

        for (int i = 0; i < m3.Count; ++i)
        {
            //局部任务
            if (LoadConfigManager.clientGeneralConfig.IsShareMisid(m3[i]))
            {
                continue;
            }
            dt = LoadConfigManager.svrMissionConfig.GetDmisById((int)m3[i]);
            if (dt == null)
            {
                continue;
            }
            if (dt.ContainsKey("attchk") && dt["attchk"] != null && !checks.is_attchk(dt["attchk"], PlayerManager.characterInfo))
            {
                continue;
            }
            cont.Add(assembleDmisShowInfo(dt, true));
        }

        // The reward state above is refreshed even while the pad is hidden; only the task rows
        // wait until it is active.
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        int len = 0;
        if (hasSort)
        {
            SortInfoArr(cfgsort, cont, src);
            len = src.Count;
            InitActiveContent(src);
        }
        else
        {
            len = cont.Count;
            InitActiveContent(cont);
        }
    }

    private void InitActiveContent(List<prog_ex> data)
    {
        for (int i = 0; i < ActiveChilds.Length; i++)
        {
            if (i < data.Count)
            {
                ActiveChilds[i].InitActiveChild(data[i], i);
            }
            else
            {
                ActiveChilds[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Applies an incremental task change: when the pad is active and the activity page is the
    /// current one, the reward state is rebuilt; in every other case only the progress line is
    /// redrawn.
    /// </summary>
    public void DmisChange(int type, NetSocket.Request.s2c_dmis_res data)
    {
        if (this.gameObject.activeSelf)
        {
            if (_confArr[_curDimsRadioIdx] == _clkRadioIdx)
            {
                if (data == null)
                {
                    return;
                }

                Cross.Variant dt  = LoadConfigManager.svrMissionConfig.GetDmisById((int)data.id);
                if (dt == null)
                {
                    return;
                }

                prog_ex gcd = new prog_ex();
                if (type == NetSocket.Request.dmis_op.UPDATE)
                {
                    //活跃任务
                    gcd = assembleDmisShowInfo(dt, false, (int)data.cnt);
                }
                else if (type == NetSocket.Request.dmis_op.FIN)
                {
                    //活跃任务
                    gcd = assembleDmisShowInfo(dt, true);
                }
                _setDmisAwd();
                changeScheduleLine();
            }
            else
            {
                changeScheduleLine();
            }
        }
        else
        {
            changeScheduleLine();
        }
    }

    
    /// <summary>
    /// Appends src entries to cont in the order of the sort ids, putting those whose level limit
    /// the player meets first and the rest after, then any src entries not yet in cont in their
    /// original order; for example sort [5, 2] and src ids [2, 9, 5], with the limit met only for
    /// 5, gives [5, 2, 9].
    /// </summary>
    private void SortInfoArr(List<int> sort, List<prog_ex> src, List<prog_ex> cont)
    {
        List<prog_ex> special = new List<prog_ex>();
        for (int i = 0; i < sort.Count; ++i)
        {
            for (int j = 0; j < src.Count; ++j)
            {
                if (src[j].id == sort[i])
                {
                    if (PlayerManager.characterInfo.level >= LoadConfigManager.clientGeneralConfig.GetDmisLimitLvl((int)src[j].id))
                    {
                        cont.Add(src[j]);
                    }
                    else
                    {
                        special.Add(src[j]);
                    }
                }
            }
        }
        cont.AddRange(special);
        for(int i = 0; i < src.Count; ++i)
        {
            if (!isRepeat_ex(cont, src[i].id))
            {
                cont.Add(src[i]);
            }
        }
    }

    /// <summary>
    /// Reads the target count and point value from the first entry of the first goal group; a
    /// finished task shows its count as complete, for example a target of 5 with curCnt 3 shows 3
    /// of 5 unless isfin is set.
    /// </summary>
    private prog_ex assembleDmisShowInfo(Cross.Variant conf, bool isfin= false, int curCnt = 0)
    {
        //获取目标数量
        prog_ex tmp = new prog_ex();
        Cross.Variant goal = conf["goal"][0];
        int allCont = 0;
        int pt = 0;
        foreach (var entry in goal._udct)
        {
            Cross.Variant item = entry.Value;
            Cross.Variant ct = item[0];
            allCont = (int)ct["cnt"];
            pt = (int)ct["pt"];
            break;
        }

        if (isfin)
        {
            curCnt = allCont;
        }
        string nick = SystemManager.database.GetLanguagePark("dmis", "name_" + conf["id"]._str);
        string strCnt = SystemManager.database.GetLanguagePark("dmis", "strcnt");
        strCnt = DebugTrace.Printf(strCnt, new string[2] { curCnt.ToString(), allCont.ToString() });

        tmp.id = conf["id"]._uint;
        tmp.name = nick;
        tmp.cnt = strCnt;
        tmp.fin = isfin;
        tmp.pt = pt;

        return tmp;
    }

    private bool isRepeat(List<prog> arr, int id)
    {
        for (int i = 0; i < arr.Count; ++i)
        {
            if (arr[i].id == id)
            {
                return true;
            }
        }

        return false;
    }

    private bool isRepeat_ex(List<prog_ex> arr, uint id)
    {
        for (int i = 0; i < arr.Count; ++i)
        {
            if (arr[i].id == id)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Handlers for the five reward boxes: GetItemN passes awdArr position N - 1 and reward config
    /// key N.
    /// </summary>
    public void GetItem1()
    {
        GetItemEnter(awdArr._arr[0], 1);

        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    public void GetItem2()
    {
        GetItemEnter(awdArr._arr[1], 2);

        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    public void GetItem3()
    {
        GetItemEnter(awdArr._arr[2], 3);

        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    public void GetItem4()
    {
        GetItemEnter(awdArr._arr[3], 4);

        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    public void GetItem5()
    {
        GetItemEnter(awdArr._arr[4], 5);

        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }


    //点击回调
    private void GetItemEnter(Cross.Variant data, int index)
    {
        if (data == null)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("dmis", "no_prize"), PopTipMsgType.SYSMSG_TYPE_CENTER3, 0, false);
            return;
        }
        if (data.ContainsKey("id"))
        {
            if (GameDataManager.dmissionData.IsGetPrize(data["id"]))
            {
                UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("dmis", "is_get"), PopTipMsgType.SYSMSG_TYPE_CENTER3, 0, false);
                return;
            }
        }

        int point = GameDataManager.dmissionData.GetDmisPoint();
        Cross.Variant wraper = _dmisAwd[index];
        if (point >= wraper["minpt"]._int)
        {
            data = wraper;
        }
        // 发送宝箱合法性检查是否通过的网络请求
        if (data.ContainsKey("attchk"))
        {
            RoleInfo rdt = PlayerManager.characterInfo;
            if (!checks.is_attchk(data["attchk"], rdt))
            {
                UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("dmis", "cant_get"), PopTipMsgType.SYSMSG_TYPE_CENTER3, 0, false);
            }
            else
            {
                GameDataManager.dmissionData.GetDmisPrize(data["id"]._int);
            }
        }
        else
        {
            GameDataManager.dmissionData.GetDmisPrize(data["id"]._int);
        }
    }
    
    /// <summary>
    /// Marks the get-back data stale; while the pad is active it redraws only when the get-back or
    /// offline page is current, and while hidden it redraws at once.
    /// </summary>
    public void UndoExpRes()
    {
        _needrefresh = true;
        if (this.gameObject.activeSelf)
        {
            if (_clkRadioIdx == ACTIVITY_EXP || _clkRadioIdx == OFFLINE_EXP)
            {
                lvlUpShowCard();
                refreshActGetableResource();
            }
        }
        else
        {
            lvlUpShowCard();
            refreshActGetableResource();
        }
    }

    public void lvlUpShowCard()
    {
        setIconShow(_needShowArr);
    }

    /// <summary>
    /// Loads the get-back config and bottom tips once, then, when first called or marked stale,
    /// rebuilds one display entry per claimable record whose level and world-level limits the
    /// player meets, and draws up to six of them.
    /// </summary>
    private void refreshActGetableResource()
    {
        string exe = "\n";
        if (_undoSvrConf == null)
        {
            _undoSvrConf = LoadConfigManager.svrGeneralConfig.get_undo_exp();
            if (_undoSvrConf == null)
            {
                return;
            }

            //给予免费资源时bottom的TIPS
            string freetips = SystemManager.database.GetLanguagePark("welfare", "panel_free");
            freetips = DebugTrace.Printf(freetips, new string[1] { (string)_undoSvrConf["free_per"] });
            //给予消耗元宝获得资源时bottom的TIPS
            string ybtips = SystemManager.database.GetLanguagePark("welfare", "panel_yb");
            ybtips = DebugTrace.Printf(ybtips, new string[1] { (string)_undoSvrConf["yb_per"] });
            GetBackTips1.text = freetips;
            GetBackTips2.text = ybtips;
        }
        // The stale flag is cleared before the rebuild, so a new UndoExpRes during the rebuild
        // marks the data stale again.
        if (_firstrefresh || _needrefresh)
        {
            _needrefresh = false;
            _undoShowData = new Cross.Variant();
            msg_data_lst idt = GameDataManager.olAwardData.get_undo_data();
            if (idt != null)
            {
                string[] awdarr = { "exp", "gld", "nobpt" };
                RoleInfo pdt = PlayerManager.characterInfo;
                int plylvl = (int)pdt.level;
                int worldlvl = (int)pdt.worldlvl;
                List<msg_can_get_lst> lst = idt.can_get_lst;
                foreach(msg_can_get_lst itemData in lst)
                {
                    Cross.Variant afwd = new Cross.Variant();
                    string awd = string.Empty;
                    Cross.Variant one_card_conf = _undoSvrConf["exp_tp"][(int)itemData.tp];
                    //礼包限制等级不满足
                    if (one_card_conf.ContainsKey("need_lvl") && one_card_conf["need_lvl"]._int > plylvl)
                    {
                        continue;
                    }
                    //礼包限制等级不满足
                    if (one_card_conf.ContainsKey("worldlvl") && one_card_conf["worldlvl"]._int > worldlvl)
                    {
                        continue;
                    }
                    Cross.Variant tmp = null;
                    Cross.Variant m = null;
                    // A "level" config picks the band whose min and max include the player's level
                    // (the last matching band wins); a "worldlevel" config picks the entry whose
                    // id equals the world level.
                    if (one_card_conf.ContainsKey("level"))
                    {
                        foreach (Cross.Variant one_scatter_conf in one_card_conf["level"]._dct)
                        {
                            m = one_scatter_conf;
                            if (m["max"]._int >= plylvl && m["min"]._int <= plylvl)
                            {
                                tmp = m;
                            }
                        }
                    }
                    else if (one_card_conf.ContainsKey("worldlevel"))
                    {
                        foreach (Cross.Variant mtmp in one_card_conf["worldlevel"]._dct)
                        {
                            if(mtmp["id"]._int == worldlvl)
                            {
                                tmp = mtmp;
                                break;
                            }
                        }
                    }

                    if (tmp != null)
                    {
                        foreach (string key in awdarr)
                        {
                            if (tmp.ContainsKey(key))
                            {
                                // Each exp, gld or nobpt amount is multiplied by the record count,
                                // for example 500 exp with cnt 3 shows 1500.
                                awd += DebugTrace.Printf(SystemManager.database.GetLanguagePark("welfare", key), new string[1] { ((uint)tmp[key] * itemData.cnt).ToString() }) + exe;
                            }
                        }
                        if (tmp.ContainsKey("itm"))
                        {
                            string items = string.Empty;
                            if (m != null)
                            {
                                if (m.ContainsKey("itm"))
                                {
                                    for (int i = 0; i < m["itm"].Length; ++i)
                                    {
                                        Cross.Variant tm = tmp["itm"][i];
                                        if (tm == null)
                                        {
                                            continue;
                                        }
                                        items += SystemManager.database.GetLanguagePark("itemname", (string)tm["id"]) + "*" + ((uint)tm["cnt"] * itemData.cnt);
                                        if (i < tmp["itm"].Length - 1)
                                        {
                                            items += ",";
                                        }
                                    }
                                }
                            }
                            awd += DebugTrace.Printf(SystemManager.database.GetLanguagePark("welfare", "itm"), new string[1] { items });
                        }
                    }
                    afwd["tp"] = (uint)itemData.tp;
                    afwd["cnt"] = (uint)itemData.cnt;
                    afwd["info"] = awd;
                    afwd["bg"] = "undo_tp_" + itemData.tp;
                    afwd["freetips"] = DebugTrace.Printf(SystemManager.database.GetLanguagePark("welfare", "undo_free"), new string[1] { _undoSvrConf["free_per"]._str });
                    // The first line prices one claim; a second line for all of them is added when
                    // cnt is above 1, and "yb" holds the total, for example yb_cost 20 with cnt 3
                    // gives 60.
                    string ybConsume = DebugTrace.Printf(SystemManager.database.GetLanguagePark("welfare", "undo_yb"), new string[3] { (string)one_card_conf["yb_cost"], (string)_undoSvrConf["yb_per"], "1" });
                    if (itemData.cnt > 1)
                    {
                        ybConsume += exe + DebugTrace.Printf(SystemManager.database.GetLanguagePark("welfare", "undo_yb"), new string[3] { ((uint)one_card_conf["yb_cost"] * itemData.cnt).ToString(), (string)_undoSvrConf["yb_per"], itemData.cnt.ToString() });
                    }
                    afwd["ybtips"] = ybConsume;
                    afwd["yb"] = (uint)one_card_conf["yb_cost"] * itemData.cnt;
                    _undoShowData.pushBack(afwd);
                }
            }
            else
            {
                // With no cached data, the first call requests it and returns; UndoExpRes later
                // brings the reply back through this method.
                if (_firstrefresh)
                {
                    GameDataManager.olAwardData.GetUndoExp();
                    _firstrefresh = false;
                    return;
                }
            }
            bool isEmpty = true;
            
            
            // Six child slots are drawn; NoTips shows only when no entry was built, and the red
            // dots turn on whenever there is at least one.
            for (int i = 0; i < 6; ++i)
            {
                if (i < _undoShowData.Length)
                {
                    isEmpty = false;
                    GetBackChilds[i].gameObject.SetActive(true);
                    GetBackChilds[i].InitChild(_undoShowData._arr[i], i + 1);
                }
                else
                {
                    GetBackChilds[i].gameObject.SetActive(false);
                }
            }
            GetBackGrid.enabled = true;
            TipsRed[3].SetActive(false);
            TipsRed[4].SetActive(false);
            if (isEmpty)
            {
                NoTips.SetActive(true);
            }
            else
            {
                TipsRed[3].SetActive(true);
                TipsRed[4].SetActive(true);
                OpenSystemPageData optionData = SystemManager.database.getOpenSystemPageDataById(2, 3);
                if (PlayerManager.characterInfo.level >= optionData.OpenLevel)
                {
                    GUIManager.MainGUIPanel.RedBack(true, 4);
                }
                NoTips.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Switches to the resource subpage and starts it through OpenWelfarePanel(ACTIVITY_EXP), which
    /// runs refreshActGetableResource.
    /// </summary>
    public void GetBackRes()
    {
        OpenWelfarePanel(ACTIVITY_EXP);
        OfflineContent.SetActive(false);
        GetBackResContent.SetActive(true);
        RSprite.SetActive(true);
        LSprite.SetActive(false);

        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    /// <summary>
    /// Only switches the visible subpage and arrow sprites; no request is sent from here.
    /// </summary>
    public void OfflineRes()
    {
        OfflineContent.SetActive(true);
        GetBackResContent.SetActive(false);
        RSprite.SetActive(false);
        LSprite.SetActive(true);

        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    /// <summary>
    /// The dialog's confirm button claims everything for free and its other button runs
    /// MoneyGetAll.
    /// </summary>
    public void FreeGetAll()
    {
        UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("lan_panel", "giftbag10"), ()=> getAllResource(ALL_FREE), MoneyGetAll, true, SystemManager.database.GetLanguagePark("lan_panel", "giftbag11"), SystemManager.database.GetLanguagePark("lan_panel", "giftbag12"));
    }

    public void MoneyGetAll()
    {
        getAllResource(ALL_YB);
    }

    public void FreeGetOne(int index)
    {
        getAllResource(ONE_FREE, index);
    }

    public void MoneyGetOne(int index)
    {
        getAllResource(ONE_YB, index);
    }

    /// <summary>
    /// Stores the claim arguments for getUndoExp, then claims directly for the free types (1 and 3)
    /// or asks for confirmation with the yuanbao cost for the paid types (2 and 4).
    /// </summary>
    private void getAllResource(int cost_tp, int exp_tp = 0)
    {
        _cost_tp = cost_tp;
        _exp_tp = exp_tp;
        
        
        switch (cost_tp)
        {
            
            case 1:
                getUndoExp();
                break;

            case 2:
                string msg = SystemManager.database.GetLanguagePark("welfare", "one_msg");
                Cross.Variant OneData = null;
                // The entry is chosen by matching its "tp" to the requested type; if several
                // match, the last one is used.
                for (int i = 0; i < _undoShowData._arr.Count; ++i)
                {
                    if (_undoShowData._arr[i]["tp"]._int == _exp_tp)
                    {
                        OneData = _undoShowData._arr[i];
                    }
                }
                if (OneData != null)
                {
                    if (PlayerManager.characterInfo.yb >= (long)OneData["yb"])
                    {
                        msg = DebugTrace.Printf(msg, new string[2] { (string)OneData["yb"], (string)OneData["cnt"] });
                        UIToolTipManager.Instance.ShowDialogTip(msg, getUndoExp, null, true, "确 定", "取 消");
                    }
                    else
                    {
                        string msg1 = SystemManager.database.GetLanguagePark("firstcharge", "notenoughmoney");
                        // Not enough yuanbao: confirming opens the shop on tab 2.
                        UIToolTipManager.Instance.ShowDialogTip(msg1, () => { GUIManager.PadShop.SetCurrentToggle(2); GUIManager.PadShop.ShowPad(true); }, null, true, "确 定", "取 消");
                    }
                }
                else
                {
                    Debug.Log("data为空");
                }
                break;

            case 3:
                getUndoExp();
                break;

            case 4:
                string msg2 = SystemManager.database.GetLanguagePark("welfare", "all_msg");
                int all = 0;
                // Sums the "yb" of every entry for the confirmation; when there are no entries
                // nothing is shown or sent.
                if (_undoShowData != null && _undoShowData.Count > 0)
                {
                    foreach (var data in _undoShowData._dct)
                    {
                        all += data["yb"]._int;
                    }
                    msg2 = DebugTrace.Printf(msg2, new string[1] {all.ToString()});
                    UIToolTipManager.Instance.ShowDialogTip(msg2, getUndoExp, null, true, "确 定", "取 消");
                }
                break;
        };
    }

    private void getUndoExp()
    {
        GameDataManager.olAwardData.GetUndoExpAwd(_cost_tp, _exp_tp);
    }

    /// <summary>
    /// Requests the offline time and rewards; the reply is drawn by InitOffLine.
    /// </summary>
    private void openOffLineExp()
    {
        GameDataManager.olAwardData.GetChaOLTm();
    }

    /// <summary>
    /// Draws the offline page from the server reply and stores the amounts the claim paths check:
    /// costexp, the item ids tpid2 and tpid3 from the offline config's tp 2 and tp 3 entries, and
    /// the item counts needed for the double and triple claims.
    /// </summary>
    public void InitOffLine(NetSocket.Request.s2c_get_ol_tm_res msg)
    {
        needitem1cnt = 0;
        needitem2cnt = 0;
        needbuyitem1 = false;//别的用道具，需要购买
        needbuyitem2 = false;//涂山用道具，需要购买
        offlinetime = msg.ofla_tm;
        OffLineTime.text = SystemManager.database.GetLanguagePark("ui_text", "ofla_tm_titleContent") + FormatTotalSecondsToHours(msg.ofla_tm) + SystemManager.database.GetLanguagePark("ui_text", "ofla_tm_titleContent_" + (!PlayerManager.characterInfo.isVip ? "0" : "1"));
        VIPLabel.text = SystemManager.database.GetLanguagePark("ui_text", "ofla_tm_titleContentTips");
        if (PlayerManager.characterInfo.isVip)
        {
            VipBtnLabel.text = SystemManager.database.GetLanguagePark("lan_panel", "giftbag13");
        }
        else
        {
            VipBtnLabel.text = SystemManager.database.GetLanguagePark("lan_panel", "giftbag14");
        }
        
        for (int i = 0; i < OffLineItems.Length; ++i)
        {
            // Reward items are shown only when there is offline time, each slot holding one entry
            // of msg.awd.
            if (msg.ofla_tm > 0 && msg.awd != null && i < msg.awd.Count)
            {
                OffLineItems[i].gameObject.SetActive(true);
                OffLineItems[i].SetValue((int)msg.awd[i].id);
                OffLineItems[i].SetItemNum((int)msg.awd[i].cnt);
            }
            else
            {
                OffLineItems[i].gameObject.SetActive(false);
            }
        }
        costMoney = msg.yb_cost;
        string levelup1 = SystemManager.database.GetLanguagePark("ui_text", "ofla_tm_one") + msg.ol_add_exp;
        string levelup2 = SystemManager.database.GetLanguagePark("ui_text", "ofla_tm_two") + msg.dan_add_exp;
        string levelup3 = SystemManager.database.GetLanguagePark("ui_text", "ofla_tm_three") + msg.bb_add_exp;
        expLabel1.text = levelup1 + "   " + levelup2 + "   " + levelup3;


        Cross.Variant cgjq = LoadConfigManager.svrGeneralConfig.GetOflExp();
        tpid2 = 0;
        tpid3 = 0;
        for (int i = 0; i <cgjq._arr.Count; i++)
        {
            Cross.Variant cdq = cgjq._arr[i];
            if (cdq.ContainsKey("tp"))
            {
                if (cdq != null)
                {
                    if (cdq["tp"]._uint == 2)
                    {
                        tpid2 = cdq["pt_tpid"]._int;
                    }
                    if(cdq["tp"]._uint == 3)
                    {
                        tpid3 = cdq["pt_tpid"]._int;
                    }
                }
               
            }
           
        }
        // The base total adds online, pill and pet experience; the double and triple options show
        // 2x and 3x of it.
        uint AAA = msg.ol_add_exp + msg.dan_add_exp + msg.bb_add_exp;
        uint exp1 = AAA * 2;
        uint exp10 = AAA * 3;
        string msgNotEnough = SystemManager.database.GetLanguagePark("offline","message_0");
        string msg10 = SystemManager.database.GetLanguagePark("offline", "message_1");

        //一倍结果
        item_cnt_cost = msg.item_cnt_cost;
        item_cnt_other_cost = msg.item_cnt_other_cost;
        getExpLabel1.text = "[823801]"+SystemManager.database.GetLanguagePark("lan_panel", "qa7") + "：[2c7400]" + AAA + "[-]";

        // If the bag holds enough, the stored count is the full requirement; otherwise it is the
        // shortfall, for example a cost of 5 with 2 in the bag gives 3 to buy.
        needitem1cnt = msg.item_cnt_cost <= PlayerManager.bagPacks.GetItemCount(tpid2) ? item_cnt_cost : msg.item_cnt_cost - PlayerManager.bagPacks.GetItemCount(tpid2);

        needitem2cnt = msg.item_cnt_other_cost <= PlayerManager.bagPacks.GetItemCount(tpid3) ? item_cnt_other_cost : msg.item_cnt_other_cost - PlayerManager.bagPacks.GetItemCount(tpid3);

        // When the bag is short, the label adds the purchase text with the count, item name and
        // price, which is the item's configured "yb" times the shortfall.
        if (msg.item_cnt_cost > PlayerManager.bagPacks.GetItemCount(tpid2))
        {
            needbuyitem1 = true;
            int buymoney = LoadConfigManager.svrItemConfig.get_item_conf((uint)tpid2)["conf"]["yb"]._int32 * needitem1cnt;
            getExpLabel2.text = "[823801]" + SystemManager.database.GetLanguagePark("lan_panel", "qa7") + "：[2c7400]" + exp1 + "[-]" + DebugTrace.Printf(msg10, new string[3] { needitem1cnt.ToString(), SystemManager.database.GetLanguagePark("itemname", tpid2 + ""), buymoney.ToString() });
        }
        else
        {
            if (needitem1cnt > 0)
            {
                getExpLabel2.text = "" + "[823801]" + SystemManager.database.GetLanguagePark("lan_panel", "qa7") + "：[2c7400]" + exp1 + "[-]" + DebugTrace.Printf(msgNotEnough, new string[2] { msg.item_cnt_cost.ToString(), SystemManager.database.GetLanguagePark("itemname", tpid2 + "") });
            }
            else
            {
                getExpLabel2.text = "" + "[823801]" + SystemManager.database.GetLanguagePark("lan_panel", "qa7") + "：[2c7400]" + exp1 + "[-]";
            }
        }

        //三倍结果
        if (msg.item_cnt_other_cost > PlayerManager.bagPacks.GetItemCount(tpid3))
        {
            needbuyitem2 = true;
            int buymoney = LoadConfigManager.svrItemConfig.get_item_conf((uint)tpid3)["conf"]["yb"]._int32 * needitem2cnt;
            getExpLabel10.text = "[823801]" + SystemManager.database.GetLanguagePark("lan_panel", "qa7") + "：[2c7400]" + exp10 + "[-]" + DebugTrace.Printf(msg10, new string[3] { needitem2cnt.ToString(), SystemManager.database.GetLanguagePark("itemname", tpid3 + ""), buymoney.ToString() });
        }
        else
        {
            if (needitem2cnt > 0)
            {
                getExpLabel10.text = "" + "[823801]" + SystemManager.database.GetLanguagePark("lan_panel", "qa7") + "：[2c7400]" + exp10 + "[-]" + DebugTrace.Printf(msgNotEnough, new string[2] { msg.item_cnt_other_cost.ToString(), SystemManager.database.GetLanguagePark("itemname", tpid3 + "") });
            }
            else
            {
                getExpLabel10.text = "" + "[823801]" + SystemManager.database.GetLanguagePark("lan_panel", "qa7") + "：[2c7400]" + exp10 + "[-]";
            }
        }
        expLabel1.ResizeCollider();
        // Online experience gates every claim path; the buy buttons appear only when there is
        // online experience but the pill or pet part is zero.
        costexp = msg.ol_add_exp;
        if (msg.ol_add_exp > 0 && msg.dan_add_exp <= 0)
        {
            expLabel2.text = "[ff0000]" + SystemManager.database.GetLanguagePark("lan_panel", "giftbag15"); 
            BuyJYJBtn.SetActive(true);
        }
        else
        {
            BuyJYJBtn.SetActive(false);
        }
        if (msg.ol_add_exp > 0 && msg.bb_add_exp <= 0)
        {
            expLabel3.text = "[ff0000]" + SystemManager.database.GetLanguagePark("lan_panel", "giftbag16");
            BuyBBBtn.SetActive(true);
        }
        else
        {
            BuyBBBtn.SetActive(false);
        }
    }

    public void BuyJYJ()
    {
        GUIManager.PadShop.ShowPad(true);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    public void BuyBB()
    {
        GUIManager.PadShop.ShowPad(true);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    /// <summary>
    ///倒计时传秒数
    /// </summary>
    /// <param name="totalSeconds"></param>
    /// <returns></returns>
    string FormatTotalSecondsToHours(uint totalSeconds)
    {
        uint hours;//声明整型变量小时数

        uint minute;//声明整型变量分钟数
        uint seconds = 0;
        hours = totalSeconds / 3600;//求小时数
        minute = (totalSeconds - hours * 3600) / 60;//求分钟数
        seconds = totalSeconds - hours * 3600 - minute * 60;//求秒钟数
        return "[2c7400]" + hours.ToString("d2") + SystemManager.database.GetLanguagePark("time", "hour") + minute.ToString("d2") + SystemManager.database.GetLanguagePark("time", "min") + seconds.ToString("d2") + SystemManager.database.GetLanguagePark("time", "sec") + "[-]";
    }

    /// <summary>
    /// Registers a PadBase callback that reselects the get-back tab and reshows this pad, then
    /// opens the shop on tab 3.
    /// </summary>
    public void VipBuy()
    {
        PadBase.needCallBack = true;
        PadBase.callback = () => {
            GUIManager.PadGiftBad.SetTog(3);  
            ShowPad(true);
        };
        GUIManager.PadShop.SetCurrentToggle(3);
        GUIManager.PadShop.ShowPad(true);
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    /// <summary>
    /// Sends the plain offline claim (option 1) when there is online experience to claim.
    /// </summary>
    public void FreeGetOffLineExp()
    {
        if (costexp > 0)
        {
            GameDataManager.olAwardData.GetChaOflTmAwd(1);
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        }
        else
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("lan_panel", "giftbag17"), PopTipMsgType.SYSMSG_TYPE_CENTER3, 0, false);
        }
    }

    /// <summary>
    /// Requires a VIP level above 0 and some online experience, then confirms using the "pt_yb" of
    /// the tp 2 offline config before running MoneyGetOffLineExpSure.
    /// </summary>
    public void MoneyGetOffLineExp()
    {
        if (PlayerManager.characterInfo.vip <= 0)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("lan_panel", "giftbag18"), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
            return;
        }
        if (costexp <= 0)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("lan_panel", "giftbag17"), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
        }
        else
        {
            string GC = SystemManager.database.GetLanguagePark("LGUINpcDialogImpl", "get_double_award");
            Cross.Variant CTj = LoadConfigManager.svrGeneralConfig.GetOflExp();
            uint yb = 0;
            for (int i = 0; i < CTj._arr.Count; i++)
            {
                Cross.Variant t = CTj._arr[i];
                if (t.ContainsKey("tp"))
                {
                    if (t != null)
                    {
                        if (t["tp"]._uint == 2)
                        {
                            yb = t["pt_yb"]._uint;
                            
                        }
                    }

                }

            }
            GC = DebugTrace.Printf(GC, new string[1] { yb.ToString() });
            
                UIToolTipManager.Instance.ShowDialogTip(GC, MoneyGetOffLineExpSure, null, true, "确 定", "取 消");
            
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        }

    }

    /// <summary>
    /// Sends the double claim (option 2) only when the bag holds at least the required count of the
    /// tpid2 item.
    /// </summary>
    public void MoneyGetOffLineExpSure()
    {
        if (PlayerManager.bagPacks.GetItemCount(tpid2) >= item_cnt_cost)
        {
            GameDataManager.olAwardData.GetChaOflTmAwd(2);
        }
        else
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("lan_panel", "giftbag19"), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
        }
    }

    /// <summary>
    /// Sends the activation code with surrounding whitespace removed.
    /// </summary>
    public void onExBtnClk()
    {
        string ext = string.Empty;
        ext = ActivationCode.value;
        ext = ext.Trim();
        GameDataManager.cardData.FetchItmCard(ext);
    }

    public void NotOpenTips()
    {
        UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("lan_panel", "giftbag20"), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
    }

    public void ShowGetBackInfo()
    {
        string msg = string.Empty;
        msg = SystemManager.database.GetLanguagePark("offlineexp", "explain");
        UIToolTipManager.Instance.ShowHelpTip(msg);
    }

    /// <summary>
    /// Records the offline claim option from the group 110 toggles; "getback3" maps to 10, which
    /// GetOutlineExp handles as the triple claim.
    /// </summary>
    public void GetBackValueChanged()
    {
        if (UIToggle.current.value == true && UIToggle.current.group == 110)
        {
            if (UIToggle.current.name == "getback1")
            {
                index = 1;
            }
            else if (UIToggle.current.name == "getback2")
            {
                index = 2;
            }
            else if (UIToggle.current.name == "getback3")
            {
                index = 10;
            }
        }
    }

    /// <summary>
    /// Claims offline experience for the picked option: option 1 sends directly, options 2 and 10
    /// look up the item id of the tp 2 or tp 3 config, open a purchase for the shortfall when one
    /// is needed, and claim after a delay of 5 once the purchase callback fires.
    /// </summary>
    public void GetOutlineExp()
    {
        if (costexp <= 0)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("lan_panel", "giftbag17"), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
            return;
        }
        if (index > 0)
        {
            if (index == 1)
            {
                GameDataManager.olAwardData.GetChaOflTmAwd(1);
            }
            else if (index == 2)
            {
                string GC = SystemManager.database.GetLanguagePark("LGUINpcDialogImpl", "get_double_award_2");
                Cross.Variant CTj = LoadConfigManager.svrGeneralConfig.GetOflExp();
                int itemId = 0;
                for (int i = 0; i < CTj._arr.Count; i++)
                {
                    Cross.Variant t = CTj._arr[i];
                    if (t.ContainsKey("tp"))
                    {
                        if (t != null)
                        {
                            if (t["tp"]._uint == 2)
                            {
                                itemId = t["pt_tpid"]._int;

                            }
                        }

                    }

                }

                if (needbuyitem1)
                {
                    buyItem(itemId, needitem1cnt, delegate
                    {
                        DelayAction(5, MoneyGetOffLineExpSure);
                    });
                }
                else
                {
                    MoneyGetOffLineExpSure();
                }
            }
            else if (index == 10)
            {
                string GC = SystemManager.database.GetLanguagePark("LGUINpcDialogImpl", "get_double_award_2");
                Cross.Variant CTj = LoadConfigManager.svrGeneralConfig.GetOflExp();
                int itemId = 0;
                for (int i = 0; i < CTj._arr.Count; i++)
                {
                    Cross.Variant t = CTj._arr[i];
                    if (t.ContainsKey("tp"))
                    {
                        if (t != null)
                        {
                            if (t["tp"]._uint == 3)
                            {
                                itemId = t["pt_tpid"]._int;

                            }
                        }

                    }

                }

                if (needbuyitem2)
                {
                    buyItem(itemId, needitem2cnt, delegate
                        {
                            DelayAction(5, MoneyGetOffLineExpSure10);
                        });
                }
                else
                {
                    MoneyGetOffLineExpSure10();
                }
            }
        }
        else
        {
            DebugTrace.Log("离线经验选择的领取选项：" + index);
        }
    }

    /// <summary>
    /// Opens the secondary shop to buy cnt of the item as a plain shop purchase, and runs callback
    /// when the purchase callback fires.
    /// </summary>
    public void buyItem(int itemid, int cnt, System.Action callback)
    {
        TempShop shopData = new TempShop();
        shopData.buyType = "shop";
        shopData.tpid = (uint)itemid;
        shopData.npcid = 0;
        shopData.usegold = false;
        shopData.gift_cid = -1;
        shopData.cnt = (uint)cnt;
        shopData.mktp = 1;
        shopData.buydata = null;
        shopData.buyCallback = new System.Action(() => { callback(); });
        UIToolTipManager.Instance.ShowShopSecondPad(true, shopData);


    }

    /// <summary>
    /// Sends the triple claim (option 3) only when the bag holds at least the required count of the
    /// tpid3 item.
    /// </summary>
    public void MoneyGetOffLineExpSure10()
    {
        if (PlayerManager.bagPacks.GetItemCount(tpid3) >= item_cnt_other_cost)
        {
            GameDataManager.olAwardData.GetChaOflTmAwd(3);
        }
        else
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("lan_panel", "giftbag19"), PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
        }
    }

}
