/*
 * Client-side cache of the player's clan state, filled from server replies and read by the clan
 * panel. The request methods only send messages. The On...Res handlers replace or add to the
 * cached info, members, join requests, daily donation record and shop purchases, and several of
 * them refresh the panel when it is open. When the local player leaves, the base info, members and
 * self info are reset, so getBaseInfo returns null again.
 */
using System;
using System.Collections.Generic;
using Cross;
using NetSocket;
using NetSocket.Request;

/// <summary>
/// 帮派(门派)数据: 帮派信息, 自己的贡献, 捐献, 入帮申请与邀请
/// </summary>
public class ClanData
{
    protected clan_base_info _baseInfo = null;
    protected self_clan_infoC _selfInfo = new self_clan_infoC();
    protected day_recordC _dayRecord = null;
    protected List<uint> _members = new List<uint>();
    protected List<uint> _join_reqs = new List<uint>();         //入帮申请(cid)
    protected Dictionary<uint, uint> _shopBought = new Dictionary<uint, uint>();   //帮派商店今日已购买(tpid -> 数量)

    /// <summary>
    /// 自己帮派的信息, 没有帮派时为null
    /// </summary>
    public clan_base_info getBaseInfo()
    {
        return _baseInfo;
    }

    public clan_base_info GetClanBaseInfo()
    {
        return _baseInfo;
    }

    public self_clan_infoC GetSelfInfo()
    {
        return _selfInfo;
    }

    public day_recordC GetClanDayRecord()
    {
        return _dayRecord;
    }

    /// <summary>
    /// 帮派商店里这件物品今日已购买的数量
    /// </summary>
    public uint GetShopBought(uint tpid)
    {
        uint cnt;
        // TryGetValue leaves cnt at 0 for an item not bought today, so unknown ids read as 0.
        _shopBought.TryGetValue(tpid, out cnt);
        return cnt;
    }

    /// <summary>
    /// 今日俸禄是否已领取
    /// </summary>
    public bool IsGetClanDaySalary
    {
        get
        {
            return _selfInfo.salary_got;
        }
    }

    public uint clanCamp()
    {
        // Without a clan, the camp reads as 0.
        return _baseInfo != null ? _baseInfo.camp : 0;
    }

    public bool isClanPly(uint cid)
    {
        // Membership counts only while a clan is known; the member list alone is not enough.
        return _baseInfo != null && _members.Contains(cid);
    }

    /// <summary>
    /// 头顶显示的帮派名: 帮派名 + 职位
    /// </summary>
    public string GetClanHeadName(string clanname, int clanc)
    {
        if (string.IsNullOrEmpty(clanname))
        {
            return string.Empty;
        }
        // clanc selects the language key clan_<clanc>, so clanc 2 uses clan_2, and that text is
        // appended after the name.
        return clanname + SystemManager.database.GetLanguagePark("clan", "clanc_" + clanc);
    }

    //========================== 请求 ==========================

    /// <summary>
    /// 捐献 gold/yb: -1 表示不捐, itms: 捐献的物品
    /// </summary>
    public void clan_donate(int gold, int yb, List<itmsC> itms = null)
    {
        c2s_clan_donate msg = new c2s_clan_donate();
        // Only positive amounts are set, so -1 or 0 leaves the field unset.
        if (gold > 0)
        {
            msg.gold = (uint)gold;
        }
        if (yb > 0)
        {
            msg.yb = (uint)yb;
        }
        msg.itms = itms;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 取帮派列表
    /// </summary>
    public void GetClanList()
    {
        NetworkManager.ClientHandle.Send(new c2s_get_clan_list());
    }

    /// <summary>
    /// 申请加入帮派
    /// </summary>
    public void JoinClan(uint clanid)
    {
        c2s_join_clan_req msg = new c2s_join_clan_req();
        msg.clanid = clanid;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 审批入帮申请
    /// </summary>
    public void aprov_join_clan(uint cid, bool approve)
    {
        c2s_aprov_join_clan msg = new c2s_aprov_join_clan();
        msg.cid = cid;
        msg.approve = approve;
        NetworkManager.ClientHandle.Send(msg);
        // The request is removed locally right after sending, without waiting for the server
        // reply.
        remove_clan_req(cid);
    }

    public void remove_clan_req(uint cid)
    {
        _join_reqs.Remove(cid);
    }

    public List<uint> get_join_reqs()
    {
        return _join_reqs;
    }

    /// <summary>
    /// 邀请别人入帮
    /// </summary>
    public void invite_add_clan(uint cid)
    {
        c2s_invite_add_clan msg = new c2s_invite_add_clan();
        msg.cid = cid;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 同意别人的入帮邀请
    /// </summary>
    public void agreeInvite_add_clan()
    {
        c2s_invite_add_clan msg = new c2s_invite_add_clan();
        // Accepting an invite reuses the invite message with agree set and no cid assigned.
        msg.agree = true;
        NetworkManager.ClientHandle.Send(msg);
    }

    //========================== 回复 ==========================

    public void OnGetClanListRes(s2c_get_clans_list_res data)
    {
        GUIManager.ClanPanel.SetClanList(data.clans);
    }

    public void OnGetClanInfoRes(s2c_get_clan_info_res data)
    {
        _baseInfo = data.info;
        // A missing member list becomes an empty one, so Contains and Remove keep working.
        _members = data.members != null ? data.members : new List<uint>();
        _refreshPanel();
    }

    //面板开着时刷新当前页
    private void _refreshPanel()
    {
        ClanPanel panel = GUIManager.ClanPanel;
        // Only an active panel is refreshed; a hidden one is left untouched.
        if (panel.gameObject.activeSelf)
        {
            //入帮后从列表转到贡献页
            panel.SetTog(panel.curTogName == "ClanList" && _baseInfo != null ? "ClanGongXian" : panel.curTogName);
        }
    }

    public void OnGetClanSelfInfoRes(s2c_get_clan_selfinfo_res data)
    {
        if (data.info != null)
        {
            _selfInfo = data.info;
        }
        if (data.day_record != null)
        {
            _dayRecord = data.day_record;
        }
        _refreshPanel();
    }

    /// <summary>
    /// 捐献结果: 累加今日记录和贡献
    /// </summary>
    public void OnClanDonateRes(s2c_clan_donate_res data)
    {
        if (data.res != 1)
        {
            return;
        }
        uint day = (uint)DateTime.Now.Day;
        uint mon = (uint)DateTime.Now.Month;
        // A fresh daily record starts when none exists or when its day and month differ from the
        // local date. Donations therefore add up only within one calendar day.
        if (_dayRecord == null || _dayRecord.d != day || _dayRecord.mon != mon)
        {
            _dayRecord = new day_recordC();
            _dayRecord.d = day;
            _dayRecord.mon = mon;
        }
        // Example: a record with gold 100 and a reply with gold 50 leaves 150 in the record and
        // adds 50 to cur_clanagld.
        _dayRecord.gold += data.gold;
        _dayRecord.yb += data.yb;
        _selfInfo.cur_clanagld += data.gold;
        _selfInfo.cur_clanayb += data.yb;
        _selfInfo.clang += data.clang;
        _selfInfo.clana += data.clang;
        if (_baseInfo != null)
        {
            _baseInfo.clan_pt += data.clan_pt;
        }
        _refreshPanel();
    }

    /// <summary>
    /// 帮派消息: 升级被拒时提示错误码; 商店今日已购买的数量
    /// </summary>
    public void OnClanMsg(s2c_clan_msg data)
    {
        // tp 1 carries an error code shown as a tip, and tp 2 replaces the whole shop purchase
        // table.
        if (data.tp == 1)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetSystemErrorMsg(data.res), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
            return;
        }
        if (data.tp == 2)
        {
            // Clearing first means an item missing from the message reads as 0 bought afterwards.
            _shopBought.Clear();
            foreach (itmsC e in data.shop_bought)
            {
                _shopBought[e.tpid] = e.cnt;
            }
            _refreshPanel();
        }
    }

    /// <summary>
    /// 有人申请入帮
    /// </summary>
    public void OnJoinClanReq(s2c_join_clan_req data)
    {
        // Repeated requests from the same cid are kept only once.
        if (!_join_reqs.Contains(data.cid))
        {
            _join_reqs.Add(data.cid);
        }
        _refreshPanel();
    }

    /// <summary>
    /// 有人入帮/离帮
    /// </summary>
    public void OnPlJoinClan(s2c_pl_join_clan data)
    {
        if (!_members.Contains(data.cid))
        {
            _members.Add(data.cid);
        }
        // A player who has joined no longer has a pending request.
        _join_reqs.Remove(data.cid);
    }

    public void OnPlLeaveClan(s2c_pl_leave_clan data)
    {
        _members.Remove(data.cid);
        // When the leaver is the local player, all clan state returns to the no-clan state.
        if (data.cid == PlayerManager.characterInfo.cid)
        {
            _baseInfo = null;
            _members.Clear();
            _selfInfo = new self_clan_infoC();
        }
    }
}
