/*
 * LoadMapsConfig resets all state, parses the maps XML, keeps each map by id in _maps and records
 * each map's distinct link targets in simpleMapConfig. LoadMapConfig later builds a mapInfo for
 * one map and hands it to MapManager before calling _initCollide. That mapInfo holds the size, the
 * grid cell codes, links and NPCs, so the maps file must be loaded first. get_npc_map_id scans
 * every map's NPC entries for an id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cross;

/// <summary>
/// 地图配置（maps.cxml）：
/// &lt;map id width height tile_size&gt;&lt;grid&gt;格子编号,...&lt;/grid&gt;&lt;link x y goto_pos/&gt;&lt;npc nid x y nr/&gt;&lt;/map&gt;
/// 格子编号的高 4 位是阻挡信息（第 1 位不可走，第 2 位遮挡），按行从左到右排列
/// </summary>
public class SvrMapConfig : DataConfigBase
{
    /// <summary>
    /// 地图编号 -> 相连的地图（跨地图寻路用）
    /// </summary>
    public Dictionary<uint, mapsInfo> simpleMapConfig = new Dictionary<uint, mapsInfo>();

    private Dictionary<uint, Variant> _maps = new Dictionary<uint, Variant>();

    public void LoadMapsConfig(byte[] data)
    {
        // Clearing first means a failed or empty parse leaves no maps from an earlier load.
        ClearInfo();
        conf = XmlToVariant(data);
        if (conf == null || !conf.ContainsKey("map"))
        {
            return;
        }
        foreach (Variant map in conf["map"]._arr)
        {
            uint id = map["id"]._uint;
            _maps[id] = map;
            mapsInfo simple = new mapsInfo();
            foreach (Variant link in Children(map, "link"))
            {
                // Targets are cut to ushort and repeats skipped, e.g. two links to map 1002 record
                // it once.
                ushort to = (ushort)link["goto_pos"]._uint;
                if (!simple.links.Contains(to))
                {
                    simple.links.Add(to);
                }
            }
            // A repeated map id keeps the later entry.
            simpleMapConfig[id] = simple;
        }
    }

    public void ClearInfo()
    {
        conf = null;
        _maps.Clear();
        simpleMapConfig.Clear();
    }

    /// <summary>
    /// 进入地图时读出这张地图的格子、传送点和 NPC，交给 MapManager
    /// </summary>
    public IEnumerator LoadMapConfig(uint mapid)
    {
        Variant map;
        if (!_maps.TryGetValue(mapid, out map))
        {
            UnityEngine.Debug.LogError("no map config: " + mapid);
            // An unknown map logs an error and ends without touching MapManager.
            yield break;
        }
        // The body has no yield before its end, so everything below runs in the coroutine's first
        // step.
        mapInfo info = new mapInfo();
        info.param.id = mapid;
        info.param.width = (ushort)map["width"]._uint;
        info.param.height = (ushort)map["height"]._uint;
        info.param.tile_size = (ushort)map["tile_size"]._uint;
        info.param.lines = map["lines"]._int;
        if (map.ContainsKey("grid"))
        {
            // Cells are split on commas and whitespace with empty parts dropped, e.g. "1,2, 3\n4"
            // gives 1, 2, 3, 4. A non-numeric cell or one above 65535 makes ushort.Parse throw.
            string[] cells = map["grid"][0]._str.Split(new char[] { ',', ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < cells.Length; i++)
            {
                info.gridData.Add(ushort.Parse(cells[i]));
            }
        }
        foreach (Variant v in Children(map, "link"))
        {
            LinkInfo link = new LinkInfo();
            link.x = v["x"];
            link.y = v["y"];
            link.goto_pos = v["goto_pos"];
            info.Link.Add(link);
        }
        foreach (Variant v in Children(map, "npc"))
        {
            Map_npcInfo npc = new Map_npcInfo();
            npc.nid = v["nid"];
            npc.x = v["x"];
            npc.y = v["y"];
            npc.nr = v["nr"];
            info.Npc.Add(npc);
        }
        MapManager.Instance._mapInfo = info;
        // Collision setup is called only after the new mapInfo has been assigned.
        MapManager.Instance._initCollide();
    }

    /// <summary>
    /// NPC 所在的地图，找不到时为 0
    /// </summary>
    public uint get_npc_map_id(uint npcid)
    {
        // Returns the first map, in _maps enumeration order, listing the NPC.
        foreach (KeyValuePair<uint, Variant> kv in _maps)
        {
            foreach (Variant v in Children(kv.Value, "npc"))
            {
                if (v["nid"]._uint == npcid)
                {
                    return kv.Key;
                }
            }
        }
        return 0;
    }
}
