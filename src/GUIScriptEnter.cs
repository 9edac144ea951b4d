/*
 * Decides how a player enters a level. ToEnterScript stores the request in _tmpData, loads the
 * level config and runs checks in order: difficulty match, free count and cost_tp, item cost,
 * optional paid entry, team requirement when lmtp is 2, and missing cost items. Each check may
 * show a tip or confirm dialog and stop the call; the dialog callbacks later finish the entry
 * through to_lvl, which reads _tmpData. A later ToEnterScript call therefore overwrites what a
 * still-open dialog will send. to_DirectInlvl_costtp alone builds and sends a c2s_enter_lvl
 * message itself.
 */
using UnityEngine;
using Cross;
using NetSocket.Request;
using Mogo.Util;

/// <summary>
/// 副本入口pad
/// 
/// 注意：队伍副本与个人副本的区别：
///       队伍副本需要玩家创建队伍之后才能选中，个人副本则不需要创建队伍
///       当队长创建队伍时，将队伍下所有玩家的队员列表置为1
/// </summary>
public class GUIScriptEnter : PadBase
{
    public const int SINGLE = 0;
    public const int MULTI = 1;

    private uint _id;                 //副本ID
    /// <summary>
    /// Starts at 1 and is not changed anywhere in this class, so EnterScript always asks for
    /// difficulty 1.
    /// </summary>
    private int _curlvl;              //每次进入关卡的等级

    private uint _npcid;
    private uint _showtype;

    /// <summary>
    /// Shared between ToEnterScript and the deferred dialog callbacks: to_lvl reads ltpid, npcid,
    /// diff, buy_enter_lvl, rank and mapid from it.
    /// </summary>
    private Variant _tmpData;

    public GUIScriptEnter()
        : base()
    {
        _curlvl = 1;
        _tmpData = new Variant();
    }

    public void EnterScript(uint id_test, uint npcid_test)
    {
        // npcid is cast to int here, and to_lvl later reads it back as a uint.
        ToEnterScript(id_test, (int)npcid_test, _curlvl);

    }

    /// <summary>
    /// 江湖声望进入副本
    /// </summary>
    public void EnterScript_Ladder(uint ltpid, int npcid, int _curdif, int rank)
    {
        // buy_enter_lvl and isOffline are both false, so paid entry is skipped and missing cost
        // items still open the shop prompt.
        ToEnterScript(ltpid, npcid, _curdif, false, false, rank);
    }

    /// <summary>
    /// 点击进入关卡
    /// </summary>
    /// <param name="ltpid">关卡id</param>
    /// <param name="npcid">npcid</param>
        /// <param name="diff">difficulty</param>
    /// <param name="isOffline">离线挂机</param>
    /// <param name="rank">江湖声望排名</param>
    public void ToEnterScript(uint ltpid, int npcid = 0, int diff = 1, bool buy_enter_lvl = false, bool isOffline = false, int rank = -1, uint mapid = 0)
    {
        // Written before any check can return, so every dialog opened below acts on this request.
        _tmpData["rank"] = rank;
        _tmpData["ltpid"] = ltpid;
        _tmpData["npcid"] = npcid;
        _tmpData["diff"] = diff;
        _tmpData["buy_enter_lvl"] = buy_enter_lvl;
        _tmpData["mapid"] = mapid;

        //关卡信息
        Variant lvl_data = null;
        lvl_data = LoadConfigManager.svrLevelConfig.get_level_data(ltpid);
        if (lvl_data == null)
        {
            return;
        }

        //判断难度是否匹配
        foreach (var item in lvl_data["diff_lvl"]._intDct)
        {
            // Entry is refused when any diff_lvl entry has an "lvl" equal to the requested
            // difficulty; e.g. diff 2 with an entry whose lvl is 2 shows the not_match tip and
            // returns.
            if (item.ContainsKey("lvl") && (int)item["lvl"] == diff)
            {
                string text = SystemManager.database.GetLanguagePark("scriptenter", "not_match");
                UIToolTipManager.Instance.ShowPopTipMessage(text, UIToolTipManager.PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
                return;
            }
        }

        //扣道具id
        if (costtp_to_lvl(ltpid, lvl_data["lmtp"]._uint32, (uint)diff, buy_enter_lvl, mapid))
        {
            // A true result means a confirm dialog is now open and will continue the entry itself,
            // so this call stops.
            return;
        }

        //扣道具id
        if (costitm_to_lvl(ltpid, lvl_data["lmtp"]._int32))
        {
            return;
        }

        //购买进入
        if (buy_enter_lvl)
        {
            // Only checked when buy_enter_lvl is set; buy_to_lvl returns false while the shared
            // level still has a residue count.
            if (buy_to_lvl((int)ltpid, lvl_data["lmtp"]._int32, diff))
            {
                return;
            }
        }

        //是否需要创建队伍
        if (lvl_data["lmtp"]._int32 == 2)
        {
            //还没有队伍
            if (!GameDataManager.teamData.selfHasTeam)
            {
                // Without a team the player is only offered team creation through creatTeam; this
                // call then stops.
                string text = SystemManager.database.GetLanguagePark("scriptenter", "teamNeed");
                //创建队伍
                UIToolTipManager.Instance.ShowDialogTip(text, GUIManager.Teampanel.creatTeam, null);
                return;
            }

            msg_lvls msgData = GameDataManager.levelData.get_lvl_llid(ltpid);

            //没有队伍
            if (msgData == null)
            {
                //非队长
                if (!GameDataManager.teamData.isLeader)
                {
                    string text = SystemManager.database.GetLanguagePark("scriptenter", "not_created");
                    UIToolTipManager.Instance.ShowPopTipMessage(text, UIToolTipManager.PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
                    return;
                }
                //队长
                else
                {
                    string text = SystemManager.database.GetLanguagePark("scriptenter", "to_created");
                    UIToolTipManager.Instance.ShowPopTipMessage(text, UIToolTipManager.PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
                    return;
                }
            }
        }

        msg_lvls data = GameDataManager.levelData.get_lvl_llid(lvl_data["tpid"]._uint32);

        //消耗物品判断
        Variant costs = GetDiffCost(diff, lvl_data["diff_lvl"]);
        // Skipped for offline runs. Only the first cost tpid with a zero bag count is examined. If
        // the bag has no item data for it, a shop pad for one unit opens and entry stops; if item
        // data exists, entry continues despite the zero count.
        if (costs.Count > 0 && isOffline == false)
        {
            uint costTpid = 0;
            foreach (uint tp in costs._arr)
            {
                uint count = PlayerManager.bagPacks.pkg_get_item_count_bytpid(tp);
                if (count <= 0 && tp > 0)
                {
                    costTpid = tp;
                    break;
                }
            }
            if (costTpid > 0)
            {
                BagItem itemData = PlayerManager.bagPacks.GetItemDataBytpid(costTpid);
                if (itemData == null)
                {
                    TempShop tempShop = new TempShop();
                    tempShop.buyType = "shop";
                    tempShop.tpid = costTpid;
                    tempShop.npcid = 0;
                    tempShop.mktp = 1;
                    tempShop.gift_cid = -1;
                    tempShop.cnt = 1;
                    tempShop.buydata = null;
                    UIToolTipManager.Instance.ShowShopSecondPad(true, tempShop);
                    return;
                }
            }
        }

        // Reached only when no check stopped the call; enters with cost_tp 0.
        to_lvl();
    }


    /// <summary>
    /// 获取当前难度需要消耗的物品Id列表
    /// </summary>
    /// <param name="diffArr"></param>
    /// <returns>Variant</returns>
    public Variant GetDiffCost(int lvl, Variant diffArr)
    {
        // Indexes diffArr by the difficulty number and reads only the first "cost" entry, with
        // expenditm tpids before reqitm tpids. E.g. cost[0] with expenditm [{tpid:5}] and reqitm
        // [{tpid:9}] returns [5, 9]. A null diffArr, a missing difficulty entry or no "cost" key
        // gives an empty Variant.
        Variant ret = new Variant();
        if (diffArr != null && diffArr[lvl] != null)
        {
            Variant curData = diffArr[lvl];
            if (curData.ContainsKey("cost"))
            {
                ret = new Variant();
                Variant costs = curData["cost"][0];

                if (costs.ContainsKey("expenditm"))
                {
                    foreach (Variant cost in costs["expenditm"]._arr)
                    {
                        ret.pushBack(cost["tpid"]);
                    }
                }

                if (costs.ContainsKey("reqitm"))
                {
                    foreach (Variant cost in costs["reqitm"]._arr)
                    {
                        ret.pushBack(cost["tpid"]);
                    }
                }
            }
        }
        return ret;
    }


    //消耗技能点
    private bool costtp_to_lvl(uint tpid, uint lmtp, uint diff = 1, bool buy_enter_lvl = false, uint mapid = 0)
    {
        // The do/while(true) body runs once: each break falls through to return false, meaning no
        // prompt was needed, and building a dialog returns true. A positive free count or no
        // result from GetLevelCostTp skips the prompt.
        do
        {
            int todayIntervalJishi = (int)GameDataManager.playerEnterData.GetLevelCntInfo(tpid,(int)diff)["free_cnt"];

            if (todayIntervalJishi > 0)
            {
                //有剩余次数
                break;
            }


            Variant result = UIUtility.GetLevelCostTp(tpid, diff);

            if (result == null)
            {
                break;
            }

            uint tp = 0;
            tp = result["cost_tp"];

            string npcName = SystemManager.database.GetLanguagePark("levelName", tpid.ToString());

            string tip = SystemManager.database.GetLanguagePark("scriptenter", "costtpToLvl");

            Variant lvl_data = LoadConfigManager.svrLevelConfig.get_level_data(tpid);

            //提示语
            string str = result["str"];

            //元宝
            if (lvl_data.ContainsKey("canbuy_enter_lvl_conf"))
            {
                // yb starts as the configured costyb and is replaced by the plan price when
                // level_sell_plan_id is present.
                int yb = lvl_data["canbuy_enter_lvl_conf"][0]["costyb"];

                if (lvl_data["canbuy_enter_lvl_conf"][0].ContainsKey("level_sell_plan_id"))
                {
                    //剩余可以购买的次数
                    uint alreadyBuy = 0;
                    if (PlayerManager.characterInfo.isVip)
                    {
                        // The plan index is 1 plus buycnt, plus vipbuycnt for VIP players, minus
                        // result["cnt"]; e.g. a non-VIP with buycnt 3 and cnt 2 gets 1 + 3 - 2 =
                        // 2.
                        alreadyBuy = 1 + lvl_data["canbuy_enter_lvl_conf"][0]["vipbuycnt"]._uint + lvl_data["canbuy_enter_lvl_conf"][0]["buycnt"]._uint;

                        yb = (int)LoadConfigManager.svrGeneralConfig.get_plan_buy_cnt(tpid, alreadyBuy - result["cnt"]._uint);
                    }
                    else
                    {
                        alreadyBuy = 1 + lvl_data["canbuy_enter_lvl_conf"][0]["buycnt"]._uint;

                        yb = (int)LoadConfigManager.svrGeneralConfig.get_plan_buy_cnt(tpid, alreadyBuy - result["cnt"]._uint);
                    }
                }

                // When buy config exists the hint from result["str"] is replaced by the common
                // "yb" text formatted with the price.
                str = DebugTrace.Printf(SystemManager.database.GetLanguagePark("common", "yb"), yb.ToString());
            }

            // The tip template receives the hint, the level name and the count, in that order.
            tip = DebugTrace.Printf(tip, str, npcName, (string)result["cnt"]);

            msg_lvls lvlData = GameDataManager.levelData.get_lvl_llid(tpid);

            Variant lvldata = new Variant();
            //队伍
            if (lvlData != null)
            {
                // An existing msg_lvls record makes the confirm send the request directly with
                // that record's llid and diff_lvl, bypassing _tmpData and to_lvl.
                lvldata = APP.createGroup("tp", 1, "npcid", 0, "llid", lvlData.llid, "diff_lvl", lvlData.diff_lvl, "cost_tp", tp, "mapid", mapid);

                if (buy_enter_lvl)
                {
                    lvldata["buy_enter_lvl"] = buy_enter_lvl;
                }

                UIToolTipManager.Instance.ShowDialogTip(tip, delegate()
                 {
                     to_DirectInlvl_costtp(lvldata);
                 }, null);
            }
            else
            {
                // With no record the confirm goes through to_lvl_costtp, which needs lmtp to
                // decide on team creation.
                lvldata = APP.createGroup("lmtp", lmtp, "cost_tp", tp);

                if (buy_enter_lvl)
                {
                    lvldata["buy_enter_lvl"] = buy_enter_lvl;

                }

                UIToolTipManager.Instance.ShowDialogTip(tip, delegate()
                    {
                        to_lvl_costtp(lvldata);
                    }, null);
            }

            return true;
        } while (true);
        return false;
    }

    //click
    private void to_lvl_costtp(Variant data)
    {
        // For team levels without a team, team creation starts first and the entry request is
        // still sent in the same click.
        if ((int)data["lmtp"] == 2 && !GameDataManager.teamData.selfHasTeam)
        {
            GUIManager.Teampanel.creatTeam();
        }

        to_lvl((int)data["cost_tp"]);
    }

    private void to_DirectInlvl_costtp(Variant data)
    {
        // tp and npcid are fixed at 1 and 0; buy_enter_lvl and mapid are copied only when present,
        // and the costtp_to_lvl path always includes mapid.
        c2s_enter_lvl msg = new c2s_enter_lvl();

        msg.tp = 1;

        msg.npcid = 0;

        msg.llid = (uint)data["llid"];

        msg.diff_lvl = (uint)data["diff_lvl"];

        msg.cost_tp = (uint)data["cost_tp"];

        if (data.ContainsKey("buy_enter_lvl"))
        {
            msg.buy_enter_lvl = data["buy_enter_lvl"];
        }

        if (data.ContainsKey("mapid"))
        {
            msg.goto_map = data["mapid"];
        }


        NetworkManager.ClientHandle.Send(msg);
    }

    //消耗道具
    private bool costitm_to_lvl(uint tpid, int lmtp)
    {
        //已经创建
        msg_lvls lvldata = GameDataManager.levelData.get_lvl_llid(tpid);
        // Returns false, so ToEnterScript carries on without a prompt, when a msg_lvls record
        // exists, the level has no costitm list, or any cost item has no config or too few in the
        // bag.
        if (lvldata != null)
        {
            return false;
        }
        Variant lvl_data = LoadConfigManager.svrLevelConfig.get_level_data(tpid);
        if (!lvl_data.ContainsKey("costitm") || lvl_data["costitm"]["length"] == null)
        {
            return false;
        }

        Variant costs = lvl_data["costitm"];

        string cost_content = string.Empty;
        //判断是否消耗道具

        foreach (Variant cost in costs._arr)
        {
            int costitm_Temp = PlayerManager.bagPacks.GetItemCount((int)cost["tpid"]);
            Variant itmconf = LoadConfigManager.svrItemConfig.get_item_conf(cost["tpid"]);

            if (itmconf == null || itmconf["conf"] == null)
            {
                return false;
            }

            if (costitm_Temp < (cost["cnt"]._int))
            {                
                return false;
            }

            string tempname = SystemManager.database.GetLanguagePark("itemname", (string)cost["tpid"]);
            // Each item is appended as name*count and a space, e.g. two items give "A*2 B*1 ".
            cost_content += tempname + "*" + (string)cost["cnt"] + " ";
        }
        //确定是否要花费多少道具 进入副本

        string npcName = SystemManager.database.GetLanguagePark("levelName", tpid.ToString());

        string tip = SystemManager.database.GetLanguagePark("scriptenter", "costitmToLvl");

        tip = DebugTrace.Printf(tip, cost_content, npcName);

        UIToolTipManager.Instance.ShowDialogTip(tip, delegate()
        {
            to_lvl_costitm(lmtp);
        }, null);

        return true;
    }

    //click
    private void to_lvl_costitm(int lmtp)
    {
        if (lmtp == 2 && !GameDataManager.teamData.selfHasTeam)
        {
            GUIManager.Teampanel.creatTeam();
        }

        to_lvl();
    }

    private bool buy_to_lvl(int tpid, int lmtp, int diff = 1)
    {
        Variant lvl_data = LoadConfigManager.svrLevelConfig.get_level_data((uint)tpid);

        int shareTpid = tpid;

        // When sharereptpid is configured, residue and buy counts come from that shared level
        // instead.
        if (lvl_data.ContainsKey("sharereptpid"))
        {
            shareTpid = (int)lvl_data["sharereptpid"];
        }

        // No prompt while entries remain or when the level has no buy config.
        if (GameDataManager.levelData.get_lvl_residue_cnt((uint)shareTpid) > 0)
        {
            return false;
        }

        if (!lvl_data.ContainsKey("canbuy_enter_lvl_conf"))
        {
            return false;
        }

        int yb = (int)lvl_data["canbuy_enter_lvl_conf"][0]["costyb"];

        // diff_lvl is indexed by the difficulty number here too, and only the first expenditm
        // entry is named in the tip.
        Variant diffLevel1 = lvl_data["diff_lvl"][diff];

        string tempname = string.Empty;

        int itmCost = 0;

        if (diffLevel1 != null && diffLevel1.ContainsKey("cost"))
        {
            Variant diffCost1 = diffLevel1["cost"][0];

            if (diffCost1.ContainsKey("expenditm"))
            {
                tempname = SystemManager.database.GetLanguagePark("itemname", (string)diffCost1["expenditm"][0]["tpid"]);
                itmCost = diffCost1["expenditm"][0]["cnt"];
            }
        }

        int canBuyCnt = GameDataManager.levelData.GetCanBuyCnt((uint)shareTpid);

        string tip = string.Empty;

        // An itmCost of 0 picks the tip without an item part; otherwise the item is shown as
        // name*count.
        if (itmCost == 0)
        {
            tip = SystemManager.database.GetLanguagePark("scriptenter", "viptolvltip");
            tip = DebugTrace.Printf(tip, yb.ToString(), canBuyCnt.ToString());
        }
        else
        {
            tip = SystemManager.database.GetLanguagePark("scriptenter", "viptolvltip_itm");
            tip = DebugTrace.Printf(tip, yb.ToString(), tempname + "*" + itmCost, canBuyCnt.ToString());

        }

        UIToolTipManager.Instance.ShowDialogTip(tip, delegate()
        {
            to_lvl_vip(lmtp);
        }, null);

        return true;
    }

    private void to_lvl_vip(int lmtp)
    {
        if (lmtp == 2 && !GameDataManager.teamData.selfHasTeam)
        {
            GUIManager.Teampanel.creatTeam();
        }

        to_lvl();
    }

    /// <summary>
    /// Sends the request stored in _tmpData, so it reflects the most recent ToEnterScript call;
    /// only to_lvl_costtp passes a costtp.
    /// </summary>
    private void to_lvl(int costtp = 0)
    {
        GameDataManager.levelData.enter_scritp(_tmpData["ltpid"]._uint32, _tmpData["npcid"]._uint32, _tmpData["diff"]._int32, false, costtp, _tmpData["buy_enter_lvl"]._bool, _tmpData["rank"]._int, _tmpData["mapid"]._uint);
    }
}
