/*
 * Tracks the player's current level instance from server replies. OnEnterLvlRes sets _cur_level
 * and _in_level and resets per-entry state, and OnLeaveLvl clears them and runs a one-shot leave
 * action. Most getters read the level config through get_curr_lvl_conf, which returns null outside
 * a level. Request methods send c2s messages, and the matching handlers store the replies in
 * fields that the getters read later. enter_scritp enters an already created instance from
 * _associate_lvls when one matches the template, and otherwise asks the server to create one, so
 * that list needs to be fetched first through get_associate_lvls.
 */
using System;
using System.Collections.Generic;
using Cross;
using NetSocket;
using NetSocket.Request;

/// <summary>
/// 副本数据: 进入/离开副本, 当前副本信息, 副本内的积分/触发器, 领地
/// </summary>
public class LevelData
{
    public s2c_enter_lvl_res _cur_level = null;                 //当前所在副本
    /// <summary>
    /// Checked together with _cur_level; both are set on entry and cleared on leave.
    /// </summary>
    protected bool _in_level = false;
    /// <summary>
    /// One-shot action: OnLeaveLvl runs it once and then clears it.
    /// </summary>
    protected Action _outLevelAction = null;

    /// <summary>
    /// Filled only by OnGetAssociateLvlsRes and emptied on a team change.
    /// </summary>
    protected List<msg_lvls> _associate_lvls = new List<msg_lvls>();        //自己(队伍)已创建的副本
    protected List<int> _entered_lvls = new List<int>();                   //进入过的副本
    /// <summary>
    /// Keyed by level template id and reset to 0 on every entry.
    /// </summary>
    protected Dictionary<uint, int> _kilmon_count = new Dictionary<uint, int>();    //副本内杀怪数
    /// <summary>
    /// Null means no triggers have been received for the current level; entering or leaving resets
    /// it to null.
    /// </summary>
    protected List<tmtrigs> _tmtrigs = null;
    protected List<kmtrigs> _kmtrigs = null;
    protected s2c_lvl_pvpinfo_board_res _pvpinfo = null;
    protected s2c_get_lvlmis_res _lvlmis_data = null;
    protected Dictionary<uint, s2c_clanter_res> _clanter = new Dictionary<uint, s2c_clanter_res>();
    /// <summary>
    /// One pending callback per territory id; a second request for the same id replaces the earlier
    /// callback.
    /// </summary>
    protected Dictionary<uint, Action<s2c_clanter_res>> _clanterCallback = new Dictionary<uint, Action<s2c_clanter_res>>();

    public bool in_level
    {
        get
        {
            return _in_level;
        }
    }

    /// <summary>
    /// 当前副本的模板id
    /// </summary>
    public int Curltpid
    {
        get
        {
            // Returns 0 when no level is current.
            return _cur_level != null ? (int)_cur_level.ltpid : 0;
        }
    }

    public int current_lvl
    {
        get
        {
            return Curltpid;
        }
    }

    public uint current_diff
    {
        get
        {
            return _cur_level != null ? (uint)_cur_level.diff_lvl : 0;
        }
    }

    public s2c_enter_lvl_res get_curr_lvl_info()
    {
        return _cur_level;
    }

    /// <summary>
    /// 当前副本的配置, 不在副本中返回null
    /// </summary>
    public Variant get_curr_lvl_conf()
    {
        // Both flags are required, so the config is null between a leave and the next entry.
        if (!_in_level || _cur_level == null)
        {
            return null;
        }
        return LoadConfigManager.svrLevelConfig.get_level_data((uint)_cur_level.ltpid);
    }

    /// <summary>
    /// 进入副本
    /// </summary>
    public void enter_scritp(uint ltpid, uint npcid = 0, int diff = 1, bool isTeam = false, int costtp = 0, bool buy_enter_lvl = false, int rank = 0, uint mapid = 0)
    {
        // An existing instance of this template is entered with its own llid and stored diff_lvl,
        // so the diff argument is not used on this path.
        msg_lvls lvl = get_lvl_llid(ltpid);
        if (lvl != null)
        {
            c2s_enter_lvl msg = new c2s_enter_lvl();
            msg.tp = 1;
            msg.npcid = npcid;
            msg.llid = lvl.llid;
            msg.diff_lvl = lvl.diff_lvl;
            msg.cost_tp = (uint)costtp;
            msg.buy_enter_lvl = buy_enter_lvl;
            // mapid 0 leaves goto_map unset.
            if (mapid > 0)
            {
                msg.goto_map = mapid;
            }
            NetworkManager.ClientHandle.Send(msg);
            return;
        }
        // Otherwise the server is asked to create an instance; cost_tp is set here only when it is
        // non-zero, while the enter path always sends it.
        c2s_create_lvl request = new c2s_create_lvl();
        request.ltpid = ltpid;
        request.npcid = npcid;
        request.diff_lvl = (uint)diff;
        if (costtp != 0)
        {
            request.cost_tp = costtp;
        }
        NetworkManager.ClientHandle.Send(request);
    }

    public void OnEnterLvlRes(s2c_enter_lvl_res data)
    {
        _cur_level = data;
        _in_level = true;
        // Each template is recorded once, however often it is entered.
        if (!_entered_lvls.Contains((int)data.ltpid))
        {
            _entered_lvls.Add((int)data.ltpid);
        }
        // The kill count restarts at 0 on every entry, even when the same template is entered
        // again.
        _kilmon_count[(uint)data.ltpid] = 0;
        // Triggers and the scoreboard from an earlier level are dropped; new ones arrive through
        // the setters and the board reply.
        _tmtrigs = null;
        _kmtrigs = null;
        _pvpinfo = null;
        if (PlayerManager.Instance != null && PlayerManager.Instance.mission != null)
        {
            PlayerManager.Instance.mission.OnEnterLevel(data);
        }
    }

    /// <summary>
    /// 离开副本 (请求)
    /// </summary>
    public void leave_lvl()
    {
        c2s_leave_lvl msg = new c2s_leave_lvl();
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 点击退出副本
    /// </summary>
    public void OutLevel()
    {
        // Outside a level, no request is sent.
        if (!_in_level)
        {
            return;
        }
        leave_lvl();
    }

    /// <summary>
    /// 离开副本后要做的事
    /// </summary>
    public void SetOutLevelAction(Action act)
    {
        // Replaces any pending action; only the latest one runs.
        _outLevelAction = act;
    }

    public void OnLeaveLvl(s2c_leave_lvl data)
    {
        _in_level = false;
        _cur_level = null;
        _tmtrigs = null;
        _kmtrigs = null;
        _pvpinfo = null;
        if (_outLevelAction != null)
        {
            // The field is cleared before the action runs, so an action that registers a new one
            // keeps it for the next leave.
            Action act = _outLevelAction;
            _outLevelAction = null;
            act();
        }
        //结算面板点了下一层: 回到地图后进下一层
        if (GUIManager.CopyEndPanel.LeaveTo())
        {
            SystemManager.instance.AddComplate(() => GUIManager.pad_CopyMap.ToNextTower());
        }
    }

    /// <summary>
    /// 副本结束: 交给结算面板
    /// </summary>
    public void OnLvlFin(s2c_lvl_fin data)
    {
        if (GUIManager.CopyEndPanel != null)
        {
            //面板先打开: 结算时在打开着的子节点上点亮星星
            GUIManager.CopyEndPanel.ShowPad(true);
            GUIManager.CopyEndPanel.OnLevelFinish(get_curr_lvl_conf(), data);
        }
    }

    /// <summary>
    /// Covers templates entered this session plus those the server reported with a count above 0.
    /// </summary>
    public bool has_enter_lvl(int ltpid)
    {
        return _entered_lvls.Contains(ltpid);
    }

    /// <summary>
    /// 是否在旅行(野外挂机)副本中
    /// </summary>
    public bool in_travel_script()
    {
        Variant conf = get_curr_lvl_conf();
        // False outside a level or when the key is missing.
        return conf != null && conf.ContainsKey("travel") && conf["travel"]._bool;
    }

    /// <summary>
    /// 是否在跨服战场副本中
    /// </summary>
    public bool IsInBattleSrvLvl()
    {
        Variant conf = get_curr_lvl_conf();
        return conf != null && conf.ContainsKey("battle_srv") && conf["battle_srv"]._bool;
    }

    //======================== 已创建的副本 ========================

    /// <summary>
    /// 请求自己(tp 1)或队伍(tp 2)已创建的副本
    /// </summary>
    public void get_associate_lvls(uint tp, bool all)
    {
        c2s_get_associate_lvls msg = new c2s_get_associate_lvls();
        msg.tp = tp;
        msg.all = all;
        NetworkManager.ClientHandle.Send(msg);
    }

    public void OnGetAssociateLvlsRes(s2c_get_associate_lvls_res data)
    {
        // A null list becomes an empty one, so get_lvl_llid never meets null.
        _associate_lvls = data.lvls != null ? data.lvls : new List<msg_lvls>();
    }

    /// <summary>
    /// 已创建的该模板的副本, 没有返回null
    /// </summary>
    public msg_lvls get_lvl_llid(uint ltpid)
    {
        // The first instance with a matching template wins.
        for (int i = 0; i < _associate_lvls.Count; i++)
        {
            if (_associate_lvls[i].ltpid == ltpid)
            {
                return _associate_lvls[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 队伍变化后, 已创建的副本要重新取
    /// </summary>
    public void on_ply_teamid_chang()
    {
        // Cleared first, so until the reply arrives enter_scritp creates a new instance instead of
        // entering one from the old team; the refetch uses tp 1 with all false.
        _associate_lvls.Clear();
        get_associate_lvls(1, false);
    }

    //======================== 次数 ========================

    /// <summary>
    /// 玩家所有副本的进入次数
    /// </summary>
    public void get_ply_lvlinfo()
    {
        c2s_get_lvl_info msg = new c2s_get_lvl_info();
        NetworkManager.ClientHandle.Send(msg);
    }

    public void OnGetLvlInfoRes(s2c_get_lvl_info_res data)
    {
        if (data.lvls == null)
        {
            return;
        }
        for (int i = 0; i < data.lvls.Count; i++)
        {
            // Only templates with a count above 0 are treated as entered.
            if (data.lvls[i].cnt > 0 && !_entered_lvls.Contains((int)data.lvls[i].ltpid))
            {
                _entered_lvls.Add((int)data.lvls[i].ltpid);
            }
        }
        GameDataManager.playerEnterData.SetLevelCntInfo(data.lvls);
    }

    /// <summary>
    /// 共享次数的副本剩余次数
    /// </summary>
    public int get_lvl_residue_cnt(uint ltpid)
    {
        Variant info = GameDataManager.playerEnterData.GetLevelCntInfo(ltpid, 1);
        // Free plus bought entries, e.g. 2 free and 1 bought give 3.
        return info["free_cnt"]._int + info["buy_cnt"]._int;
    }

    /// <summary>
    /// 还可以购买的次数
    /// </summary>
    public int GetCanBuyCnt(uint ltpid)
    {
        Variant conf = LoadConfigManager.svrLevelConfig.get_level_data(ltpid);
        if (conf == null || !conf.ContainsKey("canbuy_enter_lvl_conf"))
        {
            return 0;
        }
        // Only the first entry of the buy config is read.
        Variant buyConf = conf["canbuy_enter_lvl_conf"][0];
        // Example: buycnt 3, vipbuycnt 2, a VIP player and 4 already bought give 1; with 6 bought
        // the -1 is clamped to 0.
        int max = buyConf["buycnt"]._int;
        if (buyConf.ContainsKey("vipbuycnt") && GameDataManager.vipInfoData.isVip())
        {
            max += buyConf["vipbuycnt"]._int;
        }
        int left = max - GameDataManager.playerEnterData.GetBuyCnt(ltpid);
        return left > 0 ? left : 0;
    }

    /// <summary>
    /// 副本通关奖励物品
    /// </summary>
    public Variant GetItems(int ltpid, int diff)
    {
        Variant ret = new Variant();
        Variant conf = LoadConfigManager.svrLevelConfig.get_level_data((uint)ltpid);
        // Returns an empty Variant, never null, when the config, the difficulty or the award list
        // is missing.
        if (conf == null || !conf.ContainsKey("diff_lvl"))
        {
            return ret;
        }
        Variant diffConf = PlayerEnterData.FindDiff(conf, diff);
        if (diffConf == null || !diffConf.ContainsKey("awd"))
        {
            return ret;
        }
        Variant awd = diffConf["awd"];
        for (int i = 0; i < awd.Count; i++)
        {
            ret.pushBack(awd[i]);
        }
        return ret;
    }

    //======================== 杀怪与触发器 ========================

    public void LevelKillMonster(uint mid)
    {
        if (!_in_level || _cur_level == null)
        {
            return;
        }
        uint ltpid = (uint)_cur_level.ltpid;
        int cnt;
        // TryGetValue leaves cnt at 0 for a missing key, so the first kill stores 1.
        _kilmon_count.TryGetValue(ltpid, out cnt);
        _kilmon_count[ltpid] = cnt + 1;
        //修炼副本: 杀怪数
        if (GUIManager.CopyGuidePanel.Practice.activeInHierarchy)
        {
            GUIManager.CopyGuidePanel._practiceGuide.levelKill();
        }
    }

    public int get_level_kilmon_count(uint ltpid)
    {
        int cnt;
        _kilmon_count.TryGetValue(ltpid, out cnt);
        return cnt;
    }

    /// <summary>
    /// 副本的时间触发器(阶段)
    /// </summary>
    public void SetTmtrigArr(List<tmtrigs> arr)
    {
        _tmtrigs = arr;
        if (GUIManager.CopyGuidePanel != null && GUIManager.CopyGuidePanel._battleGuide != null)
        {
            GUIManager.CopyGuidePanel._battleGuide.OnAddTrigger(arr);
        }
    }

    public void SetKillMonTrigs(List<kmtrigs> arr)
    {
        _kmtrigs = arr;
    }

    /// <summary>
    /// 杀死了触发器怪物: 对应触发器计数
    /// </summary>
    public void OnKillTrigMon(uint mid)
    {
        if (_kmtrigs == null)
        {
            return;
        }
        // Every trigger with this monster id is incremented, not just the first one.
        for (int i = 0; i < _kmtrigs.Count; i++)
        {
            if (_kmtrigs[i].mid == mid)
            {
                _kmtrigs[i].cnt++;
            }
        }
    }

    //======================== 阵营积分 ========================

    public void get_lvl_pvpinfo_pt()
    {
        c2s_get_lvl_pvpinfo_board msg = new c2s_get_lvl_pvpinfo_board();
        NetworkManager.ClientHandle.Send(msg);
    }

    public void OnLvlPvpinfoBoardRes(s2c_lvl_pvpinfo_board_res data)
    {
        _pvpinfo = data;
        // Sorted in place by descending points, so the list index is the rank that the two getters
        // below read; List.Sort does not keep the order of tied entries.
        data.infos.Sort((a, b) => b.pt.CompareTo(a.pt));
        //阵营战: 自己和阵营的积分
        if (GUIManager.CopyGuidePanel.Fight.activeInHierarchy)
        {
            GUIManager.CopyGuidePanel._fightGuide.UpdateSelfPt();
            GUIManager.CopyGuidePanel._fightGuide.UpdateCampPt();
        }
    }

    /// <summary>
    /// 自己在积分榜的名次(从1开始), 不在榜上返回 -1
    /// </summary>
    public int Get_self_campPt_rankIdx()
    {
        if (_pvpinfo == null || _pvpinfo.infos == null)
        {
            return -1;
        }
        for (int i = 0; i < _pvpinfo.infos.Count; i++)
        {
            if (_pvpinfo.infos[i].cid == PlayerManager.characterInfo.cid)
            {
                // Index 0 is reported as rank 1.
                return i + 1;
            }
        }
        return -1;
    }

    public uint GetSelfPt()
    {
        if (_pvpinfo == null || _pvpinfo.infos == null)
        {
            return 0;
        }
        for (int i = 0; i < _pvpinfo.infos.Count; i++)
        {
            if (_pvpinfo.infos[i].cid == PlayerManager.characterInfo.cid)
            {
                return _pvpinfo.infos[i].pt;
            }
        }
        // 0 is returned both when the player is absent and when the score is 0.
        return 0;
    }

    //======================== 副本任务 ========================

    public s2c_get_lvlmis_res get_lvlmis_data()
    {
        // Null until the first reply arrives.
        return _lvlmis_data;
    }

    public void OnGetLvlmisRes(s2c_get_lvlmis_res data)
    {
        _lvlmis_data = data;
    }

    //======================== 领地/城战 ========================

    /// <summary>
    /// 请求所有领地信息
    /// </summary>
    public void GetTerritory()
    {
        c2s_get_clanter_info msg = new c2s_get_clanter_info();
        // clteid 0 asks for every territory; each reply is cached by OnClanterRes without a
        // callback.
        msg.clteid = 0;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 请求某个领地的信息, 返回后回调
    /// </summary>
    public void GetClanTerrInfo(uint clteid, Action<s2c_clanter_res> callback)
    {
        // The callback is stored before sending, so the reply always finds it.
        _clanterCallback[clteid] = callback;
        c2s_get_clanter_info msg = new c2s_get_clanter_info();
        msg.clteid = clteid;
        NetworkManager.ClientHandle.Send(msg);
    }

    public void OnClanterRes(s2c_clanter_res data)
    {
        _clanter[data.clteid] = data;
        Action<s2c_clanter_res> cb;
        if (_clanterCallback.TryGetValue(data.clteid, out cb))
        {
            // The callback is removed before it runs, so it fires once and may register again.
            _clanterCallback.Remove(data.clteid);
            cb(data);
        }
    }

    /// <summary>
    /// 领地被哪个帮派占领, 没有返回0
    /// </summary>
    public int IsClanHasClte(uint clteid)
    {
        s2c_clanter_res data;
        if (_clanter.TryGetValue(clteid, out data))
        {
            // Reads only the cache, so 0 also means the territory was never fetched.
            return (int)data.clanid;
        }
        return 0;
    }

    /// <summary>
    /// 当前城战副本的信息(守方 defside)
    /// </summary>
    public Variant GetCitywarInfo()
    {
        Variant info = new Variant();
        // defside stays 0 outside a level, when the config has no clteid, or when that territory
        // is not cached.
        info["defside"] = 0;
        Variant conf = get_curr_lvl_conf();
        if (conf == null || !conf.ContainsKey("clteid"))
        {
            return info;
        }
        s2c_clanter_res data;
        if (_clanter.TryGetValue(conf["clteid"]._uint, out data))
        {
            info["defside"] = (int)data.defside;
        }
        return info;
    }
}
