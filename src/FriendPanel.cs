/*
 * Drives the friend window: the named tab picks one of the buddy lists kept by
 * GameDataManager.buddyData, and UpdatePanel copies that list into a pool of template_firend rows,
 * one row per entry by index. ShowPad starts and stops a repeating online-status query and
 * refreshes the view. Clicking a row calls SetChoseCid, which stores the chosen buddy and list
 * type in shared fields; every option handler then reads them. Bulk delete is a fixed sequence:
 * DeleteAllFriends enters select mode, OnClickDeleteAll asks for confirmation, and deleteAllAct
 * removes the selected rows before OnClickBack restores the buttons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NetSocket;
using LitJson;

public class FriendPanel : PadBase {

	public GameObject listParent;
	public template_firend _friend;
	public UISprite mask;
	public UILabel firend_num;
	public UILabel black_num;
	public UIButton btn_add;
	public GameObject addfriendPanel;
	public UIInput friendName;
	public GameObject bg;
	public UIScrollBar ScrollBar;
	public UIScrollView uiscv;
	public GameObject addAll;
	public GameObject OptPanel;
	public GameObject FriendOptPanel;
	public GameObject EmemyOptPanel;
	public GameObject BlackOptPanel;
	public UILabel OptNameLabel;
	public GameObject DeleteBtn;
	public GameObject BackBtn;
	public GameObject DeleteAllBtn;

	/// <summary>
	/// Holds the GameObject name of the checked tab toggle; UpdatePanel compares it with "Toggle_1"
	/// to "Toggle_4", and any other value leaves the list area reset and empty.
	/// </summary>
	private string _tab = "Toggle_1";
	/// <summary>
	/// Pool of row widgets that only grows; row i always shows entry i of the current list, so
	/// index-based code elsewhere relies on this order.
	/// </summary>
	private List<template_firend> _list= new List<template_firend>();

	/// <summary>
	/// Handle of the repeating online query, kept so ShowPad(false) can clear the timer it started.
	/// </summary>
	private object timeHandle = null;
	private uint _type;
	private msg_buddy buddy;
	/// <summary>
	/// Makes IsNeedShowRed request recommendations only on its first call.
	/// </summary>
	private bool isFirstRequireBuddyData=true;
	private int clickTime = 0;

	public GameObject[] RedPoint;

	public void Awake()
	{
		// Child 1 of each button holds its caption label, filled from the language table.
		DeleteBtn.transform.GetChild(1).GetComponent<UILabel>().text = SystemManager.database.GetLanguagePark("gamedata","Delete");
		BackBtn.transform.GetChild(1).GetComponent<UILabel>().text = SystemManager.database.GetLanguagePark("ui_text","MBRespawn_6");
		DeleteAllBtn.transform.GetChild(1).GetComponent<UILabel>().text = SystemManager.database.GetLanguagePark("gamedata","Delete");
	}

	public void SetMailRed(bool isShow)
	{
		RedPoint[2].SetActive(isShow);
	}

	protected override void Start()
	{
		base.Start();
		UIEventListener.Get(bg).onClick = OnClickBg;
	}

	protected override void OnEnable ()
	{	
		base.OnEnable();
		// Resets the scroll bar through the app timer with a delay of 100 rather than immediately.
		APP.Instance.timer.doOnce(100,RestScorllBar);		
	}

	void RestScorllBar ()
	{
		ScrollBar.value = 0;
		ScrollBar.ForceUpdate();
	}

	public void OnClickBg(GameObject go)
	{
		NGUITools.SetActive(OptPanel,false);
	}

	public override void ShowPad(bool isShow)
	{
		base.ShowPad (isShow);
		if(isShow)
		{
			// While the pad is shown, queryAllOnlineBuddy runs every 3000 timer units until the
			// handle is cleared on hide.
			timeHandle = APP.Instance.timer.doLoop(3000,GameDataManager.buddyData.queryAllOnlineBuddy);
			GameDataManager.buddyData.GetRecommedBuddy();
			UpdatePanel();
		}else
		{
			APP.Instance.timer.clearTimer(timeHandle);
		}
    }

    public void UpdatePanel()
    {
        // Every widget is reset first, so each tab branch below only turns on what it needs.
        firend_num.text = string.Empty;
		black_num.text = string.Empty;
		NGUITools.SetActive(firend_num.gameObject,false);
		NGUITools.SetActive(black_num.gameObject,false);
		NGUITools.SetActive(mask.gameObject,true);
		NGUITools.SetActive(btn_add.gameObject,false);
		NGUITools.SetActive(OptPanel,false);
		NGUITools.SetActive(addAll,false);
		NGUITools.SetActive(DeleteAllBtn,false);
		NGUITools.SetActive(DeleteBtn,false);
		NGUITools.SetActive(BackBtn,false);
		// IsNeedShowRed is called twice here; only its first ever call also requests
		// recommendations.
		RedPoint[0].SetActive(IsNeedShowRed());
		RedPoint[1].SetActive(IsNeedShowRed());

		GUIManager.MainGUIPanel.setBuddyRedPoint();
		GUIManager.MailPanel.setBuddyRedPoint();
		GUIManager.SystemPanel.setBuddyRedPoint();
		List<msg_buddy> itemlist;
		if (_tab == "Toggle_1")
		{
			itemlist = GameDataManager.buddyData.getBuddyList(1);
			if(itemlist != null  && itemlist.Count > 0)
			{
				UpdateList(itemlist.Count);
				for (int i = 0; i < itemlist.Count; i++)
				{
					_list[i].UpdateData(itemlist[i],1);
				}
				NGUITools.SetActive(mask.gameObject,false);
			}
			else
			{
				UpdateList(0);
			}
			if(GameDataManager.buddyData.getOLBuddyCnt(1) < GameDataManager.buddyData.getBuddyCnt(1))
			{
				// When fewer buddies are online than listed, the online count is wrapped in an
				// NGUI color tag; for example 2 online of 5 gives the label text, then "：", then
				// the tagged 2 and "/5".
				firend_num.text = SystemManager.database.GetLanguagePark("ui_text", "mdlg_friend_request_list_6new") + "："+"[f90808]"+GameDataManager.buddyData.getOLBuddyCnt(1)+"[-]/" +GameDataManager.buddyData.getBuddyCnt(1);
			}
			else{
				firend_num.text = SystemManager.database.GetLanguagePark("ui_text", "mdlg_friend_request_list_6new") + "："+GameDataManager.buddyData.getOLBuddyCnt(1)+"/" +GameDataManager.buddyData.getBuddyCnt(1);
			}

			NGUITools.SetActive(firend_num.gameObject,true);
			NGUITools.SetActive(DeleteAllBtn.gameObject,true);
		}
		else if (_tab == "Toggle_2")
		{
			itemlist = GameDataManager.buddyData.getBuddyList(2);
			if(itemlist != null && itemlist.Count >0)
			{
				UpdateList(itemlist.Count);
				for (int i = 0; i < itemlist.Count; i++)
				{
					_list[i].UpdateData(itemlist[i],2);
				}
				NGUITools.SetActive(mask.gameObject,false);
			}
			else
			{
				UpdateList(0);
			}
			
			black_num.text = SystemManager.database.GetLanguagePark("ui_text", "mdlg_friend_request_list_8") + "："+ GameDataManager.buddyData.getOLBuddyCnt(2)+"/" +GameDataManager.buddyData.getBuddyCnt(2);;
			NGUITools.SetActive(black_num.gameObject,true);
		}
		else if (_tab == "Toggle_3")
		{
			itemlist = GameDataManager.buddyData.getBuddyList(3);
			if(itemlist != null && itemlist.Count>0)
			{
				UpdateList(itemlist.Count);
				for (int i = 0; i < itemlist.Count; i++)
				{
					_list[i].UpdateData(itemlist[i],3);
				}
				NGUITools.SetActive(mask.gameObject,false);
			}
			else
			{
				UpdateList(0);
			}
			black_num.text = SystemManager.database.GetLanguagePark("ui_text", "mdlg_friend_request_list_7") + "："+ GameDataManager.buddyData.getOLBuddyCnt(3)+"/" +GameDataManager.buddyData.getBuddyCnt(3);;
			NGUITools.SetActive(black_num.gameObject,true);
		}
		else if (_tab == "Toggle_4")
		{
			// The request tab hides the mask even when its list is empty, unlike tabs 1 to 3.
			NGUITools.SetActive(mask.gameObject,false);
			NGUITools.SetActive(btn_add.gameObject,true);
			itemlist = GameDataManager.buddyData.getBecomeBuddyList();
			if(itemlist != null  && itemlist.Count > 0)
			{
				UpdateList(itemlist.Count);
				for (int i = 0; i < itemlist.Count; i++)
				{
					_list[i].UpdateData(itemlist[i],4);
				}
			}
			else
			{
				UpdateList(0);
			}
			NGUITools.SetActive(addAll,true);
		}
	}

	/// <summary>
	/// Returns true when the become-buddy list has any entry; the first call also asks for
	/// recommended buddies.
	/// </summary>
	public bool IsNeedShowRed()
	{
		if(isFirstRequireBuddyData)
		{
			isFirstRequireBuddyData = false;
			GameDataManager.buddyData.GetRecommedBuddy();
		}
		List<msg_buddy> itemlist = GameDataManager.buddyData.getBecomeBuddyList();
		return itemlist.Count>0; 
	}

	//设置 选中对象
	public void SetChoseCid(msg_buddy data, uint type)
	{
		NGUITools.SetActive(OptPanel,true);
		// The panel follows the cursor height scaled down by 4; a mouse y of 800 places it at
		// local y 200, with x fixed at 180.
		OptPanel.transform.localPosition = new Vector3(180,Input.mousePosition.y/4,0);
		OptNameLabel.text = data.name;
		NGUITools.SetActive(FriendOptPanel,false);
		NGUITools.SetActive(EmemyOptPanel,false);
		NGUITools.SetActive(BlackOptPanel,false);
		// buddy and _type are what OnClickAdd, OnClickDel, OnClickInvite and the other option
		// handlers act on.
		buddy = data;
		_type = type;
		if(type == 1){
			NGUITools.SetActive(FriendOptPanel,true);
		}
		else if(type == 2){
			NGUITools.SetActive(EmemyOptPanel,true);
		}
		else if(type == 3){
			NGUITools.SetActive(BlackOptPanel,true);
		}

	}

	public void OnClickAddFriend()
	{
		NGUITools.SetActive(addfriendPanel,true);
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
	}

	public void OnClickSure()
	{
		if(!friendName.value.IsNullOrEmpty())
		{
			// The name lookup answers through setAddFriendMsg; an empty name sends nothing and
			// only plays the click sound.
			RemotePlayerManager.Instance.get_player_cid_by_name(friendName.value,false,setAddFriendMsg);
		}
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
	}

	public void setAddFriendMsg(string name,uint fcid)
	{
		// A cid of 0 from the lookup means no player matched, so a tip is shown and the add panel
		// stays open.
		if(fcid>0)
		{
			// Moves the player from list 3 to list 1 if already there, otherwise just adds them to
			// list 1.
			changeFriendType(3,1,fcid);
			NGUITools.SetActive(addfriendPanel,false);
			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
		}
		else{
			UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("newpanel","nopeople"),PopTipMsgType.SYSMSG_TYPE_MIDMSG);
		}
	}

	public void OnClickCancle()
	{
		NGUITools.SetActive(addfriendPanel,false);
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
	}

	public void OnClickPrivate()
	{
		if(buddy.fcid>0)
		{
			// Opens the chat panel on channel 5 and starts a private chat by name; this pad is
			// hidden even when fcid is 0.
			GUIManager.chattingroomPanel.ShowPad(true,5);
			GUIManager.chattingroomPanel.setClickRadio(5);
			GUIManager.chattingroomPanel.AddPrivateChat(buddy.name);
		}
		NGUITools.SetActive(addfriendPanel,false);
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
		ShowPad(false);
	}
	//***************opt
	public void OnClickAdd()
	{
		if(buddy.fcid>0)
		{
			changeFriendType(_type,1,buddy.fcid);
			NGUITools.SetActive(OptPanel,false);
			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
		}
	}

	public void OnClickDel()
	{
		if(buddy.fcid>0)
		{
			GameDataManager.buddyData.rmv_buddy(buddy.fcid,_type);
			NGUITools.SetActive(OptPanel,false);
			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
		}
	}

	public void OnClickInvite()
	{
		if(buddy.fcid>0)
		{
			// Without a team, a team is created for the local player and a tip is shown; no invite
			// is sent to the buddy on this click.
			if(GameDataManager.teamData.selfHasTeam)
			{
				GameDataManager.teamData.invite_join_team(buddy.fcid,buddy.name);
			}
			else
			{
				GameDataManager.teamData.create_teamToCid((int)PlayerManager.characterInfo.cid,null);
				UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("newpanel","creatTeam"),PopTipMsgType.SYSMSG_TYPE_FUNBAR3);
			}
			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
			NGUITools.SetActive(OptPanel,false);
		}
	}

	/// <summary>
	/// Removes cid from list f_type only when it is present there, then adds it to list t_type;
	/// with f_type 2 and t_type 3 a listed player moves from list 2 to list 3.
	/// </summary>
	public void changeFriendType(uint f_type,uint t_type ,uint cid)
	{
		if(GameDataManager.buddyData.isBuddyInList(f_type,cid))
		{
			GameDataManager.buddyData.rmv_buddy(cid,f_type);
		}
		GameDataManager.buddyData.add_buddy(cid,t_type);
	}

	public void OnClickJoin()
	{
		if(buddy.fcid >0)
		{
			GameDataManager.teamData.JoinTeam(APP.createGroup("cid",buddy.fcid));
			NGUITools.SetActive(OptPanel,false);
			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
		}
	}

	public void OnClickAddBlack()
	{
		if(buddy.fcid>0)
		{
			changeFriendType(_type,3,buddy.fcid);
			NGUITools.SetActive(OptPanel,false);
			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
		}
	}

	public void OnClickView()
	{
		if(buddy.fcid>0)
		{
			NGUITools.SetActive(OptPanel,false);
			// needCallBack, a PadBase member, is set before ShowPad(false) runs; the player's info
			// is then fetched into the role info panel.
			needCallBack = true;
			ShowPad(false);
			RemotePlayerManager.Instance.GetPlayerInfoByCid(buddy.fcid,GUIManager.RoleInfoPanel.setVlaue,1,false,false);
			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
		}
	}

	public void OnClickCopy()
	{
		if(buddy.fcid>0)
		{
			TextEditor textEditor =new TextEditor();
	            textEditor.content = new GUIContent(buddy.name);
	            // Select all the text in the TextArea
	            textEditor.OnFocus();
	            // Copy the selected text to the clipboard
	            textEditor.Copy();  
	            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
		}
	}

	public void OnClickDelEmemy()
	{
		if(buddy.fcid>0)
		{
			GameDataManager.buddyData.rmv_buddy(buddy.fcid,_type);
			NGUITools.SetActive(OptPanel,false);
			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
		}
	}

	public void OnClickDelBlack()
	{
		if(buddy.fcid>0)
		{
			GameDataManager.buddyData.rmv_buddy(buddy.fcid,_type);
			NGUITools.SetActive(OptPanel,false);
			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
		}
	}

	/// <summary>
	/// Grows the pool to count rows and shows the first count of them; with 5 rows and count 3,
	/// rows 3 and 4 are hidden, while count 7 instantiates 2 more. Rows are never destroyed.
	/// </summary>
	void UpdateList(int count)
	{
		if(count >_list.Count)
		{
			int oldCount = _list.Count;
			for (int i = 0; i < count - oldCount; i++)
			{
				template_firend temp = GameObject.Instantiate(_friend) as template_firend;
				// New rows are parented under the UITable with unit scale and zero position, then
				// laid out by repositionNow.
				temp.transform.parent = listParent.transform;
				temp.transform.localScale = Vector3.one;
				temp.transform.localPosition = Vector3.zero;
				_list.Add(temp);
			}
		}
		listParent.GetComponent<UITable>().repositionNow = true;
		int index = 0;
		foreach (template_firend item in _list)
		{
			if(index<count)
			{
				NGUITools.SetActive(item.gameObject,true);
			}
			else
			{
				NGUITools.SetActive(item.gameObject,false);
			}
			index++;
		}
		// Scrolls back to the start after the row set changes.
		uiscv.SetDragAmount(0,0,false);
	}

	public void OnSubmit()
	{
		NGUITools.SetActive(addfriendPanel,false);
	}
	public void OnClickCLose()
	{
		ShowPad(false);
	}

	public void OnToggleTab()
	{
		// Acts only for the toggle that became checked; its GameObject name becomes the tab key.
		if (UIToggle.current.value)
		{
			_tab = UIToggle.current.name;
			UpdatePanel();
			uiscv.SetDragAmount(0,0,false);
			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
		}
	}

	public void OnClickCloseOPT()
	{
		NGUITools.SetActive(OptPanel,false);
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
	}

	/// <summary>
	/// Adds each entry of the become-buddy list to list 1; the view updates only when UpdatePanel
	/// next runs.
	/// </summary>
	public void OnClickAndAllFriend()
	{
		List<msg_buddy> itemlist = GameDataManager.buddyData.getBecomeBuddyList();
		for (int i = 0; i < itemlist.Count; i++) {
			GameDataManager.buddyData.add_buddy(itemlist[i].fcid,1);
		}
	}

	public void OnClickChangeALot()
	{
		GameDataManager.buddyData.GetRecommedBuddy();
	}

	/// <summary>
	/// Snapshot of buddy list 1 used by select mode; it is fetched only while null and never reset
	/// in this class, so later calls reuse the first reference.
	/// </summary>
	private List<msg_buddy> DelectList;
	public void DeleteAllFriends()
	{
		NGUITools.SetActive(DeleteBtn,true);
		NGUITools.SetActive(BackBtn,true);
		NGUITools.SetActive(DeleteAllBtn,false);
		// Switches the buttons to Delete and Back before putting rows into select mode.
		ToSelect();
	}

	private void  ToSelect()
	{
		if(DelectList == null){
			DelectList = GameDataManager.buddyData.getBuddyList(1);
		}
		if(DelectList != null && DelectList.Count>0)
		{
			for (int i = 0; i < DelectList.Count; i++)
			{
				// Row i matches DelectList entry i because UpdatePanel filled the rows from list 1
				// in the same order.
				_list[i].IntoSelectModel(true);
			}
			
		}
	}

	public void OnClickDeleteAll()
	{
		// Deletion runs only when the yes button of the dialog calls OnConfirmDeleteAll.
		UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("gamedata","Delete_1"),OnConfirmDeleteAll,null,true,SystemManager.database.GetLanguagePark("systembox","btnyes"),SystemManager.database.GetLanguagePark("systembox","btnno"));
	}

	void OnConfirmDeleteAll()
	{
		deleteAllAct();
	}

	void deleteAllAct()
	{
		if(DelectList == null)
		{
			DelectList = GameDataManager.buddyData.getBuddyList(1);
		}
		int index = 0;
		for (int i = 0; i < DelectList.Count; i++)
		{
			// An entry is removed only when its fcid is above 0 and its row is selected; index
			// counts the removals.
			if(DelectList[i].fcid >0 && _list[i].GetSelectState()){
				GameDataManager.buddyData.rmv_buddy(DelectList[i].fcid,1);
				index++;
			}
		}
		// With nothing selected a tip is shown and select mode stays on; otherwise OnClickBack
		// leaves select mode.
		if(index <=0)
		{
			UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("gamedata","Delete_2"),PopTipMsgType.SYSMSG_TYPE_MIDMSG);
		}else{
			OnClickBack();
		}
	}

	public void OnClickBack()
	{
		if(DelectList == null){
			DelectList = GameDataManager.buddyData.getBuddyList(1);
		}
		if(DelectList != null && DelectList.Count>0)
		{
			for (int i = 0; i < DelectList.Count; i++)
			{
				_list[i].IntoSelectModel(false);
			}
			
		}
		NGUITools.SetActive(DeleteAllBtn,true);
		NGUITools.SetActive(DeleteBtn,false);
		NGUITools.SetActive(BackBtn,false);
	}

}
