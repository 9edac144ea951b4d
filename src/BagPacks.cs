/*
 * Keeps the player's bag items and worn equipment in two maps keyed by item instance id, and turns
 * server item data into BagItem objects, building an EquipmentItem when the template's tp is 3.
 * SetItems rebuilds both maps from a full snapshot and reuses bag objects whose id and tpid still
 * match. After that, AddItem, ModItemCnt and RemoveItem patch the bag map. Buying and using only
 * send requests; OnBuyItemRes is where a server reply runs the per-tpid callback set through
 * BuyItemSuccBack and the one-shot _buy_callback. The count and lookup methods scan the bag map
 * linearly by template id.
 */
using System;
using System.Collections.Generic;
using Cross;
using NetSocket;
using NetSocket.Request;

/// <summary>
/// 玩家的背包: 背包里的物品和身上的装备
/// </summary>
public class BagPacks
{
    /// <summary>
    /// Return codes of BuyItem; BUYFAILHINT means the gold shortage was also shown to the player.
    /// </summary>
    public const int BUYSUCCESS = 0;
    public const int BUYFAILHINT = 1;
    public const int BUYFAIL = 2;

    /// <summary>
    /// Keyed by the server's item instance id rather than the template id, so several entries can
    /// share one tpid.
    /// </summary>
    public Dictionary<uint, BagItem> BagItemPackIndexs = new Dictionary<uint, BagItem>();              //背包物品(物品id)
    public Dictionary<uint, EquipmentItem> EquipmentPackIndexs = new Dictionary<uint, EquipmentItem>();  //身上的装备(物品id)
    public int bagOpenCount = 0;                        //背包已开格数
    public int cur_recipe = -1;                         //正在合成的配方
    /// <summary>
    /// OnBuyItemRes clears it before calling it, so it fires for only one successful purchase.
    /// </summary>
    public Action _buy_callback = null;                 //购买成功后的回调
    /// <summary>
    /// Callbacks keyed by template id; registering again for the same tpid replaces the earlier
    /// one, and each is removed when it runs.
    /// </summary>
    protected Dictionary<uint, Action> _buySuccBack = new Dictionary<uint, Action>();

    /// <summary>
    /// 按服务器的物品数据建背包物品, 装备建为 EquipmentItem
    /// </summary>
    public static BagItem CreateItem(EquipInfo info)
    {
        // Every item is first built as a plain BagItem so its template can be read; Create returns
        // a plain BagItem for every type.
        BagItem item = BagItem.Create(BagItemType.Generic);
        item.Init(info);
        // Template tp 3 is equipment: the generic item is dropped, and an EquipmentItem
        // initialised from the same data takes its place.
        if (item.GetBaseItemTempTpid() == 3)
        {
            EquipmentItem eqp = new EquipmentItem();
            eqp.Init(info);
            item = eqp;
        }
        return item;
    }

    /// <summary>
    /// 背包和身上装备的全部数据
    /// </summary>
    public void SetItems(List<EquipInfo> pkg, List<EquipInfo> eqp, int maxi)
    {
        //背包界面的格子拿着的物品留着, 换上新数据(之后的数量变化格子上也看得到)
        Dictionary<uint, BagItem> held = new Dictionary<uint, BagItem>(BagItemPackIndexs);
        // Both maps are emptied before rebuilding, so anything missing from the new lists
        // disappears; held keeps the old bag objects so they can be reused.
        BagItemPackIndexs.Clear();
        EquipmentPackIndexs.Clear();
        if (pkg != null)
        {
            for (int i = 0; i < pkg.Count; i++)
            {
                BagItem item;
                // Reuse happens only when the same id still has the same template; for example, if
                // id 501 changes from tpid 1001 to 1002, AddItem builds a fresh object, so a
                // generic item cannot stay generic after it becomes equipment.
                if (held.TryGetValue(pkg[i].id, out item) && item.info.tpid == pkg[i].tpid)
                {
                    item.Init(pkg[i]);
                    BagItemPackIndexs[pkg[i].id] = item;
                    continue;
                }
                AddItem(pkg[i]);
            }
        }
        if (eqp != null)
        {
            for (int i = 0; i < eqp.Count; i++)
            {
                EquipmentItem item = new EquipmentItem();
                item.Init(eqp[i]);
                // Worn equipment is always built as EquipmentItem, whatever its template tp, and
                // is marked as on the body.
                item.posType = PositionType.Body;
                EquipmentPackIndexs[eqp[i].id] = item;
            }
        }
        // A maxi of zero or less keeps the previous open slot count.
        if (maxi > 0)
        {
            bagOpenCount = maxi;
        }
    }

    public BagItem AddItem(EquipInfo info)
    {
        // Any existing entry with the same id is overwritten, and the new object is returned so
        // callers can use it.
        BagItem item = CreateItem(info);
        item.posType = PositionType.Bag;
        BagItemPackIndexs[info.id] = item;
        return item;
    }

    /// <summary>
    /// 物品数量变化, 数量为0时移除
    /// </summary>
    public void ModItemCnt(uint id, uint cnt)
    {
        BagItem item;
        // Unknown ids are ignored, so a count update can never create an item.
        if (!BagItemPackIndexs.TryGetValue(id, out item))
        {
            return;
        }
        // A count of zero removes the entry instead of storing 0.
        if (cnt == 0)
        {
            BagItemPackIndexs.Remove(id);
            return;
        }
        // Writes into the item's EquipInfo, so anything holding this BagItem sees the new count.
        item.info.cnt = cnt;
    }

    public bool RemoveItem(uint id)
    {
        return BagItemPackIndexs.Remove(id);
    }

    /// <summary>
    /// 背包中该物品的数量
    /// </summary>
    public int GetItemCount(int tpid)
    {
        int cnt = 0;
        foreach (BagItem item in BagItemPackIndexs.Values)
        {
            if (item.info.tpid == tpid)
            {
                // A stack whose cnt is 0 still counts as one; for example, stacks of one tpid with
                // cnt 5, 0 and 3 give 9.
                cnt += item.info.cnt > 0 ? (int)item.info.cnt : 1;
            }
        }
        return cnt;
    }

    public uint pkg_get_item_count_bytpid(uint tpid)
    {
        // Unsigned wrapper around GetItemCount for callers that use uint template ids.
        return (uint)GetItemCount((int)tpid);
    }

    /// <summary>
    /// 背包中第一个该模板的物品, 没有返回null
    /// </summary>
    public BagItem GetItemDataBytpid(uint tpid)
    {
        // Dictionary enumeration order is unspecified, so "first" means whichever match the scan
        // reaches first.
        foreach (BagItem item in BagItemPackIndexs.Values)
        {
            if (item.info.tpid == tpid)
            {
                return item;
            }
        }
        return null;
    }

    public List<BagItem> getItemarrByTpid(uint tpid)
    {
        List<BagItem> ret = new List<BagItem>();
        foreach (BagItem item in BagItemPackIndexs.Values)
        {
            if (item.info.tpid == tpid)
            {
                ret.Add(item);
            }
        }
        return ret;
    }

    public bool EqpHasStone(BagItem item)
    {
        // True only when the item and its data exist and its stn list is not empty.
        return item != null && item.info != null && item.info.stn != null && item.info.stn.Count > 0;
    }

    /// <summary>
    /// 和身上同部位的装备比较战斗力: 1 更好, -1 更差, 0 一样
    /// </summary>
    public int is_better_equip_BagPad(EquipInfo info, RoleInfo role, Variant conf)
    {
        // Without a pos in the config there is no slot to compare against, so the result is 0.
        if (conf == null || !conf.ContainsKey("pos"))
        {
            return 0;
        }
        int pos = conf["pos"]._int;
        EquipmentItem cur = null;
        // Takes the first worn item whose template conf pos equals the candidate's pos.
        foreach (EquipmentItem eqp in EquipmentPackIndexs.Values)
        {
            if (eqp.GetBaseItemTempValue("pos")._int == pos)
            {
                cur = eqp;
                break;
            }
        }
        // An empty slot makes any candidate better.
        if (cur == null)
        {
            return 1;
        }
        // Compares the GetCombpt value of each item's data; for example, 1200 against 1000 gives
        // 1, and equal values give 0.
        int newPt = UIUtility.GetCombpt(info);
        int curPt = UIUtility.GetCombpt(cur.info);
        if (newPt > curPt)
        {
            return 1;
        }
        return newPt < curPt ? -1 : 0;
    }

    /// <summary>
    /// 商店购买(自动买药): 钱不够时 hint 为 true 返回 BUYFAILHINT(并提示), 否则 BUYFAIL
    /// </summary>
    public int BuyItem(int tpid, uint cnt, bool hint)
    {
        Variant conf = LoadConfigManager.svrItemConfig.get_item_conf((uint)tpid);
        // A missing config or conf section fails quietly with BUYFAIL.
        if (conf == null || !conf.ContainsKey("conf"))
        {
            return BUYFAIL;
        }
        // A missing gold price counts as 0; otherwise, for example, a price of 50 and cnt 3 need
        // at least 150 gold.
        uint price = conf["conf"].ContainsKey("gold") ? conf["conf"]["gold"]._uint : 0;
        if (PlayerManager.characterInfo.gold < price * cnt)
        {
            if (hint)
            {
                UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("gamedata", "nogold"), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
                return BUYFAILHINT;
            }
            return BUYFAIL;
        }
        // Sends with npc 0, shop type 0 and no slot index; BUYSUCCESS means only that the request
        // was sent.
        BuyItemNormal(0, (uint)tpid, cnt, 0, -1);
        return BUYSUCCESS;
    }

    /// <summary>
    /// 发送购买请求 tp: 商店类型(4 帮派商店, 9 合成), idx: 商品位置(-1 不指定)
    /// </summary>
    public void BuyItemNormal(uint npcid, uint tpid, uint cnt, uint tp, int idx)
    {
        c2s_buy_item msg = new c2s_buy_item();
        msg.npcid = npcid;
        msg.tpid = tpid;
        msg.cnt = cnt;
        msg.tp = tp;
        // A negative idx leaves msg.idx unset, meaning no slot is given.
        if (idx >= 0)
        {
            msg.idx = (uint)idx;
        }
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 该物品买到后回调
    /// </summary>
    public void BuyItemSuccBack(uint tpid, Action callback)
    {
        // Replaces any callback already waiting on this tpid.
        _buySuccBack[tpid] = callback;
    }

    public void OnBuyItemRes(uint tpid, bool succ)
    {
        Action cb;
        // Removed before it is invoked, so a callback that registers again for the same tpid is
        // kept; a failed purchase leaves both callbacks waiting.
        if (succ && _buySuccBack.TryGetValue(tpid, out cb))
        {
            _buySuccBack.Remove(tpid);
            cb();
        }
        if (succ && _buy_callback != null)
        {
            // Cleared before the call for the same reason, so the callback may set a new
            // _buy_callback.
            Action buycb = _buy_callback;
            _buy_callback = null;
            buycb();
        }
    }

    /// <summary>
    /// 批量使用
    /// </summary>
    public void SetBatchData(SisterNoticeData.NoticeItem data, int num)
    {
        // Missing data or a count of zero or less sends nothing.
        if (data == null || data.data == null || num <= 0)
        {
            return;
        }
        c2s_use_item msg = new c2s_use_item();
        msg.id = data.data.id;
        msg.cnt = (uint)num;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 使用物品: 装备就穿上, 其他物品使用一个
    /// </summary>
    public void user_Item(SisterNoticeData.NoticeItem data)
    {
        if (data == null || data.data == null)
        {
            return;
        }
        BagItem item;
        // Equipment found in the bag is worn through a change-equip request; anything else,
        // including ids not in the bag, is sent as a use of one.
        if (BagItemPackIndexs.TryGetValue(data.data.id, out item) && item is EquipmentItem)
        {
            c2s_change_eqp eqp = new c2s_change_eqp();
            eqp.id = data.data.id;
            NetworkManager.ClientHandle.Send(eqp);
            return;
        }
        SetBatchData(data, 1);
    }
}
