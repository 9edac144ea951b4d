/*
 * Keeps the client's view of missions. Accepted missions live in misacept with their goals and
 * progress, keyed by int id; submitted ids are in _finished, completed target points in _finTars,
 * and offers in acceptable_mis. Requests go out as c2s_ messages, and the On…Res handlers update
 * these collections from server replies and then call _refresh, which has the player's mission
 * component redraw (for one mission id, or 0). is_mis_complete works out completion from goals,
 * progress, bag counts, entered levels and target points, and is cached in each entry's isComplete
 * when it is added or its progress changes.
 */
using System.Collections.Generic;
using Cross;
using NetSocket;
using NetSocket.Request;

/// <summary>
/// 任务数据: 已接任务及进度, 已完成任务, 可接任务, 任务目标点
/// 已接任务 misacept: 任务id → { misid, configdata(任务配置), goal(任务目标), data(进度: km 杀怪, colm 采集, fintm 限时...) }
/// </summary>
public class MissionData
{
    /// <summary>
    /// Values returned by get_mis_state.
    /// </summary>
    public const int STATE_NONE = 0;        //未接
    public const int STATE_DOING = 1;       //进行中
    public const int STATE_COMPLETE = 2;    //可提交
    public const int STATE_FINISHED = 3;    //已提交

    public Variant misacept = new Variant();
    public List<Variant> acceptable_mis = new List<Variant>();
    protected List<uint> _finished = new List<uint>();          //已完成(提交)的任务
    protected List<uint> _finTars = new List<uint>();           //已完成的任务目标点
    /// <summary>
    /// Returned by get_mis_cgoal_arr as is.
    /// </summary>
    protected Variant _cgoal = new Variant();                   //客户端目标完成情况
    /// <summary>
    /// Operate goal states by operate name; get_mis_operate creates them on first use.
    /// </summary>
    protected Dictionary<string, Variant> _operates = new Dictionary<string, Variant>();
    protected Dictionary<int, Variant> _qa = new Dictionary<int, Variant>();

    public MissionData()
    {
        // misacept uses int keys (mission ids cast to int); _cgoal uses string keys.
        misacept.setToIntkeyDct();
        _cgoal.setToDct();
    }

    protected Variant _conf(uint misid)
    {
        // The config depends on the player's camp as well as the mission id.
        return LoadConfigManager.svrMissionConfig.get_mission_conf(misid, PlayerManager.characterInfo.camp);
    }

    /// <summary>
    /// 加入一个已接任务
    /// </summary>
    protected Variant _addAccepted(uint misid, Variant data)
    {
        // Without a config the mission is not added and null is returned.
        Variant conf = _conf(misid);
        if (conf == null)
        {
            return null;
        }
        Variant mis = new Variant();
        mis["misid"] = misid;
        mis["configdata"] = conf;
        // Only goal index 0 is used for a newly added mission.
        mis["goal"] = get_mission_goal(conf, 0);
        // A given data Variant is stored as is, so the caller's object becomes the progress entry.
        Variant d = data != null ? data : new Variant();
        d.setToDct();
        //刚接的任务: 杀怪进度从0开始
        if (!d.ContainsKey("km") && mis["goal"].ContainsKey("kilmon"))
        {
            d["km"] = new Variant();
            foreach (Variant k in mis["goal"]["kilmon"]._arr)
            {
                Variant p = new Variant();
                p["monid"] = k["monid"]._uint;
                p["cnt"] = 0u;
                d["km"].pushBack(p);
            }
        }
        mis["data"] = d;
        // Stored before the completion check, because is_mis_complete reads the entry back from
        // misacept.
        misacept[(int)misid] = mis;
        mis["isComplete"] = is_mis_complete(misid);
        return mis;
    }

    /// <summary>
    /// 进入游戏时的已接任务: [{ id, data }]
    /// </summary>
    public void set_accepted_mis(Variant list)
    {
        // Replaces the whole store, so missions from before are dropped even when list is null.
        misacept = new Variant();
        misacept.setToIntkeyDct();
        if (list == null || list._arr == null)
        {
            return;
        }
        for (int i = 0; i < list._arr.Count; i++)
        {
            Variant m = list._arr[i];
            // Entries whose config is missing are skipped by _addAccepted.
            _addAccepted(m["id"]._uint, m.ContainsKey("data") ? m["data"] : null);
        }
    }

    public Variant get_accept_mis_info(uint misid)
    {
        return misacept[(int)misid];
    }

    public bool is_accepted_mis(uint misid)
    {
        return misacept.ContainsKey((int)misid);
    }

    public bool is_mis_has_complete(uint misid)
    {
        return _finished.Contains(misid);
    }

    /// <summary>
    /// 任务目标(分职业的用 carr_goal)
    /// </summary>
    public Variant get_mission_goal(Variant conf, int idx)
    {
        if (conf == null)
        {
            return new Variant();
        }
        // carr_goal, when present, is indexed by the player's carr; an array of goals is indexed
        // by idx; anything missing gives an empty Variant, not null.
        Variant goals = conf["carr_goal"] != null ? conf["carr_goal"][PlayerManager.characterInfo.carr] : conf["goal"];
        if (goals == null)
        {
            return new Variant();
        }
        if (goals.isArr)
        {
            return goals[idx] != null ? goals[idx] : new Variant();
        }
        return goals;
    }

    /// <summary>
    /// 已接任务的目标都达成了
    /// </summary>
    public bool is_mis_complete(uint misid)
    {
        Variant mis = get_accept_mis_info(misid);
        if (mis == null)
        {
            return false;
        }
        Variant goals = mis["goal"];
        Variant data = mis["data"];
        //对话目标: 在那个npc处交付时才达成
        if (goals.ContainsKey("talknpc") && goals["talknpc"]._int > 0)
        {
            return false;
        }
        if (goals.ContainsKey("kilmon"))
        {
            for (int i = 0; i < goals["kilmon"].Count; i++)
            {
                Variant kilmon = goals["kilmon"][i];
                // Kill goals are matched to progress by monid; a monster with no progress entry
                // counts as 0, so goal cnt 10 with km cnt 7 is not complete.
                if (_getKmCnt(data, kilmon["monid"]._int) < kilmon["cnt"]._int)
                {
                    return false;
                }
            }
        }
        if (goals.ContainsKey("ownitm"))
        {
            for (int i = 0; i < goals["ownitm"].Count; i++)
            {
                Variant ownitm = goals["ownitm"][i];
                // Item goals read the current bag count, not the stored progress.
                if (PlayerManager.bagPacks.GetItemCount(ownitm["tpid"]._int) < ownitm["cnt"]._int)
                {
                    return false;
                }
            }
        }
        if (goals.ContainsKey("colmon"))
        {
            for (int i = 0; i < goals["colmon"].Count; i++)
            {
                // Collect progress is matched to goals by position i, not by id.
                Variant colm = data.ContainsKey("colm") ? data["colm"][i] : null;
                if (colm == null || colm["cnt"]._int < goals["colmon"][i]["cnt"]._int)
                {
                    return false;
                }
            }
        }
        if (goals.ContainsKey("enterlvl") && !GameDataManager.levelData.has_enter_lvl(goals["enterlvl"]._int))
        {
            return false;
        }
        // One completed target point among the listed ones is enough.
        if (goals.ContainsKey("mis_tar"))
        {
            bool tarDone = false;
            for (int i = 0; i < goals["mis_tar"].Count; i++)
            {
                if (isMissTarComplete(goals["mis_tar"][i]._uint))
                {
                    tarDone = true;
                }
            }
            if (!tarDone)
            {
                return false;
            }
        }
        return true;
    }

    static int _getKmCnt(Variant data, int monid)
    {
        if (data == null || !data.ContainsKey("km"))
        {
            return 0;
        }
        for (int i = 0; i < data["km"].Count; i++)
        {
            // The first entry with this monid wins.
            if (data["km"][i]["monid"]._int == monid)
            {
                return data["km"][i]["cnt"]._int;
            }
        }
        return 0;
    }

    /// <summary>
    /// 任务状态: 0 未接, 1 进行中, 2 可提交, 3 已完成
    /// </summary>
    public int get_mis_state(uint misid)
    {
        // Submitted is checked first, so a submitted id reports STATE_FINISHED even if it is still
        // in misacept.
        if (is_mis_has_complete(misid))
        {
            return STATE_FINISHED;
        }
        if (!is_accepted_mis(misid))
        {
            return STATE_NONE;
        }
        return is_mis_complete(misid) ? STATE_COMPLETE : STATE_DOING;
    }

    /// <summary>
    /// 任务线(Const.MISS_LINE)
    /// </summary>
    public int get_mis_type(int misid)
    {
        Variant conf = _conf((uint)misid);
        // 0 when the mission or its misline is missing.
        if (conf == null || !conf.ContainsKey("misline"))
        {
            return 0;
        }
        return conf["misline"]._int;
    }

    /// <summary>
    /// 支线任务的分类(extp)
    /// </summary>
    public int get_Exmis_type(int misid)
    {
        Variant conf = _conf((uint)misid);
        // 0 when the mission or its extp is missing.
        if (conf == null || !conf.ContainsKey("extp"))
        {
            return 0;
        }
        return conf["extp"]._int;
    }

    public Variant get_mis_award(uint misid)
    {
        Variant conf = _conf(misid);
        return conf != null ? conf["awards"] : null;
    }

    /// <summary>
    /// 完成后不用找npc就能提交
    /// </summary>
    public bool IsMIsCanAutocommit(uint misid)
    {
        Variant conf = _conf(misid);
        if (conf == null || !is_mis_complete(misid))
        {
            return false;
        }
        // Auto commit is allowed when awards has no npc or the npc id is 0 or less.
        return !conf["awards"].ContainsKey("npc") || conf["awards"]["npc"]._int <= 0;
    }

    /// <summary>
    /// 日常(rmis)任务是否还能接
    /// </summary>
    public bool is_can_accept_able_rmis(Variant conf)
    {
        // Missions without an rmis key are always acceptable here.
        if (conf == null || !conf.ContainsKey("rmis"))
        {
            return true;
        }
        return GameDataManager.rmissionData.IsRmisCanAccept(conf["rmis"]._int);
    }

    /// <summary>
    /// 已接的该任务可以放弃(配置 cant_abord 为 1 的不能放弃)
    /// </summary>
    public bool is_cant_abord_mis(int misid, Variant conf)
    {
        if (!is_accepted_mis((uint)misid))
        {
            return false;
        }
        if (conf == null)
        {
            conf = _conf((uint)misid);
        }
        // True when the mission is accepted and cant_abord is not 1, or when no config is found;
        // false when it is not accepted.
        return conf == null || !conf.ContainsKey("cant_abord") || conf["cant_abord"]._int != 1;
    }

    //======================== 请求 ========================

    /// <summary>
    /// 提交任务 auto: 自动提交, usebyb: 用元宝完成
    /// </summary>
    public void comit_mis(uint misid, bool auto = false, bool usebyb = false)
    {
        c2s_comit_mis msg = new c2s_comit_mis();
        msg.misid = misid;
        msg.auto = auto;
        msg.usebyb = usebyb;
        NetworkManager.ClientHandle.Send(msg);
    }

    public void AbordMis(int misid)
    {
        c2s_abord_mis msg = new c2s_abord_mis();
        msg.misid = (uint)misid;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 请求各任务线的可接任务
    /// </summary>
    public void read_current_map_mis_line(uint line)
    {
        c2s_get_mis_line_state msg = new c2s_get_mis_line_state();
        msg.line = line;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 请求任务目标点与已完成任务(与服务器同步)
    /// </summary>
    public void CogradientMissTarData()
    {
        c2s_get_fined_mis_state msg = new c2s_get_fined_mis_state();
        NetworkManager.ClientHandle.Send(msg);
    }

    //======================== 回复 ========================

    public void OnAcceptMisRes(s2c_accept_mis_res data)
    {
        // The AI manager hears about failures too, before the failure return.
        if (PlayController.Instance != null)
        {
            PlayController.Instance.components.aiMgr.onAcceptMis(data.misid, data.res == 1);
        }
        if (data.res != 1)
        {
            return;
        }
        // Null data starts kill progress at zero; the mission then leaves the acceptable list.
        _addAccepted(data.misid, null);
        _removeAcceptable(data.misid);
        _refresh(data.misid);
    }

    public void OnComitMisRes(s2c_comit_mis_res data)
    {
        if (data.res != 1)
        {
            return;
        }
        // Drops the submitted mission from misacept through its _uintdct store.
        misacept._uintdct.Remove((int)data.misid);
        // Keeps _finished free of duplicates when a submit reply repeats.
        if (!_finished.Contains(data.misid))
        {
            _finished.Add(data.misid);
        }
        _refresh(0);
        if (PlayController.Instance != null)
        {
            PlayController.Instance.components.aiMgr.onCommitMis(data.misid, true);
        }
    }

    public void OnAbordMisRes(s2c_abord_mis_res data)
    {
        // Removed without checking a result code.
        misacept._uintdct.Remove((int)data.misid);
        _refresh(0);
    }

    /// <summary>
    /// 任务进度改变
    /// </summary>
    public void OnMisDataModify(s2c_mis_data_modify data)
    {
        Variant mis = get_accept_mis_info(data.misid);
        if (mis == null)
        {
            return;
        }
        // A list in the message replaces the old one entirely; a null list leaves the old progress
        // as it was.
        if (data.km != null)
        {
            mis["data"]["km"] = _progToVariant(data.km, "monid");
        }
        if (data.colm != null)
        {
            mis["data"]["colm"] = _progToVariant(data.colm, "id");
        }
        // The cached flag is recomputed from the new progress.
        mis["isComplete"] = is_mis_complete(data.misid);
        _refresh(data.misid);
    }

    /// <summary>
    /// Example: [{id 101, cnt 3}] with idKey "monid" becomes [{monid 101, cnt 3}].
    /// </summary>
    static Variant _progToVariant(List<msg_mis_prog> list, string idKey)
    {
        Variant arr = new Variant();
        for (int i = 0; i < list.Count; i++)
        {
            Variant p = new Variant();
            p[idKey] = list[i].id;
            p["cnt"] = list[i].cnt;
            arr.pushBack(p);
        }
        return arr;
    }

    public void OnGetFinedMisStateRes(s2c_get_fined_mis_state_res data)
    {
        if (data.fined != null)
        {
            // The server lists take over by reference; a null list keeps the old one.
            _finished = data.fined;
        }
        if (data.fintars != null)
        {
            _finTars = data.fintars;
        }
        _refresh(0);
    }

    /// <summary>
    /// 各任务线的下一个可接任务
    /// </summary>
    public void OnGetMisLineStateRes(s2c_get_mis_line_state_res data)
    {
        // Rebuilt on every reply; ids with no config, or already accepted or submitted, are left
        // out.
        acceptable_mis = new List<Variant>();
        if (data.misids != null)
        {
            for (int i = 0; i < data.misids.Count; i++)
            {
                Variant conf = _conf(data.misids[i]);
                if (conf != null && !is_accepted_mis(data.misids[i]) && !is_mis_has_complete(data.misids[i]))
                {
                    acceptable_mis.Add(conf);
                }
            }
        }
        _refresh(0);
    }

    void _removeAcceptable(uint misid)
    {
        // Walks backwards so RemoveAt doesn't skip entries, and removes every copy of the id.
        for (int i = acceptable_mis.Count - 1; i >= 0; i--)
        {
            if (acceptable_mis[i]["id"]._uint == misid)
            {
                acceptable_mis.RemoveAt(i);
            }
        }
    }

    void _refresh(uint misid)
    {
        // Without a player or mission component the data changes but nothing is redrawn.
        if (PlayerManager.Instance != null && PlayerManager.Instance.mission != null)
        {
            PlayerManager.Instance.mission.setMissions(misid);
        }
    }

    //======================== 目标 ========================

    public bool isMissTarComplete(uint tarid)
    {
        return _finTars.Contains(tarid);
    }

    /// <summary>
    /// 客户端目标的完成情况: id → { complete } 或 { cgoals }
    /// </summary>
    public Variant get_mis_cgoal_arr()
    {
        return _cgoal;
    }

    /// <summary>
    /// 操作类目标(打开某界面等)的完成情况: { complete }
    /// </summary>
    public Variant get_mis_operate(string operate)
    {
        Variant op;
        // Created with complete false and stored, so a later set_mis_operate marks the same
        // object.
        if (!_operates.TryGetValue(operate, out op))
        {
            op = new Variant();
            op["complete"] = false;
            _operates[operate] = op;
        }
        return op;
    }

    /// <summary>
    /// 完成一个操作类目标
    /// </summary>
    public void set_mis_operate(string operate)
    {
        get_mis_operate(operate)["complete"] = true;
        _refresh(0);
    }

    /// <summary>
    /// 问答任务的完成情况: { complete }, 没有该问答返回null
    /// </summary>
    public Variant get_mis_qa(int qaid)
    {
        Variant qa;
        // TryGetValue leaves qa null for an unknown id.
        _qa.TryGetValue(qaid, out qa);
        return qa;
    }

    /// <summary>
    /// 需要的物品说明: 物品名(拥有/需要)
    /// </summary>
    public string get_need_item_str(Variant uitem, int mid)
    {
        if (uitem == null)
        {
            return string.Empty;
        }
        int have = PlayerManager.bagPacks.GetItemCount(uitem["tpid"]._int);
        // cnt defaults to 1, and have is capped at need: 5 owned with need 3 shows "name(3/3)".
        int need = uitem.ContainsKey("cnt") ? uitem["cnt"]._int : 1;
        if (have > need)
        {
            have = need;
        }
        // The item name is looked up by the tpid as a string.
        string name = SystemManager.database.GetLanguagePark("itemname", uitem["tpid"]._str);
        return name + "(" + have + "/" + need + ")";
    }
}
