/*
 * Parses the items XML and indexes every item by id in _items. Each item's single conf child is
 * flattened, so callers read item["conf"]["pos"] directly. The position and avatar getters return
 * -1 when the item or the field is missing. The three total-level tier tables are read from conf:
 * by total level they pick the highest tier reached, and by id they look up one tier directly.
 */
using System;
using System.Collections.Generic;
using Cross;

/// <summary>
/// 物品配置（items.cxml）：&lt;item id=".."&gt;&lt;conf qual pos avatar modelid yb .../&gt;&lt;/item&gt;，
/// 以及装备强化、宝石、附魂总等级的阶段 &lt;eqp_flvl_total_lvl id lvl .../&gt;
/// </summary>
public class SvrItemsConfig : DataConfigBase
{
    private Dictionary<uint, Variant> _items = new Dictionary<uint, Variant>();

    public void LoadItemConfig(byte[] data)
    {
        conf = XmlToVariant(data);
        // Emptied on each load, so items from an earlier load never survive; if the new data has
        // no item tag, the index stays empty.
        _items.Clear();
        if (conf == null || !conf.ContainsKey("item"))
        {
            return;
        }
        foreach (Variant item in conf["item"]._arr)
        {
            // 每个物品只有一个 conf 节点，直接按字典读
            if (item.ContainsKey("conf"))
            {
                // The conf list is replaced by its first element, so any extra conf children are
                // dropped.
                item["conf"] = item["conf"][0];
            }
            // A repeated id keeps the later item.
            _items[item["id"]._uint] = item;
        }
    }

    public Variant get_item_conf(uint tpid)
    {
        Variant item;
        if (_items.TryGetValue(tpid, out item))
        {
            return item;
        }
        return null;
    }

    /// <summary>
    /// 装备部位，不是装备时为 -1
    /// </summary>
    public int getEqpPosByTpid(uint tpid)
    {
        Variant item = get_item_conf(tpid);
        if (item == null || !item.ContainsKey("conf") || !item["conf"].ContainsKey("pos"))
        {
            return -1;
        }
        return item["conf"]["pos"]._int;
    }

    /// <summary>
    /// 装备外观模型，没有时为 -1
    /// </summary>
    public int getEqpAvatarByTpid(uint tpid)
    {
        Variant item = get_item_conf(tpid);
        if (item == null || !item.ContainsKey("conf") || !item["conf"].ContainsKey("avatar"))
        {
            return -1;
        }
        return item["conf"]["avatar"]._int;
    }

    public Variant get_eqp_flvl_total_lvl_conf(int lvl)
    {
        return getTotalLvlConf("eqp_flvl_total_lvl", lvl);
    }

    public Variant get_eqp_stone_total_lvl_conf(int lvl)
    {
        return getTotalLvlConf("eqp_stone_total_lvl", lvl);
    }

    public Variant get_eqp_fh_total_lvl_conf(int lvl)
    {
        return getTotalLvlConf("eqp_fh_total_lvl", lvl);
    }

    public Variant get_next_eqp_flvl_total_lvl_conf(int id)
    {
        return getTotalLvlConfById("eqp_flvl_total_lvl", id);
    }

    public Variant get_next_eqp_stone_total_lvl_conf(int id)
    {
        return getTotalLvlConfById("eqp_stone_total_lvl", id);
    }

    public Variant get_next_eqp_fh_total_lvl_conf(int id)
    {
        return getTotalLvlConfById("eqp_fh_total_lvl", id);
    }

    /// <summary>
    /// 总等级达到的最高一阶（lvl 不超过 total 的那一阶中 lvl 最大的）
    /// </summary>
    private Variant getTotalLvlConf(string name, int total)
    {
        if (conf == null || !conf.ContainsKey(name))
        {
            return null;
        }
        Variant ret = null;
        foreach (Variant v in conf[name]._arr)
        {
            // Scans every tier and keeps the highest lvl not above total, so file order does not
            // matter. Example: tiers 10, 20, 30 with total 25 give tier 20, and total 5 gives
            // null.
            if (v["lvl"]._int <= total && (ret == null || v["lvl"]._int > ret["lvl"]._int))
            {
                ret = v;
            }
        }
        return ret;
    }

    private Variant getTotalLvlConfById(string name, int id)
    {
        if (conf == null || !conf.ContainsKey(name))
        {
            return null;
        }
        // The id is matched directly, with no check on level.
        return FindBy(conf[name], "id", id.ToString());
    }
}
