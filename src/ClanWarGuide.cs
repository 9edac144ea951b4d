/*
 * Drives the clan war guide panel: it shows the level title, drop rewards, a countdown, the
 * current stage, the boss health and step tips, and it slides a side container in and out.
 * _setCltwarInfo does the one-time setup. It picks the timed trigger that matches the config's
 * showid, fills the progress text and sends a player info request. UpdateLvlMonHp merges incoming
 * monster health into _monsHp, and the stage text, health label and step tips are all derived from
 * that list. Update refreshes the countdown labels and animates the container every frame, and
 * OnDisable resets the tip state so a later activation starts over.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cross;
using XLua;
using Mogo.Util;

public class ClanWarGuide : MonoBehaviour
    {
     
		#region UnityEditor

		public UILabel allTimeLabel;

        public UILabel timeLabel;

        public UILabel processLabel;

        public UILabel tragetLabel;

        public UILabel bloodLabel;

        public Transform ItemParent;
        private GuiBagItem[] bagitems;

        public GameObject LeftContainer1;

        public GameObject btn_arrow;

		public GameObject blood;

        public UILabel stepTipLable;

        public UILabel closeDoorTimer;

        public UILabel title;

        #endregion

        #region Instance Members

        /// <summary>
        /// Monster health entries kept sorted by mon_id. The position of the first entry with
        /// hp_per above zero is the current stage, and the number of entries at zero or below picks
        /// the step tip.
        /// </summary>
        protected List<monC> _monsHp = new List<monC>();

        /// <summary>
        /// The trigger whose showid equals the client config's showid. Its tm is compared against
        /// server time in seconds to drive timeLabel and closeDoorTimer.
        /// </summary>
        protected tmtrigs _cltWarTmtrigs;
        public bool isClanWar = false;

        /// <summary>
        /// Set to 1 when a slide-out finishes at x = 24 and to 2 when a slide-in finishes at x =
        /// -339, so OnClickLeftFade knows which way to toggle.
        /// </summary>
        private int before = 2;//0/1/2初始状态/向左展开

        /// <summary>
        /// Starts at -1 so the first UpdateStepTipInfo, even with no monsters dead (index 0),
        /// counts as an increase and shows the step 0 tip.
        /// </summary>
        private int curStepTipIndex = -1;

        /// <summary>
        /// Update moves the container only while this is 1 or 2, and resets it to 0 when the end
        /// position is reached.
        /// </summary>
        private int leftState = 0;//0/1/2 不变/展开/收缩
        private string show;
        /// <summary>
        /// A nonzero value is a TimerHeap id that is deleted before a new tip is shown.
        /// </summary>
        private uint delayDisableTip = 0;

        /// <summary>
        /// Copied from _setCltwarProgress: 1 when the player's lvlsideid differs from the scene's
        /// defside, 2 when it matches, and -1 before the first progress update. It selects the step
        /// tip text.
        /// </summary>
        private int mapside = -1;

        /// <summary>
        /// Starts a slide-out only when the container rests exactly at -339, so a click during an
        /// animation is ignored.
        /// </summary>
        public void OnClickLeftFadeOut()
        {
            if (LeftContainer1.transform.localPosition.x == -339)
                leftState = 1;
        }

        /// <summary>
        /// Starts a slide-in only when the container rests exactly at 24.
        /// </summary>
        public void OnClickLeftFadeIn()
        {
            if (LeftContainer1.transform.localPosition.x == 24)
                leftState = 2;

        }
        public  void OnClickLeftFade()
        {
            if (before == 1)
            {
                OnClickLeftFadeIn();
            }
            else
            {
                OnClickLeftFadeOut();
            }
           
        }
        /// <summary>
        /// Four seconds after entry the container toggles, which is a slide-out from the resting
        /// position since before starts at 2. At eight seconds it slides back in, if it reached 24.
        /// </summary>
        public  void OnPlayerIn()
        {
            APP.Instance.timer.doOnce(4000, () =>
            {
                OnClickLeftFade();
            }, true);
            APP.Instance.timer.doOnce(8000, () =>
            {
                OnClickLeftFadeIn();
            }, true);
        }
        /// <summary>
        /// Runs every frame while the panel is active: it refreshes the countdowns, then steps the
        /// container 10 units per frame.
        /// </summary>
        void Update()
        {
            if (this.gameObject.activeInHierarchy)
            {
                _processForCltwar();
                
                if (leftState == 1)
                {
                    LeftContainer1.transform.localPosition += new Vector3(10, 0, 0);
                    var tmppos = LeftContainer1.transform.localPosition;
                    // From -339, 37 steps reach -339 + 370 = 31, which passes 24, so the position
                    // is clamped to exactly 24 for the equality checks in OnClickLeftFadeIn.
                    if (tmppos.x >= 24)
                    {
                        leftState = 0;
                        before = 1;
                        btn_arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        LeftContainer1.transform.localPosition = new Vector3(24, 0, 0);
                    }
                }
                else if (leftState == 2)
                {
                    LeftContainer1.transform.localPosition += new Vector3(-10, 0, 0);
                    // From 24, 37 steps reach 24 - 370 = -346, which is clamped to -339 so
                    // OnClickLeftFadeOut can match it again.
                    if (LeftContainer1.transform.localPosition.x <= -339)
                    {
                        leftState = 0;
                        before = 2;
                        btn_arrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
                        LeftContainer1.transform.localPosition = new Vector3(-339, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// One-time setup when the clan war guide opens. The drop items are shown only if a client
        /// config exists, but the config and the current level data are read further down
        /// regardless.
        /// </summary>
        public  void _setCltwarInfo()
        {
            
            GUIManager.CopyGuidePanel.ClanWar.SetActive(true);

            // Builds the reward slots under ItemParent that SetBagItem fills by index.
            bagitems =GuiBagItemTools.instance.CreateGuiBagItems(ItemParent.transform,3,76);
            Variant dateVar;
            List<Variant> dateArr;
            if (GUIManager.CopyGuidePanel._curClientConf != null)
            {
                dateVar = GUIManager.CopyGuidePanel._getDropItem();
                dateArr = dateVar._arr;
                if (dateArr != null)
                {
                    SetBagItem(dateArr);
                   
                }
            }
            List<tmtrigs> _triggerArr = GUIManager.CopyGuidePanel._battleGuide._triggerArr;
            Variant var = GUIManager.CopyGuidePanel._curClientConf;
            //提示副本目标
            Variant parentVar = LoadConfigManager.svrLevelConfig.get_level_data(GUIManager.CopyGuidePanel._curLvlData.ltpid);
            title.text = SystemManager.database.GetLanguagePark("activity_view_xml", "a_" + parentVar["tpid"]._str);
            // Keeps the first trigger with a matching showid. If none matches, _cltWarTmtrigs
            // stays as it was and the trigger countdowns are skipped.
            if (var.ContainsKey("showid") && _triggerArr.Count > 0)
            {
                int showid = var["showid"]._int;
                for (int i = 0; i < _triggerArr.Count; i++)
                {
                    if (_triggerArr[i].showid == showid)
                    {
                        _cltWarTmtrigs = _triggerArr[i];
                        break;
                    }
                }
            }

            //显示任务信息
            _setCltwarProgress();

            // Step tips are used only in the SevClanWar mode, which matches the guard in
            // UpdateLvlMonHp.
            if (GUIManager.CopyGuidePanel._curMode == CItemType.SevClanWar)
            {
                UpdateStepTipInfo();
            }
			

            NetSocket.Request.c2s_ply_msg plyMsg = new NetSocket.Request.c2s_ply_msg();
            plyMsg.tp = 28;
            plyMsg.subtp = 5u;
            plyMsg.self_level_iid = GUIManager.CopyGuidePanel._curLvlData.llid;
            NetworkManager.ClientHandle.Send(plyMsg);
            
            // Schedules the automatic show-then-hide of the side container.
            OnPlayerIn();
        }

        /// <summary>
        /// Each drop entry, in order, activates the slot with the same index and sets it to the
        /// entry's tpid.
        /// </summary>
        public  void SetBagItem(List<Variant> data)
        {

            for (int i = 0; i < data.Count; i++)
            {
				bagitems[i].SetActive(true);
				bagitems[i].SetValue(data[i]["tpid"]._int32);
            }
        }

        /// <summary>
        /// Builds the objective text and the "n/4" progress. For example, with hp_per values [0,
        /// 45, 100], _getCurProInfo returns idx 2. The target text then uses key
        /// cltwar_desc{camp}_{mapSide}_2, the progress reads "2/4" and the blood label shows "45%".
        /// </summary>
        protected  void _setCltwarProgress()
        {
            string txt = string.Empty;
            int lvlsideid = 0;
            RoleInfo roleInfo = PlayerManager.characterInfo;
            uint camp = roleInfo.camp;
            Variant sceneVar = GameDataManager.levelData.GetCitywarInfo();
            int mapSide;
            if (roleInfo.lvlsideid != (int)sceneVar["defside"])
            {
                mapSide = 1;
            }
            else
            {
                
                mapSide = 2;
                 
            }
            mapside = mapSide;
            Variant curInfo = _getCurProInfo();
            // No living monster, an empty list, or an idx above 3 is all treated as cleared: stage
            // 4, with the health bar hidden. Final maps use their own in-city text instead of the
            // per-side key.
            if (curInfo == null || curInfo["idx"]._int > 3)
            {
                //已通关
                lvlsideid = 4;
                if (GUIManager.CopyGuidePanel._curClientConf.ContainsKey("finalmap"))
                {
                    txt = SystemManager.database.GetLanguagePark("multiLvlInfo", "cltwar_desc_incity");
                }
                else
                {
                    txt = SystemManager.database.GetLanguagePark("multiLvlInfo", "cltwar_desc" + camp.ToString() + "_" + mapSide + "_" + lvlsideid);
                }
                blood.SetActive(false);
            }
            else
            {
                blood.SetActive(true);
                lvlsideid = curInfo["idx"]._int;
                txt = SystemManager.database.GetLanguagePark("multiLvlInfo", "cltwar_desc" + camp.ToString() + "_" + mapSide + "_" + lvlsideid);
                bloodLabel.text = curInfo["hp_per"]._str + "%";
            }
            tragetLabel.text = txt;
            processLabel.text = lvlsideid + "/" + "4";
        }

        /// <summary>
        /// Returns hp_per and a 1-based idx for the first monster still alive in mon_id order, or
        /// null if none is alive.
        /// </summary>
        protected Variant _getCurProInfo()
        {
            Variant retVar = null;
            for (int i = 0; i < _monsHp.Count; i++)
            {
                if (_monsHp[i].hp_per > 0)
                {
                    retVar = APP.createGroup("hp_per", _monsHp[i].hp_per, "idx", i + 1);
                    break;
                }
            }
            return retVar;
        }

        /// <summary>
        /// Each incoming monster replaces the entry with the same mon_id or is appended. The list
        /// is then sorted so that indices follow mon_id, which _getCurProInfo relies on. The UI is
        /// redrawn only while the panel is active, and the player info request is sent in every
        /// mode.
        /// </summary>
        public  void UpdateLvlMonHp(System.Collections.Generic.List<monC> mons, bool isSingle)
        {
            if(GUIManager.CopyGuidePanel._curMode == CItemType.SevClanWar)
            {
                bool find;
                for (int i = 0; i < mons.Count; i++)
                {
                    find = false;
                    for (int j = 0; j < _monsHp.Count; j++)
                    {
                        if (mons[i].mon_id == _monsHp[j].mon_id)
                        {
                            _monsHp[j] = mons[i];
                            find = true;
                            break;
                        }
                    }
                    if (!find)
                    {
                        _monsHp.Add(mons[i]);
                    }
                }
                _monsHp.Sort((a, b) => a.mon_id.CompareTo(b.mon_id));
                if (this.gameObject.activeInHierarchy)
                {
                    _setCltwarProgress();
                    UpdateStepTipInfo();
                }

            }
            else if (GUIManager.CopyGuidePanel._curMode == CItemType.SevClanWar_mhw && _shouldRefreshUI())
            {
              
                
            }

            //向服务器请求玩家信息
            NetSocket.Request.c2s_ply_msg plyMsg = new NetSocket.Request.c2s_ply_msg();
            plyMsg.tp = 28;
            plyMsg.subtp = 5u;
            plyMsg.self_level_iid = GUIManager.CopyGuidePanel._curLvlData.llid;
            NetworkManager.ClientHandle.Send(plyMsg);
        }

        /// <summary>
        /// True only when the panel is active and both the client config and the level data are
        /// set.
        /// </summary>
        public  bool _shouldRefreshUI()
        {
            if (!this.gameObject.activeInHierarchy)
            {
                return false;
            }
            if (GUIManager.CopyGuidePanel._curClientConf == null || GUIManager.CopyGuidePanel._curLvlData == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Called from Update. Server time is in milliseconds and is divided by 1000 to compare
        /// with _endTm and the trigger's tm in seconds. Once _endTm passes, allTimeLabel keeps its
        /// last text.
        /// </summary>
        protected  void _processForCltwar()
        {
            long timeNow = NetSocket.Connection.cur_server_tm / 1000;
            if (GUIManager.CopyGuidePanel._endTm > timeNow)
            {
                string txt = UIUtility.get_time((uint)(GUIManager.CopyGuidePanel._endTm - timeNow), true, true);
                allTimeLabel.text = txt;
            }

            if (_cltWarTmtrigs != null)
            {
                // Once the trigger time has passed, neither trigger label is updated again.
                var arg = timeNow > _cltWarTmtrigs.tm;
                if (arg)
                {
                    return;
                }
                // An empty formatted string, as can happen at zero seconds, is shown as "0".
                uint tmpTime = (uint)(_cltWarTmtrigs.tm - timeNow);
                var txt = UIUtility.get_time(tmpTime, true, true);
                if (txt == string.Empty)
                    txt = "0";
                timeLabel.text = txt;

                // closeDoorTimer shows the same remaining time, formatted with the first flag
                // false, only at step 0 or 4.
                if (curStepTipIndex == 0 ||curStepTipIndex == 4)
                {
                    if (timeNow > _cltWarTmtrigs.tm)
                    {
                        closeDoorTimer.text = SystemManager.database.GetLanguagePark("board_manager", "t_closed");
                        return;
                    }
                    if (!closeDoorTimer.gameObject.activeSelf)
                    {
                        closeDoorTimer.gameObject.SetActive(true);
                    }
                    string txt2 = UIUtility.get_time(tmpTime, false, true);
                    if (txt2 == string.Empty)
                        txt2 = "0";
                    closeDoorTimer.text =txt2;
                }
            }
        }

        /// <summary>
        /// The step index is the count of monsters at or below zero health. The tip changes only
        /// when that count grows. For example, going from 1 to 2 dead with mapside 1 looks up "2_1"
        /// in clanwarStepTips. Counts above 3 just close the tips.
        /// </summary>
        public  void UpdateStepTipInfo()
        {
            int oldIndex = curStepTipIndex;
            curStepTipIndex = 0;
            for (int i = 0; i < _monsHp.Count; i++)
            {
                if (_monsHp[i].hp_per <= 0)
                {
                    curStepTipIndex++;
                }
            }

            if (oldIndex < curStepTipIndex)
            {
                CloseTip();

                if (curStepTipIndex < 0 || curStepTipIndex > 3)
                {
                    return;
                }
                if (delayDisableTip != 0)
                {
                    TimerHeap.DelTimer(delayDisableTip);
                    delayDisableTip = 0;
                }
                var tipTxt = UIUtility.tansformTxt("clanwarStepTips", curStepTipIndex.ToString()+"_"+mapside.ToString());
                // An empty lookup leaves both tips closed.
                if (!string.IsNullOrEmpty(tipTxt))
                {
                    if (!stepTipLable.gameObject.activeSelf)
                        stepTipLable.gameObject.SetActive(true);

                    if (curStepTipIndex == 0 || curStepTipIndex == 4)
                    {
                        if (!closeDoorTimer.gameObject.activeSelf)
                            closeDoorTimer.gameObject.SetActive(true);
                    }

                    stepTipLable.text = tipTxt;
                }
            }
        }

        /// <summary>
        /// Hides the step tip and the close-door timer if they are shown.
        /// </summary>
        private  void CloseTip()
        {
            if (stepTipLable.gameObject.activeSelf)
                stepTipLable.gameObject.SetActive(false);
            if (closeDoorTimer.gameObject.activeSelf)
                closeDoorTimer.gameObject.SetActive(false);
        }

        /// <summary>
        /// Pulls the link out of the target label's "[url=...]" markup and passes it on. For
        /// example, "[url=abc]Go" yields "abc". Text without a closing "]" after the tag is
        /// ignored.
        /// </summary>
        public  void GoToDoor()
        {
            uint tmpMapid = GUIManager.CopyGuidePanel._getCurMap();
            string tmpUrl = tragetLabel.text;
            if (tmpUrl.IndexOf("[url=") > -1)
            {
                int index1 = tmpUrl.IndexOf("[url=") + 5;
                int index2 = tmpUrl.IndexOf("]", index1);
                if (index2 > index1)
                {
                    string url = tmpUrl.Substring(index1, index2 - index1);
                    UrlTrigger.Linkfun(url);
                }
            }
        }

        #endregion

        /// <summary>
        /// Plays the click sound, then asks for confirmation. Only the confirm button leaves the
        /// level.
        /// </summary>
        public void OnClickExit()
        {
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);


            UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("newpanel", "quitClanWar"), () =>
            {
                GameDataManager.levelData.OutLevel();
            }, null, true, "确 定", "取 消");
        }

        /// <summary>
        /// Resets the tip index and mapside so the next activation shows its first step tip again.
        /// </summary>
        private void OnDisable()
        {
           
            CloseTip();
            curStepTipIndex = -1;
            delayDisableTip = 0;
            mapside = -1;
        }


    }
