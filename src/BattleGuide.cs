/*
 * Drives the in-dungeon battle panel. _setModeB fills in the title, the drop item slots and the
 * first stage, sends a type 28 subtype 3 request, and schedules the left drop container to slide.
 * While the panel is active, Update moves that container 10 units per frame toward its target edge
 * and calls _processForModeB, which refreshes the overall countdown and the current stage
 * countdown. Stages come from _triggerArr and are walked in order by _num. nextTmtrig shows the
 * next stage once the server time passes the current one's tm, and clears _current_tmtrig when the
 * list runs out. OnAddTrigger replaces the list and restarts from its first entry.
 */
#region Using directives
using Cross;
using System.Collections.Generic;
using UnityEngine;
using System;
using NetSocket.Request;
using XLua;
#endregion

/// <summary>
/// 副本面板
/// </summary>
[Hotfix]
public class BattleGuide : MonoBehaviour 
{	
	[SerializeField]
	public UILabel stuas;
	[SerializeField]
	public UILabel timeLabel;
	[SerializeField]
	public UILabel currentTimeLabel;
	[SerializeField]
	public UILabel des;
	[SerializeField]
	public UILabel personNum;
	[SerializeField]
	public Transform ItemParent;

	private GuiBagItem[] bagitems;

	protected bool _isRegProcessModeB = false;
	protected bool _isEntryClose = false;

	private Variant _tmtrigArr;
	//副本触发ID
	public int _num;
	/// <summary>
	/// Stage list in display order; _num is the index of the next entry nextTmtrig will show, so
	/// while a stage is on screen _num is one past it.
	/// </summary>
	public List<tmtrigs> _triggerArr;
	/// <summary>
	/// Holds the showid and tm of the stage on screen; null means no stage countdown runs.
	/// </summary>
	public Variant _current_tmtrig;

	public bool isBattle;
	
	//左侧掉落按钮游戏物体
	public  GameObject LeftContainer1;
	//未完成状态
	private int leftState = 0;
	public GameObject btn_arrow;
	//前一次的状态
	int before = 2;

	public UISprite topTip;

	//进来的时间
	float time =0;

	public UILabel title;
	//延迟显示7007触发器ID
	protected Variant _delayShowIds;

	public BattleGuide(){
	}
	
	public void OnClickLeftFadeOut()
	{
		// Exact float comparison works because Update snaps the container to exactly -339 or 24
		// when a slide ends, so a call made during a slide is ignored.
		if (LeftContainer1.transform.localPosition.x == -339f)
		{
			leftState = 1;
		}
	}
	
	public void OnClickLeftFadeIn()
	{
		if (LeftContainer1.transform.localPosition.x == 24f)
		{
			leftState = 2;
		}
	}

	public void OnClickLeftFade(){
		// before is 1 after the last slide ended at 24 and 2 after it ended at -339 (its starting
		// value), so this reverses the last completed slide.
		if(before == 1){
			OnClickLeftFadeIn();
		}else{
			OnClickLeftFadeOut();
		}
	}

	public void OnPlayerIn(){
		// If the container sits at -339 when the first delay fires, it slides to 24, and the
		// second call slides it back once it has arrived.
		APP.Instance.timer.doOnce (4000, OnClickLeftFade, true);
		APP.Instance.timer.doOnce (8000, OnClickLeftFadeIn, true);
	}

	private void Update()
	{
		if(this.gameObject.activeInHierarchy)
		{
			if(leftState == 1)
			{
				// Moving 10 per frame from -339 takes 37 frames: after 36 it is at 21, after 37 at
				// 31, which is then snapped to 24. The leftward slide likewise overshoots to -346
				// and snaps to -339.
				LeftContainer1.transform.localPosition += new Vector3(10f, 0f, 0f);
				Vector3 pos = LeftContainer1.transform.localPosition;
				if(pos.x >= 24f)
				{
					leftState = 0;
					before = 1;
					// The arrow faces 0 degrees at the 24 edge and 180 degrees at the -339 edge.
					btn_arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
					LeftContainer1.transform.localPosition = new Vector3(24f, 0f, 0f);
				}
			}
			else if(leftState == 2)
			{
				LeftContainer1.transform.localPosition += new Vector3(-10f, 0f, 0f);
				if(LeftContainer1.transform.localPosition.x <= -339f)
				{
					leftState = 0;
					before = 2;
					btn_arrow.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					LeftContainer1.transform.localPosition = new Vector3(-339f, 0f, 0f);
				}
			}
			
			_processForModeB();
		}
	}
	
	public void _setModeB()
	{
		GUIManager.CopyGuidePanel.Battle.SetActive(true);
		//获取掉落物品控件
		bagitems =  GuiBagItemTools.instance.CreateGuiBagItems(ItemParent.transform, 2, 76);

		Variant lvldata = LoadConfigManager.svrLevelConfig.get_level_data(GUIManager.CopyGuidePanel._curLvlData.ltpid);
		title.text = SystemManager.database.GetLanguagePark("activity_view_xml","a_" + lvldata["tpid"]._str);

		// If a trigger list is already set, its next stage is shown now.
		if(_triggerArr != null)
		{
			nextTmtrig();
		}
		
		if(GUIManager.CopyGuidePanel._curClientConf != null){
			
			Variant konglong = GUIManager.CopyGuidePanel._getDropItem();
			if(konglong != null){
				List<Variant> arr = konglong._arr;
				if(arr != null){
					SetBagItem(arr);	
				}
			}
		}
		
		// Same request UpdateLvlPlyNum sends, keyed by the current level instance id.
		c2s_ply_msg msg = new c2s_ply_msg();
		msg.tp = 28;
		msg.subtp = 3u;
		msg.self_level_iid = GUIManager.CopyGuidePanel._curLvlData.llid;
		NetworkManager.ClientHandle.Send(msg);
		OnPlayerIn();
	}

	public void SetBagItem(List<Variant> data){
		// Fills at most as many slots as bagitems holds, and _setModeB must have created those
		// slots first. Slots past the end of the data keep their previous state.
		for (int i =0;i<data.Count && i<bagitems.Length;i++) {
			bagitems[i].SetActive(true);
			bagitems[i].SetValue(data[i]["tpid"]._int32);
		}
	}

	public void nextTmtrig()
	{
		// Past the end this clears _current_tmtrig, which stops _processForModeB from running the
		// stage countdown.
		if (_triggerArr == null || _num >= _triggerArr.Count) 
		{
			_current_tmtrig = null;
			return;
		}
		set_current_text(_triggerArr[_num]);
		_num++;
	}
	
	private void set_current_text(tmtrigs tmtrig)
	{
		_current_tmtrig =APP.createGroup("showid", tmtrig.showid, "tm", tmtrig.tm);
		string str = SystemManager.database.GetLanguagePark("kmtrig_info", "stage_"+_current_tmtrig["showid"]._uint.ToString());
		stuas.text = str;
		
		//右侧下部说明
		string str2 = SystemManager.database.GetLanguagePark("kmtrig_info", "desc_" + _current_tmtrig["showid"]._uint);
		des.text = str2;

		topTip.spriteName = "battle_" + _current_tmtrig["showid"]._uint;
		
		// Showids 3 and 4 mark the battle start; if the player's pk_state is not 1, a request to
		// set it is sent.
		if(_current_tmtrig["showid"]._uint == 3 || _current_tmtrig["showid"]._uint == 4)//战斗开始
		{
			if(PlayerManager.characterInfo.pk_state != 1){
				GameDataManager.generalData.SendPKState(1u,1u);
			}
			
		}
	}
	
	protected void _processForModeB()
	{
		//时间
		long cts = NetSocket.Connection.cur_server_tm / 1000;
		
		// The overall label is only rewritten while the end time is ahead, so after that it keeps
		// its last text. The uint subtraction is only done when it cannot go below zero.
		if (GUIManager.CopyGuidePanel._endTm > cts)
		{
			string str = UIUtility.get_time((uint)GUIManager.CopyGuidePanel._endTm - (uint)cts, true, true);
			timeLabel.text = str;
		}
		if(_current_tmtrig != null)//小阶段倒计时
		{
			// Once the server time passes tm, the next stage is shown and this frame's label
			// update is skipped; when they are equal, the remaining count is 0.
			if ((uint)cts > _current_tmtrig["tm"]._uint) 
			{
		  		nextTmtrig();
		  		return ;
			}

			// For example, tm 1000 and cts 970 leave 30 for get_time to format.
			uint num  = _current_tmtrig["tm"]._uint - (uint)cts; //剩下的秒数
		  	string str = SystemManager.database.GetLanguagePark(string.Empty,string.Empty);
		  	string time_str = UIUtility.get_time(num, true, true);
		  	// An empty format result is shown as 0.
		  	if(time_str == string.Empty)
				time_str = "0";
		  	currentTimeLabel.text = time_str;
		}
	}

	public void UpdateLvlPlyNum(uint num){
		personNum.text = num.ToString();
		c2s_ply_msg msg = new c2s_ply_msg();
		msg.tp = 28;
		msg.subtp = 3u;
		msg.self_level_iid = GUIManager.CopyGuidePanel._curLvlData.llid;
		NetworkManager.ClientHandle.Send(msg);
	}
	/// <summary>
	/// True only when the panel is active and both the client config and the level data of
	/// CopyGuidePanel are set.
	/// </summary>
	public bool _shouldRefreshUI()
	{
		if (!this.gameObject.activeInHierarchy) return false;
		if (GUIManager.CopyGuidePanel._curClientConf == null || GUIManager.CopyGuidePanel._curLvlData == null) return false;
		return true;
	}
	
	public void OnAddTrigger(List<tmtrigs> arr)
	{
		_triggerArr = arr;
		_num = 0;
		// Modes 2 and 6 show the first stage at once, mode 5 hands off to the clan war guide, and
		// other modes only store the list.
		if(GUIManager.CopyGuidePanel._curMode == 2)
		{
			nextTmtrig();
		}
		else if(GUIManager.CopyGuidePanel._curMode == 5)
		{
			GUIManager.CopyGuidePanel._clanWarGuide._setCltwarInfo(); 
		} 
		else if(GUIManager.CopyGuidePanel._curMode == 6)
		{
			nextTmtrig();
		}
		
	}

	/// <summary>
	/// Runs the same mode dispatch as OnAddTrigger but without replacing the list or resetting
	/// _num, so in modes 2 and 6 it moves one stage further.
	/// </summary>
	private void delayAddTrigger()
	{	
		if(GUIManager.CopyGuidePanel._curMode == 2)
		{
			nextTmtrig();
		}
		else if(GUIManager.CopyGuidePanel._curMode == 5)
		{
			GUIManager.CopyGuidePanel._clanWarGuide._setCltwarInfo(); 
		} 
		else if(GUIManager.CopyGuidePanel._curMode == 6)
		{
			nextTmtrig();
		}
	}

	public  void OnClickExit()
	{
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1","jm_ty_1", false, true);
		// OutLevel is called only from the confirm callback of the dialog.
		UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("newpanel","quitWar"), (()=>{GameDataManager.levelData.OutLevel();}),null,true,"确 定","取 消");
	}
}
