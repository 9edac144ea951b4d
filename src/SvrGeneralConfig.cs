/*
 * Parses the general XML into conf and answers lookups grouped by element name. group returns the
 * entries under a top-level tag, first takes its entry 0, and find matches one attribute through
 * FindBy. Most getters are thin wrappers over these three and return null or 0 when nothing
 * matches. The achive, ofl_exp and signin getters return an empty Variant instead. Some getters
 * scan entries themselves: act by type and id, nobility by level and class, and crossCollision,
 * which it reshapes into an int-keyed table. Before LoadGeneralConfig runs, conf is null and every
 * lookup misses.
 */
using System;
using System.Collections.Generic;
using Cross;

/// <summary>
/// 全局配置（general.cxml）：
/// &lt;game 名字="值" ...&gt;&lt;education .../&gt;&lt;/game&gt;（单项数值用属性，成组的用子元素）、
/// &lt;clan lvl maxply up_pt&gt;&lt;salary awd .../&gt;&lt;/clan&gt;、&lt;plan_buy id&gt;&lt;cnt cnt yb/&gt;&lt;/plan_buy&gt;、
/// &lt;nobility lvl carr rage_skill&gt;&lt;skill idx skill_id/&gt;&lt;/nobility&gt;、&lt;nobility_buff buffid avatar/&gt;、
/// 以及 richman、undo_exp、vip、achive、act、carrlvl、crossCollision、mapex、mistar、ofl_exp、signin 各组
/// </summary>
public class SvrGeneralConfig : DataConfigBase
{
    public void LoadGeneralConfig(byte[] data)
    {
        conf = XmlToVariant(data);
    }

    /// <summary>
    /// Null when nothing is loaded or the tag is absent. Otherwise it returns the entries for that
    /// tag, indexed from 0.
    /// </summary>
    private Variant group(string name)
    {
        if (conf == null || !conf.ContainsKey(name))
        {
            return null;
        }
        return conf[name];
    }

    /// <summary>
    /// Used for tags expected once, such as game, marry, richman and undo_exp.
    /// </summary>
    private Variant first(string name)
    {
        Variant g = group(name);
        if (g == null)
        {
            return null;
        }
        return g[0];
    }

    private Variant find(string name, string key, string val)
    {
        return FindBy(group(name), key, val);
    }

    /// <summary>
    /// Single values live as attributes of the game entry, and grouped settings as its children;
    /// both are read by name here.
    /// </summary>
    public Variant get_game_general_data(string name)
    {
        Variant game = first("game");
        if (game == null)
        {
            return null;
        }
        return game[name];
    }

    public Variant get_clanlvl_data(long lvl)
    {
        return find("clan", "lvl", lvl.ToString());
    }

    public Variant get_clan_general_data(long lvl, string name)
    {
        Variant clan = get_clanlvl_data(lvl);
        if (clan == null)
        {
            return null;
        }
        return clan[name];
    }

    /// <summary>
    /// 帮派每日俸禄
    /// </summary>
    public Variant GetCurClanDaySalary(long lvl)
    {
        Variant clan = get_clanlvl_data(lvl);
        if (clan == null || !clan.ContainsKey("salary"))
        {
            return null;
        }
        // Only the first salary child is returned.
        return clan["salary"][0];
    }

    /// <summary>
    /// 结婚: 求婚戒指(ring tpid), 送的花(flower tpid pt)
    /// </summary>
    public Variant GetMarryConf()
    {
        return first("marry");
    }

    /// <summary>
    /// 帮派商店的各项(clan_shop tpid clang daycanbuy clanlvl)
    /// </summary>
    public Variant GetClanShop()
    {
        return group("clan_shop");
    }

    /// <summary>
    /// 按购买方案取第 cnt 次购买的元宝价，超出配置的次数按最后一档
    /// </summary>
    public uint get_plan_buy_cnt(uint planid, uint cnt)
    {
        Variant plan = find("plan_buy", "id", planid.ToString());
        if (plan == null)
        {
            return 0;
        }
        uint yb = 0;
        // Keeps the yb of the last entry, in document order, whose cnt threshold is at or below
        // cnt, so the thresholds must be listed ascending. Example: 1→10, 5→20, 10→50 gives cnt 7
        // → 20 and cnt 12 → 50. A cnt of 0 or an unknown plan gives 0.
        foreach (Variant v in Children(plan, "cnt"))
        {
            if (v["cnt"]._uint <= cnt)
            {
                yb = v["yb"]._uint;
            }
        }
        return yb;
    }

    public Variant Get_richman()
    {
        return first("richman");
    }

    /// <summary>
    /// 一种卡(card tp functp lvl funcpar, itm, code)
    /// </summary>
    public Variant GetCard(uint tp)
    {
        return find("card", "tp", tp.ToString());
    }

    public Variant get_undo_exp()
    {
        return first("undo_exp");
    }

    public Variant get_vip_info(int lvl)
    {
        return find("vip", "lvl", lvl.ToString());
    }

    public Variant GetAchiveData()
    {
        Variant g = group("achive");
        return g != null ? g : new Variant();
    }

    public Variant GetActConfByTypeId(string type, long id)
    {
        Variant g = group("act");
        if (g == null)
        {
            return null;
        }
        // Returns the first entry whose type string and id both match.
        foreach (Variant v in g._arr)
        {
            if (v["type"]._str == type && v["id"]._int64 == id)
            {
                return v;
            }
        }
        return null;
    }

    public Variant GetShoppingActConf(long actid)
    {
        return GetActConfByTypeId("shopping", actid);
    }

    public Variant GetCarrlvl(long carr)
    {
        return find("carrlvl", "carr", carr.ToString());
    }

    /// <summary>
    /// 地图间跳转碰撞点，按编号
    /// </summary>
    public Variant GetCrossCollisionConf()
    {
        Variant g = group("crossCollision");
        if (g == null)
        {
            return null;
        }
        Variant ret = new Variant();
        ret.setToIntkeyDct();
        // Builds an int-keyed table from each entry's id to a Point at its start cell, with all of
        // the entry's attributes copied onto the point. A repeated id keeps the later entry.
        foreach (Variant v in g._arr)
        {
            //起跳点(格子坐标), 带着这条配置
            Point p = new Point(v["st_x"]._int, v["st_y"]._int);
            foreach (KeyValuePair<string, Variant> kv in v._udct)
            {
                p[kv.Key] = kv.Value;
            }
            ret[v["id"]._int] = p;
        }
        return ret;
    }

    public Variant GetEducationConfById(uint id)
    {
        // Education entries are children of the game entry, so this goes through
        // get_game_general_data.
        Variant edu = get_game_general_data("education");
        return FindBy(edu, "id", id.ToString());
    }

    /// <summary>
    /// 地图的采集区域
    /// </summary>
    public Variant getMapex(uint mapid)
    {
        return find("mapex", "id", mapid.ToString());
    }

    public Variant GetMissTarInfoByMissid(int id)
    {
        return find("mistar", "id", id.ToString());
    }

    private Variant getNobility(long noblv, uint carr)
    {
        Variant g = group("nobility");
        if (g == null)
        {
            return null;
        }
        // The first entry matching both nobility level and class wins.
        foreach (Variant v in g._arr)
        {
            if (v["lvl"]._int64 == noblv && v["carr"]._uint == carr)
            {
                return v;
            }
        }
        return null;
    }

    /// <summary>
    /// 泰坦形态的怒气技能
    /// </summary>
    public uint GetNobilityRageByPinfo(long noblv, uint carr)
    {
        Variant nob = getNobility(noblv, carr);
        if (nob == null)
        {
            return 0;
        }
        // 0 when no entry matches the level and class.
        return nob["rage_skill"]._uint;
    }

    /// <summary>
    /// 泰坦形态的技能：前 cnt 个，技能位 -> 技能编号
    /// </summary>
    public Dictionary<uint, uint> GetNobilitySkillList(long noblv, uint carr, int cnt)
    {
        Dictionary<uint, uint> ret = new Dictionary<uint, uint>();
        Variant nob = getNobility(noblv, carr);
        if (nob == null)
        {
            return ret;
        }
        List<Variant> skills = Children(nob, "skill");
        // Takes the first cnt skill children in document order, keyed by their idx. A repeated idx
        // overwrites, so the result can hold fewer than cnt pairs, and a cnt of 0 or less gives
        // none.
        for (int i = 0; i < skills.Count && i < cnt; i++)
        {
            ret[skills[i]["idx"]._uint] = skills[i]["skill_id"]._uint;
        }
        return ret;
    }

    /// <summary>
    /// 技能面板上显示的泰坦技能（前 cnt 个）
    /// </summary>
    public Variant GetNobilitySkillListByPanel(long noblv, uint carr, int cnt)
    {
        Variant ret = new Variant();
        Variant nob = getNobility(noblv, carr);
        if (nob == null)
        {
            return ret;
        }
        List<Variant> skills = Children(nob, "skill");
        // Same selection as GetNobilitySkillList, but it keeps whole entries in order. SkillPanel
        // passes its slot count as cnt.
        for (int i = 0; i < skills.Count && i < cnt; i++)
        {
            ret.pushBack(skills[i]);
        }
        return ret;
    }

    public uint GetNobilitySkillAvatarByBuffid(uint buffid)
    {
        Variant v = find("nobility_buff", "buffid", buffid.ToString());
        if (v == null)
        {
            return 0;
        }
        // 0 when the buff has no nobility_buff entry.
        return v["avatar"]._uint;
    }

    public Variant GetOflExp()
    {
        // Gives an empty Variant, not null, when the group is absent.
        Variant g = group("ofl_exp");
        return g != null ? g : new Variant();
    }

    public Variant GetSigninawd()
    {
        Variant g = group("signin");
        return g != null ? g : new Variant();
    }
}
