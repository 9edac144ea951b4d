/*
 * Drives a cross-server boss level panel. It lists bosses with respawn countdowns and clickable
 * auto-kill links, shows one award icon per boss, slides a side container between two x positions,
 * shows the level's remaining time and buys extra time either on request or automatically. Update
 * refreshes boss rows every 5 real seconds and runs the slide animation. _setModeD activates the
 * panel, builds the awards and, through SetAward and OnPlayerIn, schedules the slide out and back.
 * Each onPointProcess call updates the timers and may send the auto-buy request, and isAutoBuy
 * follows the autoBuy toggle only through ValueChanged.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross;
using System;
using Mogo.Util;

public class CrossBossGuide : MonoBehaviour {
	public Transform ItemParent;
	private GuiBagItem[] bagitems;
	private string BossName;
	public UILabel[] BossBlood;
	public UILabel num;
	public UILabel timeText;
    public UILabel timeText1;
	/// <summary>
	/// Slide state: 0 idle, 1 moving toward x=24, 2 moving toward x=-339. The click handlers set it
	/// and Update clears it on arrival.
	/// </summary>
	private int leftState;

	public GameObject LeftContainer1;
	public GameObject btn_arrow;

	private bool isPoint;
	/// <summary>
	/// Last resting side: 1 after reaching x=24, 2 after reaching x=-339. OnClickLeftFade uses it
	/// to pick the direction.
	/// </summary>
	private int before = 2;
    public UILabel missDesc;
	private string misid;
	private string[] mission;
	
	public GameObject bg;
	public GameObject title;

    public UILabel needMoneyLabel;
	
	public double _startTm;

    void OnEnable()
    {
        // Each enable clears the toggle, but isAutoBuy changes only when ValueChanged runs.
        this.autoBuy.Set(false);
    }

    /// <summary>
    /// Shows the cost of the first add_time entry in parentheses with a per-yb suffix, or blanks
    /// the label when the level has no add_time.
    /// </summary>
    void CheckMoneyLabel()
    {
        Variant lvlConfigData = LoadConfigManager.svrLevelConfig.get_level_data(GUIManager.CopyGuidePanel._curLvlData.ltpid);
        if (!lvlConfigData.ContainsKey("add_time"))
        {
            this.needMoneyLabel.text = string.Empty;
            return;
        }

        Variant addTimeConf = lvlConfigData["add_time"][0];

        this.needMoneyLabel.text = "(" + addTimeConf["costyb"]._str + SystemManager.database.GetLanguagePark("newpanel", "perYb") + ")";
    }

	public void OnClickLeftFadeOut(){
		// Exact float comparison, so the slide starts only from the resting position that Update
		// snaps to.
		if(LeftContainer1.transform.localPosition.x == -339f){
			leftState = 1;
		}
	}
	
	public void OnClickLeftFadeIn(){
		if(LeftContainer1.transform.localPosition.x == 24f){
			leftState = 2;
		}
	}
	
	public void OnClickLeftFade(){
		if(before == 1){
			OnClickLeftFadeIn();
		}
		else{
			OnClickLeftFadeOut();
		}
	}
	
	public void OnPlayerIn(){
		// Starting hidden at -339 with before=2, the first call slides the container to 24 after 4
		// s. The second call slides it back after 8 s, but only if it is resting at exactly 24.
		APP.Instance.timer.doOnce(4000,OnClickLeftFade,true);
		APP.Instance.timer.doOnce(8000,OnClickLeftFadeIn,true);
	}

	private float gap = 0f;
	
	private int _expF = 0;

	private string bossid;
	
	void Update()
	{
		if(this.gameObject.activeInHierarchy)
		{
			// Uses realtime, so the 5 s throttle ignores time scale.
			if(Time.realtimeSinceStartup - this.gap>5f)
			{
				this.gap = Time.realtimeSinceStartup;
				this._setBossState();
			}
		}
		if(leftState == 1){
			// Moves 10 units per frame. From -339 it reaches 31 on frame 37, which passes 24, so
			// the snap below restores the exact value the fade handlers test for.
			LeftContainer1.transform.localPosition += new Vector3(10,0,0);
			Vector3 p = LeftContainer1.transform.localPosition;
			if(p.x >= 24f){
				leftState = 0;
				before = 1;
				// The arrow rotates 0 degrees when the container is shown and 180 degrees when it
				// is hidden.
				btn_arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
				LeftContainer1.transform.localPosition = new Vector3(24,0,0);
			}
		}
		else if (leftState == 2) {
			LeftContainer1.transform.localPosition += new Vector3(-10,0,0);
			if(LeftContainer1.transform.localPosition.x <= -339f){
				leftState = 0;
				before = 2;
				btn_arrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
				LeftContainer1.transform.localPosition = new Vector3(-339,0,0);
			}
		}
	}
	
	public void onPointProcess(){		
		// Converts server milliseconds to seconds before comparing with _endTm.
		long curTm = NetSocket.Connection.cur_server_tm/1000;
		
		// 最长运行时间
		if(GUIManager.CopyGuidePanel._endTm>curTm)
		{
			// The guard above keeps this difference positive before the uint subtraction.
			string strTime = UIUtility.get_time((uint)GUIManager.CopyGuidePanel._endTm - (uint)curTm,true,true);
			this.timeText.text = strTime;

            this.timeText1.text = SystemManager.database.GetLanguagePark("newpanel", "endTimer") + strTime;

            if (this.isAutoBuy)
            {
                // Fires only on a call where exactly 30 seconds remain, for example end 1000 and
                // now 970.
                if ((uint)GUIManager.CopyGuidePanel._endTm - (uint)curTm == 30)
                {
                    Variant lvlConfigData = LoadConfigManager.svrLevelConfig.get_level_data(GUIManager.CopyGuidePanel._curLvlData.ltpid);

                    if (!lvlConfigData.ContainsKey("add_time"))
                    {
                        return;
                    }

                    Variant addTimeConf = lvlConfigData["add_time"][0];

                    // Without enough yb nothing happens, whereas the manual button offers the
                    // shop.
                    if (PlayerManager.characterInfo.yb >= addTimeConf["costyb"]._int)
                    {
                        NetSocket.Request.c2s_ply_msg request = new NetSocket.Request.c2s_ply_msg();
                        // Sends the same request as BuyDelayTimeBtn: type 44, subtype 1, one
                        // purchase of the first add_time id.
                        request.tp = 44;
                        request.subtp = 1;
                        request.add_time_id = addTimeConf["id"]._uint;
                        request.buy_cnt = 1;
                        NetworkManager.ClientHandle.Send(request);
                    }
                }
            }
		}
	}
	
	public void SetKillCnt(string txt){
		if(num!=null){
			num.text = txt;
		}
	}
	
	public void _updateGetEXP(int exp)
	{
	}
	
	// 刷新怪物状态
	private void _setBossState()
	{
		// One label per slot. Slots past the boss count are blanked, and a null boss entry leaves
		// its label active with its previous text.
		Variant boss_params = GUIManager.crossServiceHall._bossDataArr;
		for(int i=0;i<BossBlood.Length;i++)
		{
			if(i < boss_params.Count)
			{
				BossBlood[i].gameObject.SetActive(true);
				
				Variant boss_data = boss_params[i];
				if(boss_data == null)
				{
					continue;
				}
				
				uint livetm = 0;
				string str = string.Empty;
				boss_spawn sp = GUIManager.GetTreasure.GetBossReviveTime(boss_data["mid"]._uint);
				int lasttm = 0;
				if(sp!=null)
				{
					livetm = sp.respawntm;
					long timestamp = NetSocket.Connection.cur_server_tm/1000;
					// Seconds until respawn. For example, respawntm 1200 and now 1150 gives 50 and
					// a countdown. Zero, a negative value or no spawn record shows the alive text.
					lasttm = (int)((long)livetm - timestamp);
				}
				if(lasttm>0)
				{
					str =  UIUtility.get_time((uint)lasttm,true,true);
				}
				else if(sp == null || lasttm<=0)
				{
					str = SystemManager.database.GetLanguagePark("worldBosssLvl","alive");	// 存活了
				}
				
				string attack = string.Empty;
				string tm = SystemManager.database.GetLanguagePark("monName",(string)boss_data["mid"]);
				string state = str;
				int cx = boss_data["_x"]._int;
				int cy = boss_data["_y"]._int;
				// Builds an NGUI url tag autokillmon_<map>_<x>_<y> around the monster name,
				// followed by the state. attack is empty, so the green segment shows nothing.
				BossBlood[i].text = "  [u][url=autokillmon_"+MapManager.Instance.currentId+"_"+cx+"_"+cy+"][00ff00]"+ attack +"[-][ffff00]" + tm + "[-][/url][/u]  " + state;
			}
			else
			{
				BossBlood[i].text = string.Empty;
			}
		}
	}
	
	private void _setBossDrop()
	{
		Variant data = GUIManager.CopyGuidePanel._getDropItem();
		// Fills bag items only when the drop data is a non-empty array.
		if(data.isArr && data.Count>0)
		{
			List<Variant> Items = data._arr;
			if(Items!=null)
			{
				this.SetBagItem(Items);
			}
		}
	}

	public void SetBagItem(List<Variant> data)
	{
		// Requires bagitems to already hold at least data.Count items.
		for(int i=0;i<data.Count;i++)
		{
			bagitems[i].SetActive(true);
			bagitems[i].SetValue(data[i]["tpid"]._int32);
		}
	}
	
	private void SetAward(){
		Variant boss_data = GUIManager.crossServiceHall._bossDataArr;
		if(boss_data!=null)
		{
			int count = boss_data.Length;
		
			// Destroys the old icons and creates one bag item per boss, passing 76 to the creator.
			NGUITools.DestroyChildren(ItemParent.transform);
			bagitems = null;
			if(bagitems == null)
			{
				bagitems = GuiBagItemTools.instance.CreateGuiBagItems(ItemParent.transform,count,76);			
			}
			for (int i = 0; i < count; i++) {
				bagitems[i].gameObject.SetActive(true);
				// Shows the tpid from the first item of the first award group of each boss.
				bagitems[i].SetValue(boss_data._arr[i]["awds"]._arr[0]._arr[0]["tpid"]._int);
			}
		}
		// Schedules the slide even when there is no boss data.
		OnPlayerIn();
	}

	public void flushBossSpawn(uint data){
        // Refreshes only for the boss id configured in the current client config, and only while
        // the panel is active.
        if (this.gameObject.activeInHierarchy && data == GUIManager.CopyGuidePanel._curClientConf["boss"]._uint)
        {
            this._setBossState();
        }
	}

	public void _setModeD(){
		this.gameObject.SetActive(true);
		missDesc.gameObject.SetActive(false);

		// Order matters: awards and the slide are scheduled before the boss rows are refreshed.
		_expF = 0;;                // 经验
		SetAward();
		this._setBossState();
		
		title.transform.localPosition = new Vector3(-348,129,0);
		// With misid null the mission branch is skipped and the title takes the lower position at
		// y 76.
		misid = null;	// 关玩法关毛线任务
		if(misid!=null)
		{
			mission = misid.split(",");
			this._setMission(PlayerManager.Instance.mission._content);
		}
		else
		{
			title.transform.localPosition = new Vector3(-348,76,0);
		}
		
	}
	
	public void _setMission(List<Variant> content){
		if(misid == null){
			return;
		}
		// Counts the (task, mission id) pairs that do not match. For example, 2 tasks and 1 id
		// with no match gives 2, which equals 2*1, so the description is hidden. A count of 0,
		// which also happens with an empty list, hides it as well.
		int misCheckCount = 0;
		if(!misid.IsNullOrEmpty())
		{
			for(int i=0;i<content.Count;i++)
			{
				for (int j = 0; j < mission.Length; j++) {
					if(content[i]["tp"]._str == mission[j])
					{
						string str = content[i]["str"]._str;
	                    // The localized template, with [/url] stripped, is swapped for its "_cur"
	                    // variant.
	                    string oldStr = SystemManager.database.GetLanguagePark("treasureMission", GUIManager.CopyGuidePanel._curLvlData.ltpid + "_" + mission[j]).Replace("[/url]", string.Empty);
	                    string newStr = SystemManager.database.GetLanguagePark("treasureMission", GUIManager.CopyGuidePanel._curLvlData.ltpid + "_" + mission[j] + "_cur");
	                    if (str.IndexOf(oldStr) > -1)
	                    {
	                        string resultResult = str.Replace(oldStr, newStr);
							missDesc.gameObject.SetActive(true);
							missDesc.text = resultResult;
							missDesc.ResizeCollider();
	                    }
	                    else if (str.IndexOf(SystemManager.database.GetLanguagePark("mission_manager", "talk_npc_title")) > -1)
	                    {
	                        // talk to npc有寻路
	                        int index = str.IndexOf(SystemManager.database.GetLanguagePark("mission_manager", "talk_npc_title"));
	                        // Replaces everything from the talk-npc title onward with the
	                        // completion text.
	                        string str2 = str.Substring(index);
	                        string result2 = str.Replace(str2, SystemManager.database.GetLanguagePark("newpanel", "completeMis"));
							missDesc.gameObject.SetActive(true);
							missDesc.text = result2;
	                    }
					}else{
						misCheckCount++;
					}
				}
			}
		}

		if(misCheckCount == 0 || misCheckCount== content.Count * mission.Length)
		{
			missDesc.gameObject.SetActive(false);
			title.transform.localPosition = new Vector3(-348,76,0);
		}
	}
	
	public void GotoKillBoss(GameObject btn){
		// Button names "1" to "4" map to monsterArr indexes 0 to 3. Any other name does nothing.
		if(btn.name == "1"){
			GotoKill(GUIManager.GetTreasure.monsterArr[0]["x"]._uint,GUIManager.GetTreasure.monsterArr[0]["y"]._uint);
		}
		else if(btn.name == "2"){
            GotoKill(GUIManager.GetTreasure.monsterArr[1]["x"]._uint, GUIManager.GetTreasure.monsterArr[1]["y"]._uint);
		}
		else if(btn.name == "3"){
            GotoKill(GUIManager.GetTreasure.monsterArr[2]["x"]._uint, GUIManager.GetTreasure.monsterArr[2]["y"]._uint);
		}
		else if(btn.name == "4"){
            GotoKill(GUIManager.GetTreasure.monsterArr[3]["x"]._uint, GUIManager.GetTreasure.monsterArr[3]["y"]._uint);
		}
	}
	
	public void GotoKill(uint x,uint y){
		uint curMap = GUIManager.CopyGuidePanel._getCurMap();
		GUIManager.CopyGuidePanel.autokillmon(curMap,x,y);
	}

	public void _onAddMon(NetSocket.Request.s2c_monster_enter_zone data)
	{
        if (this.gameObject.activeInHierarchy)
        {
            for (int i = 0; i < data.monsters.Count; i++)
            {

                // Every entering monster that matches triggers its own refresh, so duplicates
                // refresh repeatedly.
                if (data.monsters[i].mid == bossid.ToInt())
                {
                    this._setBossState();
                }
            }
        }
	}
	
	public void OnClickExit()
    {
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        // Leaves the level only if the player confirms the dialog.
        UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("newpanel", "quitCurLvl"), () =>
            {

                GameDataManager.levelData.OutLevel();

            }, null, true, "确 定", "取 消");
	}

	private bool isAutoBuy = false;

	public UIToggle autoBuy;

    /// <summary>
    /// 续命btn
    /// </summary>
    public void BuyDelayTimeBtn()
    {
        Variant lvlConfigData = LoadConfigManager.svrLevelConfig.get_level_data(GUIManager.CopyGuidePanel._curLvlData.ltpid);
        if (!lvlConfigData.ContainsKey("add_time"))
        {
            return;
        }

        Variant addTimeConf = lvlConfigData["add_time"][0];

        string descConf = SystemManager.database.GetLanguagePark("multiLvlInfo", "buyTmDesc");


        // Inserts the yb cost into the localized description.
        descConf = DebugTrace.Printf(descConf, new string[] { addTimeConf["costyb"]._str });

        UIToolTipManager.Instance.ShowDialogTip(descConf, () =>
            {
                // The balance is checked when the player confirms, not when the dialog opens.
                if (PlayerManager.characterInfo.yb < addTimeConf["costyb"]._int)
                {
                    string notenoughmonstr = SystemManager.database.GetLanguagePark("firstcharge", "notenoughmoney");

                    UIToolTipManager.Instance.ShowDialogTip(notenoughmonstr, () =>
                    {
                        // With too little yb, offers the shop opened on tab 2.
                        GUIManager.PadShop.SetCurrentToggle(2);
                        GUIManager.PadShop.ShowPad(true);
                    
                    }, null, true, "确 定", "取 消");


                }
                else
                {
                    NetSocket.Request.c2s_ply_msg request = new NetSocket.Request.c2s_ply_msg();
                    request.tp = 44;
                    request.subtp = 1;
                    request.add_time_id = addTimeConf["id"]._uint;
                    request.buy_cnt = 1;
                    NetworkManager.ClientHandle.Send(request);
                }
            }, null, true, "确 定", "取 消");

    }

    public void ValueChanged()
    {
        // Copies the toggle into the flag that onPointProcess reads.
        this.isAutoBuy = this.autoBuy.value;
    }
}
