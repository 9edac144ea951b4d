/*
 * Parses monster data and indexes each mon entry by id for get_monster_data, which returns null
 * for unknown ids.
 */
using System;
using System.Collections.Generic;
using Cross;

/// <summary>
/// 怪物配置（mons.cxml）：&lt;mon id name lvl collect_tar .../&gt;
/// </summary>
public class SvrMonsterConfig : DataConfigBase
{
    private Dictionary<uint, Variant> _mons = new Dictionary<uint, Variant>();

    public void LoadMonsterConfig(byte[] data)
    {
        conf = XmlToVariant(data);
        // The index is cleared first, so a reload without mon entries leaves it empty.
        _mons.Clear();
        if (conf == null || !conf.ContainsKey("mon"))
        {
            return;
        }
        foreach (Variant v in conf["mon"]._arr)
        {
            // A repeated id keeps the later entry.
            _mons[v["id"]._uint] = v;
        }
    }

    public Variant get_monster_data(uint mid)
    {
        Variant v;
        if (_mons.TryGetValue(mid, out v))
        {
            return v;
        }
        return null;
    }
}
