/*
 * Client-side store of gift-card data, kept in step with the server. Requests go out through
 * NetworkManager. OnGetCardsRes and OnFetchCardAwdRes fold the replies into the cached configs,
 * fetched types, card numbers and charge totals. _showRadio then rebuilds the list for the
 * selected option and hands it to the activity panel. onRadioClk stores the option and asks for
 * the data again, so the list appears when the reply arrives. The getters only read the cache.
 */
using System.Collections.Generic;
using NetSocket;
using NetSocket.Request;

/// <summary>
/// 礼包卡数据: 等级/活动礼包, 激活码礼包, 首充, 充值/消费累计
/// </summary>
public class CardData
{
    protected List<msg_tpawds> _tpawds = new List<msg_tpawds>();           //礼包配置
    protected List<uint> _fetched = new List<uint>();                      //已领取的礼包类型
    protected Dictionary<uint, List<string>> _cards = new Dictionary<uint, List<string>>();  //已得到的卡号
    protected uint _tcyb = 0;               //累计充值元宝
    protected uint _tcyb_xf = 0;            //累计消费元宝
    protected bool _fstChargeGet = false;   //首充礼包已领取
    protected int _radio = 0;               //投资界面选中的选项

    /// <summary>
    /// 进入游戏后请求礼包数据
    /// </summary>
    public void initCardData()
    {
        c2s_get_cards msg = new c2s_get_cards();
        // tp 0 asks for the general card data, while initTZAwd sends the same request with tp 1.
        msg.tp = 0;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 请求投资(tz)礼包数据
    /// </summary>
    public void initTZAwd()
    {
        c2s_get_cards msg = new c2s_get_cards();
        msg.tp = 1;
        NetworkManager.ClientHandle.Send(msg);
    }

    public void OnGetCardsRes(s2c_get_cards_res data)
    {
        if (data.tpawds != null)
        {
            _tpawds = data.tpawds;
        }
        if (data.fetched != null)
        {
            _fetched = data.fetched;
        }
        if (data.cards != null)
        {
            for (int i = 0; i < data.cards.Count; i++)
            {
                // Only the types present in the reply are replaced. Other cached types keep their
                // card numbers, and ids are stored as strings.
                _cards[data.cards[i].tp] = data.cards[i].ids.ConvertAll(id => id.ToString());
            }
        }
        // The totals and the first-charge flag are always overwritten, unlike the lists above,
        // which keep their old value when the reply omits them.
        _tcyb = data.tcyb;
        _tcyb_xf = data.tcyb_xf;
        _fstChargeGet = data.fstcharge;
        _showRadio();
    }

    /// <summary>
    /// 选中的选项所列的卡(功能类型即选项): 要消费的元宝(配置的 funcpar), 状态 1 可领取 -1 已领取 0 未达成(等级或消费不够)
    /// </summary>
    void _showRadio()
    {
        List<msg_cards> datas = new List<msg_cards>();
        for (int i = 0; i < _tpawds.Count; i++)
        {
            // Option 0 lists nothing. Otherwise only configs whose function type equals the
            // selected option pass.
            if (_radio == 0 || _tpawds[i].functp != _radio)
            {
                continue;
            }
            msg_cards card = new msg_cards();
            card.tp = _tpawds[i].tp;
            Cross.Variant conf = LoadConfigManager.svrGeneralConfig.GetCard(card.tp);
            // Without a config entry or a funcpar key, the spend threshold falls back to 0.
            card.funcpar = conf != null && conf.ContainsKey("funcpar") ? conf["funcpar"]._int : 0;
            // Fetched takes priority; otherwise both spend and level must be met. Example: funcpar
            // 500, spent 600, required level 30 and player level 25 gives 0.
            card.btn_state = _fetched.Contains(card.tp) ? -1 : (_tcyb_xf >= card.funcpar && PlayerManager.characterInfo.level >= _tpawds[i].lvl ? 1 : 0);
            card.cards = new List<uint>();
            datas.Add(card);
        }
        if (datas.Count > 0)
        {
            GameDataManager.lguiNewKfActivityData._setShowData(datas, _radio);
        }
    }

    /// <summary>
    /// 特殊礼包(带功能类型的)
    /// </summary>
    public List<msg_tpawds> get_special_cards()
    {
        List<msg_tpawds> ret = new List<msg_tpawds>();
        for (int i = 0; i < _tpawds.Count; i++)
        {
            if (_tpawds[i].functp > 0)
            {
                ret.Add(_tpawds[i]);
            }
        }
        return ret;
    }

    public List<msg_tpawds> get_normal_cards()
    {
        List<msg_tpawds> ret = new List<msg_tpawds>();
        for (int i = 0; i < _tpawds.Count; i++)
        {
            if (_tpawds[i].functp == 0)
            {
                ret.Add(_tpawds[i]);
            }
        }
        return ret;
    }

    public msg_tpawds get_tpawd(uint tp)
    {
        for (int i = 0; i < _tpawds.Count; i++)
        {
            if (_tpawds[i].tp == tp)
            {
                return _tpawds[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 礼包是否已领取: 1 已领取, 0 未领取
    /// </summary>
    public uint is_card_fetched(uint tp)
    {
        return _fetched.Contains(tp) ? 1u : 0u;
    }

    public List<string> getCardsByTp(uint tp)
    {
        List<string> ids;
        if (_cards.TryGetValue(tp, out ids))
        {
            return ids;
        }
        // An unknown type yields a new empty list. A known type returns the cached list itself, so
        // a caller who changes it changes the cache.
        return new List<string>();
    }

    /// <summary>
    /// 用激活码领取礼包
    /// </summary>
    public void FetchItmCard(string code)
    {
        if (string.IsNullOrEmpty(code))
        {
            return;
        }
        c2s_fetch_itm_card msg = new c2s_fetch_itm_card();
        msg.code = code;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 领取某类礼包
    /// </summary>
    public void getAwardBytp(uint tp)
    {
        c2s_fetch_card_awd msg = new c2s_fetch_card_awd();
        msg.tp = tp;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 领取邮件中的卡号礼包(卡类型)
    /// </summary>
    public void php_get_card_id(uint tp)
    {
        getAwardBytp(tp);
    }

    public void OnFetchCardAwdRes(s2c_fetch_card_awd_res data)
    {
        // A negative result is an error code shown as a mid-screen tip. Any other result except 1
        // is ignored without a message.
        if (data.res < 0)
        {
            //失败时服务器给的是错误码(激活码已用, 无效)
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetSystemErrorMsg(data.res), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
            return;
        }
        if (data.res != 1)
        {
            return;
        }
        if (!_fetched.Contains(data.tp))
        {
            _fetched.Add(data.tp);
        }
        if (data.ids != null)
        {
            _cards[data.tp] = data.ids.ConvertAll(id => id.ToString());
        }
        // Type 0 is the first-charge gift, so fetching it also sets the flag that eventFstChargeCB
        // checks.
        if (data.tp == 0)
        {
            _fstChargeGet = true;
        }
        _showRadio();
    }

    /// <summary>
    /// 选中一个选项: 取卡的数据, 返回后列出这个选项的卡
    /// </summary>
    public void onRadioClk(int idx)
    {
        _radio = idx;
        initCardData();
    }

    /// <summary>
    /// 活动礼包的剩余时间说明
    /// </summary>
    public string GetActTimeStr(msg_cards card)
    {
        msg_tpawds conf = get_tpawd((uint)card.tp);
        if (conf == null || conf.fintm == 0)
        {
            return string.Empty;
        }
        return _timeStr((long)conf.fintm);
    }

    /// <summary>
    /// 开服活动的剩余时间说明(从活动开始时间算起)
    /// </summary>
    public string getKfTimeStr2(msg_cards card)
    {
        msg_tpawds conf = get_tpawd((uint)card.tp);
        if (conf == null || conf.fintm == 0)
        {
            return string.Empty;
        }
        // Server time is divided by 1000 to compare it with acttm and fintm in seconds. Before
        // acttm, the start time is shown instead of a countdown.
        long now = NetSocket.Connection.cur_server_tm / 1000;
        if (now < conf.acttm)
        {
            return GameDataManager.lguiNewKfActivityData.TimeStampToTime(conf.acttm, false);
        }
        return _timeStr((long)conf.fintm);
    }

    string _timeStr(long fintm)
    {
        long left = fintm - NetSocket.Connection.cur_server_tm / 1000;
        // Zero or negative time left returns the localized activity-over text.
        if (left <= 0)
        {
            return SystemManager.database.GetLanguagePark("gamedata", "actover");
        }
        // Example: 93784 seconds left gives 1 day; 93784 % 86400 = 7384 gives 2 hours; 93784 %
        // 3600 = 184 gives 3 minutes. The result is "1d 2h 3m", and leftover seconds are dropped.
        long day = left / 86400;
        long hour = left % 86400 / 3600;
        long min = left % 3600 / 60;
        return day + "d " + hour + "h " + min + "m";
    }

    public uint getTcyb()
    {
        return _tcyb;
    }

    public uint getTcyb_xf()
    {
        return _tcyb_xf;
    }

    public bool IsFirstChargeGet()
    {
        return _fstChargeGet;
    }

    /// <summary>
    /// 首充界面事件: getgift 领取首充礼包
    /// </summary>
    public void eventFstChargeCB(string evt)
    {
        // Only the getgift event sends a claim, and only while the first-charge gift is not known
        // to be fetched.
        if (evt == "getgift" && !_fstChargeGet)
        {
            getAwardBytp(0);
        }
    }
}
