/*
 * Tracks two sets for the Titan panel: bag items keyed by item id and equipped items keyed by
 * slot. Items enter the bag set only when their config slot falls in 16..22. Every change to
 * either set ends in _refresh, which rewrites the two labels, and CheckBagItemScore compares the
 * sets to show how many bag items would improve a slot.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 泰坦(武勋)面板: 泰坦装备和背包里可用的泰坦装备, 模型预览
/// </summary>
public class WuxunPanel : PadBase
{
    //泰坦装备位
    public const int TAITAN_POS_MIN = 16;
    public const int TAITAN_POS_MAX = 22;

    public UILabel bagLabel;
    public UILabel equipLabel;
    public UILabel scoreLabel;
    public GuiModelBag modelBag;

    public int curAvatarId = 0;

    private Dictionary<uint, BagItem> _bagItems = new Dictionary<uint, BagItem>();
    private Dictionary<int, BagItem> _equipments = new Dictionary<int, BagItem>();

    private static int _getPos(BagItem bi)
    {
        if (bi == null || bi.baseItemTemp == null || !bi.baseItemTemp.ContainsKey("conf") || !bi.baseItemTemp["conf"].ContainsKey("pos"))
        {
            return -1;
        }
        // -1 marks a missing config or slot; it lies outside the Titan range and is rejected by
        // AddEquipments.
        return bi.baseItemTemp["conf"]["pos"]._int;
    }

    private static bool _isTaitanItem(BagItem bi)
    {
        int pos = _getPos(bi);
        return pos >= TAITAN_POS_MIN && pos <= TAITAN_POS_MAX;
    }

    /// <summary>
    /// 背包里的物品变了
    /// </summary>
    public void UpdateBagItems(uint id, bool bol)
    {
        BagItem bi;
        // An entry is dropped only once its count has reached zero or below; the labels are
        // redrawn in every case.
        if (_bagItems.TryGetValue(id, out bi) && bi.info.cnt <= 0)
        {
            _bagItems.Remove(id);
        }
        _refresh();
    }

    public void PutItemInCurrentPackage(BagItem bi)
    {
        if (_isTaitanItem(bi))
        {
            _bagItems[bi.info.id] = bi;
            _refresh();
        }
    }

    public void RemoveBagItem(uint id)
    {
        if (_bagItems.Remove(id))
        {
            _refresh();
        }
    }

    /// <summary>
    /// 穿上泰坦装备
    /// </summary>
    public void AddEquipments(BagItem equip)
    {
        int pos = _getPos(equip);
        if (pos < 0)
        {
            return;
        }
        // Any slot of 0 or more is accepted here, not just 16..22; equipping replaces whatever
        // held that slot and takes the item out of the bag set.
        _equipments[pos] = equip;
        _bagItems.Remove(equip.info.id);
        _refresh();
    }

    /// <summary>
    /// 背包里比身上好的泰坦装备显示提升
    /// </summary>
    public void CheckBagItemScore()
    {
        int better = 0;
        foreach (BagItem bi in _bagItems.Values)
        {
            BagItem cur;
            // A bag item counts when its slot is empty or its tpid is larger than the equipped
            // one: bag tpids 1002 in slot 16 and 1001 in slot 17, against 1001 equipped in slot
            // 16, give 2.
            if (!_equipments.TryGetValue(_getPos(bi), out cur) || bi.info.tpid > cur.info.tpid)
            {
                better++;
            }
        }
        scoreLabel.text = better > 0 ? better.ToString() : string.Empty;
    }

    /// <summary>
    /// 当前泰坦(主装备位)图标
    /// </summary>
    public string GetCurTaitanIcon()
    {
        BagItem bi;
        if (_equipments.TryGetValue(TAITAN_POS_MIN, out bi))
        {
            return "icon_" + bi.info.tpid;
        }
        return string.Empty;
    }

    /// <summary>
    /// 预览泰坦模型
    /// </summary>
    public void AddModeToPanel(int avatarid)
    {
        curAvatarId = avatarid;
        ShowPad(true);
    }

    private void _refresh()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (BagItem bi in _bagItems.Values)
        {
            if (sb.Length > 0)
            {
                sb.Append(",");
            }
            sb.Append(bi.info.tpid);
        }
        bagLabel.text = sb.ToString();
        // Resetting Length reuses the builder; equipment prints as 'slot:tpid', such as
        // '16:3001,18:3005', in dictionary enumeration order.
        sb.Length = 0;
        foreach (KeyValuePair<int, BagItem> kv in _equipments)
        {
            if (sb.Length > 0)
            {
                sb.Append(",");
            }
            sb.Append(kv.Key + ":" + kv.Value.info.tpid);
        }
        equipLabel.text = sb.ToString();
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
