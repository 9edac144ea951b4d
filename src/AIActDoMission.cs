/*
 * Drives one mission through acceptance, goal work and hand-in as a state machine advanced by
 * _onProcess. active loads the mission config and picks the start state from the player's mission
 * records. _onProcess then sends the accept request or walks to the accept NPC, runs _doMission
 * while the mission is in progress, and commits the mission either automatically or at the award
 * NPC. _doMission reads the goal for the player's carr, or else the general goal, and either
 * queues sub-acts (map moves, level entry, monster kills) or moves the state on. onAcceptMis and
 * onCommitMis move the state when their mission id matches, and active must run before _onProcess
 * because only active loads _misConf.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cross;
using XLua;

public class AIActDoMission : BaseMultiActAI
{
    /// <summary>
    /// Values of _state: ACCEPTING and COMMITED wait for onAcceptMis and onCommitMis, and COMPLETE
    /// is the state in which _onProcess returns true at its first check.
    /// </summary>
    public const int DOMISSION_STATE_NONE = 0;
    public const int DOMISSION_STATE_DOACCEPT = 1;
    public const int DOMISSION_STATE_ACCEPTING = 2;
    public const int DOMISSION_STATE_ACCEPTED = 3;
    public const int DOMISSION_STATE_DOING = 4;
    public const int DOMISSION_STATE_WAITFIN = 5;
    public const int DOMISSION_STATE_COMMITING = 6;
    public const int DOMISSION_STATE_COMMITED = 7;
    public const int DOMISSION_STATE_COMPLETE = 8;

    /// <summary>
    /// Parameters given at construction; they must hold "misid", which is read again for NPC
    /// panels, moves and callback matching.
    /// </summary>
    protected Variant _par = null;
    private int _state = DOMISSION_STATE_NONE;
    /// <summary>
    /// Mission config for _misId and the player's camp, loaded in active; when it is null the act
    /// is put straight into COMPLETE.
    /// </summary>
    private Variant _misConf;
    private uint _misId;

    public AIActDoMission(Variant par)
    {
        _par = par;
        // Cached once, but much of the class still reads _par["misid"] directly, so both must keep
        // holding the same id.
        _misId = (uint)_par["misid"];
    }

        /// <summary>
        /// Factory exposed to Lua through the LuaCallCSharp attribute; it only wraps the
        /// constructor.
        /// </summary>
        [LuaCallCSharp]
    public static AIActDoMission createMisAct(Variant par)
    {
        return new AIActDoMission(par);
    }

    public uint MisId
    {
        get { return _misId;}
    }

    public override void active()
    {
        // The lookup takes the camp, so one mission id can give different goals or NPCs depending
        // on the player's camp.
        _misConf = LoadConfigManager.svrMissionConfig.get_mission_conf(_misId, PlayerManager.characterInfo.camp);
        if (_misConf == null)
        {
            _state = DOMISSION_STATE_COMPLETE;
            return;
        }

        // A completed mission takes priority over an accepted one; a mission that is neither
        // starts by being accepted.
        if (GameDataManager.missionData.is_mis_has_complete(_misId))
        {
            _state = DOMISSION_STATE_COMPLETE;
        }
        else if (GameDataManager.missionData.is_accepted_mis(_misId))
        {
            _state = DOMISSION_STATE_DOING;
        }
        else
        {
            _state = DOMISSION_STATE_DOACCEPT;
        }
    }

    public override bool _onProcess()
    {
        // The AI manager is stopped while the tutorial pad shows, but the rest of this pass still
        // runs.
        if (GUIManager.TutorialPad.IsShow())
            PlayController.Instance.components.aiMgr.stop();

        if (_state == DOMISSION_STATE_COMPLETE)
        {
            return true;
        }
        else if (_state == DOMISSION_STATE_COMMITED)
        {
            // Waiting for onCommitMis to set COMPLETE; nothing else happens in this state.
            return false;
        }
        else if (_state == DOMISSION_STATE_DOACCEPT)
        {
            // An accept NPC of zero means the mission is accepted by sending the request directly,
            // with no NPC visit.
            uint acceptNpc = _misConf["accept"]["npc"]._uint;
            if (acceptNpc <= 0)
            {
                NetSocket.Request.c2s_accept_mis accptMisRequest = new NetSocket.Request.c2s_accept_mis();
                accptMisRequest.misid = _misId;

                NetworkManager.ClientHandle.Send(accptMisRequest);
                // ACCEPTING waits for onAcceptMis, which leads to DOING on success or COMPLETE on
                // failure.
                _state = DOMISSION_STATE_ACCEPTING;
            }
            else
            {
                    Map_npcInfo npcInfo = MapManager.Instance.get_NPC((int)acceptNpc);

                    // The NPC counts as reached when the player is within Const.OPEN_NPC_DISTANCE
                    // of its map x,y, taken as world x,z with y set to 0.
                    if (npcInfo != null && PlayerManager.characterInfo.IsInRange(new Vector3(npcInfo.x, 0, npcInfo.y), Const.OPEN_NPC_DISTANCE))
                    {
                        GUIManager.OpenWindow(open_window_type.NPCPanel, true);
                        //接支线任务，跳到配置的对话
                        if (_misConf.ContainsKey("rmis"))
                        {
                            GUIManager.NpcPanel.OpenNPCFun(acceptNpc);
                        }
                        else
                        {
                            // Without rmis, the panel opens on this mission's own dialogue for the
                            // accept NPC.
                            GUIManager.NpcPanel.OpenNpcMission(acceptNpc, (uint)_par["misid"], "mission");
                        }

                        _state = DOMISSION_STATE_ACCEPTING;
                        return false;
                    }

                // When out of range, a move to the NPC is queued and false is returned; if the NPC
                // has no config, nothing is queued and true is returned with the state unchanged.
                return !_pushSubActMoveToNPC(acceptNpc, (uint)_par["misid"]);
            }
        }
        else if (_state == DOMISSION_STATE_DOING)
        {
            // A null record means the mission is not among the accepted ones, and the pass returns
            // true.
            Variant miss = GameDataManager.missionData.get_accept_mis_info(_misId);
            if (miss == null)
                return true;

            // Once the record reports completion, the goal is not run again and hand-in starts.
            if (miss["isComplete"]._bool)
            {
                _state = DOMISSION_STATE_COMMITING;
                return false;
            }

            return _doMission();
        }
        else if (_state == DOMISSION_STATE_WAITFIN)
        {
            // WAITFIN only polls the record, leaving when isComplete is true and otherwise
            // waiting, even while the record is missing.
            Variant miss = GameDataManager.missionData.get_accept_mis_info(_misId);
            if (miss != null && miss["isComplete"]._bool)
                _state = DOMISSION_STATE_COMMITING;

            return false;
        }
        else if (_state == DOMISSION_STATE_COMMITING)
        {
            // Missions allowed to auto-commit are handed in at once, with no NPC visit.
            if (GameDataManager.missionData.IsMIsCanAutocommit(_misId))
            {
                GameDataManager.missionData.comit_mis(_misId);
                _state = DOMISSION_STATE_COMMITED;
                return false;
            }

            // Otherwise the hand-in goes through the award NPC, which is reached and range-checked
            // the same way as the accept NPC.
            uint awardNpc = _misConf["awards"]["npc"]._uint;
            Map_npcInfo npcInfo = MapManager.Instance.get_NPC((int)awardNpc);
			
            if (npcInfo != null && PlayerManager.characterInfo.IsInRange(new Vector3(npcInfo.x, 0, npcInfo.y), Const.OPEN_NPC_DISTANCE))
            {
                GUIManager.OpenWindow(open_window_type.NPCPanel, true);
                GUIManager.NpcPanel.OpenNpcMission(awardNpc, _par["misid"]._uint, "mission");

                // COMMITED once the panel is open; onCommitMis later moves the act to COMPLETE.
                _state = DOMISSION_STATE_COMMITED;
                return false;
            }

            return !_pushSubActMoveToNPC(awardNpc, (uint)_par["misid"]);
        }

        return false;
    }

    /// <summary>
    /// Sends the collect request for one collect area; it is called from the collect bar callback
    /// in _doMission.
    /// </summary>
    private void collectItem(uint areaid)
    {
        NetSocket.Request.c2s_collect_area_itm pckt = new NetSocket.Request.c2s_collect_area_itm();
        pckt.area_id = areaid;
        NetworkManager.ClientHandle.Send(pckt);
    }

    [DoNotGen]
    protected bool _doMission()
    {
		
        // Goal keys below are tested in a fixed order and the first one present decides this pass,
        // except show_welfare, which opens its panel and falls through to the next checks; a goal
        // with none of the keys goes to WAITFIN.
        Variant currGoal = null;

        // A goal entry in carr_goal keyed by the player's carr takes priority, and the general
        // goal is the fallback.
        Variant mis_carr_goals = _misConf["carr_goal"];
        if (mis_carr_goals != null)
        {
            currGoal = mis_carr_goals[PlayerManager.characterInfo.carr];
        }

        if (currGoal == null)
        {
            currGoal = _misConf["goal"];
        }

        Map_npcInfo npcInfo;
        string itemName = string.Empty;
        int i;

        Variant point = null;

        // Progress record of the accepted mission, which may be null; only the colmon and kilmon
        // branches read it.
        Variant missionData = GameDataManager.missionData.get_accept_mis_info(_misConf["id"]._uint);

        //qa
        if (currGoal.ContainsKey("qa"))
        {
            // For a qa goal, reaching the NPC is all that is done here, and completion is then
            // awaited in WAITFIN.
            Variant n = currGoal["qa"];
            npcInfo = MapManager.Instance.get_NPC(n["npc"]._int);

            if (npcInfo != null && PlayerManager.characterInfo.IsInRange(new Vector3(npcInfo.x, 0, npcInfo.y),Const.OPEN_NPC_DISTANCE))
            {
                _state = DOMISSION_STATE_WAITFIN;

                return false;
            }

            return !_pushSubActMoveToNPC(n["npc"]._uint, _misConf["id"]._uint);
        }

        if (currGoal.ContainsKey("colmon"))
        {
            List<Variant> mons = currGoal["colmon"]._arr;

            int complete = 0;

            // The loop does not stop at the first unfinished entry, so several entries can each
            // queue moves in a single pass.
            for (i = 0; i < mons.Count; i++)
            {
                Variant monster = mons[i];

                int bagCount = 0;
                if (missionData != null && missionData.ContainsKey("data") && missionData["data"].ContainsKey("colm"))
                {
                    // The colm counters are read by position i, so their order must match the
                    // order of the goal's colmon entries.
                    bagCount = missionData["data"]["colm"][i]["cnt"]._int;
                }

                if (bagCount >= monster["cnt"]._int)
                {
                    complete++;
                    continue;
                }

                // A collect point is picked at random on each pass, so the targeted area can
                // change from pass to pass.
                int idx = UnityEngine.Random.Range(0, monster["collect"].Count);
                Variant collect = monster["collect"][idx];
                Variant area = LoadConfigManager.svrGeneralConfig.getMapex(collect["mpid"]._uint);
                Variant flagInfo = area["colarea"][collect["areaid"]._int];

                bool inArea = false;
                if (collect["mpid"]._uint == MapManager.Instance.currentId)
                {
                    // The area rectangle is stored in hundredths of world units; for example, x
                    // 1200 and width 400 cover world x 12 to 16, and y/height map to world z the
                    // same way.
                    if (PlayController.Instance.GetReadyBc().CacheTrans.position.x >= flagInfo["x"]._float / 100
                        && PlayController.Instance.GetReadyBc().CacheTrans.position.x <= flagInfo["width"]._float / 100 + flagInfo["x"]._float / 100
                        && PlayController.Instance.GetReadyBc().CacheTrans.position.z >= flagInfo["y"]._float / 100
                        && PlayController.Instance.GetReadyBc().CacheTrans.position.z <= flagInfo["height"]._float / 100 + flagInfo["y"]._float / 100)               
                    {
                        // Inside the area, the collect bar starts and its callback sends the
                        // collect request; WAITFIN then waits for the record to report completion.
                        GUIManager.MainGUIPanel.SetCollectBar(2, () =>
                        {
                            collectItem(collect["areaid"]._uint);
                        });
                        _state = DOMISSION_STATE_WAITFIN;
                        GUIManager.MainGUIPanel.ShowFindEff(false);
                        inArea = true;
                    }
                }

                if (!inArea)
                {
                    //需要过图，生成随机坐标
                    uint regionWidth = MapManager.Instance._mapInfo.param.tile_size;
                    // Outside the area, a random target is built: p starts one tile in from the
                    // area corner and moves by 0 to 9 steps of (size - tile + 1) / tile on each
                    // axis; for example, tile 32, width 352 and xMul 5 add 5*321/32 = 50.
                    Point p = MapManager.Instance.getGPosByPPos(flagInfo["x"]._int + (int)regionWidth - 1, flagInfo["y"]._int + (int)regionWidth - 1);
                    int xMul = UnityEngine.Random.Range(0, 10);
                    int yMul = UnityEngine.Random.Range(0, 10);
                    p.x += (int)(xMul * (flagInfo["width"]._int - regionWidth + 1) / regionWidth);
                    p.y += (int)(yMul * (flagInfo["height"]._int - regionWidth + 1) / regionWidth);

                    Variant tmp = APP.createGroup("mpid", collect["mpid"], "x", p.x, "y", p.y);
                    AIActCrossMapMove mapAct = new AIActCrossMapMove(tmp);
                    pushSubAct(mapAct);
                }

                // If the entry names a level and the player is not in that level, an enter-level
                // act is pushed after the move.
                if (monster.ContainsKey("level_id"))
                    {
                        if(!GameDataManager.levelData.in_level || GameDataManager.levelData.current_lvl != monster["level_id"]._int)
                        {
                            Variant tmp2 = APP.createGroup("ltpid", monster["level_id"], "mapid", collect["mpid"], "needTip", true);
                            AIActEnterLevel lvlact = new AIActEnterLevel(tmp2);
                            pushSubAct(lvlact);
                        }
                    }
            }

            // Only when every entry has already reached its count does the goal move to COMMITING.
            if (complete == mons.Count)
            {
                _state = DOMISSION_STATE_COMMITING;
            }

            return false;
        }

        if (currGoal.ContainsKey("kilmon"))
        {
            // Kill goal: entries are checked in order, and the loop breaks at the first one still
            // short of its count, so one entry is worked per pass.
            List<Variant> monst = currGoal["kilmon"]._arr;

            for (i = 0; i < monst.Count; i++)
            {
                Variant monster = monst[i];
                uint progress = 0;
                // Progress is the cnt of the km entry with a matching monid; when there is no km
                // list, the entry is skipped as if done.
                if (missionData != null && missionData["data"] != null)
                {
                    List<Variant> progLst = missionData["data"]["km"]._arr;
                    if(progLst == null)
                    {
                        continue;
                    }
                    for (int j = 0; j < progLst.Count; j++)
                    {
                        Variant prog = progLst[j];
                        if (prog["monid"]._int == monster["monid"]._int)
                        {
                            progress = prog["cnt"];
                            break;
                        }
                    }
                }

                // Progress is capped at the required count so the subtraction below cannot wrap;
                // for example, need 5 and killed 7 gives 5, and no work is queued.
                if (progress > monster["cnt"]._uint)
                {
                    progress = monster["cnt"]._uint;
                }

                if (progress < monster["cnt"]._uint)
                {
                    if (monster.ContainsKey("pos"))
                    {
                        int idx = UnityEngine.Random.Range(0, monster["pos"].Count);

                        point = monster["pos"][idx];

                        // Kills still needed; for example, need 10 with progress 3 gives 7, or 8
                        // when the mission has rmis.
                        int monCount = (int)(monster["cnt"]._uint - progress);

                        if (_misConf.ContainsKey("rmis"))
                        {
                            monCount++;
                        }
                        Variant temp = null;
                        // A fixed position goes to the kill act only when several spawn points
                        // exist to choose from.
                        if (monster["pos"].Count > 1)
                        {
                            temp = APP.createGroup("mid", monster["monid"], "count", monCount, "keep", false, "pos", point);
                        }
                        else
                        {
                            temp = APP.createGroup("mid", monster["monid"], "count", monCount, "keep", false);
                        }

                        AIActKillMon act = new AIActKillMon(temp);
                        Point destP = new Point(point["x"], point["y"]);

                        Variant aiInfo = APP.createGroup("mpid", point["mpid"], "x", destP.x, "y", destP.y, "misid", _misId);

                        //如果没有怪物数量的收集进度数据
                        Variant monsterData = LoadConfigManager.svrMonsterConfig.get_monster_data(monster["monid"]._uint);
                        if (monsterData["collect_tar"]._int <= 0)
                        {
                            //添加寻怪停止条件
                            aiInfo["stop"] = APP.createGroup("monid", monster["monid"]);
                        }

                        AIActCrossMapMove mapAct = new AIActCrossMapMove(aiInfo);

                        // The kill act is pushed before the move, and the enter-level act, when
                        // needed, is pushed last.
                        pushSubAct(act);
                        pushSubAct(mapAct);
                    }

                    //需要先进入前置副本
                    if (monster.ContainsKey("level_id"))
                    {
                        if (!GameDataManager.levelData.in_level || 
                            GameDataManager.levelData.current_lvl != monster["level_id"]._int)
                        {
                            Variant temp1 = APP.createGroup("ltpid", monster["level_id"], "mapid", point["mpid"], "needTip", true);
                            AIActEnterLevel lvlact = new AIActEnterLevel(temp1);
                            pushSubAct(lvlact);
                        }
                    }

                    break;
                }
            }

            return false;
        }

        //采集材料-物品点
        if (currGoal.ContainsKey("colitm"))
        {
            List<Variant> items = currGoal["colitm"]._arr;
            Variant item = null;
            for (i = 0; i < items.Count; i++)
            {
                item = items[i];
                // An entry with no item config is not skipped as met, so it falls through to the
                // kilmonitm check.
                Variant itemInfo = LoadConfigManager.svrItemConfig.get_item_conf(item["tpid"]._uint);
                int itemCount = PlayerManager.bagPacks.GetItemCount(item["tpid"]._int);

                bool tobreak = false;
                if (itemInfo == null)
                {
                    tobreak = true;
                }

                if (!tobreak && itemCount >= item["cnt"]._int)
                {
                    continue;
                }

                // kilmonitm entries line up with colitm entries by index: the player walks to a
                // random drop point, and once nearly on it, kills one of that entry's first listed
                // monster.
                if (currGoal.ContainsKey("kilmonitm"))
                {
                    Variant monster = currGoal["kilmonitm"][i];
                    int idx = UnityEngine.Random.Range(0, item["pos"].Count);
                    point = item["pos"][idx];

                    if (MapManager.Instance.currentId == point["mpid"]._int)
                    {
                        //当前位置和掉落物距离多近？
                        uint d = (uint)((PlayController.Instance.transform.position.x - point["x"]._int) * (PlayController.Instance.transform.position.x - point["x"]._int) +
                             (PlayController.Instance.transform.position.z - point["y"]._int) * (PlayController.Instance.transform.position.z - point["y"]._int));
                        if (d < 2)
                        {
                            uint monsterId = 0;
                            monsterId = monster["monids"][0];
                            Variant temp = APP.createGroup("mid", monsterId, "count", 1, "keep", false);
                            AIActKillMon act = new AIActKillMon(temp);
                            pushSubAct(act);
                            return false;
                        }
                    }

                    Variant temp1 = APP.createGroup("mpid", point["mpid"], "x", point["x"], "y", point["y"]);
                    AIActCrossMapMove mapAct = new AIActCrossMapMove(temp1);
                    pushSubAct(mapAct);

                    return false;
                }
            }

            // After the loop, item holds the last entry; if it names an NPC, the player walks
            // there and then waits in WAITFIN.
            if (item != null && item.ContainsKey("npcid"))
            {
                npcInfo = MapManager.Instance.get_NPC((int)item["npcid"]);

				if (npcInfo != null && PlayerManager.characterInfo.IsInRange(new Vector3(npcInfo.x, 0, npcInfo.y), Const.OPEN_NPC_DISTANCE))
                {
                    _state = DOMISSION_STATE_WAITFIN;
                    return false;
                }
                return !_pushSubActMoveToNPC(item["npcid"]._uint, _misConf["id"]._uint);
            }

            // Without kilmonitm or an NPC, the goal waits in WAITFIN whether or not the bag counts
            // are met.
            _state = DOMISSION_STATE_WAITFIN;
            return false;
        }

        if (currGoal.ContainsKey("show_welfare"))
        {
            // The welfare panel opens and the checks continue, so this key can be combined with
            // another goal key.
            GUIManager.PadGiftBad.openPanel(true, (uint)currGoal["show_welfare"]);
        }

        if (currGoal.ContainsKey("talknpc") && currGoal["talknpc"]._int > 0)
        {
            npcInfo = MapManager.Instance.get_NPC((int)currGoal["talknpc"]);

            // The NPC panel opens with this mission's dialogue, and completion is then awaited in
            // WAITFIN.
            if (npcInfo != null && PlayerManager.characterInfo.IsInRange(new Vector3(npcInfo.x, 0, npcInfo.y), Const.OPEN_NPC_DISTANCE))
            {
                GUIManager.OpenWindow(open_window_type.NPCPanel, true);
                GUIManager.NpcPanel.OpenNpcMission(npcInfo.nid, _par["misid"]._uint, "mission");

                _state = DOMISSION_STATE_WAITFIN;
                return false;
            }

            return !_pushSubActMoveToNPC(currGoal["talknpc"]._uint, (uint)_par["misid"]);
        }

        if (currGoal.ContainsKey("mis_tar"))
        {
            bool allOK = false;
            for (int i1 = 0; i1 < currGoal["mis_tar"]._arr.Count; i1++)
            {
                uint id = (uint)currGoal["mis_tar"]._arr[i1];
                if (GameDataManager.missionData.isMissTarComplete(id))
                {
                    allOK = true;
                    break;
                }
            }
            if (allOK)
                this._state = DOMISSION_STATE_COMMITING;
            return false;
        }

        if (currGoal.ContainsKey("eqpchk"))
        {
            // The goal's eqpchk data is passed straight to the equipment check; on success the
            // goal moves to hand-in.
            bool eqpOk = PlayerManager.chks.eqpchk(currGoal["eqpchk"]);
            if (eqpOk)
                this._state = DOMISSION_STATE_COMMITING;
            return false;
        }

        if (currGoal.ContainsKey("enterlvl"))
        {
            // The goal moves to hand-in as soon as the level data reports this level as entered.
            bool isOk = GameDataManager.levelData.has_enter_lvl(currGoal["enterlvl"]._int);
            if (isOk)
                this._state = DOMISSION_STATE_COMMITING;
            return false;
        }

        this._state = DOMISSION_STATE_WAITFIN;
        return false;
    }

    /// <summary>
    /// Queues a cross-map move to the NPC, tagged with misid when it is nonzero, and entry to the
    /// NPC's first listed level if the player is not in it; it returns false and queues nothing
    /// when the NPC has no config.
    /// </summary>
    public bool _pushSubActMoveToNPC(uint npcid, uint misid = 0)
    {
        Variant npcdate = LoadConfigManager.svrNpcConfig.get_npc_data(npcid);
        if (npcdate == null)
            return false;

        AIActCrossMapMove mapAct = null;
        if (misid > 0)
        {
            mapAct = new AIActCrossMapMove(APP.createGroup("npcid", npcid, "misid", misid));
        }
        else
        {
            mapAct = new AIActCrossMapMove(APP.createGroup("npcid", npcid));
        }
        pushSubAct(mapAct);

        if(npcdate.ContainsKey("level"))
        {
            // Only the first entry of the NPC's level list is used.
            uint lvl_id = npcdate["level"][0]["id"];
            if(!GameDataManager.levelData.in_level || GameDataManager.levelData.current_lvl != lvl_id)
            {
                AIActEnterLevel lvlact = new AIActEnterLevel(APP.createGroup("ltpid", lvl_id) );
                pushSubAct(lvlact);
            }
        }
        return true;
    }

    [XLua.BlackList]
    public override void onAcceptMis(uint misid, bool suc)
    {
        // Callbacks for other missions are ignored; a failed accept completes the act instead of
        // retrying.
        if (misid == _par["misid"]._uint)
        {
            if (suc)
            {
                _state = DOMISSION_STATE_DOING;
            }
            else
            {
                _state = DOMISSION_STATE_COMPLETE;
            }
        }
    }

     [XLua.BlackList]
    public override void onCommitMis(uint misid, bool suc)
    {
        // Any commit result for this mission, success or failure, completes the act.
        if (misid == _par["misid"]._uint)
        {
            _state = DOMISSION_STATE_COMPLETE;
        }
    }
}
