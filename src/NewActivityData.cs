/*
 * Keeps the client-side cache of activity data and builds the requests for it. Requests go out
 * through NetworkManager.ClientHandle. The reply arrives in OnGetRactRes, which merges award
 * activities, rank activities, ybract rank activities and shop purchase lists into four
 * dictionaries keyed by activity id, then asks lguiNewKfActivityData to refresh. The getters and
 * display helpers read those dictionaries, so they return null or defaults until a reply has been
 * merged.
 */
using System.Collections.Generic;
using Cross;
using NetSocket;
using NetSocket.Request;

/// <summary>
/// 开服/运营活动数据: 领奖活动, 排行活动, 元宝排行, 限购商店
/// </summary>
public class NewActivityData
{
    public string TYPE_SHOPPING = "shoppingact";        //限购商店
    public string TYPE_RANKACT = "rankact";             //排行活动
    public string TYPE_YBACT = "ybract";                //元宝排行活动

    /// <summary>
    /// Per-item states returned by GetContinueLoginData and getBuyBtnState; getBuyBtnState reuses
    /// STATE_CAN_GET to mean buyable and STATE_GOT to mean bought.
    /// </summary>
    public const uint STATE_NONE = 0;
    public const uint STATE_CAN_GET = 1;
    public const uint STATE_GOT = 2;

    /// <summary>
    /// These caches are filled only by OnGetRactRes. Each reply overwrites entries with the same id
    /// and never removes any, so an activity missing from a later reply keeps its old data.
    /// </summary>
    protected Dictionary<uint, awdacts> _awdacts = new Dictionary<uint, awdacts>();
    protected Dictionary<uint, third_mode> _rankacts = new Dictionary<uint, third_mode>();
    protected Dictionary<uint, ybract> _ybracts = new Dictionary<uint, ybract>();
    /// <summary>
    /// Maps an activity id to the list of bought item indices (idx) sent by the server.
    /// </summary>
    protected Dictionary<uint, List<uint>> _shopBought = new Dictionary<uint, List<uint>>();

    /// <summary>
    /// 请求账号首次激活时间(开服活动从这时算起)
    /// </summary>
    public void get_firstracttm()
    {
        // tp 0 asks only for the first activation time; flush_normal_act uses tp 1 with an actid
        // to ask for one activity.
        c2s_get_ract msg = new c2s_get_ract();
        msg.tp = 0;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 刷新一个活动的数据
    /// </summary>
    public void flush_normal_act(uint actid)
    {
        c2s_get_ract msg = new c2s_get_ract();
        msg.tp = 1;
        msg.actid = actid;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 活动数据返回: 领奖活动, 排行/元宝排行活动的名次, 限购商店
    /// </summary>
    public void OnGetRactRes(s2c_get_ract_res data)
    {
        // A zero firstracttm means the reply carries no activation time, so the stored value is
        // kept.
        if (data.firstracttm > 0)
        {
            GameDataManager.activityData.firstracttmt = data.firstracttm;
        }
        if (PlayerManager.characterInfo.serverTime == 0)
        {
            //进入游戏后第一次收到活动数据的时间: 今日在线从这时算起
            PlayerManager.characterInfo.serverTime = NetSocket.Connection.cur_server_tm;
        }
        if (data.awdacts != null)
        {
            for (int i = 0; i < data.awdacts.Count; i++)
            {
                // Assigning by key replaces an existing entry instead of throwing on a duplicate
                // id; if one reply holds the same actid twice, the last one wins.
                _awdacts[data.awdacts[i].actid] = data.awdacts[i];
            }
        }
        if (data.rankacts != null)
        {
            for (int i = 0; i < data.rankacts.Count; i++)
            {
                _rankacts[data.rankacts[i].ractid] = data.rankacts[i];
            }
        }
        if (data.ybracts != null)
        {
            for (int i = 0; i < data.ybracts.Count; i++)
            {
                _ybracts[data.ybracts[i].ractid] = data.ybracts[i];
            }
        }
        if (data.shopbuy != null)
        {
            for (int i = 0; i < data.shopbuy.Count; i++)
            {
                // The whole bought list for the activity is replaced, not merged with the old one.
                _shopBought[data.shopbuy[i].actid] = data.shopbuy[i].idx;
            }
        }
        // The refresh runs after all four caches are updated, so the UI reads them together.
        GameDataManager.lguiNewKfActivityData.OnGetAwdInfo();
    }

    /// <summary>
    /// 客户端配置中的开服活动列表(type, id)
    /// </summary>
    public Variant getOpenKFActCliConf()
    {
        return LoadConfigManager.clientGeneralConfig.GetKfActConf();
    }

    /// <summary>
    /// TryGetValue leaves info null for an unknown id, so callers get null rather than an
    /// exception.
    /// </summary>
    public awdacts GetAwdActInfo(uint actid)
    {
        awdacts info;
        _awdacts.TryGetValue(actid, out info);
        return info;
    }

    public third_mode GetRankInfo(int actid)
    {
        third_mode info;
        _rankacts.TryGetValue((uint)actid, out info);
        return info;
    }

    public ybract GetYbRankInfo(int actid)
    {
        ybract info;
        _ybracts.TryGetValue((uint)actid, out info);
        return info;
    }

    /// <summary>
    /// 连续登录活动每天的状态: 0 未达成, 1 可领取, 2 已领取; 没有数据返回null
    /// </summary>
    public List<int> GetContinueLoginData(int actid, int days)
    {
        // Builds one state per day from 1 to days by finding the award whose tid equals that day;
        // selfgot takes precedence over canGet. For example, days 3 with an award for tid 1 that
        // has selfgot and one for tid 3 that has canGet gives [2, 0, 1]. Days with no award stay
        // 0, and a days value of 0 or less gives an empty list.
        awdacts info = GetAwdActInfo((uint)actid);
        if (info == null || info.awds == null)
        {
            return null;
        }
        List<int> states = new List<int>();
        for (int d = 1; d <= days; d++)
        {
            int state = (int)STATE_NONE;
            for (int i = 0; i < info.awds.Count; i++)
            {
                if (info.awds[i].tid == d)
                {
                    state = info.awds[i].selfgot ? (int)STATE_GOT : info.awds[i].canGet ? (int)STATE_CAN_GET : (int)STATE_NONE;
                    break;
                }
            }
            states.Add(state);
        }
        return states;
    }

    /// <summary>
    /// 第一种显示方式(奖励列表)
    /// </summary>
    public void _refershFirMode(awdacts awards, string type, int actid)
    {
        // Passes the formatted award list straight to the panel; _refreshSecMode does the same
        // after filling in the count strings.
        GameDataManager.lguiNewKfActivityData.refreshFirModeInfo(_formatAwds(awards, (uint)actid));
    }

    /// <summary>
    /// 第二种显示方式(带剩余数量的奖励列表)
    /// </summary>
    public void _refreshSecMode(awdacts awards, string type, int actid)
    {
        // Fills the string forms of left_cnt and mon_cnt on the entries that _formatAwds returned.
        List<first_mode> arr = _formatAwds(awards, (uint)actid);
        for (int i = 0; i < arr.Count; i++)
        {
            arr[i].left_cnt_str = arr[i].left_cnt.ToString();
            arr[i].mon_cnt_str = arr[i].mon_cnt.ToString();
        }
        GameDataManager.lguiNewKfActivityData.refreshFirModeInfo(arr);
    }

    List<first_mode> _formatAwds(awdacts awards, uint actid)
    {
        List<first_mode> arr = new List<first_mode>();
        // A null awards object or a null award list gives an empty list, so callers can loop
        // without checks.
        if (awards == null || awards.awds == null)
        {
            return arr;
        }
        for (int i = 0; i < awards.awds.Count; i++)
        {
            first_mode m = awards.awds[i];
            // Stamps actid on each entry so claim methods such as _getRankAwd can send it back
            // with info.actid.
            m.actid = actid;
            arr.Add(m);
        }
        return arr;
    }

    /// <summary>
    /// 限购商品按钮状态: 1 可购买, 2 已购买
    /// </summary>
    public int getBuyBtnState(uint idx, uint actid)
    {
        List<uint> bought;
        // An activity with no purchase record, or whose list lacks idx, counts as buyable (1).
        // Only a listed idx reports 2.
        if (_shopBought.TryGetValue(actid, out bought) && bought.Contains(idx))
        {
            return (int)STATE_GOT;
        }
        return (int)STATE_CAN_GET;
    }

    /// <summary>
    /// 限购商店第idx档的物品
    /// </summary>
    public int getCurBuyTpid(int idx, uint actid)
    {
        Variant conf = LoadConfigManager.svrGeneralConfig.GetShoppingActConf(actid);
        if (conf == null || !conf.ContainsKey("item"))
        {
            return 0;
        }
        // Item entries are ordered by sorted integer key, so idx is a position, not a key. For
        // example, keys 3, 10 and 7 sort to 3, 7, 10, and idx 1 picks key 7.
        List<int> keys = new List<int>(conf["item"].IntKeys);
        keys.Sort();
        // A missing config, a missing item node or an out-of-range idx all return 0.
        if (idx < 0 || idx >= keys.Count)
        {
            return 0;
        }
        return conf["item"][keys[idx]]["tpid"]._int;
    }

    /// <summary>
    /// 领取当前领奖活动的奖励
    /// </summary>
    public void get_normal_act_awds()
    {
        // Claims for the activity currently selected in the panel, with buyid and optm both 0.
        get_normal_act_awds((uint)GameDataManager.lguiNewKfActivityData._curSelectActId, 0, 0);
    }

    public void get_normal_act_awds(uint actid, uint buyid, uint optm)
    {
        c2s_get_ract_awd msg = new c2s_get_ract_awd();
        // tp selects the kind of claim: 1 is an award activity (awdid carries buyid), 2 a rank
        // activity, and 3 a ybract rank activity.
        msg.tp = 1;
        msg.actid = actid;
        msg.awdid = buyid;
        msg.optm = optm;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 领取排行活动奖励
    /// </summary>
    public void _getRankAwd(first_mode info)
    {
        c2s_get_ract_awd msg = new c2s_get_ract_awd();
        msg.tp = 2;
        msg.actid = info.actid;
        msg.awdid = info.awdid;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 领取元宝排行活动奖励
    /// </summary>
    public void _getRankAwdyb(first_mode info)
    {
        c2s_get_ract_awd msg = new c2s_get_ract_awd();
        msg.tp = 3;
        msg.actid = info.actid;
        msg.awdid = info.awdid;
        NetworkManager.ClientHandle.Send(msg);
    }
}
