/*
 * Keeps the selection and red-dot counts for the limited-time cross-server activity panels, and
 * routes their UI events to the game's data managers and panels. The activity list is built from
 * the server's open-activity list, filtered by config and camp, and sorted by its sort field.
 * RefreshActivityInfo stores a mode, type and id, then redraws the panel that mode belongs to.
 * OnGetAwdInfo and the event handlers reuse that stored selection, so a selection must be made
 * before they act on the right activity. Card lists, investment states and gift-pack states come
 * in through the setter methods, which fill ChargeBackRedTips and then ask the main panel to
 * refresh its reminders.
 */
using System;
using System.Collections.Generic;
using Mogo.Util;

//限时跨服活动数据
public class LGUINewKfActivityData
{
    /// <summary>
    /// Red-dot counts by slot. Slot 0 counts gift packs in state 1 (mode 9). Slots 1 and 4 count
    /// claimable cards in card lists 0 and 2. Slot 2 follows the first card of list 1. Slot 3 is
    /// set by setUpLvlAwdList and slot 5 by setTzBtnState.
    /// </summary>
    public int[] ChargeBackRedTips = new int[6];
    /// <summary>
    /// Cache behind activityConfArr; it is rebuilt whenever _fomatKfActConf is called directly.
    /// </summary>
    protected List<kf_info> _activityConfArr = null;
    /// <summary>
    /// Milliseconds in one day: 24 × 3600 × 1000 = 86,400,000.
    /// </summary>
    protected long _oneDay = 24 * 3600 * 1000;
    /// <summary>
    /// Makes initTZAwd run only on the first build of the activity list.
    /// </summary>
    private bool _isFirstOpen = true;
    /// <summary>
    /// Current activity mode. RefreshActivityInfo replaces it only when mode, type and id are all
    /// given, and the award and event handlers read it.
    /// </summary>
    public uint _curSelectActMode = 0;
    public string _curSelectActType = string.Empty;
    public int _curSelectActId = 0;
    /// <summary>
    /// Text set by _setItemStr and cleared each time OnGetAwdInfo runs.
    /// </summary>
    string ItemsStr = string.Empty;
    /// <summary>
    /// Gift-pack index chosen by the buyShopAct event; it picks which pack's items mode 9 shows.
    /// </summary>
    public uint _awdInfoIdx = 0;

    public LGUINewKfActivityData()
    { }

    /// <summary>
    /// Builds the list on first read. _fomatKfActConf assigns an empty list before it can return
    /// null, so a read after that null return gets the empty list and does not retry.
    /// </summary>
    public List<kf_info> activityConfArr
    {
        get
        {
            if (_activityConfArr == null)
            {
                return _fomatKfActConf();
            }
            return _activityConfArr;
        }
    }

    /// <summary>
    /// Creates a kf_info for each open activity entry and keeps it only when a server config exists
    /// for its type and id, or when it is a shopping activity. Entries with sort 4 are kept by
    /// camp: camp 1 keeps only id 16 and camp 2 only id 17, so a camp-1 player offered ids 16 and
    /// 17 gets just 16. The list is then ordered by ascending sort; List.Sort is not stable, so
    /// entries with equal sort may swap.
    /// </summary>
    public List<kf_info> _fomatKfActConf()
    {
        if (_isFirstOpen)
        {
            _isFirstOpen = false;
            GameDataManager.cardData.initTZAwd();
        }
        _activityConfArr = new List<kf_info>();
        Cross.Variant arr = GameDataManager.newActivityData.getOpenKFActCliConf();
        // Returning null here leaves the field holding the empty list made above.
        if (arr == null)
        {
            return null;
        }

        kf_info k = null;
        Cross.Variant q = null;
        Cross.Variant t = null;

        long curtm = NetSocket.Connection.cur_server_tm;
        for (int i = 0; i < arr._arr.Count; i++)
        {
            Cross.Variant o = arr._arr[i];
            k = new kf_info();
            k.type = o["type"]._str;
            k.id = o["id"]._int;

            q = LoadConfigManager.svrGeneralConfig.GetActConfByTypeId(k.type, k.id);
            if (q == null && k.type != GameDataManager.newActivityData.TYPE_SHOPPING)
            {
                continue;
            }

            // Shopping entries without config get no time window, so act_start and act_over stay
            // at their defaults.
            if (q != null)
            {
                t = GameDataManager.activityData.set_time_str(o);
            }
            else
            {
                if (k != null)
                {
                    t = null;
                }
            }

            if (t != null)
            {
                // Divides by 1000, the same scale change getServerTime applies to the server
                // clock.
                k.act_over = t["act_over"]._int64 / 1000;
                k.act_start = t["act_start"]._int64 / 1000;
            }

            // Reads the close and open times from the first tmchk entry only.
            k.cltm = o["tmchk"][0]["cltm"]._int;
            k.optm = o["tmchk"][0]["optm"]._int;
            k.sort = o["sort"]._int;
            if (k.sort == 4)
            {
                if (PlayerManager.characterInfo.camp == 1 && k.id == 16)
                {
                    _activityConfArr.Add(k);
                }

                if (PlayerManager.characterInfo.camp == 2 && k.id == 17)
                {
                    _activityConfArr.Add(k);
                }
            }
            else
            {
                _activityConfArr.Add(k);
            }
        }
        _activityConfArr.Sort((a, b) => a.sort.CompareTo(b.sort));
        return _activityConfArr;
    }

    /// <summary>
    /// Server clock divided by 1000, the same scale used for act_start and act_over.
    /// </summary>
    public long getServerTime()
    {
        return NetSocket.Connection.cur_server_tm / 1000;
    }

    /// <summary>
    /// With isNeedYear the stamp becomes a DateTime formatted by UIUtility; otherwise TimerManager
    /// formats it.
    /// </summary>
    public string TimeStampToTime(uint timeStamp, bool isNeedYear)
    {
        if (isNeedYear)
        {
            DateTime time = APP.Instance.timer.ConvertIntDateTime(timeStamp);
            return UIUtility.strGetFormatTime(time);
        }
        else
        {

            return TimerManager.get_time_ydms(timeStamp, false);
        }
    }

    public void SendTitleMessage(uint mode, string type, int id)
    {
        RefreshActivityInfo(mode, type, id);
    }

    /// <summary>
    /// Starts travel to the map point, then sets the loading-finished callback to start
    /// auto-fighting at the same point. The assignment replaces any callback set earlier.
    /// </summary>
    public void GotoPos(int mapid, int x, int y)
    {
        AImgr.goto_map((uint)mapid, (uint)x, (uint)y);

        SystemManager.Loading.LoadOverAct = delegate ()
        {
            GUIManager.CopyGuidePanel.autokillmon((uint)mapid, (uint)x, (uint)y);
        };
    }

    /// <summary>
    /// Calling with no arguments keeps the stored selection, which is how OnGetAwdInfo re-runs it.
    /// Modes 1 and 2 ask for normal activity data, and 3 and 4 show rank info. Mode 9 shows gift
    /// packs. Modes 100, 101 and 102 fill festival tabs 1, 2 and 7 from seven days of login states,
    /// and 103 sends a radio click with 12.
    /// </summary>
    public void RefreshActivityInfo(uint mode = 0, string type = "", int id = 0)
    {
        // A partial selection, such as mode 3 with id 0, is ignored and the previous selection
        // stays in force.
        if (mode != 0 && id != 0 && !type.IsNullOrEmpty())
        {
            _curSelectActMode = mode;
            _curSelectActType = type;
            _curSelectActId = id;
        }

        if (_curSelectActMode == 1 || _curSelectActMode == 2)
        {
            GameDataManager.newActivityData.flush_normal_act((uint)_curSelectActId);
        }

        if (_curSelectActMode == 3)
        {
            if (_curSelectActType == GameDataManager.newActivityData.TYPE_RANKACT)
            {
                // The stored type picks plain rank data or yb rank data; a null lookup leaves the
                // panel unchanged.
                third_mode info = GameDataManager.newActivityData.GetRankInfo(_curSelectActId);
                if (info != null)
                {
                    GUIManager.NewServerActive.InitDayContent1(info);
                }
            }
            else if (_curSelectActType == GameDataManager.newActivityData.TYPE_YBACT)
            {
                ybract info = GameDataManager.newActivityData.GetYbRankInfo(_curSelectActId);
                if (info != null)
                {
                    GUIManager.NewServerActive.InitDay4_1(info);
                }
            }
        }

        if (_curSelectActMode == 4)
        {
            third_mode info = GameDataManager.newActivityData.GetRankInfo(_curSelectActId);
            if (info != null)
            {
                GUIManager.NewServerActive.InitDayContent1(info);
            }
        }

        if (_curSelectActMode == 9)
        {
            // The loop guard checks data, its array and the pack index before indexing, so a
            // missing config or an index past the last pack gives an empty item list.
            Cross.Variant data = this.getAllNineModAwd((uint)_curSelectActId);
            int btnstate = GameDataManager.newActivityData.getBuyBtnState(_awdInfoIdx, (uint)_curSelectActId);

            List<int> itmArr = new List<int>();
            for (int i = 0; data != null && data._arr != null && (int)_awdInfoIdx < data._arr.Count && i < data._arr[(int)_awdInfoIdx].Length; i++)
            {
                // Items are flattened as tpid, count pairs: tpid 5 ×2 and tpid 7 ×1 become [5, 2,
                // 7, 1].
                itmArr.Add(data._arr[(int)_awdInfoIdx]._arr[i]["tpid"]._int);
                itmArr.Add(data._arr[(int)_awdInfoIdx]._arr[i]["cnt"]._int);
            }

            GUIManager.NewServerActive.InitContent1(itmArr, btnstate);

            // Reads the states of packs 0 to 3 for the gift red dots, apart from the selected
            // pack's state above.
            int btnstate1 = GameDataManager.newActivityData.getBuyBtnState(0, (uint)_curSelectActId);
            int btnstate2 = GameDataManager.newActivityData.getBuyBtnState(1, (uint)_curSelectActId);
            int btnstate3 = GameDataManager.newActivityData.getBuyBtnState(2, (uint)_curSelectActId);
            int btnstate4 = GameDataManager.newActivityData.getBuyBtnState(3, (uint)_curSelectActId);
            GUIManager.NewServerActive.SetRedGift(btnstate1, btnstate2, btnstate3, btnstate4);
            // Counts packs in state 1: states 1, 0, 1, 2 give 2.
            ChargeBackRedTips[0] = ((btnstate1 == 1) ? 1 : 0) + ((btnstate2 == 1) ? 1 : 0) + ((btnstate3 == 1) ? 1 : 0) + ((btnstate4 == 1) ? 1 : 0);
            if (GUIManager.MainGUIPanel != null)
            {
                GUIManager.MainGUIPanel.ShowUIRemind();
            }
        }

        if (_curSelectActMode == 100)
        {
            Cross.Variant actConf = LoadConfigManager.svrGeneralConfig.GetActConfByTypeId("awdact", _curSelectActId);

            Cross.Variant time = GameDataManager.activityData.set_time_str(actConf);
            long nowtm;
            long langtm;
            if (time != null)
            {
                nowtm = NetSocket.Connection.cur_server_tm;
                if (time.ContainsKey("act_over"))
                {
                    // act_over is parsed from text and the current server time subtracted;
                    // dividing by 1000 gives the countdown, e.g. 5,000,000 − 1,400,000 = 3,600,000
                    // → 3600.
                    langtm = long.Parse(time["act_over"]._str) - nowtm;
                    GUIManager.FestivalPanel.SetFestivalOverTime(1, (int)(langtm / 1000));
                }
            }

            // The tab gets a red dot when any of the seven states equals 1. When states is null
            // the dot is cleared but the content is not redrawn.
            List<int> states = GameDataManager.newActivityData.GetContinueLoginData((int)_curSelectActId, 7);
            bool hasReward = false;
            if (states != null)
            {
                for (int i = 0; i < states.Count; i++)
                {
                    if (states[i] == 1)
                    {
                        hasReward = true;
                    }
                }
            }

            if (hasReward)
            {
                GUIManager.FestivalPanel.SetRedTable(1, 1);
            }
            else
            {
                GUIManager.FestivalPanel.SetRedTable(1, 0);
            }

            if (states != null)
            {
                GUIManager.FestivalPanel.InitFestivalContent(states, null);
            }
        }

        if (_curSelectActMode == 101)
        {
            List<int> states = GameDataManager.newActivityData.GetContinueLoginData((int)_curSelectActId, 7);

            if (states != null)
            {
                // Advances cdol_tm by the seconds since serverTime was recorded: with serverTime
                // 1,000,000 and now 1,060,000 it adds 60 to cdol_tm_old.
                PlayerManager.characterInfo.cdol_tm = PlayerManager.characterInfo.cdol_tm_old + (uint)((NetSocket.Connection.cur_server_tm - PlayerManager.characterInfo.serverTime) / 1000);
                bool hasReward = false;
                for (int i = 0; i < states.Count; i++)
                {
                    if (states[i] == 1)
                    {
                        hasReward = true;
                    }
                }

                if (hasReward)
                {
                    GUIManager.FestivalPanel.SetRedTable(2, 1);
                }
                else
                {
                    GUIManager.FestivalPanel.SetRedTable(2, 0);
                }

                GUIManager.FestivalPanel.InitFestivalContent(states, null);
            }
            else
            {
                GUIManager.FestivalPanel.SetRedTable(2, 0);
            }
        }

        // Same as mode 100 but for festival tab 7, and a null state list clears the dot
        // explicitly.
        if (_curSelectActMode == 102)
        {
            Cross.Variant actConf = LoadConfigManager.svrGeneralConfig.GetActConfByTypeId("awdact", _curSelectActId);

            Cross.Variant time = GameDataManager.activityData.set_time_str(actConf);
            long nowtm;
            long langtm;
            if (time != null)
            {
                nowtm = NetSocket.Connection.cur_server_tm;
                if (time.ContainsKey("act_over"))
                {
                    langtm = long.Parse(time["act_over"]._str) - nowtm;
                    GUIManager.FestivalPanel.SetFestivalOverTime(7, (int)(langtm / 1000));
                }
            }

            List<int> states = GameDataManager.newActivityData.GetContinueLoginData((int)_curSelectActId, 7);
            if (states != null)
            {
                bool hasReward = false;
                for (int i = 0; i < states.Count; i++)
                {
                    if (states[i] == 1)
                    {
                        hasReward = true;
                    }
                }

                if (hasReward)
                {
                    GUIManager.FestivalPanel.SetRedTable(7, 1);
                }
                else
                {
                    GUIManager.FestivalPanel.SetRedTable(7, 0);
                }

                GUIManager.FestivalPanel.InitFestivalContent(states, null);
            }
            else
            {
                GUIManager.FestivalPanel.SetRedTable(7, 0);
            }
        }

        if (_curSelectActMode == 103)
        {
            // Goes through GameDataManager's shared instance, not necessarily this object.
            GameDataManager.lguiNewKfActivityData.evtCallBack("onRadio", 12);
        }
    }

    /// <summary>
    /// Returns the 1-based number of the first pack in state 1, or 1 when none is: states 0, 2, 1,
    /// 1 give 3.
    /// </summary>
    public int GetGiftBoxStatus(int selectId)
    {
        int btnstate1 = GameDataManager.newActivityData.getBuyBtnState(0, (uint)selectId);
        int btnstate2 = GameDataManager.newActivityData.getBuyBtnState(1, (uint)selectId);
        int btnstate3 = GameDataManager.newActivityData.getBuyBtnState(2, (uint)selectId);
        int btnstate4 = GameDataManager.newActivityData.getBuyBtnState(3, (uint)selectId);

        if (btnstate1 == 1)
        {
            return 1;
        }

        if (btnstate2 == 1)
        {
            return 2;
        }

        if (btnstate3 == 1)
        {
            return 3;
        }

        if (btnstate4 == 1)
        {
            return 4;
        }

        return 1;
    }

    /// <summary>
    /// Runs after an award claim: hides the item-success popup, clears ItemsStr and redraws the
    /// current activity. Mode 9 does nothing, and modes 100 to 102 redraw their festival tab only
    /// when login states exist. Any mode not listed re-runs RefreshActivityInfo with the stored
    /// selection.
    /// </summary>
    public void OnGetAwdInfo()
    {
        GUIManager.GetItmSuccessPanel.needshow = false;
        ItemsStr = string.Empty;

        // Award info is fetched for every mode, but only modes 1 and 2 pass it on.
        awdacts awards = GameDataManager.newActivityData.GetAwdActInfo((uint)_curSelectActId);

        if (_curSelectActMode == 1)
        {
            GameDataManager.newActivityData._refershFirMode(awards, _curSelectActType, _curSelectActId);
        }
        else if (_curSelectActMode == 2)
        {
            GameDataManager.newActivityData._refreshSecMode(awards, _curSelectActType, _curSelectActId);
        }
        else if (_curSelectActMode == 3)
        {
            RefreshActivityInfo();
        }
        else if (_curSelectActMode == 9)
        {
        }
        else if (_curSelectActMode == 100)
        {
            List<int> states = GameDataManager.newActivityData.GetContinueLoginData((int)_curSelectActId, 7);
            bool hasReward = false;

            if (states != null)
            {
                for (int i = 0; i < states.Count; i++)
                {
                    if (states[i] == 1)
                    {
                        hasReward = true;
                    }
                }

                if (hasReward)
                {
                    GUIManager.FestivalPanel.SetRedTable(1, 1);
                }
                else
                {
                    GUIManager.FestivalPanel.SetRedTable(1, 0);
                }

                GUIManager.FestivalPanel.InitFestivalContent(states, null);
            }
        }
        else if (_curSelectActMode == 101)
        {
            List<int> states = GameDataManager.newActivityData.GetContinueLoginData((int)_curSelectActId, 7);
            if (states == null)
            {
                return;
            }
            bool hasReward = false;
            for (int i = 0; i < states.Count; i++)
            {
                if (states[i] == 1)
                {
                    hasReward = true;
                }
            }

            if (hasReward)
            {
                GUIManager.FestivalPanel.SetRedTable(2, 1);
            }
            else
            {
                GUIManager.FestivalPanel.SetRedTable(2, 0);
            }

            GUIManager.FestivalPanel.InitFestivalContent(states, null);
        }
        else if (_curSelectActMode == 102)
        {
            List<int> states = GameDataManager.newActivityData.GetContinueLoginData((int)_curSelectActId, 7);
            if (states == null)
            {
                return;
            }
            bool hasReward = false;
            for (int i = 0; i < states.Count; i++)
            {
                if (states[i] == 1)
                {
                    hasReward = true;
                }
            }

            if (hasReward)
            {
                GUIManager.FestivalPanel.SetRedTable(7, 1);
            }
            else
            {
                GUIManager.FestivalPanel.SetRedTable(7, 0);
            }

            GUIManager.FestivalPanel.InitFestivalContent(states, null);
        }
        else
        {
            RefreshActivityInfo();
        }
    }

    public void _setItemStr(string itemStr)
    {
        ItemsStr = itemStr;
    }

    public string GetItemStr()
    {
        return ItemsStr;
    }

    /// <summary>
    /// Dispatches panel events by name. par carries comma-separated numbers for the claim events
    /// and a pack index for buyShopAct.
    /// </summary>
    public void _onEvtBack(string type, string par)
    {
        if (type == "radio")
        {
        }
        else if (type == "clkGetLvlAwd")
        {
            _getAwdActAwd(par);
        }
        else if (type == "getAwd")
        {
            GameDataManager.newActivityData.get_normal_act_awds();
        }
        else if (type == "clkGetRankAwd")
        {
            first_mode info = new first_mode();
            // par is "actid,awdid", so "12,3" claims award 3 of activity 12; non-numeric text
            // makes Convert.ToUInt32 throw.
            info.actid = System.Convert.ToUInt32(par.split(",")[0]);
            info.awdid = System.Convert.ToUInt32(par.split(",")[1]);
            GameDataManager.newActivityData._getRankAwd(info);
        }
        else if (type == "clkGetRankAwdyb")
        {
            first_mode info = new first_mode();
            info.actid = System.Convert.ToUInt32(par.split(",")[0]);
            info.awdid = System.Convert.ToUInt32(par.split(",")[1]);
            GameDataManager.newActivityData._getRankAwdyb(info);
        }
        else if (type == "getFirstRankAwd")
        {
        }
        else if (type == "onClose")
        {

        }
        else if (type == "firstModTileFin")
        {
            OnGetAwdInfo();
        }
        else if (type == "spreeRadio")
        {
        }
        else if (type == "buyShopAct")
        {
            _awdInfoIdx = 0;
            int idx = 0;
            // A par that fails to parse leaves idx at 0, so pack 0 is chosen.
            int.TryParse(par, out idx);
            _awdInfoIdx = (uint)idx;
            // Opens the shop tooltip to buy one item with gold; the tpid comes from the chosen
            // pack index and the current activity.
            TempShop temp = new TempShop();
            temp.buyType = "shop";
            temp.tpid = (uint)GameDataManager.newActivityData.getCurBuyTpid((int)_awdInfoIdx, (uint)_curSelectActId);
            temp.npcid = 0;
            temp.mktp = 1;
            temp.buydata = null;
            temp.gift_cid = -1;
            temp.cnt = 1;
            temp.usegold = true;
            UIToolTipManager.Instance.ToolTipShop.Show(temp, true);
        }
        else if (type == "Active_Festival_Title")
        {
            _getAwdActAwd(par);
        }
    }

    /// <summary>
    /// For a shopping activity, returns each gift pack's drop items for the current character, or
    /// null when there is no config. Pack keys are sorted ascending first, so keys 3, 1, 2 are read
    /// as 1, 2, 3.
    /// </summary>
    protected Cross.Variant getAllNineModAwd(uint actid)
    {
        Cross.Variant outvar = new Cross.Variant();
        Cross.Variant actconf = LoadConfigManager.svrGeneralConfig.GetShoppingActConf(actid);
        if (actconf == null)
        {
            return null;
        }

        Cross.Variant tpTypeList = new Cross.Variant();
        List<int> tpTypelist = new List<int>();
        for (int i = 0; i < actconf["item"].IntKeys.Count; i++)
        {
            tpTypelist.Add(actconf["item"].IntKeys[i]);
        }

        tpTypelist.Sort();
        for (int i = 0; i < tpTypelist.Count; i++)
        {
            tpTypeList.pushBack(actconf["item"][tpTypelist[i]]);
        }

        Cross.Variant obj;
        foreach (Cross.Variant tpobj in tpTypeList._dct)
        {
            obj = LoadConfigManager.svrItemConfig.get_item_conf(tpobj["tpid"]._uint);

            // Entries whose item has no itempkg are skipped without a placeholder, so later packs
            // move up one position in the result.
            if (obj == null || !obj["conf"].ContainsKey("itempkg"))
            {
                continue;
            }
            // Uses the drop id of the first itempkg entry only.
            outvar.pushBack(LoadConfigManager.clientGeneralConfig.GetGetDropItms(obj["conf"]["itempkg"][0]["dpid"]._int, PlayerManager.characterInfo));
        }
        return outvar;
    }

    /// <summary>
    /// Expects "actid,buyid,optm": "8,2,1" claims with actid 8, buyid 2 and optm 1. Fewer than
    /// three fields do nothing, and extra fields are ignored.
    /// </summary>
    protected void _getAwdActAwd(string data)
    {
        if (data.IsNullOrEmpty())
        {
            return;
        }
        if (data.split(",").Length >= 3)
        {
            uint actid = System.Convert.ToUInt32(data.split(",")[0]);
            uint buyid = System.Convert.ToUInt32(data.split(",")[1]);
            uint optm = System.Convert.ToUInt32(data.split(",")[2]);
            GameDataManager.newActivityData.get_normal_act_awds(actid, buyid, optm);
        }
    }

    public void refreshFirModeInfo(List<first_mode> arr)
    {
        GUIManager.NewServerActive.InitDayContent(arr);
    }

    /// <summary>
    /// Sends the state and button index together as a two-element array.
    /// </summary>
    public void SetGetBtnEnable(int btnstate, int btnIndex = 0)
    {
        //设置按钮状态
        int[] param = new int[] { btnstate, btnIndex };
        GUIManager.NewServerActive.InitDayContent2(param);
    }

    private void _sendWeekInvestMsg()
    {
        GameDataManager.playerFunData.SendWeekInvestMsg();
    }

    /// <summary>
    /// Handles card and investment UI events; data is a card type, radio index, investment amount
    /// or award id, depending on type.
    /// </summary>
    public void evtCallBack(string type, int data)
    {
        switch (type)
        {
            case "get":
                {
                    GameDataManager.cardData.getAwardBytp((uint)data);
                }
                break;
            case "onRadio":
                {
                    GameDataManager.cardData.onRadioClk(data);
                    if (data == 1)
                    {
                        GameDataManager.playerFunData.sendChessMsg(1);
                    }
                    break;
                }
            case "clkpay":
                break;
            case "buyWeek":
                // The weekly investment needs at least the yb set by the zhoukatouzi common
                // config. A player with less is offered the shop on toggle 2 instead.
                if (PlayerManager.characterInfo.yb >= LoadConfigManager.clientGeneralConfig.GetCommonConf("zhoukatouzi")._int)
                {
                    UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("gamedata", "activitydata1"), _sendWeekInvestMsg, null, true, "确 定", "取 消");
                }
                else
                {
                    string str = SystemManager.database.GetLanguagePark("firstcharge", "notenoughmoney");
                    UIToolTipManager.Instance.ShowDialogTip(str, () =>
                    {
                        GUIManager.PadShop.SetCurrentToggle(2);
                        GUIManager.PadShop.ShowPad(true);
                    }, null, true, "确 定", "取 消");
                }
                break;
            case "getWeekAwd":
                GameDataManager.playerFunData.GetWeekAward();
                break;
            case "overTouziHelp":
                break;
            case "outTouziHelp":
                break;
            case "investYb":
                {
                    // data is the amount to invest and is checked against the player's yb before
                    // the request is sent.
                    if (PlayerManager.characterInfo.yb >= data)
                    {
                        GameDataManager.playerFunData.SendUplvlInvestMsg((uint)data);
                    }
                    else
                    {
                        string str2 = SystemManager.database.GetLanguagePark("firstcharge", "notenoughmoney");
                        UIToolTipManager.Instance.ShowDialogTip(str2, () =>
                        {
                            GUIManager.PadShop.SetCurrentToggle(2);
                            GUIManager.PadShop.ShowPad(true);
                        }, null, true, "确 定", "取 消");
                    }
                }
                break;
            case "SltInvChg":
                {
                }
                break;
            case "getUplvlYb":
                {
                    // Negative ids are skipped before the cast to uint.
                    if (data >= 0)
                    {
                        GameDataManager.playerFunData.GetUplvlInvestAward((uint)data);
                    }
                }
                break;
            case "toBybShop":
                {
                }
                break;
            case "onClose":
                break;
            case "askInvestYb":
                {
                    // The confirm action goes through investYb, which checks yb again, so the
                    // balance at click time decides whether the investment is sent.
                    UIToolTipManager.Instance.ShowDialogTip(
           string.Format(DebugTrace.Printf(SystemManager.database.GetLanguagePark("gamedata", "activitydata2"), data.ToString()), data),
           () =>
           {
               {
                   evtCallBack("SltInvChg", data);
                   evtCallBack("investYb", data);
               }
           }
           , null, true, "确 定", "取 消");
                }
                break;
        }
    }

    void GotoShop()
    {
    }

    /// <summary>
    /// 设置投资按钮状态
    /// </summary>
    public void setTzBtnState(int ind, int state)
    {
        // A negative index leaves both the red dot and the panel unchanged.
        if (ind < 0)
            return;

        // Slot 5 is lit only for state 1.
        ChargeBackRedTips[5] = state == 1 ? 1 : 0;
        if (GUIManager.MainGUIPanel != null)
        {
            GUIManager.MainGUIPanel.ShowUIRemind();
        }

        GUIManager.NewServerActive.InitContent6Msg(ind, state);
    }

    //设置气泡框按钮状态
    public void SetBuyTzBtnState(bool state)
    {
        GUIManager.NewServerActive.InitContent6Msg1(state);
    }

    //设置活动期天数
    public void SetDay(uint d)
    {
        GUIManager.NewServerActive.InitContent6Msg2((int)d);
    }

    //设置投资额度
    public void SetInvestInfo(int invest, int canInvest)
    {
        GUIManager.NewServerActive.InitContent4Msg1(invest.ToString(), canInvest.ToString());
    }

    //设置零转领钞卡的奖励列表
    public void setUpLvlAwdList(List<msg_noretbndyb> infos, uint inverstnum)
    {
        ChargeBackRedTips[3] = 0;
        for (int i = 0; i < infos.Count; i++)
        {
            if (inverstnum > 0 && infos[i].bndyb != 0
                && PlayerManager.characterInfo != null && PlayerManager.characterInfo.level >= infos[i].level)
            {
                ChargeBackRedTips[3] = 1;
            }
        }

        if (GUIManager.MainGUIPanel != null)
        {
            GUIManager.MainGUIPanel.ShowUIRemind();
        }

        GUIManager.NewServerActive.InitContent4Msg4(infos, inverstnum);
    }

    //设置投资信息
    public void SetInvestNumber(List<int> numarr)
    {
        GUIManager.NewServerActive.InitContent4Msg3(numarr);
    }

    //设置气泡框按钮状态
    public void SetBuySjTzBtnState(bool state)
    {
        GUIManager.NewServerActive.InitContent4Msg2(state);
    }

    public void hideRadio(uint idx)
    {
    }

    /// <summary>
    /// Converts server card records into display cards and sets each card's st by list idx. For
    /// lists 0, 1, 2 and 12 it then updates red dots and draws the matching panel. Null records
    /// still add a card with st 0, so positions match the input.
    /// </summary>
    public void _setShowData(List<msg_cards> datas, int idx)
    {
        List<msg_cards> lastData = new List<msg_cards>();
        msg_cards card = null;
        for (int i = 0; i < datas.Count; i++)
        {
            msg_cards obj = datas[i];
            card = new msg_cards();
            if (obj != null)
            {
                // btn_state on the new card says whether the record holds any cards; st, set
                // below, drives the red dots.
                if (obj.cards.Count > 0)
                {
                    card.btn_state = 1;
                }
                else
                {
                    card.btn_state = 0;
                }

                // A missing tp config gives an empty award list and a log line instead of a null
                // list.
                msg_tpawds cardConf = GameDataManager.cardData.get_tpawd((uint)obj.tp);
                if (cardConf != null)
                {
                    card.awd = cardConf.itm;
                }
                else
                {
                    card.awd = new List<msg_itm>();
                    DebugTrace.Log("cardConf = null   obj.tp == " + obj.tp + "   i  " + i + "  idx  " + idx);
                }
                card.num = obj.funcpar;
                card.tp = (uint)obj.tp;
                card.cards = obj.cards;
                card.lasttm = GameDataManager.cardData.GetActTimeStr(obj);

                int btnDesType = 2;//0 可领取 1 已领取
                if (obj.btn_state == 1)
                {
                    btnDesType = 0;
                }
                else if (obj.btn_state == -1)
                {
                    btnDesType = 1;
                }

                // For list 0, st is 1 when the player already holds cards of this type. The other
                // listed idx values copy btn_state, and unlisted ones leave st at its default.
                if (idx == 0)
                {
                    List<string> eqids = GameDataManager.cardData.getCardsByTp((uint)obj.tp);
                    card.st = 0;
                    if (eqids.Count > 0)
                    {
                        card.st = 1;
                    }
                }

                if (idx == 3)// 新服豪礼~~~~~~
                {
                    card.st = obj.btn_state;
                }
                else if (idx == 4)
                {
                    card.st = obj.btn_state;
                }
                else if (idx == 1)
                {
                    card.st = obj.btn_state;
                }
                else if (idx == 2)
                {
                    card.st = obj.btn_state;
                    // List 2 also replaces lasttm with a different time string.
                    card.lasttm = GameDataManager.cardData.getKfTimeStr2(obj);
                }
                else if (idx == 5)// 充值回馈
                {
                    card.st = obj.btn_state;
                }
                else if (idx == 6)// 投资外卡
                {
                    card.st = obj.btn_state;
                }
                else if (idx == 10)
                {
                    card.st = obj.btn_state;
                }
                else if (idx == 11)
                {
                    card.st = obj.btn_state;
                }
                else if (idx == 12)
                {
                    card.st = obj.btn_state;
                }
            }
            else
            {
                card.st = 0;
            }

            lastData.Add(card);
        }

        switch (idx)
        {
            case 0://次日送好礼

                {
                    ChargeBackRedTips[1] = 0;
                    for (int i = 0; i < lastData.Count; i++)
                    {
                        ChargeBackRedTips[1] += (lastData[i].st == 1) ? 1 : 0;
                    }

                    GUIManager.NewServerActive.InitContent2(lastData);
                }
                break;
            case 1://首充有礼

                {
                    ChargeBackRedTips[2] = 0;
                    if (lastData.Count > 0)
                    {
                        // Only the first card decides slot 2.
                        ChargeBackRedTips[2] = (lastData[0].st == 1) ? 1 : 0;
                    }

                    GUIManager.NewServerActive.InitContent3(lastData);
                }
                break;
            case 2://七日登录

                {
                    ChargeBackRedTips[4] = 0;
                    for (int i = 0; i < lastData.Count; i++)
                    {
                        ChargeBackRedTips[4] += (lastData[i].st == 1) ? 1 : 0;
                    }
                    GUIManager.NewServerActive.InitContent5(lastData);
                }
                break;
            // Lists 3, 4, 5, 6, 10 and 11 build cards but draw nothing here; only the reminder
            // refresh below runs for them.
            case 5:
                break;
            case 6:
                break;
            case 12:
                {
                    bool hasReward = false;
                    for (int i = 0; i < lastData.Count; i++)
                    {
                        if (lastData[i].st == 1)
                        {
                            hasReward = true;
                        }
                    }

                    if (hasReward)
                    {
                        GUIManager.FestivalPanel.SetRedTable(6, 1);
                    }
                    else
                    {
                        GUIManager.FestivalPanel.SetRedTable(6, 0);
                    }

                    // Festival tab 6 also shows the total consumption read from cardData.
                    GUIManager.FestivalPanel.setTotalConsume((int)GameDataManager.cardData.getTcyb_xf());
                    GUIManager.FestivalPanel.InitFestivalContent(null, lastData);
                }
                break;
        }

        if (GUIManager.MainGUIPanel != null)
        {
            GUIManager.MainGUIPanel.ShowUIRemind();
        }
    }

    public void OnGetAwardRes(msg_cards cards)
    {
    }

    public void OpenRemind(msg_cards obj)
    {
    }

    public void OpenRemindOne(List<string> obj)
    {
    }
}
