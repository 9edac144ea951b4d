/*
 * Client-side item state driven by server messages. Bag, equipment, repository and map-drop
 * updates are applied to PlayerManager.bagPacks, to the repository list and to the drop
 * dictionary, and then BagPad and the tooltips are refreshed. Request methods build c2s messages
 * and send them through NetworkManager.ClientHandle. OnItemChange changes all the data first and
 * updates the UI only afterwards, so panel calls see the final state. Repository items live in
 * _repo_items, while bag items live in bagPacks. Drops are recorded here and handed to
 * DropItemManager when one exists.
 */
using System.Collections.Generic;
using Cross;
using NetSocket;
using NetSocket.Request;

/// <summary>
/// 物品数据: 背包/仓库的物品变化, 整理, 使用, 仓库存取, 地图掉落
/// </summary>
public class ItemData
{
    public const uint PKG_BAG = 0;          //背包
    public const uint PKG_REPO = 1;         //仓库
    /// <summary>
    /// Values for sort_pkg's tp, which differ from the PKG_ values compared in item-change
    /// messages: the repository is 2 here but 1 there.
    /// </summary>
    public const uint SORT_BAG = 0;
    public const uint SORT_REPO = 2;

    public itemInfo _repo_items = new itemInfo();       //仓库里的物品
    public int _repo_maxi = 0;                          //仓库已开格数
    /// <summary>
    /// Keyed by dpid; a repeated dpid replaces the earlier record (see _addDropItem).
    /// </summary>
    protected Dictionary<uint, dropItem> _drop_items = new Dictionary<uint, dropItem>();

    public Dictionary<uint, dropItem> drop_items
    {
        get
        {
            return _drop_items;
        }
    }

    //========================== 背包 ==========================

    /// <summary>
    /// 背包和身上装备的全部数据
    /// </summary>
    public void OnGetItemsRes(s2c_get_items_res data)
    {
        // eqp is passed on even when null; only a non-null list replaces the character's equipment
        // below.
        PlayerManager.bagPacks.SetItems(data.itm, data.eqp, (int)data.maxi);
        if (data.eqp != null)
        {
            // A copy of the server list is stored, not the list itself.
            PlayerManager.characterInfo.eqp = new List<EquipInfo>(data.eqp);
            PlayerManager.characterInfo.UpdateEqp();
        }
    }

    /// <summary>
    /// 物品变化: 新增, 数量, 强化, 删除, 排序, 金钱
    /// </summary>
    public void OnItemChange(s2c_item_change data)
    {
        // Ids touched while the data changes are collected here, so the UI phase below can replay
        // them after every data change, including reorders, has been applied.
        List<BagItem> added = new List<BagItem>();
        List<uint> changed = new List<uint>();
        List<uint> removed = new List<uint>();
        if (data.add != null)
        {
            for (int i = 0; i < data.add.Count; i++)
            {
                EquipInfo info = data.add[i];
                // Repository additions go only to _repo_items and never into added, so they get no
                // pop-up, no equip hint and no bag-panel slot.
                if (data.tp == PKG_REPO)
                {
                    _repo_items.itm.Add(info);
                    continue;
                }
                added.Add(PlayerManager.bagPacks.AddItem(info));
            }
        }
        if (data.modcnts != null)
        {
            for (int i = 0; i < data.modcnts.Count; i++)
            {
                modcnts m = data.modcnts[i];
                // The id is applied to both the repository and the bag without knowing which one
                // holds it; _modRepoCnt ignores ids it lacks. The id is queued for a bag-panel
                // refresh either way.
                _modRepoCnt(m.id, m.cnt);
                PlayerManager.bagPacks.ModItemCnt(m.id, m.cnt);
                changed.Add(m.id);
            }
        }
        if (data.modatts != null)
        {
            for (int i = 0; i < data.modatts.Count; i++)
            {
                modatts m = data.modatts[i];
                BagItem item;
                // The bag is checked first and the equipped items only when the id is not in the
                // bag; ids found in neither are skipped.
                if (PlayerManager.bagPacks.BagItemPackIndexs.TryGetValue(m.id, out item))
                {
                    item.info.flvl = m.flvl;
                    item.info.fp = m.fp;
                }
                else if (PlayerManager.bagPacks.EquipmentPackIndexs.ContainsKey(m.id))
                {
                    PlayerManager.bagPacks.EquipmentPackIndexs[m.id].info.flvl = m.flvl;
                    PlayerManager.bagPacks.EquipmentPackIndexs[m.id].info.fp = m.fp;
                }
            }
        }
        if (data.rmvids != null)
        {
            for (int i = 0; i < data.rmvids.Count; i++)
            {
                uint id = data.rmvids[i];
                // Removal is tried on the repository and the bag alike; only ids that RemoveItem
                // reports as removed from the bag are queued for the panel.
                _repo_items.itm.RemoveAll(r => r.id == id);
                if (PlayerManager.bagPacks.RemoveItem(id))
                {
                    removed.Add(id);
                }
            }
        }
        // Reorders run after adds and removals, so new items take their server slots and removed
        // ones are no longer present.
        if (data.pkgitmidx != null)
        {
            _sortBag(data.pkgitmidx);
        }
        if (data.repoitmidx != null)
        {
            _sortRepo(data.repoitmidx);
        }
        // Negative money fields mean unchanged (see _modMoney).
        _modMoney(data);

        //买到的物品; 获得物品的飘字
        for (int i = 0; i < added.Count; i++)
        {
            PlayerManager.bagPacks.OnBuyItemRes(added[i].info.tpid, true);
            if (UIToolTipManager.Instance != null)
            {
                string name = SystemManager.database.GetLanguagePark("itemname", added[i].info.tpid.ToString());
                // The pop-up text is name, quality and count joined by commas; for example,
                // quality 3 and count 5 give "name,3,5".
                UIToolTipManager.Instance.ShowPopTipMessage(name + "," + added[i].GetBaseItemTempValue("qual")._int + "," + added[i].info.cnt, PopTipMsgType.SYSMSG_TYPE_MIDMSG, 5);
            }
        }
        //背包界面的格子跟着刷新(关着时也是: 下次打开时显示的就是现在的背包)
        BagPad pad = GUIManager.BagPanel;
        // The panel gets new slots even while hidden.
        for (int i = 0; i < added.Count; i++)
        {
            pad.AddBagItemForBagItemPack(added[i]);
        }
        //比身上的好的装备: 右下角提示穿上(一起进包的同一种只提示一件)
        List<SisterNoticeData> better = new List<SisterNoticeData>();
        for (int i = 0; i < added.Count; i++)
        {
            uint tpid = added[i].info.tpid;
            if (UIToolTipBase.isEquipmentUp(added[i]) && !better.Exists(n => n.data.data.tpid == tpid))
            {
                SisterNoticeData notice = new SisterNoticeData();
                notice.type = "item";
                notice.desc = "msg_betterequip";
                notice.label = "btn_equip";
                notice.data = new SisterNoticeData.NoticeItem();
                notice.data.data = added[i].info;
                better.Add(notice);
            }
        }
        if (better.Count > 0 && UIToolTipManager.Instance != null)
        {
            UIToolTipManager.Instance.ShowRightBottonTip(better, true);
        }
        // Panel refreshes follow the data order: adds, count changes, removals, then reorders.
        for (int i = 0; i < changed.Count; i++)
        {
            pad.UpdateBagItems(changed[i]);
        }
        for (int i = 0; i < removed.Count; i++)
        {
            pad.RemoveBagItem(removed[i]);
        }
        if (data.pkgitmidx != null)
        {
            pad.ArrangeBagItems(data.pkgitmidx);
        }
        // The repository view is redrawn only when a repository reorder arrived; plain repository
        // adds, removals and count changes update _repo_items without redrawing it here.
        if (data.repoitmidx != null)
        {
            pad.repo_set_items(_repo_items);
        }
        // Item changes can affect tracked missions, so tracking is refreshed last, after both data
        // and UI are final.
        if (PlayerManager.Instance != null && PlayerManager.Instance.mission != null)
        {
            PlayerManager.Instance.mission.RefreshMisTrack("itemChange");
        }
    }

    /// <summary>
    /// 穿装备失败时服务器给的是错误码
    /// </summary>
    public void OnChangeEqpRes(s2c_change_eqp_res data)
    {
        // res 1 means success and shows nothing.
        if (data.res != 1)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetSystemErrorMsg(data.res), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
        }
    }

    /// <summary>
    /// 身上装备变化: 脱下的回到背包, 穿上的离开背包
    /// </summary>
    public void OnEquipChange(s2c_equip_change data)
    {
        BagPad pad = GUIManager.BagPanel;
        // Unequipped ids re-enter the bag panel before leaving the equipment slots; equipped ids
        // fill their slot and then leave bagPacks and the bag panel.
        for (int i = 0; i < data.rmvids.Count; i++)
        {
            pad.AddBagItemForEquipmentPack(data.rmvids[i]);
            pad.RemoveEquipments(data.rmvids[i]);
        }
        for (int i = 0; i < data.eqpids.Count; i++)
        {
            pad.UpdateEquipments(data.eqpids[i]);
            PlayerManager.bagPacks.RemoveItem(data.eqpids[i]);
            pad.RemoveBagItem(data.eqpids[i]);
        }
    }

    void _modMoney(s2c_item_change data)
    {
        RoleInfo role = PlayerManager.characterInfo;
        // Each currency is overwritten with the server total, not incremented, and a negative
        // value means no change; gold -1 keeps the current gold, while gold 0 sets it to zero.
        if (data.gold >= 0)
        {
            role.gold = (uint)data.gold;
        }
        if (data.yb >= 0)
        {
            role.yb = data.yb;
        }
        if (data.bndyb >= 0)
        {
            role.bndyb = data.bndyb;
        }
        //主界面和背包的金钱跟着变
        GUIManager.MainGUIPanel.UpdateRoleValue();
        GUIManager.BagPanel._titleShow.UpdateMoney();
    }

    /// <summary>
    /// Sets the count of the first repository item with this id, or removes that item when cnt is
    /// 0; does nothing if no item matches.
    /// </summary>
    void _modRepoCnt(uint id, uint cnt)
    {
        for (int i = 0; i < _repo_items.itm.Count; i++)
        {
            if (_repo_items.itm[i].id == id)
            {
                if (cnt == 0)
                {
                    // The method returns right after RemoveAt, so the shifted indexes are never
                    // read.
                    _repo_items.itm.RemoveAt(i);
                }
                else
                {
                    _repo_items.itm[i].cnt = cnt;
                }
                return;
            }
        }
    }

    /// <summary>
    /// 按服务器给的位置重排背包
    /// </summary>
    void _sortBag(List<itmidx> idx)
    {
        // The order lives only in the insertion order of a fresh dictionary: items are inserted by
        // ascending itemidx, then bag items the server left out are appended in their old order,
        // and ids the bag lacks are skipped. Example: idx {id 7 at 1, id 4 at 0} with a bag
        // holding 4, 7 and 9 gives 4, 7, 9.
        Dictionary<uint, BagItem> sorted = new Dictionary<uint, BagItem>();
        List<itmidx> order = new List<itmidx>(idx);
        // A copy is sorted, so the caller's list, later passed to ArrangeBagItems, keeps its
        // order.
        order.Sort((a, b) => a.itemidx.CompareTo(b.itemidx));
        for (int i = 0; i < order.Count; i++)
        {
            BagItem item;
            if (PlayerManager.bagPacks.BagItemPackIndexs.TryGetValue((uint)order[i].itemid, out item))
            {
                sorted[(uint)order[i].itemid] = item;
            }
        }
        foreach (KeyValuePair<uint, BagItem> pair in PlayerManager.bagPacks.BagItemPackIndexs)
        {
            if (!sorted.ContainsKey(pair.Key))
            {
                sorted[pair.Key] = pair.Value;
            }
        }
        PlayerManager.bagPacks.BagItemPackIndexs = sorted;
    }

    /// <summary>
    /// Same rule as _sortBag for the repository list: listed items by ascending itemidx first, then
    /// the rest in their old order, and unknown ids are skipped.
    /// </summary>
    void _sortRepo(List<itmidx> idx)
    {
        List<itmidx> order = new List<itmidx>(idx);
        order.Sort((a, b) => a.itemidx.CompareTo(b.itemidx));
        List<EquipInfo> sorted = new List<EquipInfo>();
        for (int i = 0; i < order.Count; i++)
        {
            EquipInfo info = _repo_items.itm.Find(r => r.id == (uint)order[i].itemid);
            if (info != null)
            {
                sorted.Add(info);
            }
        }
        for (int i = 0; i < _repo_items.itm.Count; i++)
        {
            if (!sorted.Contains(_repo_items.itm[i]))
            {
                sorted.Add(_repo_items.itm[i]);
            }
        }
        _repo_items.itm = sorted;
    }

    /// <summary>
    /// 整理 tp: 0 背包, 2 仓库
    /// </summary>
    public void sort_pkg(uint tp)
    {
        c2s_sort_pkg msg = new c2s_sort_pkg();
        msg.tp = tp;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 使用背包里的一个该物品, 没有该物品返回false
    /// </summary>
    public bool UseItem(int tpid, int cnt = 1)
    {
        // Sends the instance id of whichever stack GetItemDataBytpid returns for this template.
        BagItem item = PlayerManager.bagPacks.GetItemDataBytpid((uint)tpid);
        if (item == null)
        {
            return false;
        }
        c2s_use_item msg = new c2s_use_item();
        msg.id = item.info.id;
        // A cnt of zero or below is sent as 1, so UseItem(tpid, 0) uses one item.
        msg.cnt = cnt > 0 ? (uint)cnt : 1u;
        NetworkManager.ClientHandle.Send(msg);
        // true means only that the request was sent, not that the server accepted it.
        return true;
    }

    //========================== 仓库 ==========================

    /// <summary>
    /// 请求仓库物品
    /// </summary>
    public void repo_get_items()
    {
        c2s_repo_get_items msg = new c2s_repo_get_items();
        NetworkManager.ClientHandle.Send(msg);
    }

    public void OnRepoGetItemsRes(s2c_repo_get_items_res data)
    {
        // The repository is replaced wholesale; a null list leaves the default list of a new
        // itemInfo.
        _repo_items = new itemInfo();
        if (data.itm != null)
        {
            _repo_items.itm = data.itm;
        }
        _repo_maxi = (int)data.maxi;
        // While the panel is hidden, only the data is stored.
        if (GUIManager.BagPanel.IsShow())
        {
            GUIManager.BagPanel.repo_set_items(_repo_items);
        }
    }

    /// <summary>
    /// 仓库存取 tp: 1 存入仓库, 0 取回背包; idx: 放到的格子(-9999999 不指定)
    /// </summary>
    public void trans_repo_itm(uint id, uint npcid, uint tp, int idx)
    {
        c2s_trans_repo_itm msg = new c2s_trans_repo_itm();
        msg.id = id;
        msg.npcid = npcid;
        msg.tp = tp;
        // -9999999 means no slot, and msg.idx then keeps its default; any other value is cast to
        // uint.
        if (idx != -9999999)
        {
            msg.idx = (uint)idx;
        }
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 商店购买结果: 买到的物品随背包变化来, 买不成时提示原因
    /// </summary>
    public void OnBuyItemRes(s2c_buy_item_res data)
    {
        if (data.res != 1)
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetSystemErrorMsg(data.res), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
        }
    }

    /// <summary>
    /// 存取成功: 物品在背包与仓库间移动
    /// </summary>
    public void OnTransRepoItmRes(s2c_trans_repo_itm_res data)
    {
        if (data.res != 1)
        {
            //失败时服务器给的是错误码
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetSystemErrorMsg(data.res), PopTipMsgType.SYSMSG_TYPE_MIDMSG);
            return;
        }
        BagItem moved = null;
        // tp 1 moves an item from the bag into the repository, any other tp moves it back,
        // matching trans_repo_itm's tp.
        if (data.tp == 1)
        {
            // If the item is not where expected, nothing moves and moved stays null, which also
            // skips the panel update.
            if (PlayerManager.bagPacks.BagItemPackIndexs.TryGetValue(data.id, out moved))
            {
                PlayerManager.bagPacks.RemoveItem(data.id);
                _repo_items.itm.Add(moved.info);
            }
        }
        else
        {
            EquipInfo info = _repo_items.itm.Find(r => r.id == data.id);
            if (info != null)
            {
                _repo_items.itm.Remove(info);
                moved = PlayerManager.bagPacks.AddItem(info);
            }
        }
        BagPad pad = GUIManager.BagPanel;
        // The data is already updated; the panel is touched only when it is shown and something
        // moved.
        if (moved == null || !pad.IsShow())
        {
            return;
        }
        if (data.tp == 1)
        {
            pad.RemoveBagItem(data.id);
        }
        else
        {
            pad.AddBagItemForBagItemPack(moved);
        }
        pad.repo_set_items(_repo_items);
    }

    //========================== 掉落 ==========================

    /// <summary>
    /// 进入地图时已有的掉落
    /// </summary>
    public void InitDropItems(List<s2c_item_droped> items)
    {
        // Drops already on the map go through the same path as live drops.
        for (int i = 0; i < items.Count; i++)
        {
            OnItemDroped(items[i]);
        }
    }

    void _addDropItem(dropItem item)
    {
        // Server time is divided by 1000 before it is compared with lose_tm, e.g. 5000123 becomes
        // 5000.
        long now = NetSocket.Connection.cur_server_tm / 1000;
        item.startTime = now;
        // The flag is set only when lose_tm is still ahead of now, and it is never cleared here.
        if (item.lose_tm > now)
        {
            item.lose_tm_flag = true;
        }
        // A repeated dpid overwrites the record, and Spawn is still called again.
        _drop_items[item.dpid] = item;
        if (DropItemManager.Instance != null)
        {
            DropItemManager.Instance.Spawn(item);
        }
    }

    /// <summary>
    /// 怪物掉落了物品
    /// </summary>
    public void OnItemDroped(s2c_item_droped data)
    {
        dropItem item = new dropItem();
        item.dpid = data.dpid;
        item.x = data.x;
        item.y = data.y;
        item.left_tm = data.left_tm;
        item.eqp = data.eqp;
        item.itm = data.itm;
        // The gold object is created only for positive gold; otherwise item.gold is left unset.
        if (data.gold > 0)
        {
            item.gold = new dropItem.goldC();
            item.gold.gold = data.gold;
        }
        _addDropItem(item);
    }

    public void remove_drop_item(uint dpid)
    {
        // Only the record is removed; the scene object is removed separately, as OnPickDpitemRes
        // does.
        _drop_items.Remove(dpid);
    }

    /// <summary>
    /// 拾取保护改变 flag: 0 所有人可拾取
    /// </summary>
    public void change_pick_flag(dropItem item, int flag)
    {
        item.pick_flag = flag;
    }

    public void ClearDropItems()
    {
        // The records are cleared before the scene objects are disposed.
        _drop_items.Clear();
        if (DropItemManager.Instance != null)
        {
            DropItemManager.Instance.Dispos();
        }
    }

    /// <summary>
    /// 拾取结果: 成功(res 为 1)后从地图上移除
    /// </summary>
    public void OnPickDpitemRes(s2c_pick_dpitem_res data)
    {
        // A failed pickup is ignored, and the drop stays recorded and visible.
        if (data.res != 1)
        {
            return;
        }
        remove_drop_item(data.id);
        if (DropItemManager.Instance != null)
        {
            DropItemManager.Instance.RemoveDropobj(data.id);
        }
    }
}
