/*
 * Drives the copy-map pad, which has a single-player page of level cards, a tower page and a tower
 * sweep dialog. Opening the pad rebuilds the cards for the remembered tab: TemCardCtr objects are
 * pooled under cardGrid, and each card's lock, pass or open state, score and best-time reward come
 * from the server level config and player data. Tower floors come from the levelmis list, sorted
 * by chapter and then by floor, and the current floor is the first one that the server's
 * mission-line progress has not reached. _towerLvlData is shared by the tower page, the next-floor
 * flow after a level and the sweep calls, while curLtpid holds whichever level was last selected
 * on either page.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cross
{
    /// <summary>
    /// 副本地图: 单人副本(按页签分组的关卡卡片), 爬塔(九层), 扫荡
    /// </summary>
    public class Pad_CopyMap : PadBase
    {
        //当前选中的关卡卡片
        public static int SelectIndex = 0;

        public GameObject NineContentObj;
        public GameObject SweepPanelObj;
        public UIScrollView scrollView;
        public UILabel lvlName;
        public UILabel lvlDesc;
        public UILabel lvlCnt;
        public GameObject enterBtn;
        public GameObject awardWindow;
        public UILabel awardLabel;
        public UISprite[] Stars;
        //关卡卡片的格子
        public UIGrid cardGrid;
        //扫荡奖励
        public TowerReceiveAwd towerReceiveAwd;

        //单人副本页签
        public int _singleRadioIdx = 0;
        //打开披风/积分商店前爬塔模型是否显示
        public bool flag = false;

        //当前选中的关卡
        public uint curLtpid = 0;
        //当前爬塔层
        protected Variant _towerLvlData;
        //卡片数量
        protected int _cardCount = 0;

        /// <summary>
        /// Lazily resolved components, created on their objects if they are absent; _cards is the
        /// pool of card objects, which is only ever added to.
        /// </summary>
        private NineContent __nineContent;
        private SweepPanel __sweepPanel;
        private List<TemCardCtr> _cards = new List<TemCardCtr>();

        /// <summary>
        /// Resolved the same way as nineSweepPanel: the cached field first, then an existing
        /// component, then a new one.
        /// </summary>
        public NineContent _NineContent
        {
            get
            {
                if (__nineContent == null)
                {
                    __nineContent = NineContentObj.GetComponent<NineContent>();
                    if (__nineContent == null)
                    {
                        __nineContent = NineContentObj.AddComponent<NineContent>();
                    }
                }
                return __nineContent;
            }
        }

        public SweepPanel nineSweepPanel
        {
            get
            {
                if (__sweepPanel == null)
                {
                    __sweepPanel = SweepPanelObj.GetComponent<SweepPanel>();
                    if (__sweepPanel == null)
                    {
                        __sweepPanel = SweepPanelObj.AddComponent<SweepPanel>();
                    }
                }
                return __sweepPanel;
            }
        }

        /// <summary>
        /// Reopening always rebuilds the current tab, so level counts and lock states reflect any
        /// data that changed while the pad was hidden.
        /// </summary>
        public override void ShowPad(bool isShow)
        {
            base.ShowPad(isShow);
            if (isShow)
            {
                reflushPageData(_singleRadioIdx);
            }
        }

        /// <summary>
        /// 刷新一页: 取这一页的关卡
        /// </summary>
        public void reflushPageData(int page)
        {
            // The tab is stored first because RefreshSingleLvlInfo reads _singleRadioIdx, not its
            // own argument.
            _singleRadioIdx = page;
            List<Variant> lvls = _getPageLvls(page);
            _cardCount = lvls == null ? 0 : lvls.Count;
            if (_cardCount > 0)
            {
                // SelectIndex is static and carries over between tabs, so an index past this tab's
                // cards falls back to the first card. For example, card 6 selected before
                // switching to a tab of 4 cards resets to 0 and shows level 1. An empty tab leaves
                // the bottom info untouched.
                if (SelectIndex >= _cardCount)
                {
                    SelectIndex = 0;
                }
                RefreshSingleLvlInfo((uint)(SelectIndex + 1));
            }
            int select = SelectIndex;
            for (int i = 0; i < _cardCount; i++)
            {
                TemCardCtr card = _card(i);
                card.gameObject.SetActive(true);
                card.InitCard(_cardData(lvls[i], i == select), i, page, 0);
            }
            // Cards beyond this tab's count are hidden rather than destroyed, so a longer tab
            // reuses them later.
            for (int i = _cardCount; i < _cards.Count; i++)
            {
                _cards[i].gameObject.SetActive(false);
            }
            // The grid is laid out again after cards have been shown or hidden.
            cardGrid.Reposition();
        }

        /// <summary>
        /// 第index张关卡卡片, 没有时建一张(3颗星): 点击时选中这一关
        /// </summary>
        private TemCardCtr _card(int index)
        {
            // An index below the pool size reuses an existing card; the ascending loop in
            // reflushPageData means a new card is only built when index equals _cards.Count.
            if (index < _cards.Count)
            {
                return _cards[index];
            }
            GameObject go = new GameObject(index.ToString());
            go.transform.parent = cardGrid.transform;
            TemCardCtr card = go.AddComponent<TemCardCtr>();
            // Each new card gets three star sprites as child objects.
            card.Stars = new UISprite[3];
            for (int i = 0; i < card.Stars.Length; i++)
            {
                GameObject star = new GameObject("Star" + i);
                star.transform.parent = go.transform;
                card.Stars[i] = star.AddComponent<UISprite>();
            }
            EventDelegate.Add(go.AddComponent<UIButton>().onClick, card.ClickMessage);
            //点奖励: 选中并显示奖励
            UIEventListener.Get(card._award1.gameObject).onClick = o => card.ClickItemMessage();
            _cards.Add(card);
            return card;
        }

        /// <summary>
        /// 卡片数据: 等级不够是 lock, 今天没有次数了是 pass, 否则 open
        /// </summary>
        private Variant _cardData(Variant lvl, bool select)
        {
            // An entry may carry either ltpid or id, and ltpid takes precedence.
            uint ltpid = lvl.ContainsKey("ltpid") ? lvl["ltpid"]._uint : lvl["id"]._uint;
            Variant conf = LoadConfigManager.svrLevelConfig.get_level_data(ltpid);
            // The level requirement is the min of the first attchk of the first difficulty; with
            // no level config it is 0, so the card is never locked by level.
            int needlvl = conf != null ? conf["diff_lvl"]._arr[0]["attchk"][0]["min"]._int : 0;
            string state = "open";
            // The lock is checked before the remaining count, so a player at level 20 facing a
            // requirement of 25 sees lock, while a player at level 30 with no attempts left sees
            // pass.
            if (PlayerManager.characterInfo.level < needlvl)
            {
                state = "lock";
            }
            else if (GameDataManager.levelData.get_lvl_residue_cnt(ltpid) <= 0)
            {
                state = "pass";
            }
            int score = GameDataManager.playerEnterData.GetLevelCntInfo(ltpid, 1)["score"]._int;
            Variant card = APP.createGroup("needlvl", needlvl, "state", state, "select", select, "score", score);
            //最好成绩(用时最短的一档)的奖励: 经验, 金币, 物品
            Variant best = null;
            // The best tier is the one with the smallest tm, so tiers with tm 120, 90 and 150 pick
            // 90, and a tie keeps the earlier tier. Only the first itm entry is put on the card.
            if (conf != null && conf["diff_lvl"]._arr[0].ContainsKey("score_awd_tm"))
            {
                foreach (Variant awd in conf["diff_lvl"]._arr[0]["score_awd_tm"]._arr)
                {
                    if (best == null || awd["tm"]._int < best["tm"]._int)
                    {
                        best = awd;
                    }
                }
            }
            if (best != null)
            {
                card["exp"] = best["exp"];
                card["gold"] = best["gld"];
                if (best.ContainsKey("itm"))
                {
                    card["itm_id"] = best["itm"]._arr[0]["id"];
                    card["itm_cnt"] = best["itm"]._arr[0]["cnt"];
                }
            }
            return card;
        }

        private List<Variant> _getPageLvls(int page)
        {
            // The config comes in one of two shapes: an array of tabs, each holding a lvl list and
            // indexed by page, or a plain list of levels that is returned as it is.
            Variant infos = LoadConfigManager.clientGeneralConfig.GetSinglelvlInfos(page);
            if (infos == null)
            {
                return null;
            }
            if (infos.isArr && page < infos.Count && infos[page].ContainsKey("lvl"))
            {
                return infos[page]["lvl"]._arr;
            }
            return infos._arr;
        }

        /// <summary>
        /// 滚动到第index张卡片
        /// </summary>
        public void MoveScrollView(int index)
        {
            SelectIndex = index;
            // The drag amount is the card's fraction across the list: with 5 cards, index 2 gives
            // 2/4 = 0.5. With one card or none the view stays at 0, which also keeps the
            // denominator nonzero.
            float pos = _cardCount > 1 ? (float)index / (float)(_cardCount - 1) : 0f;
            scrollView.SetDragAmount(pos, 0f, false);
        }

        /// <summary>
        /// 底部信息: 关卡名, 星级, 能否进入
        /// </summary>
        public void InitDownContent(bool isOpen, string name, int starNum)
        {
            lvlName.text = name;
            enterBtn.SetActive(isOpen);
            // Stars are shown for the first starNum slots and hidden for the rest, so starNum 2
            // out of 3 shows two; null slots are skipped.
            if (Stars != null)
            {
                for (int i = 0; i < Stars.Length; i++)
                {
                    if (Stars[i] != null)
                    {
                        Stars[i].gameObject.SetActive(i < starNum);
                    }
                }
            }
        }

        /// <summary>
        /// 第idx个关卡(从1开始)的信息: 剩余次数
        /// </summary>
        public void RefreshSingleLvlInfo(uint idx)
        {
            List<Variant> lvls = _getPageLvls(_singleRadioIdx);
            // idx is 1-based, and 0 or a value past the tab's count leaves curLtpid and the labels
            // as they were.
            if (lvls == null || idx < 1 || idx > lvls.Count)
            {
                return;
            }
            Variant lvl = lvls[(int)idx - 1];
            // The curLtpid set here is what OnClickEnter and ShowAwardItemWindow read afterwards.
            curLtpid = lvl.ContainsKey("ltpid") ? lvl["ltpid"]._uint : lvl["id"]._uint;
            lvlDesc.text = SystemManager.database.GetLanguagePark("levelName", curLtpid.ToString());
            lvlCnt.text = GameDataManager.levelData.get_lvl_residue_cnt(curLtpid).ToString();
        }

        /// <summary>
        /// 第index个关卡的奖励
        /// </summary>
        public void ShowAwardItemWindow(int index)
        {
            // The 0-based index is shifted to RefreshSingleLvlInfo's 1-based form, and that
            // refresh also updates curLtpid, which the drop lookup below reads.
            RefreshSingleLvlInfo((uint)(index + 1));
            Variant items = GameDataManager.levelData.GetItems((int)curLtpid, 1);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (items != null && items._arr != null)
            {
                for (int i = 0; i < items._arr.Count; i++)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(",");
                    }
                    // Item names are joined with commas, so two drops give "A,B", and no drops
                    // leave the label empty.
                    sb.Append(SystemManager.database.GetLanguagePark("itemname", items._arr[i]["tpid"]._str));
                }
            }
            awardLabel.text = sb.ToString();
            awardWindow.SetActive(true);
        }

        /// <summary>
        /// 进入选中的关卡
        /// </summary>
        public void OnClickEnter()
        {
            // A value of 0 means no level has been selected on either page, so the click is
            // ignored.
            if (curLtpid == 0)
            {
                return;
            }
            GUIManager.ScriptEnter.EnterScript(curLtpid, 0);
            // The pad closes only after the enter request has been issued.
            ShowPad(false);
        }

        //==================== 爬塔 ====================

        /// <summary>
        /// 选中的塔层: 掉落奖励
        /// </summary>
        public void RefreshTowerDropItemPage(Variant data)
        {
            _towerLvlData = data;
            // Drops are looked up by the floor's tpid; if there is no drop list, the tower page
            // keeps its previous drops.
            Variant items = GameDataManager.levelData.GetItems(data["tpid"]._int, 1);
            if (items != null && items._arr != null)
            {
                _NineContent.SetDropAwd(items._arr);
            }
        }

        public Variant Get_towerLvlData()
        {
            return _towerLvlData;
        }

        /// <summary>
        /// 进入了一层塔: 记下下一层(最后一层时是这一层), 结算时读它
        /// </summary>
        public void SetTowerLvl(uint ltpid)
        {
            // Each floor that matches ltpid stores its successor, or itself on the last floor:
            // with floors A, B and C, entering B stores C and entering C stores C. A level that is
            // not a tower floor leaves _towerLvlData unchanged.
            List<Variant> all = _towerFloors();
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i]["tpid"]._uint == ltpid)
                {
                    _towerLvlData = all[i + 1 < all.Count ? i + 1 : i];
                }
            }
        }

        /// <summary>
        /// 结算面板点了下一层, 离开副本后进入下一层
        /// </summary>
        public void ToNextTower()
        {
            // This runs only when the end panel recorded a next-floor request, and the flag is
            // cleared before entering, so a second call does not enter again.
            if (!GUIManager.CopyEndPanel.GetToNext())
            {
                return;
            }
            GUIManager.CopyEndPanel.SetToNext(false);
            if (_towerLvlData != null)
            {
                // SetTowerLvl already advanced _towerLvlData on entry, so this enters the
                // following floor.
                GUIManager.ScriptEnter.EnterScript(_towerLvlData["tpid"]._uint, 0);
            }
        }

        /// <summary>
        /// 打开爬塔页: 当前层所在章的各层, 当前层的掉落, 剩余次数
        /// </summary>
        public void OnClickTower()
        {
            NineContentObj.SetActive(true);
            List<Variant> all = _towerFloors();
            // A negative index means there are no floors, and the page is then left active but
            // unfilled.
            int cur = _curFloor(all);
            if (cur < 0)
            {
                return;
            }
            // Only floors in the current floor's chapter are shown.
            int chapter = all[cur]["chapter"]._int;
            List<Variant> floors = new List<Variant>();
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i]["chapter"]._int == chapter)
                {
                    // The select flag marks the current floor; it is written onto the fresh
                    // objects that this call's _towerFloors built.
                    all[i]["select"] = i == cur;
                    floors.Add(all[i]);
                }
            }
            // curLtpid now points at the current floor, so the remaining and buyable counts below
            // are for that floor.
            curLtpid = all[cur]["tpid"]._uint;
            _NineContent.SetChapter(chapter);
            _NineContent.SetTowerTileInfo(floors);
            _NineContent.SetCurFloor(all[cur]["index"]._str, floors.Count.ToString());
            _NineContent.SetResetCnt(GameDataManager.levelData.get_lvl_residue_cnt(curLtpid).ToString());
            _NineContent.SetRestBuyCnt(GameDataManager.levelData.GetCanBuyCnt(curLtpid).ToString());
        }

        /// <summary>
        /// 塔的各层(试炼副本), 按章和层排好
        /// </summary>
        private List<Variant> _towerFloors()
        {
            List<Variant> floors = new List<Variant>();
            Variant conf = LoadConfigManager.svrLevelConfig.conf;
            if (conf == null || !conf.ContainsKey("levelmis"))
            {
                return floors;
            }
            // There is one floor per levelmis entry, and the sort orders by chapter and then by
            // floor index, so (2,1), (1,3), (1,1) becomes (1,1), (1,3), (2,1).
            foreach (Variant mis in conf["levelmis"]._arr)
            {
                floors.Add(GetTowerFloorData(mis["ltpid"]._uint));
            }
            floors.Sort((a, b) => a["chapter"]._int != b["chapter"]._int ? a["chapter"]._int.CompareTo(b["chapter"]._int) : a["index"]._int.CompareTo(b["index"]._int));
            return floors;
        }

        /// <summary>
        /// 当前层: 第一个还没通过的层, 都通过了就是最后一层
        /// </summary>
        private int _curFloor(List<Variant> floors)
        {
            // Floors are checked in sorted order; when every floor has been passed the last one is
            // current, and an empty list gives -1.
            for (int i = 0; i < floors.Count; i++)
            {
                if (!_passed(floors[i]))
                {
                    return i;
                }
            }
            return floors.Count - 1;
        }

        /// <summary>
        /// 这一层通过了: 服务器告诉的这条试炼线通过到的层(lmisid)不在它前面
        /// </summary>
        private bool _passed(Variant floor)
        {
            Variant mis = LoadConfigManager.svrLevelConfig.get_levelmis_data(floor["tpid"]._uint);
            NetSocket.Request.s2c_get_lvlmis_res data = GameDataManager.levelData.get_lvlmis_data();
            if (mis == null || data == null || data.misline == null)
            {
                return false;
            }
            foreach (NetSocket.Request.s2c_get_lvlmis_res.mislineC line in data.misline)
            {
                if (line.lineid == mis["line"]._uint && line.lmisid >= mis["id"]._uint)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 副本对应的塔层: tpid, 第几层 index, 第几章 chapter, 层名 lvlname; 不是塔层时为null
        /// </summary>
        public Variant GetTowerFloorData(uint ltpid)
        {
            // A level without a levelmis entry is not a tower floor, so null is returned.
            Variant mis = LoadConfigManager.svrLevelConfig.get_levelmis_data(ltpid);
            if (mis == null)
            {
                return null;
            }
            return APP.createGroup("tpid", ltpid, "index", mis["floor"]._int, "chapter", mis["chapter"]._int, "lvlname", SystemManager.database.GetLanguagePark("levelName", ltpid.ToString()));
        }

        /// <summary>
        /// 打开扫荡界面: 剩余次数, 每章一行(这章通关了, 或已过的层数)
        /// </summary>
        public void OnClickSweep()
        {
            List<Variant> chapters = LoadConfigManager.clientGeneralConfig.GetChapterConf();
            if (chapters == null)
            {
                return;
            }
            List<Variant> all = _towerFloors();
            int cur = _curFloor(all);
            List<Variant> rows = new List<Variant>();
            // Each chapter row counts its floors as maxfloor and is passed only when every floor
            // in it is passed; because pass starts true, the maxfloor check keeps a chapter with
            // no floors from being passed.
            foreach (Variant c in chapters)
            {
                int chapter = c["id"]._int;
                int maxfloor = 0;
                bool pass = true;
                foreach (Variant f in all)
                {
                    if (f["chapter"]._int == chapter)
                    {
                        maxfloor++;
                        pass &= _passed(f);
                    }
                }
                Variant row = APP.createGroup("cahpter", chapter, "pass", pass && maxfloor > 0, "maxfloor", maxfloor, "awdID_b", c["awdID_b"]._int, "awdID_g", c["awdID_g"]._int);
                // cur marks the chapter holding the current floor while that floor is still
                // unpassed, and floor then gives its index; once every floor is passed, no row is
                // marked current.
                row["cur"] = cur >= 0 && all[cur]["chapter"]._int == chapter && !_passed(all[cur]);
                if (row["cur"]._bool)
                {
                    row["floor"] = all[cur]["index"]._int;
                }
                rows.Add(row);
            }
            nineSweepPanel.gameObject.SetActive(true);
            // Counts come from the current floor, or from curLtpid when there are no floors.
            uint ltpid = cur >= 0 ? all[cur]["tpid"]._uint : curLtpid;
            nineSweepPanel.SetUIinfo(GameDataManager.levelData.get_lvl_residue_cnt(ltpid), GameDataManager.levelData.GetCanBuyCnt(ltpid));
            nineSweepPanel.SetData(rows);
            // Sweep buttons are rebound on every open, and each lambda captures its own local r,
            // so each button calls its own row.
            foreach (SweepPrefab row in nineSweepPanel.ChilidList.GetComponentsInChildren<SweepPrefab>(true))
            {
                SweepPrefab r = row;
                r.gameObject.SetActive(true);
                UIEventListener.Get(r.sweepBtn).onClick = o => r.sweep();
            }
        }

        /// <summary>
        /// 扫荡一章: 剩余免费次数和可购买次数; 这章通过的层还有次数时向服务器发出扫荡, 都没有次数了提示
        /// </summary>
        public void buycntAndSweep(int chapter)
        {
            // The counts shown use the stored floor if there is one, else curLtpid.
            uint ltpid = _towerLvlData != null ? _towerLvlData["tpid"]._uint : curLtpid;
            nineSweepPanel.gameObject.SetActive(true);
            nineSweepPanel.SetUIinfo(GameDataManager.levelData.get_lvl_residue_cnt(ltpid), GameDataManager.levelData.GetCanBuyCnt(ltpid));
            // cnt adds up the remaining attempts of this chapter's passed floors: floors with 1, 0
            // and 2 left give 3 and a sweep request is sent, while a total of 0 shows the no-count
            // tip instead.
            int cnt = 0;
            foreach (Variant f in _towerFloors())
            {
                if (f["chapter"]._int == chapter && _passed(f))
                {
                    cnt += GameDataManager.levelData.get_lvl_residue_cnt(f["tpid"]._uint);
                }
            }
            if (cnt <= 0)
            {
                UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("multiLvlInfo", "sweepNoCnt"), UIToolTipManager.PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0, false);
            }
            if (cnt > 0)
            {
                // The request carries only the tower-sweep type and the chapter id.
                NetSocket.Request.c2s_ply_msg msg = new NetSocket.Request.c2s_ply_msg();
                msg.tp = (uint)e_ply_msg_tp.e_ply_tower_sweep;
                msg.id = (uint)chapter;
                NetworkManager.ClientHandle.Send(msg);
            }
        }

        /// <summary>
        /// 扫荡结果(cur_gate 章, cur_step 扫过的层数): 这些层的奖励, 扫荡页刷新
        /// </summary>
        public void OnTowerSweepRes(NetSocket.Request.s2c_ply_msg msg)
        {
            List<msg_itm> items = new List<msg_itm>();
            foreach (Variant f in _towerFloors())
            {
                // A floor counts when it belongs to chapter cur_gate and its index is at most
                // cur_step, so cur_gate 2 with cur_step 3 takes floors 1 to 3 of chapter 2.
                if (f["chapter"]._uint != msg.cur_gate || f["index"]._uint > msg.cur_step)
                {
                    continue;
                }
                Variant awd = GameDataManager.levelData.GetItems(f["tpid"]._int, 1);
                // At most three reward items are collected in total across all floors, taken in
                // floor order.
                for (int i = 0; i < awd.Count && items.Count < 3; i++)
                {
                    msg_itm itm = new msg_itm();
                    itm.id = awd[i]["tpid"]._uint;
                    itm.cnt = awd[i]["cnt"]._uint;
                    items.Add(itm);
                }
            }
            // The sweep page is rebuilt first, so its counts and chapter rows reflect the sweep
            // before the reward window appears.
            OnClickSweep();
            towerReceiveAwd.gameObject.SetActive(true);
            towerReceiveAwd.SetItem(items);
            towerReceiveAwd.Setdesc(Mogo.Util.DebugTrace.Printf(SystemManager.database.GetLanguagePark("multiLvlInfo", "sweepFin"), msg.cur_step.ToString()));
        }

        /// <summary>
        /// 扫荡奖励领完: 刷新爬塔页
        /// </summary>
        public void getTowerSweepAwd()
        {
            // The sweep page closes, and the drops are redrawn for the stored floor; with no
            // stored floor, only the sweep page closes.
            nineSweepPanel.gameObject.SetActive(false);
            if (_towerLvlData != null)
            {
                RefreshTowerDropItemPage(_towerLvlData);
            }
        }

        public void OnClickClose()
        {
            ShowPad(false);
        }
    }
}
