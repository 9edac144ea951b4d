/*
 * Works out how many entries a player has left for a level and how many are allowed per day, from
 * server-sent counts and level config. SetLevelCntInfo fills a cache keyed by level template id;
 * GetLevelCntInfo and GetLevelTallCntInfo read that cache and fetch the difficulty's config
 * through _getDiffConf and FindDiff. Used entries use up free counts first, then VIP extras, then
 * bought entries. GetDiff supplies the difficulty that get_lvl_cnt_str passes on.
 */
using System.Collections.Generic;
using Cross;
using NetSocket.Request;

/// <summary>
/// 玩家副本进入次数数据
/// 配置: diff_lvl[lv] 的 dalycnt(每日免费次数)、vipcnt(vip额外次数)
/// </summary>
public class PlayerEnterData
{
    protected Dictionary<uint, msg_lvl_cnt> _lvlCnt = new Dictionary<uint, msg_lvl_cnt>();

    public void SetLevelCntInfo(List<msg_lvl_cnt> lvls)
    {
        for (int i = 0; i < lvls.Count; i++)
        {
            // Merges rather than replaces: ids missing from lvls keep their old entry, and for a
            // repeated ltpid the last item wins.
            _lvlCnt[lvls[i].ltpid] = lvls[i];
        }
    }

    protected Variant _getDiffConf(uint ltpid, int diff)
    {
        Variant conf = LoadConfigManager.svrLevelConfig.get_level_data(ltpid);
        // Returns null when the level has no config or no diff_lvl section, and callers then treat
        // free and VIP counts as 0.
        if (conf == null || !conf.ContainsKey("diff_lvl"))
        {
            return null;
        }
        return FindDiff(conf, diff);
    }

    /// <summary>
    /// 副本配置中该难度(lv)的配置
    /// </summary>
    public static Variant FindDiff(Variant levelConf, int diff)
    {
        Variant diffs = levelConf["diff_lvl"];
        if (diffs == null)
        {
            return null;
        }
        // First looks for an array entry whose lv equals diff, so the array order does not matter;
        // null entries and entries without lv are skipped.
        if (diffs._arr != null)
        {
            for (int i = 0; i < diffs._arr.Count; i++)
            {
                if ((object)diffs._arr[i] != null && diffs._arr[i].ContainsKey("lv") && diffs._arr[i]["lv"]._int == diff)
                {
                    return diffs._arr[i];
                }
            }
        }
        // Falls back to indexing diff_lvl by diff itself when no entry matched or there is no
        // array.
        return diffs[diff];
    }

    public int GetBuyCnt(uint ltpid)
    {
        msg_lvl_cnt info;
        if (_lvlCnt.TryGetValue(ltpid, out info))
        {
            return (int)info.bcnt;
        }
        return 0;
    }

    /// <summary>
    /// 副本次数信息: free_cnt 剩余免费次数, vip_cnt 剩余vip次数, buy_cnt 剩余购买次数, cnt 今日已进入次数
    /// </summary>
    public Variant GetLevelCntInfo(uint ltpid, int diff)
    {
        int used = 0;
        int bought = 0;
        msg_lvl_cnt info;
        if (_lvlCnt.TryGetValue(ltpid, out info))
        {
            used = (int)info.cnt;
            bought = (int)info.bcnt;
        }
        int free = 0;
        int vip = 0;
        Variant diffConf = _getDiffConf(ltpid, diff);
        if (diffConf != null)
        {
            free = diffConf.ContainsKey("dalycnt") ? diffConf["dalycnt"]._int : 0;
            if (diffConf.ContainsKey("vipcnt") && GameDataManager.vipInfoData.isVip())
            {
                vip = diffConf["vipcnt"]._int;
            }
        }
        // Overflow passes down the chain, e.g. used 6, free 3, vip 2, bought 4: free_left -3 gives
        // left 3, vip_left -1 gives left 1, buy_left 3, so the result is free 0, vip 0, buy 3.
        int left = used;
        int free_left = free - left;
        left = free_left < 0 ? -free_left : 0;
        int vip_left = vip - left;
        left = vip_left < 0 ? -vip_left : 0;
        int buy_left = bought - left;

        Variant ret = new Variant();
        ret["free_cnt"] = free_left > 0 ? free_left : 0;
        ret["vip_cnt"] = vip_left > 0 ? vip_left : 0;
        ret["buy_cnt"] = buy_left > 0 ? buy_left : 0;
        ret["cnt"] = used;
        ret["score"] = info != null ? (int)info.score : 0;
        return ret;
    }

    /// <summary>
    /// 每日总次数(免费 + vip + 已购买)
    /// </summary>
    public int GetLevelTallCntInfo(uint ltpid, int diff)
    {
        Variant diffConf = _getDiffConf(ltpid, diff);
        // Adds bought, free and, for VIP players, VIP counts, without subtracting used entries:
        // bcnt 2, dalycnt 3, vipcnt 1 give 6 for a VIP and 5 otherwise.
        int total = GetBuyCnt(ltpid);
        if (diffConf != null)
        {
            if (diffConf.ContainsKey("dalycnt"))
            {
                total += diffConf["dalycnt"]._int;
            }
            if (diffConf.ContainsKey("vipcnt") && GameDataManager.vipInfoData.isVip())
            {
                total += diffConf["vipcnt"]._int;
            }
        }
        return total;
    }

    /// <summary>
    /// 任务追踪显示用的次数
    /// </summary>
    public Variant get_lvl_cnt_str(uint ltpid)
    {
        return GetLevelCntInfo(ltpid, GetDiff(LoadConfigManager.svrLevelConfig.get_level_data(ltpid))["lv"]._int);
    }

    /// <summary>
    /// 玩家在该副本可挑战的难度: lv
    /// </summary>
    public Variant GetDiff(Variant levelConf)
    {
        Variant ret = new Variant();
        // Difficulty 1 is the default; a stored diff_lvl replaces it only when it is above 0, and
        // a null config always yields 1.
        ret["lv"] = 1;
        if (levelConf == null)
        {
            return ret;
        }
        msg_lvl_cnt info;
        if (_lvlCnt.TryGetValue(levelConf["tpid"]._uint, out info) && info.diff_lvl > 0)
        {
            ret["lv"] = (int)info.diff_lvl;
        }
        return ret;
    }
}
