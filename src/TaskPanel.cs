/*
 * Drives a tabbed mission panel with three tabs: the main-mission list (toggle 1), the list passed
 * as MIS_TYPE_TIME (toggle 2), and daily missions (toggle 3). ShowPad picks a tab by selecting the
 * toggle whose name ends in the requested number, and ToggleTab records that toggle's name in
 * currTab and rebuilds the list through ShowTab. The set*Data methods turn player mission state
 * and config into a small Variant, which SetRmisAppAwdInfo and SetRmisAppGoalInfo draw as award
 * slots, stars, remaining count and goal text. changeLabel or changeRjLabel set the daily action
 * code that OnClickGoTo later acts on, and currType, set by onOpenRmis or onOpenRjRmis, chooses
 * which of the two daily data sets every daily method reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskPanel : PadBase
{

    /// <summary>
    /// Prefab cloned by CreateGuiBagItems for each award slot.
    /// </summary>
    public GuiBagItem templateBg;

    /// <summary>
    /// Prefab cloned once per list rebuild by UpdateMainMis, UpdateDaily and UpdateExt; each clone
    /// is switched on after instantiation.
    /// </summary>
    public GameObject Template_mis;

    /// <summary>
    /// Holder for the mission list; ShowTab reads its UIPanel and UITable components, so it must
    /// carry both.
    /// </summary>
    public GameObject misParent;

    public UILabel misDesc;

    /// <summary>
    /// Mission entries handed in by SetTaskContent and passed to every list rebuild; until
    /// SetTaskContent runs it is null and getDailyMisCount would throw.
    /// </summary>
    List<Cross.Variant> _mContent;

    public UILabel misTitle;

    /// <summary>
    /// Award slots, null until creatckbag or CreateGuiBagItems fills them; SetAwardData, ClearAward
    /// and SetRmisAppAwdInfo loop over it without a null check.
    /// </summary>
    public GuiBagItem[] awardItems = null;

    public GameObject itemCont;

    /// <summary>
    /// Mission that OnClickGoTo sends to AutoMis when the daily tab is not the active one.
    /// </summary>
    public uint misId = 0;

    public GameObject starCont;

    public UILabel misNum;

    public GameObject rmis;

    //[工程师]当前tab页
    string currTab;

    public UILabel btn_go_label;

    public GameObject btn_go;

    /// <summary>
    /// Daily button action read by OnClickGoTo: 1 accepts, 2 goes to the mission, 3 submits it;
    /// changeLabel and changeRjLabel set it, and 0 means none has been chosen yet.
    /// </summary>
    int currRtpye= 0;

    public UIButton btn_reFresh;

    public GameObject toggleCont;
    //组合任务描述区域父splite

    public GameObject right;
    public GameObject info;

    public UITexture taskBg;


    //1 道具 2 金币 3 分赃
    private int rmisType = 0;

    /// <summary>
    /// Which daily data set is in use: 1 for the _dailyRjMissionData family, 2 for
    /// _dailyMissionData; OnClickGoTo treats every value other than 1 like 2.
    /// </summary>
    public int currType = 0;
    int nowDailyCount = 0;

    /// <summary>
    /// Last goal text shown in misDesc; OnClickGoTo parses it to choose between a UI link and
    /// AutoMis, and ShowTab empties it on every tab switch.
    /// </summary>
    string cacheString;

    /// <summary>
    /// Selects the first toggle found under toggleCont before hiding, so the panel is left on that
    /// tab; it throws if toggleCont has no toggles.
    /// </summary>
    public void OnClickClose()
    {
        UIToggle[] uitgs = toggleCont.GetComponentsInChildren<UIToggle>();
        uitgs[0].value = true;
        GUIManager.TaskPanel.ShowPad(false);
    }


    void Awake()
    {
    }

    /// <summary>
    /// Available from the component's context menu in the editor; it destroys whatever itemCont
    /// holds and builds five fresh slots 80 units apart.
    /// </summary>
    [ContextMenu("creatckbag")]
    public void creatckbag()
    {
        awardItems = null;
        NGUITools.DestroyChildren(itemCont.transform);
        if (awardItems == null || awardItems.Length == 0)
        {
            awardItems = CreateGuiBagItems(itemCont.transform, 5, 80f);
        }
    }

    /// <summary>
    /// Makes column clones of templateBg under tf in one row, each at x = width * i, so width 80
    /// puts slot 3 at x 240; the returned array has exactly column entries in that order.
    /// </summary>
    public GuiBagItem[] CreateGuiBagItems(Transform tf, int column, float width)
    {
        GuiBagItem[] guiBags = new GuiBagItem[column];
        Vector3 widthVec3 = Vector3.zero;

        for (int i = 0; i < column; i++)
        {
            GameObject go = UnityEngine.Object.Instantiate(templateBg.gameObject) as GameObject;
            go.transform.parent = tf;
            widthVec3.x = width * i;
            go.transform.localPosition = widthVec3;
            go.transform.localScale = Vector3.one;
            // Maincreat runs before SetIcon so each slot starts with an empty icon instead of
            // whatever the template showed.
            go.transform.GetComponent<GuiBagItem>().Maincreat();
            go.transform.GetComponent<GuiBagItem>().SetIcon(string.Empty);
            guiBags[i] = go.transform.GetComponent<GuiBagItem>();

        }
        return guiBags;
    }


    /// <summary>
    /// Button handler; on the daily tab it acts on currRtpye and the data set picked by currType,
    /// and on other tabs it opens the link stored in cacheString or auto-runs misId.
    /// </summary>
    public void OnClickGoTo()
    {
        if (currTab == "btn_toggle_3")
        {
            // Code 1: accept the daily chain, identified by its "rmis" id rather than the mission
            // id.
            if (currRtpye == 1)
            {
                if (currType == 1)
                {
                    GameDataManager.rmissionData.AcceptRmis((uint)PlayerManager.Instance.mission._dailyRjMissionData["rmis"]);
                }
                else
                {
                    GameDataManager.rmissionData.AcceptRmis((uint)PlayerManager.Instance.mission._dailyMissionData["rmis"]);
                }
            }
            else if (currRtpye == 2)
            {
                //去完成
                if (currType == 1)
                {
                    Gotomis((uint)PlayerManager.Instance.mission._dailyRjMissionData["misid"]);
                }
                else
                {
                    Gotomis((uint)PlayerManager.Instance.mission._dailyMissionData["misid"]);
                }
                // Selecting tab 1 and then hiding leaves the panel on the first tab when it is
                // next opened.
                ShowPad(true, 1);
                ShowPad(false);
            }
            else if (currRtpye == 3)
            {
                //提交任务
                if (currType == 1)
                {
                    GameDataManager.missionData.comit_mis((uint)PlayerManager.Instance.mission._dailyRjMissionData["misid"], false,false);
                }
                else
                {
                    GameDataManager.missionData.comit_mis((uint)PlayerManager.Instance.mission._dailyMissionData["misid"], false,false);
                }
            }
        }
        else
        {
            // A cached description containing "openui" is treated as a UI link; every other
            // description, and an empty one, falls back to AutoMis on misId.
            if (!cacheString.IsNullOrEmpty())
            {
                if (cacheString.Contains("openui"))
                {
                    if ((cacheString.IndexOf("[url=")) > -1)
                    {
                        // Skips the five characters of "[url=" and takes the text up to the next
                        // "]", so "go [url=abc]here" yields "abc"; if no "]" follows, sEnd is -1
                        // and nothing is opened.
                        int sStart = cacheString.IndexOf("[url=") + 5;
                        int sEnd = cacheString.IndexOf("]", sStart);
                        if (sEnd > sStart)
                        {
                            string sName = cacheString.Substring(sStart, sEnd - sStart);
                            UrlTrigger.Linkfun(sName);
                        }
                    }
                }
                else
                {
                    PlayerManager.Instance.mission.AutoMis((uint)misId);
                    ShowPad(true, 1);
                    ShowPad(false);
                }
            }
            else
            {
                PlayerManager.Instance.mission.AutoMis((uint)misId); 
                ShowPad(true, 1);
                ShowPad(false);
            }
            
        }

        // Runs on every path, including the "openui" case that opens no link.
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    /// <summary>
    /// Moves toward the first monster goal of the mission that has both a known monster entry and a
    /// "pos" list, using that entry's first position; it does nothing if the mission config is
    /// missing or has no "kilmon" goal.
    /// </summary>
    public void Gotomis(uint misid)
    {
        Cross.Variant misInfoPerPonmis = LoadConfigManager.svrMissionConfig.get_mission_conf(misid, PlayerManager.characterInfo.camp);
        if (misInfoPerPonmis == null)
        {
            return;
        }

        Cross.Variant goalvary = misInfoPerPonmis["goal"];

        if (goalvary.ContainsKey("kilmon"))
        {

            List<Cross.Variant> kilmonAry = goalvary["kilmon"]._arr;

            for (int i = 0; i < kilmonAry.Count; i++)
            {
                Cross.Variant item = kilmonAry[i];
                Cross.Variant monData = LoadConfigManager.svrMonsterConfig.get_monster_data(item["monid"]);
                if (monData == null)
                {
                    // Entries whose monster is missing from the monster config are skipped and the
                    // next one is tried.
                    continue;
                }
                else
                {
                    if (item.ContainsKey("pos"))
                    {
                        Cross.Variant pos = item["pos"][0];
                        AImgr.Transpos("kilmon", pos["x"], pos["y"], misid);

                        // Only missions whose config has an "rmis" key close the panel here;
                        // OnClickGoTo hides it again afterward in any case.
                        if (misInfoPerPonmis.ContainsKey("rmis"))
                        {
                            ShowPad(false);
                        }

                        // Stops after the first usable entry, so at most one Transpos call is made
                        // per click.
                        break;
                    }
                    continue;
                }
            }
        }
    }

    //当任务栏有任务更新时显示在任务栏上
    public override void ShowPad(bool isShow, int type = 1)
    {
        // Type 4 is mapped onto the daily toggle (3) with rmisType 3, and type 3 opens the same
        // toggle with rmisType 2; rmisType is set before the toggles change so that the ToggleTab
        // call started by the change sees it.
        base.ShowPad(isShow);
        if (isShow)
        {
            if (type == 4)
            {
                rmisType = 3;
                type = 3;
            }
            else if (type == 3)
            {
                rmisType = 2;
            }
            UIToggle[] uitgs = toggleCont.GetComponentsInChildren<UIToggle>();
            for (int i = 0; i < uitgs.Length; i++)
            {
                // Toggle names must end in their tab number, as in "btn_toggle_2"; exactly one
                // toggle is switched on, and if none matches the type, all are switched off.
                if (uitgs[i].name.Replace("btn_toggle_", string.Empty).ToInt() == type)
                {
                    uitgs[i].value = true;
                }
                else
                {
                    uitgs[i].value = false;
                }
            }

        }

    }

    /// <summary>
    /// Clears the goal text and cached link, shows or hides the daily-only widgets, rebuilds the
    /// list for currTab and then scrolls the list back to its top; the daily tab leaves the button
    /// label to changeLabel or changeRjLabel.
    /// </summary>
    public void ShowTab(int rmistype = 0)
    {
		if(currTab == "btn_toggle_1")
		{
			misDesc.text = string.Empty;
			cacheString = string.Empty;
			misNum.gameObject.SetActive(false);
			btn_go_label.text = SystemManager.database.GetLanguagePark("mission", "gotomis"); ;
			rmis.SetActive(false);
			UpdateMainMis();
		}
		else if(currTab == "btn_toggle_2")
		{
			misDesc.text = string.Empty;
			cacheString = string.Empty;
			misNum.gameObject.SetActive(false);
			btn_go_label.text = SystemManager.database.GetLanguagePark("mission", "gotomis"); ;
			rmis.SetActive(false);
			UpdateExt();
		}
		else if(currTab == "btn_toggle_3")
		{
			misDesc.text = string.Empty;
			cacheString = string.Empty;
			misNum.gameObject.SetActive(true);
			rmis.SetActive(true);
			// Only the daily tab shows the remaining-count label and the rmis widget group.
			UpdateDaily(rmisType);
		}
		// Zero clip offset together with local y 191 puts the scroll view back at its start, and
		// repositionNow makes the UITable lay out the new rows.
		misParent.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        misParent.transform.localPosition = new Vector3(misParent.transform.localPosition.x, 191f, misParent.transform.localPosition.z);
        misParent.GetComponent<UITable>().repositionNow=true;
        
    }

    /// <summary>
    /// Reads UIToggle.current, so it works only when called while a toggle's change notification is
    /// running; toggles being switched off are ignored and only the newly selected one rebuilds the
    /// tab.
    /// </summary>
    public void ToggleTab()
    {
        if (UIToggle.current.value)
        {
            currTab = UIToggle.current.name;
            ShowTab(rmisType);
            // Cleared after use so a later manual tab click does not reuse the mode requested by
            // the last ShowPad call.
            rmisType = 0;
        }
    }

    /// <summary>
    /// Loads daily data of type 1 into the mission manager and, only when found, refreshes it and
    /// makes it the active set (currType 2); when nothing is found, currType keeps its previous
    /// value.
    /// </summary>
    public void onOpenRmis()
    {
        Cross.Variant dayrepmsg = LoadConfigManager.clientGeneralConfig.GetDalyrepTypeRmis(1);
        PlayerManager.Instance.mission._dailyMissionData = GameDataManager.rmissionData.getRmisData(dayrepmsg);
        if (PlayerManager.Instance.mission._dailyMissionData != null)
        {
            PlayerManager.Instance.mission._refreshDailyMission();
            currType = 2;
        }
    }

    /// <summary>
    /// Same as onOpenRmis for type 2, storing _dailyRjMissionData and setting currType to 1.
    /// </summary>
    public void onOpenRjRmis()
    {
        Cross.Variant dayrepmsg = LoadConfigManager.clientGeneralConfig.GetDalyrepTypeRmis(2);
        PlayerManager.Instance.mission._dailyRjMissionData = GameDataManager.rmissionData.getRmisData(dayrepmsg);
        if (PlayerManager.Instance.mission._dailyRjMissionData != null)
        {
            PlayerManager.Instance.mission.refreshRjMission();
            currType = 1;
        }
    }
    /// <summary>
    /// Stores the reference as given; the three list builders read whatever the list holds when
    /// they run.
    /// </summary>
    public void SetTaskContent(List<Cross.Variant> content)
    {
        _mContent = content;
    }

    //当前任务
    public void UpdateMainMis()
    {
        // DestroyChildren empties the list first so each tab shows only one freshly built
        // template.
        NGUITools.DestroyChildren(misParent.transform);
        GameObject go = UnityEngine.Object.Instantiate(Template_mis) as GameObject;
        go.SetActive(true);
        go.transform.parent = misParent.transform;
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.transform.localPosition = Vector3.zero;
        template_mis tmpmis = go.GetComponent<template_mis>();
        tmpmis.name.text = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "mis_type_1"); ;
        tmpmis.UpdateMis(_mContent, (int)MISSION_TYPE.MIS_TYPE_MAIN);
    }

    /// <summary>
    /// Counts entries whose "type" integer is 4; it throws if SetTaskContent has not been called.
    /// </summary>
    private int getDailyMisCount()
    {
        int num = 0;
        for (int i = 0; i < _mContent.Count; i++)
        {
            if (_mContent[i]["type"]._int == 4)
                num++;
        }
        return num;
    }
    //日常任务
    public void UpdateDaily(int rmistype = 0)
    {
        NGUITools.DestroyChildren(misParent.transform);
        GameObject go = UnityEngine.Object.Instantiate(Template_mis) as GameObject;
        go.SetActive(true);
        go.transform.parent = misParent.transform;
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.transform.localPosition = Vector3.zero;
        template_mis tmpmis = go.GetComponent<template_mis>();
        tmpmis.name.text = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "mis_type_4"); 
        // Passes the rmisType field, which still holds ShowPad's hint because ToggleTab resets it
        // only after ShowTab returns.
        tmpmis.UpdateMis(_mContent, (int)MISSION_TYPE.MIS_TYPE_DAILY, rmisType);

    }

    //额外任务
    public void UpdateExt()
    {
        NGUITools.DestroyChildren(misParent.transform);
        GameObject go = UnityEngine.Object.Instantiate(Template_mis) as GameObject;
        go.SetActive(true);
        go.transform.parent = misParent.transform;
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.transform.localPosition = Vector3.zero;
        template_mis tmpmis = go.GetComponent<template_mis>();
        tmpmis.name.text = SystemManager.database.GetLanguagePark("UI_Class_mission_track", "mis_type_2");
        tmpmis.UpdateMis(_mContent, (int)MISSION_TYPE.MIS_TYPE_TIME);
    }

    /// <summary>
    /// Builds the award Variant for the type-2 daily set: scaled base rewards plus any extra items
    /// for the star level, the star count and the remaining-count value, then draws it;
    /// _dailyMissionData must be non-null even when every daily mission is done, because its "rmis"
    /// id is read first.
    /// </summary>
    public void setAwdData(uint misid = 0)
    {
        Cross.Variant data = new Cross.Variant();

        Cross.Variant rmisCfg = GameDataManager.rmissionData.GetRmisDesc((int)PlayerManager.Instance.mission._dailyMissionData["rmis"]);
        // When every daily mission is done, only a zero star count and zero remaining count are
        // sent, with no award list.
        if (PlayerManager.Instance.mission._completeAll)
        {
            data = APP.createGroup(
                                            "qual", 0,
                                            "misnum", 0);
        }
        else
        {
            if (misid == 0)
                misid = (uint)PlayerManager.Instance.mission._playerRmisInfo["misid"];

            int qual = 1;
            if (PlayerManager.Instance.mission._playerRmisInfo["appgoal"]["qual"] != null)
                qual = (int)PlayerManager.Instance.mission._playerRmisInfo["appgoal"]["qual"];
            int confidx = (int)PlayerManager.Instance.mission._playerRmisInfo["appgoal"]["id"];

            // Once the mission is accepted, the reward tier stored for that mission replaces the
            // star level and config id taken from the player's appgoal.
            if (PlayerManager.Instance.mission.curMisAccept)
            {
                Cross.Variant awdData = GameDataManager.rmissionData.GetAppawdRmis((int)misid);
                if (awdData != null)
                {
                    qual = awdData["awd"]["qual"]._int;
                    confidx = awdData["awd"]["id"]._int;
                }
            }



            Cross.Variant rmisAwdCfg = LoadConfigManager.svrMissionConfig.get_mis_appawd((uint)confidx);
            // A missing reward-tier config returns without drawing, leaving the previous slots and
            // stars on screen.
            if (rmisAwdCfg == null)
                return;
            Cross.Variant cfg = rmisAwdCfg["qual_grp"];

            //任务奖励信息
            Cross.Variant lastAward = GameDataManager.missionData.get_mis_award(misid);

            Cross.Variant award = new Cross.Variant();
            foreach (string item in lastAward.StrKeys)
            {
                award[item] = lastAward[item];
                if (award[item].isInteger)
                {
                    // Integer values gain per percent in whole hundreds only: 250 with per 20
                    // becomes 250 + 2 * 20 = 290, and any value under 100 gets no bonus;
                    // non-integer entries are copied unchanged.
                    award[item] = (int)lastAward[item] + ((int)lastAward[item] / 100) * (int)cfg[qual]["per"];
                }
            }

            data["award"] = UIUtility.GetAwardItems(award);
            // Extra items come only from the first "award" entry of the tier, and items that have
            // "id" but no "tpid" get "tpid" copied from "id" so the slot can show them.
            if (cfg[qual].ContainsKey("awards") && cfg[qual]["awards"].ContainsKey("award") && cfg[qual]["awards"]["award"][0] != null && cfg[qual]["awards"]["award"][0].ContainsKey("itm"))
            {
                for (int additionalAwdIndex = 0; additionalAwdIndex < cfg[qual]["awards"]["award"][0]["itm"].Count; additionalAwdIndex++)
                {
                    Cross.Variant itm = cfg[qual]["awards"]["award"][0]["itm"][additionalAwdIndex];
                    if (!itm.ContainsKey("tpid") && itm.ContainsKey("id"))
                    {
                        itm["tpid"] = itm["id"];
                    }
                        data["award"].pushBack(itm);
                }
            }

            data["misid"] = misid;

            //根据每条任务的星级设置，更新任务面板上的星星颗数
            if (PlayerManager.Instance.mission._playerRmisInfo["appgoal"]["qual_grp"].Count > 2)
                data["qual"] = qual;
            else
                data["qual"] = 5;
            
            data["qual"] =  LoadConfigManager.clientGeneralConfig.GetDailyQual((int)misid, confidx, data["qual"]);

            // Remaining runs are the daily cap minus finished runs, for example 10 - 3 = 7; zero
            // makes SetRmisAppAwdInfo swap the right-hand block for the info block.
            data["misnum"] = (int)rmisCfg["dalycnt"] - (int)PlayerManager.Instance.mission._playerRmisInfo["fincnt"];
        }

        SetRmisAppAwdInfo(data);
    }

    /// <summary>
    /// Builds goal text for the type-2 daily set and draws it through SetRmisAppGoalInfo, which
    /// reads only "desc" and "misid"; it also records the star level and mission in _lastData.
    /// </summary>
    public void setGoalData(int misid = 0)
    {
        Cross.Variant data = new Cross.Variant();
        // The lookup key is the misid argument as passed, before the 0 default is replaced below.
        string misName = SystemManager.database.GetLanguagePark("misComplete", misid.ToString());
        misName = "<txt text=\"" + misName + "\"/>";
        data["misinfo"] = misName;
        if (PlayerManager.Instance.mission._completeAll)
        {
            string compAll = SystemManager.database.GetLanguagePark("UI_Class_npc_carry", "completeAll");
            // This replacement drops misinfo and has no misid, so SetRmisAppGoalInfo leaves the
            // shown description as it was.
            data = APP.createGroup(
                                            "qual", 0,
                                            "desc", compAll);
        }
        else
        {
            if (misid == 0)
                misid = (int)PlayerManager.Instance.mission._playerRmisInfo["misid"];
            data["misid"] = misid;

            int qual = 1;
            if (PlayerManager.Instance.mission._playerRmisInfo["appgoal"]["qual"] != null)
                qual = (int)PlayerManager.Instance.mission._playerRmisInfo["appgoal"]["qual"];
            int confidx = (int)PlayerManager.Instance.mission._playerRmisInfo["appgoal"]["id"];

            //添加小札记栏文字内容显示--根据星级设置对应文字显示样式
            data["name"] = LoadConfigManager.svrMissionConfig.getMisName((uint)misid);
            Cross.Variant misInfoCfg = LoadConfigManager.svrMissionConfig.get_mission_conf((uint)misid, PlayerManager.characterInfo.camp);
            Cross.Variant simpDesc = PlayerManager.Instance.mission.get_goal_detail(misInfoCfg, null, "#c1472b", "onMissTrackClick", PlayerManager.Instance.mission.curMisAccept);
            // Once the goal is met, a fixed language string is shown instead of the goal detail.
            if (simpDesc["complete"]._bool)
            {
                data["desc"] = SystemManager.database.GetLanguagePark("mission", "complete_mis_day");
            }
            else
            {
                data["desc"] = simpDesc["str"];
            }

            //程序自动传入第几颗星星

            data["qual"] = LoadConfigManager.clientGeneralConfig.GetDailyQual(misid, confidx, qual);
            // With more than two star levels, the value is counted from the top: _max_qual 5 and
            // value 2 give 5 + 1 - 2 = 4; otherwise 1 is used.
            if (PlayerManager.Instance.mission._playerRmisInfo["appgoal"]["qual_grp"].Count > 2)
                data["qual"] = (float)(PlayerManager.Instance.mission._max_qual + 1) - (int)data["qual"];
            else
                data["qual"] = 1;

            // The raw appgoal star level is stored, not the adjusted value placed in data.
            PlayerManager.Instance.mission._lastData["goalqual"] = qual;
            PlayerManager.Instance.mission._lastData["misid"] = misid;
        }

        SetRmisAppGoalInfo(data);
    }

    //----------------------------------------------

    public void setRjAwdData(uint misid = 0)
    {
        Cross.Variant data = new Cross.Variant();

        // Counterpart of setAwdData for _dailyRjMissionData and _playerRjRmisInfo; it adds no
        // extra tier items, and confidx stays 0 unless appgoal has a star level or an accepted
        // reward tier overrides it.
        Cross.Variant rmisCfg = GameDataManager.rmissionData.GetRmisDesc((int)PlayerManager.Instance.mission._dailyRjMissionData["rmis"]);
        if (PlayerManager.Instance.mission._RjMissCompleteAll)
        {
            data = APP.createGroup(
                                            "qual", 0,
                                            "misnum", 0);
        }
        else
        {
            if (misid == 0)
                misid = (uint)PlayerManager.Instance.mission._playerRjRmisInfo["misid"];

            int qual = 1;
            int confidx = 0;
            if (PlayerManager.Instance.mission._playerRjRmisInfo != null)
            {
                if (PlayerManager.Instance.mission._playerRjRmisInfo["appgoal"]["qual"] != null)
                {
                    qual = (int)PlayerManager.Instance.mission._playerRjRmisInfo["appgoal"]["qual"];
                    confidx = (int)PlayerManager.Instance.mission._playerRjRmisInfo["appgoal"]["id"];
                }
            }

            if (PlayerManager.Instance.mission.curRjMisAccept)
            {
                Cross.Variant awdData = GameDataManager.rmissionData.GetAppawdRmis((int)misid);
                if (awdData != null)
                {
                    qual = awdData["awd"]["qual"];
                    confidx = awdData["awd"]["id"];
                    
                }
            }

            Cross.Variant rmisAwdCfg = LoadConfigManager.svrMissionConfig.get_mis_appawd((uint)confidx);
            if (rmisAwdCfg == null)
                return;
            Cross.Variant cfg = rmisAwdCfg["qual_grp"];

            Cross.Variant lastAward = GameDataManager.missionData.get_mis_award(misid);

            Cross.Variant award = new Cross.Variant();
            foreach (string item in lastAward.StrKeys)
            {
                award[item] = lastAward[item];
                if (award[item].isInteger)
                {
                    // Same whole-hundreds bonus as setAwdData: 150 with per 10 becomes 150 + 1 *
                    // 10 = 160.
                    award[item] = (int)lastAward[item] + ((int)lastAward[item] / 100) * (int)cfg[qual]["per"];
                }
            }

            data["award"] = UIUtility.GetAwardItems(award);
            data["misid"] = misid;

            //根据每条任务的星级设置，更新任务面板上的星星颗数
            if (PlayerManager.Instance.mission._playerRjRmisInfo["appgoal"]["qual_grp"].Count > 2)
                data["qual"] = qual;
            else
                data["qual"] = 5;

            // The star level saved here is the raw one chosen above, before GetDailyQual adjusts
            // data.
            PlayerManager.Instance.mission._lastRjData["awdqual"] = qual;

            data["qual"] = LoadConfigManager.clientGeneralConfig.GetDailyQual((int)misid, confidx, data["qual"]);
            data["misnum"] = (int)rmisCfg["dalycnt"] - (int)PlayerManager.Instance.mission._playerRjRmisInfo["fincnt"];
        }

        SetRmisAppAwdInfo(data);
    }

    /// <summary>
    /// Counterpart of setGoalData for the type-1 set, recording the star level and mission in
    /// _lastRjData.
    /// </summary>
    public void setRjGoalData(int misid = 0)
    {
        Cross.Variant data = new Cross.Variant();
        string misName = SystemManager.database.GetLanguagePark("misComplete", misid.ToString());
        misName = "<txt text=\"" + misName + "\"/>";
        data["misinfo"] = misName;
        if (PlayerManager.Instance.mission._RjMissCompleteAll)
        {
            string compAll = SystemManager.database.GetLanguagePark("UI_Class_npc_carry", "completeAll");
            data = APP.createGroup(
                                            "qual", 0,
                                            "desc", compAll);
        }
        else
        {
            if (misid == 0)
                misid = (int)PlayerManager.Instance.mission._playerRjRmisInfo["misid"];
            data["misid"] = misid;

            int qual = 1;
            if (PlayerManager.Instance.mission._playerRjRmisInfo["appgoal"]["qual"] != null)
                qual = (int)PlayerManager.Instance.mission._playerRjRmisInfo["appgoal"]["qual"];
            int confidx = (int)PlayerManager.Instance.mission._playerRjRmisInfo["appgoal"]["id"];

            //添加小札记栏文字内容显示--根据星级设置对应文字显示样式
            data["name"] = LoadConfigManager.svrMissionConfig.getMisName((uint)misid);
            Cross.Variant misInfoCfg = LoadConfigManager.svrMissionConfig.get_mission_conf((uint)misid, PlayerManager.characterInfo.camp);
            Cross.Variant simpDesc = PlayerManager.Instance.mission.get_goal_detail(misInfoCfg, null, "#c1472b", "onMissTrackClick", PlayerManager.Instance.mission.curRjMisAccept);
            if (simpDesc["complete"]._bool)
            {
                data["desc"] = SystemManager.database.GetLanguagePark("mission", "complete_mis_day");
            }
            else
            {
                data["desc"] = simpDesc["str"];
            }

            //程序自动传入第几颗星星

            data["qual"] = LoadConfigManager.clientGeneralConfig.GetDailyQual(misid, confidx, qual);
            if (PlayerManager.Instance.mission._playerRjRmisInfo["appgoal"]["qual_grp"].Count > 2)
                data["qual"] = PlayerManager.Instance.mission._max_qual + 1 - (uint)data["qual"];
            else
                data["qual"] = 1;

            PlayerManager.Instance.mission._lastRjData["goalqual"] = qual;
            PlayerManager.Instance.mission._lastRjData["misid"] = misid;
        }
        
        SetRmisAppGoalInfo(data);
        

    }

    //data{desc,qual,misid}固定结构体--修改没有AMPleaf或者三条进度的日常面板
    public void SetRmisAppGoalInfo(Cross.Variant data)
    {
        if (data == null)
            return;
        if (data.ContainsKey("desc") && data.ContainsKey("misid"))
        {
            uint misid = (uint)data["misid"];
            int state = GameDataManager.missionData.get_mis_state(misid);
            cacheString = data["desc"];
            // A mission already in the complete state shows the fixed "isAcp" text instead of its
            // goal description.
            if (state == (int)MIS_STATE.MIS_STATE_COMPLETE)
            {
                misDesc.text = SystemManager.database.GetLanguagePark("newpanel", "isAcp"); ;
            }
            else
            {
                misDesc.text = data["desc"];
            }
        }
    }

    /// <summary>
    /// Fills the goal text and award slots for one mission: a completed goal shows a clickable
    /// AutoMis link, to its NPC when the config names one, and rewards of missions with an "rmis"
    /// id get the daily percent bonus.
    /// </summary>
    public void SetAwardData(uint mid)
    {
        Cross.Variant award = GameDataManager.missionData.get_mis_award(mid);
        Cross.Variant cfg = LoadConfigManager.svrMissionConfig.get_mission_conf(mid, PlayerManager.characterInfo.camp);
        if (cfg == null)
        {
            return;
        }

        Cross.Variant simpDesc = PlayerManager.Instance.mission.get_goal_detail(cfg, null, "#c1472b", "onMissTrackClick", true, "onMissTrackOver", "onMissTrackOut");

        int state = GameDataManager.missionData.get_mis_state(mid);

        string desc = string.Empty;
        // Reads awards.npc before the completion check, so the config must have that path even for
        // unfinished goals.
        uint npcid = (uint)cfg["awards"]["npc"];

        if ((bool)simpDesc["complete"])
        {
            if (npcid > 0)
            {
                desc = SystemManager.database.GetLanguagePark("npcName", ((uint)npcid).ToString());
            }
            else if (state == (int)MIS_STATE.MIS_STATE_COMPLETE)
            {
                desc = SystemManager.database.GetLanguagePark("mission_manager", "complete_mis");
            }
            else
            {
                desc = SystemManager.database.GetLanguagePark("mission_manager", "complete");
            }

            if (npcid > 0)
            {
                // Rebuilds the text from scratch with the NPC title, a link carrying "AutoMis_"
                // and the mission id, then appends the NPC transport link.
                misDesc.text = SystemManager.database.GetLanguagePark("mission_manager", "talk_npc_title") + " [u][5bff2f][url=AutoMis_" + mid + "]" + desc + "[/url][-][/u]";
                misDesc.text += PlayerManager.Instance.mission.get_npc_trans_event(npcid, mid, "onMissTrackClick", "fly");
                cacheString = misDesc.text;
            }
            else
            {
                // Appends to whatever misDesc already holds instead of replacing it.
                misDesc.text += "[u][5bff2f][url=AutoMis_" + mid + "]" + desc + "[/url][-][/u]";
                cacheString = misDesc.text;
            }

        }
        else
        {
            cacheString = simpDesc["str"];
            if (state == (int)MIS_STATE.MIS_STATE_COMPLETE)
            {
                misDesc.text = SystemManager.database.GetLanguagePark("newpanel", "isAcp"); ;
            }
            else
            {
                misDesc.text = simpDesc["str"];
            }
        }

        // The goal text is drawn even when there is no award data; only the slots are left
        // untouched.
        if (award == null)
            return;

        Cross.Variant nowAward = new Cross.Variant();
        if (cfg.ContainsKey("rmis") && (int)cfg["rmis"] > 0)
        {
            // add is a percent applied in whole hundreds, so 300 with add 15 becomes 300 + 3 * 15
            // = 345.
            int add = GameDataManager.rmissionData.GetRmisAppwdExp((int)cfg["rmis"], mid);
            for (int i = 0; i < award.StrKeys.Count; i++)
            {
                string key = award.StrKeys[i];
                nowAward[key] = award[key];
                if (nowAward[key].isInteger)
                {
                    nowAward[key] = (Cross.Variant)((int)award[key] + ((int)award[key] / 100) * add);
                }
            }
            
        }
        else
        {
            // Shares the same Variant instead of building a new one.
            nowAward = award;
        }

        Cross.Variant awardArray = UIUtility.GetAwardItems(nowAward);
        if (awardArray.Count == 0)
        {
            // Falls back to the config's own award list when the mission award yields no items.
            awardArray = UIUtility.GetAwardItems(cfg["awards"]["award"]);
        }
        // All slots are hidden first so slots left over from an earlier, longer list do not stay
        // visible.
        for (int i = 0; i < awardItems.Length; i++)
        {
            awardItems[i].SetActive(false);
        }
        int awardItemIndex = 0;
        // awardItemIndex packs the shown items with no gaps: for [A filtered out, B, C], B goes to
        // slot 0 and C to slot 1; entries beyond the slot count are never read.
        for (int i = 0; i < awardItems.Length; i++)
        {
            if (i < awardArray._arr.Count && awardArray[i].ContainsKey("tpid"))
            {

                // Items with a tpid appear only when isShowInMisPanel allows them; items without
                // one always appear.
                if (LoadConfigManager.clientGeneralConfig.isShowInMisPanel((uint)awardArray[i]["tpid"]))
                {
                    awardItems[awardItemIndex].SetActive(true);
                    awardItems[awardItemIndex].ShowAwdInfo(awardArray[i], false);
                    awardItemIndex++;
                }


            }
            else if (i < awardArray._arr.Count && !awardArray[i].ContainsKey("tpid"))
            {
                awardItems[awardItemIndex].SetActive(true);
                awardItems[awardItemIndex].ShowAwdInfo(awardArray[i], false);
                awardItemIndex++;
            }
        }
    }


    //--------------------------------------------------


    //刷新星级或者奖励
    public void OnClickRfreshStar()
    {
        if (currType == 1)
        {
            if (PlayerManager.Instance.mission._dailyRjMissionData != null && PlayerManager.Instance.mission._playerRjRmisInfo != null)
            {
                PlayerManager.Instance.mission._refreshRjMissStar(PlayerManager.Instance.mission._playerRjRmisInfo["appgoal"]);
            }
        }
        else if (currType == 2)
        {
            if (PlayerManager.Instance.mission._dailyMissionData != null && PlayerManager.Instance.mission._playerRmisInfo != null)
            {
                PlayerManager.Instance.mission.refreshStarByYb();
            }
            
        }

        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1");
    }

    /// <summary>
    /// Requires awardItems to be built; it throws while the array is null.
    /// </summary>
    public void ClearAward()
    {
        for (int i = 0; i < awardItems.Length; i++)
        {
            awardItems[i].SetActive(false);
        }
    }

    //data{awd,qual};
    public void SetRmisAppAwdInfo(Cross.Variant data)
    {
        if (data == null || data["award"] == null)
            return;

        for (int i = 0; i < awardItems.Length; i++)
        {
            if (i < data["award"]._arr.Count)
            {
                awardItems[i].SetActive(true);
                awardItems[i].ShowAwdInfo(data["award"][i],false);
                
            }
            else
            {
                awardItems[i].SetActive(false);
            }
        }

        if (data.ContainsKey("misnum"))
        {
            misNum.text = (string)data["misnum"];
            // A count of zero hides the right-hand block and shows the info block, and any other
            // count does the reverse.
            if ((int)data["misnum"] == 0)
            {
                right.SetActive(false);
                info.SetActive(true);
            }
            else
            {
                right.SetActive(true);
                info.SetActive(false);
            }
            
        }

        UISprite[] usSprites = starCont.GetComponentsInChildren<UISprite>();
        
            for (int i = 0; i < usSprites.Length; i++)
            {
                // Each sprite under starCont must be named "star" plus its number; with qual 3,
                // star1 to star3 get the first sprite name and star4 onward get the second, and
                // qual 0 gives the second to every star numbered 1 or more.
                int starIdx = usSprites[i].transform.name.Replace("star", string.Empty).ToInt();
                if (starIdx <= (int)data["qual"])
                {
                    usSprites[i].spriteName = "星星1";
                }
                else
                {
                    usSprites[i].spriteName = "星星1空";
                }
            }
    }

    //解决美术资源紧缺问题--现改为按钮名称表示
    public void changeLabel()
    {
        if (PlayerManager.Instance.mission._completeAll)
        {
            btn_go.SetActive(false);
        }
        else
        {
            btn_go.SetActive(true);
            if (PlayerManager.Instance.mission.curMisAccept)
            {
                uint misid = (uint)PlayerManager.Instance.mission._dailyMissionData["misid"];
                // misid 0 never counts as ready to submit, so an accepted entry without a real
                // mission id shows the go-to state.
                if (misid > 0 && !GameDataManager.missionData.is_mis_has_complete(misid) && GameDataManager.missionData.is_mis_complete(misid))
                {
                    btn_go_label.text = SystemManager.database.GetLanguagePark("mission", "commit_mis"); ;
                    starCont.SetActive(true);
                    btn_reFresh.gameObject.SetActive(false);
                    currRtpye = 3;
                }
                else
                {
                    starCont.SetActive(true);
                    btn_go_label.text = SystemManager.database.GetLanguagePark("mission", "gotomis"); ;
                    btn_reFresh.gameObject.SetActive(false);
                    currRtpye = 2;

                }

            }
            else
            {
                starCont.SetActive(true);
                btn_go_label.text = SystemManager.database.GetLanguagePark("mission", "accept"); ;
                // The refresh button is offered only before the mission is accepted.
                btn_reFresh.gameObject.SetActive(true);
                btn_reFresh.GetComponentInChildren<UILabel>().text = SystemManager.database.GetLanguagePark("newpanel", "refresh"); ;
                currRtpye =1;
            }


        }

    }

    /// <summary>
    /// Same states as changeLabel for the type-1 set, except that the refresh label also shows
    /// appgoal's "rgld" value in parentheses, so _playerRjRmisInfo must be non-null before
    /// accepting.
    /// </summary>
    public void changeRjLabel()
    {
        if (PlayerManager.Instance.mission._RjMissCompleteAll)
        {
            btn_go.SetActive(false);
        }
        else
        {
            btn_go.SetActive(true);
            if (PlayerManager.Instance.mission.curRjMisAccept)
            {
                uint misid = (uint)PlayerManager.Instance.mission._dailyRjMissionData["misid"];
                if (misid > 0 && !GameDataManager.missionData.is_mis_has_complete(misid) && GameDataManager.missionData.is_mis_complete(misid))
                {
                    btn_go_label.text = SystemManager.database.GetLanguagePark("mission", "commit_mis"); ;
                    starCont.SetActive(true);
                    btn_reFresh.gameObject.SetActive(false);
                    currRtpye = 3;
                }
                else
                {
                    starCont.SetActive(true);
                    btn_go_label.text = SystemManager.database.GetLanguagePark("mission", "gotomis"); ;
                    btn_reFresh.gameObject.SetActive(false);
                    currRtpye = 2;
                }

            }
            else
            {
                starCont.SetActive(true);
                btn_go_label.text = SystemManager.database.GetLanguagePark("mission", "accept"); ;
                btn_reFresh.gameObject.SetActive(true);
                btn_reFresh.GetComponentInChildren<UILabel>().text = "(" + (string)PlayerManager.Instance.mission._playerRjRmisInfo["appgoal"]["rgld"]+ SystemManager.database.GetLanguagePark("newpanel", "goldrefresh") + " )" ;
                currRtpye = 1;
            }


        }

    }
}
