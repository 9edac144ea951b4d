/*
 * Parses skill data into conf, then builds four id-keyed indexes for the skill, book, state and
 * bless sections. The public getters read these indexes through the shared get helper. Each getter
 * returns null for an unknown id, and all of them return null until a load has filled the indexes.
 */
using System;
using System.Collections.Generic;
using Cross;

/// <summary>
/// 技能配置（skils.cxml）：&lt;skill id icon skill_type .../&gt;、&lt;book id bk_type carr_lvl&gt;&lt;bk_lvl&gt;&lt;bk_skill .../&gt;&lt;/bk_lvl&gt;&lt;/book&gt;、
/// &lt;state id die_keep .../&gt;、&lt;bless id .../&gt;
/// </summary>
public class SvrSkillConfig : DataConfigBase
{
    private Dictionary<int, Variant> _skills = new Dictionary<int, Variant>();
    private Dictionary<int, Variant> _books = new Dictionary<int, Variant>();
    private Dictionary<int, Variant> _states = new Dictionary<int, Variant>();
    private Dictionary<int, Variant> _blesses = new Dictionary<int, Variant>();

    public void LoadSkillConfig(byte[] data)
    {
        conf = XmlToVariant(data);
        // All indexes are cleared before the null check, so a failed parse leaves every lookup
        // empty rather than stale.
        _skills.Clear();
        _books.Clear();
        _states.Clear();
        _blesses.Clear();
        if (conf == null)
        {
            return;
        }
        index("skill", _skills);
        index("book", _books);
        index("state", _states);
        index("bless", _blesses);
    }

    /// <summary>
    /// Adds every entry of one section under its integer id. A missing section is skipped, and a
    /// repeated id keeps the later entry.
    /// </summary>
    private void index(string name, Dictionary<int, Variant> dict)
    {
        if (!conf.ContainsKey(name))
        {
            return;
        }
        foreach (Variant v in conf[name]._arr)
        {
            dict[v["id"]._int] = v;
        }
    }

    private static Variant get(Dictionary<int, Variant> dict, int id)
    {
        Variant v;
        if (dict.TryGetValue(id, out v))
        {
            return v;
        }
        return null;
    }

    public Variant get_skill_conf(int skid)
    {
        return get(_skills, skid);
    }

    public Variant get_book_conf(int bkid)
    {
        return get(_books, bkid);
    }

    public Variant get_state_desc(int id)
    {
        return get(_states, id);
    }

    public Variant get_bless_data(int id)
    {
        return get(_blesses, id);
    }

    /// <summary>
    /// 技能图标名，没有配置时为空串
    /// </summary>
    public string GetSkillIconName(int skid)
    {
        Variant skill = get_skill_conf(skid);
        if (skill == null)
        {
            return string.Empty;
        }
        // The result is an empty string only when the skill itself is missing; the icon attribute
        // is returned as read.
        return skill["icon"]._str;
    }
}
