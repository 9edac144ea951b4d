/*
 * Parses mission data into conf, then indexes each mis entry by id in a list, so one id can hold
 * several camp-specific entries. A load must run before any getter. get_mission_conf and
 * getMisName read that index. The appawd, dmis and dmis_awd lookups read conf directly and return
 * null when conf or that section is absent.
 */
using System;
using System.Collections.Generic;
using Cross;

/// <summary>
/// 任务配置（mis.cxml）：&lt;mis id name camp&gt;&lt;accept .../&gt;&lt;goal .../&gt;&lt;awards npc .../&gt;&lt;/mis&gt;，
/// 悬赏奖励 &lt;appawd id&gt;、日常任务 &lt;dmis id&gt; 和日常奖励 &lt;dmis_awd&gt;
/// </summary>
public class SvrMissionConfig : DataConfigBase
{
    /// <summary>
    /// These child nodes arrive as arrays but occur once per mission, so loading replaces each one
    /// with its first element.
    /// </summary>
    private static readonly string[] _singleNodes = new string[] { "accept", "goal", "awards" };

    private Dictionary<uint, List<Variant>> _missions = new Dictionary<uint, List<Variant>>();

    public void LoadMissionConfig(byte[] data)
    {
        conf = XmlToVariant(data);
        // The index is cleared before parsing, so a reload drops missions missing from the new
        // data, including when conf is null or has no mis section.
        _missions.Clear();
        if (conf == null || !conf.ContainsKey("mis"))
        {
            return;
        }
        foreach (Variant mis in conf["mis"]._arr)
        {
            // 接取条件、目标、奖励每个任务只有一个，直接按字典读
            for (int i = 0; i < _singleNodes.Length; i++)
            {
                if (mis.ContainsKey(_singleNodes[i]))
                {
                    // This rewrites the node in place inside conf, so later readers of conf["mis"]
                    // also see a single node instead of an array.
                    mis[_singleNodes[i]] = mis[_singleNodes[i]][0];
                }
            }
            uint id = mis["id"]._uint;
            if (!_missions.ContainsKey(id))
            {
                _missions[id] = new List<Variant>();
            }
            // Entries keep file order. get_mission_conf returns the first match, so an entry
            // without camp placed before a camp-specific one always wins.
            _missions[id].Add(mis);
        }
    }

    /// <summary>
    /// 任务配置；同一任务按阵营分开配置时取本阵营的
    /// </summary>
    public Variant get_mission_conf(uint misid, uint camp)
    {
        List<Variant> list;
        if (!_missions.TryGetValue(misid, out list))
        {
            return null;
        }
        for (int i = 0; i < list.Count; i++)
        {
            // An entry with no camp attribute matches any camp. The result is null when the id
            // exists but no entry fits.
            if (!list[i].ContainsKey("camp") || list[i]["camp"]._uint == camp)
            {
                return list[i];
            }
        }
        return null;
    }

    public string getMisName(uint misid)
    {
        List<Variant> list;
        if (!_missions.TryGetValue(misid, out list))
        {
            return string.Empty;
        }
        // This uses the first entry for the id, whatever its camp. An unknown id gives an empty
        // string.
        return list[0]["name"]._str;
    }

    public Variant get_mis_appawd(uint id)
    {
        if (conf == null || !conf.ContainsKey("appawd"))
        {
            return null;
        }
        return FindBy(conf["appawd"], "id", id.ToString());
    }

    public Variant GetDmisById(int id)
    {
        if (conf == null || !conf.ContainsKey("dmis"))
        {
            return null;
        }
        return FindBy(conf["dmis"], "id", id.ToString());
    }

    public Variant GetDmisAwd()
    {
        if (conf == null || !conf.ContainsKey("dmis_awd"))
        {
            return null;
        }
        //按宝箱编号的表
        Variant awd = new Variant();
        awd.setToIntkeyDct();
        foreach (Variant e in conf["dmis_awd"]._arr)
        {
            // The table is rebuilt on every call, and a repeated id keeps the later entry.
            awd[e["id"]._int] = e;
        }
        return awd;
    }
}
