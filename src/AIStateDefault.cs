/*
 * Background AI state that runs at most once per c_interal units of server time. It drinks HP and
 * MP potions below configured thresholds, buys potions when none are carried, and suggests an
 * auto-grind map after a long idle spell. Both potion passes walk the configured item lists, skip
 * items whose attribute check fails, and stop at the first item used or bought. A buying flag for
 * each type blocks a new purchase until the previous one fails or its success callback fires.
 */
using UnityEngine;

using Cross;

// 任务：自动吃药、自动购买药品、空闲时自动挂机
public class AIStateDefault:AIStateBase
{
    protected int c_interal = 100;
    protected long _startTm = 0;
    protected int _remindTm;        // 背包不足时的提示时间间隔
    /// <summary>
    /// Five minutes in milliseconds: 5 × 60 × 1000 = 300000.
    /// </summary>
    protected int _interval = 60 * 5 * 1000;       // 背包不足每五分钟提示一次
    protected bool _buyingHpItemFlag = false;
    protected bool _buyingMpItemFlag = false;

    /// <summary>
    /// BUYSUCCESS is never assigned, so it keeps the default 0, and a BuyItem result of 0 counts as
    /// success.
    /// </summary>
    int BUYSUCCESS;
    int BUYFAILHINT;
    int BUYFAIL;

    public AIStateDefault(Variant par)
	{
		_par = par;
        _startTm = 0;
        BUYFAILHINT = 1;
        BUYFAIL = 2;
	}

    public override void process()
    {
        long curTm = NetSocket.Connection.cur_server_tm;
        if (curTm - _startTm < c_interal)
            return;

        // When the player is invalid, _startTm is not updated, so the check runs again on the next
        // call.
        if (!PlayController.Instance.IsValid())
            return;
        
        _startTm = curTm;
        // A fresh auto-game start clears both buying flags so that a purchase still pending cannot
        // block buying.
        if (UIUtility.beginAutoGame)
        {
            UIUtility.beginAutoGame = false;
            _buyingHpItemFlag = false;
            _buyingMpItemFlag = false;
        }

        ///////  自动吃药(
        int idx = 0;
        bool bSucBuy = true;
        int cnt = 0;
        // Example: with autoHp 0.3 and max_hp 1000, potions are drunk only while hp is below 300.
        if (_par.ContainsKey("autoHp") && _par["autoHp"]._bool
            && (PlayerManager.characterInfo.hp < (GameDataManager.systemData.autoHp * PlayerManager.characterInfo.max_hp)))
        {
            for (idx = 0; idx < LoadConfigManager.clientAiConf.hpRecItms.Count; ++idx)
            {
                
                Variant curIemConf = LoadConfigManager.svrItemConfig.get_item_conf((uint)LoadConfigManager.clientAiConf.hpRecItms[idx]);
                if (!checks.is_attchk(curIemConf["conf"]["attchk"], PlayerManager.characterInfo))
                {
                    continue;
                }
                
                cnt += PlayerManager.bagPacks.GetItemCount(LoadConfigManager.clientAiConf.hpRecItms[idx]);
                // Items are used only while the autoPotion state param reads false; cnt covers
                // just the items checked before the loop broke.
                if (!PlayController.Instance.components.aiMgr.GetAiStateParam("autoPotion") && GameDataManager.itemData.UseItem(LoadConfigManager.clientAiConf.hpRecItms[idx]))                
                    break;
            }
            if (!PlayController.Instance.components.aiMgr.GetAiStateParam("autoBuy"))
            {
                // Buying is considered only when no eligible potion was counted, autoBuyAll is
                // present and no HP purchase is pending.
                bSucBuy = cnt == 0;
                if (bSucBuy && _par.ContainsKey("autoBuyAll") && !_buyingHpItemFlag)
                {
                    // 扣血，自动买
                    for (idx = 0; idx < LoadConfigManager.clientAiConf.hpRecItms.Count; ++idx)
                    {
                        Variant curIemConf = LoadConfigManager.svrItemConfig.get_item_conf((uint)LoadConfigManager.clientAiConf.hpRecItms[idx]);
                        if (!checks.is_attchk(curIemConf["conf"]["attchk"], PlayerManager.characterInfo))
                        {
                            continue;
                        }                       
                        int itemid = LoadConfigManager.clientAiConf.hpRecItms[idx];
                        int itemCount = _par["autoBuyHpCnt"];
                        // Set before buying so that later ticks skip purchasing until a failure or
                        // the success callback clears it.
                        _buyingHpItemFlag = true;
                        // The last argument is true only after the reminder time has passed, so
                        // failure hints appear at most once per _interval.
                        int buyret = PlayerManager.bagPacks.BuyItem(itemid, (uint)itemCount, _remindTm < curTm);
                        
                        if (buyret == BUYFAILHINT || buyret == BUYFAIL)
                        {
                            // A failure pushes the reminder forward and lets the loop try the next
                            // item.
                            _remindTm = (int)curTm + _interval;
                            _buyingHpItemFlag = false;
                        }
                        else if (buyret == BUYSUCCESS)
                        {
                            // The flag is released only when the success callback runs, not here.
                            PlayerManager.bagPacks.BuyItemSuccBack((uint)itemid, delegate() {
                                _buyingHpItemFlag = false;
                            });
                            break;
                        }

                    }
                }
            }
        }

        ///////   自动吃蓝药
        cnt = 0;
        // Mirrors the HP pass, using the MP threshold, item list, buy count and flag.
        if (_par.ContainsKey("autoMp") && _par["autoMp"]._bool
            && (PlayerManager.characterInfo.mp < (GameDataManager.systemData.autoMp * PlayerManager.characterInfo.max_mp)))
        {
            for (idx = 0; idx < LoadConfigManager.clientAiConf.mpRecItms.Count; ++idx)
            {

                Variant curIemConf = LoadConfigManager.svrItemConfig.get_item_conf((uint)LoadConfigManager.clientAiConf.mpRecItms[idx]);
                if (!checks.is_attchk(curIemConf["conf"]["attchk"], PlayerManager.characterInfo))
                {
                    continue;
                }
                cnt += PlayerManager.bagPacks.GetItemCount(LoadConfigManager.clientAiConf.mpRecItms[idx]);
                if (!PlayController.Instance.components.aiMgr.GetAiStateParam("autoPotion") && GameDataManager.itemData.UseItem(LoadConfigManager.clientAiConf.mpRecItms[idx]))
                    break;
            }
            if (!PlayController.Instance.components.aiMgr.GetAiStateParam("autoBuy"))
            {
                bSucBuy = cnt == 0;
                if (bSucBuy && _par.ContainsKey("autoBuyAll") && !_buyingMpItemFlag)
                {// 扣蓝，自动购买
                    for (idx = 0; idx < LoadConfigManager.clientAiConf.mpRecItms.Count; ++idx)
                    {
                        Variant curIemConf = LoadConfigManager.svrItemConfig.get_item_conf((uint)LoadConfigManager.clientAiConf.mpRecItms[idx]);
                        if (!checks.is_attchk(curIemConf["conf"]["attchk"], PlayerManager.characterInfo))
                        {
                            continue;
                        }
                        int itemid = LoadConfigManager.clientAiConf.mpRecItms[idx];
                        int itemCount = _par["autoBuyMpCnt"];
                        _buyingMpItemFlag = true;
                        int buyret = PlayerManager.bagPacks.BuyItem(itemid, (uint)itemCount, _remindTm < curTm);
                        if (buyret == BUYFAILHINT || buyret == BUYFAIL)
                        {
                            _remindTm = (int)curTm + _interval;
                            _buyingMpItemFlag = false;
                        }
                        else if (buyret == BUYSUCCESS)
                        {
                            PlayerManager.bagPacks.BuyItemSuccBack((uint)itemid, delegate() {
                                _buyingMpItemFlag = false;
                            });
                            break;
                        }
                    }
                }
            }
        }

        // Example: a player above level 10 with autoReauto on who has stood idle for more than 300
        // seconds gets the AI manager's recommended auto map for their camp and level.
        if (PlayerManager.characterInfo.level > 10 && GameDataManager.systemData.autoReauto && PlayController.Instance.ObState == ObjectState.Standing)
        {
            if (Time.realtimeSinceStartup - PlayController.Instance.idelTime > 300)
            {
                Variant cur_map_item = LoadConfigManager.clientGeneralConfig.getAutoMapByLvl((int)PlayerManager.characterInfo.camp, (int)PlayerManager.characterInfo.level_);
                PlayController.Instance.components.aiMgr.RecommendAuto(cur_map_item["mapid"]);
            }
        }
    }
}
