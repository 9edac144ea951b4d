/*
 * Parses NPC data and indexes each npc entry by id. get_npc_data reads that index, and
 * getLevelEntryNpc scans it for the NPC whose lentry list contains a given level id.
 */
using System;
using System.Collections.Generic;
using Cross;

/// <summary>
/// NPC 配置（npcs.cxml）：&lt;npc id name lentry="副本编号,.." .../&gt;
/// </summary>
public class SvrNpcConfig : DataConfigBase
{
    private Dictionary<uint, Variant> _npcs = new Dictionary<uint, Variant>();

    public void LoadNPCConfig(byte[] data)
    {
        conf = XmlToVariant(data);
        // The index is cleared first, so a reload drops NPCs missing from the new data.
        _npcs.Clear();
        if (conf == null || !conf.ContainsKey("npc"))
        {
            return;
        }
        foreach (Variant v in conf["npc"]._arr)
        {
            _npcs[v["id"]._uint] = v;
        }
    }

    public Variant get_npc_data(uint npcid)
    {
        Variant v;
        if (_npcs.TryGetValue(npcid, out v))
        {
            return v;
        }
        return null;
    }

    /// <summary>
    /// 进入某个副本的入口 NPC，没有时为 0
    /// </summary>
    public int getLevelEntryNpc(uint ltpid)
    {
        foreach (KeyValuePair<uint, Variant> kv in _npcs)
        {
            // A level id matches only a whole token after splitting on commas: lentry "101,102"
            // matches 102 but not 10. The first NPC found while enumerating the dictionary is
            // returned.
            if (kv.Value.ContainsKey("lentry") && Array.IndexOf(kv.Value["lentry"]._str.split(","), ltpid.ToString()) > -1)
            {
                return (int)kv.Key;
            }
        }
        return 0;
    }
}
