/*
 * Parses the level XML and indexes each level by tpid in _levels, reshaping it along the way.
 * fin_awd becomes its first element and diff_lvl becomes an int-keyed table by lv. Map lookups
 * walk a level's difficulties and their map children, and an id of 0 for the difficulty means any
 * difficulty. The levelmis, clan_territory and challenge groups are read straight from conf
 * through FindBy, returning null or 0 when absent.
 */
using System;
using System.Collections.Generic;
using Cross;

/// <summary>
/// 副本配置（level.cxml）：&lt;level tpid name minply room&gt;&lt;fin_awd&gt;&lt;itm id cnt/&gt;&lt;/fin_awd&gt;&lt;diff_lvl lv&gt;&lt;attchk min max/&gt;&lt;cost_ch tp/&gt;&lt;map id mon_cnt/&gt;&lt;/diff_lvl&gt;&lt;/level&gt;，
/// 试炼任务 &lt;levelmis id ltpid line floor chapter/&gt;、领地 &lt;clan_territory id/&gt;、天梯 &lt;challenge id ltpid/&gt;
/// </summary>
public class SvrLevelConfig : DataConfigBase
{
    private Dictionary<uint, Variant> _levels = new Dictionary<uint, Variant>();

    public void LoadLevelConfig(byte[] data)
    {
        conf = XmlToVariant(data);
        _levels.Clear();
        if (conf == null || !conf.ContainsKey("level"))
        {
            return;
        }
        foreach (Variant lvl in conf["level"]._arr)
        {
            // A repeated tpid keeps the later level.
            _levels[lvl["tpid"]._uint] = lvl;
            //爬塔结算的奖励: 每关一个 <fin_awd>
            if (lvl.ContainsKey("fin_awd"))
            {
                // Only the first fin_awd child is kept.
                lvl["fin_awd"] = lvl["fin_awd"][0];
            }
            //难度按它的 lv 取: diff_lvl[lv]
            if (lvl.ContainsKey("diff_lvl"))
            {
                Variant byLv = new Variant();
                byLv.setToIntkeyDct();
                foreach (Variant d in lvl["diff_lvl"]._arr)
                {
                    // Example: difficulties lv 1 and lv 3 become keys 1 and 3, read as
                    // lvl["diff_lvl"][lv]. A repeated lv keeps the later entry.
                    byLv[d["lv"]._int] = d;
                }
                lvl["diff_lvl"] = byLv;
            }
        }
    }

    public Variant get_level_data(uint ltpid)
    {
        Variant lvl;
        if (_levels.TryGetValue(ltpid, out lvl))
        {
            return lvl;
        }
        return null;
    }

    /// <summary>
    /// 多人副本（配了房间号的副本）
    /// </summary>
    public List<Variant> GetMultiLevel()
    {
        List<Variant> ret = new List<Variant>();
        // Results follow _levels enumeration order, not file order.
        foreach (Variant lvl in _levels.Values)
        {
            if (lvl.ContainsKey("room"))
            {
                ret.Add(lvl);
            }
        }
        return ret;
    }

    /// <summary>
    /// 地图是否属于某个副本
    /// </summary>
    public bool is_level_map(uint mapid)
    {
        foreach (Variant lvl in _levels.Values)
        {
            // Any difficulty counts.
            if (getMap(lvl, 0, mapid) != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 副本某难度下的这张地图（diff 为 0 时不看难度）
    /// </summary>
    private Variant getMap(Variant lvl, int diff, uint mapid)
    {
        foreach (Variant d in Children(lvl, "diff_lvl"))
        {
            // With a diff of 0, every difficulty is searched and the first matching map found
            // wins.
            if (diff != 0 && d["lv"]._int != diff)
            {
                continue;
            }
            List<Variant> maps = Children(d, "map");
            for (int i = 0; i < maps.Count; i++)
            {
                if (maps[i]["id"]._uint == mapid)
                {
                    return maps[i];
                }
            }
        }
        return null;
    }

    public Variant GetLevelMapById(uint ltpid, int diff, uint mapid)
    {
        Variant lvl = get_level_data(ltpid);
        if (lvl == null)
        {
            return null;
        }
        return getMap(lvl, diff, mapid);
    }

    /// <summary>
    /// 副本里这张地图的下一张
    /// </summary>
    public Variant GetLevelNextMapById(uint ltpid, int diff, uint mapid)
    {
        Variant lvl = get_level_data(ltpid);
        if (lvl == null)
        {
            return null;
        }
        foreach (Variant d in Children(lvl, "diff_lvl"))
        {
            // Unlike getMap, a diff of 0 here matches only a difficulty whose lv is 0.
            if (d["lv"]._int != diff)
            {
                continue;
            }
            List<Variant> maps = Children(d, "map");
            // Stops before the last map, so the last map has no next. Example: maps 101, 102, 103:
            // 102 gives 103, and 103 gives null.
            for (int i = 0; i < maps.Count - 1; i++)
            {
                if (maps[i]["id"]._uint == mapid)
                {
                    return maps[i + 1];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 当前所在副本地图要打的怪物数
    /// </summary>
    public int GetMonCntLeft(int mapid)
    {
        // Returns the configured mon_cnt of the first level holding this map in any difficulty,
        // not a live count. An unknown map also gives 0.
        foreach (Variant lvl in _levels.Values)
        {
            Variant map = getMap(lvl, 0, (uint)mapid);
            if (map != null)
            {
                return map["mon_cnt"]._int;
            }
        }
        return 0;
    }

    public Variant get_levelmis_info(int id)
    {
        if (conf == null || !conf.ContainsKey("levelmis"))
        {
            return null;
        }
        return FindBy(conf["levelmis"], "id", id.ToString());
    }

    /// <summary>
    /// 副本对应的试炼任务
    /// </summary>
    public Variant get_levelmis_data(uint ltpid)
    {
        if (conf == null || !conf.ContainsKey("levelmis"))
        {
            return null;
        }
        return FindBy(conf["levelmis"], "ltpid", ltpid.ToString());
    }

    public uint GetLevelMisFloor(Variant levelmis)
    {
        if (levelmis == null)
        {
            // 0 for a null entry.
            return 0;
        }
        return levelmis["floor"]._uint;
    }

    public int GetlvlmisLine(uint id)
    {
        Variant levelmis = get_levelmis_info((int)id);
        if (levelmis == null)
        {
            return 0;
        }
        return levelmis["line"]._int;
    }

    public Variant get_clan_territory(int id)
    {
        if (conf == null || !conf.ContainsKey("clan_territory"))
        {
            return null;
        }
        return FindBy(conf["clan_territory"], "id", id.ToString());
    }

    /// <summary>
    /// 天梯挑战对应的副本
    /// </summary>
    public uint GetChallengelvl(uint id)
    {
        if (conf == null || !conf.ContainsKey("challenge"))
        {
            // 0 when there is no challenge group or no matching id.
            return 0;
        }
        Variant ch = FindBy(conf["challenge"], "id", id.ToString());
        if (ch == null)
        {
            return 0;
        }
        return ch["ltpid"]._uint;
    }
}
