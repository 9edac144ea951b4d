/*
 * Serves as one shared controller for the game's tooltip and popup widgets. Most Show methods turn
 * on the dim background `bg`, hide the floating pop message, then pass their data to one child
 * widget. SetToolTipsHide closes the item, skill, shop, dialog, team and info widgets, turns `bg`
 * off and removes this pad from the active pad list. Start publishes the component through the
 * static Instance and OnDestroy clears it, so static callers such as ShowPK need a live component.
 * Each frame, Update ticks the timed widgets. Outside a level, for characters of level 50 or more,
 * it also scans the day's activity list to show an activity icon with a countdown.
 */
using System;
using System.Collections.Generic;
using Cross;
using LitJson;
using NetSocket.Request;
using UnityEngine;

public partial class UIToolTipManager : PadBase
{
	/// <summary>
	/// Button kinds that callers pass as a list to ShowCheckTip, which hands them to
	/// ToolCheckInfoTip.
	/// </summary>
	public enum TipsEnum
	{
		lookInfo,
		addFriend,
		privateChat,
		addTeam,
		promoteToCap,
		kickTeam,
		addBlack,
		cloakInfo,
		back
	}

	private struct ActivityTime
	{
		private int year;

		private int month;

		private int day;

		private int hour;

		private int min;
	}

	private static UIToolTipManager _instance;

	public UIToolUseRndTitem useRndItem;

	public UIToolTipBase ToolTipEquip;

	public UIToolSkilltip ToolTipSkill;

	public UIToolTipBase ToolTipItem;

	public UIToolPopTip ToolPopTip;

	public UIToolInfoTip ToolInfoTip;

	public UIToolDialogTip ToolDialogTip;

	public UIToolTipShop ToolTipShop;

	public UIToolPvpBuyCountTip ToolPvpBuyCountTip;

	public UIToolMarketBuy ToolTipMarketBuy;

	public UIToolHelpTip ToolHelpTip;

	public UIToolBatchUseTip ToolBatchUse;

	public UIToolWriteTip ToolWriteTip;

	public UIToolCheckInfoTip ToolCheckInfoTip;

	public UIToolChangePK ToolChangePk;

	public UIToolSystemTip ToolSystemTip;

	public UIToolRightBottonTip ToolRightBottonTip;

	public UISKillUseTipManager ToolSkillUseTip;

    public UISprite ToolRoll;

	public UIToolRollTip ToolRollTip;

	public UIToolmissonTip ToolmissonTip;

	public UIToolTextTip ToolTextTip;

	public UIToolLinkBag ToollinkbagTip;

	public UIToolReconnect ToolReconnect;

	public UIToolTeamTip ToolTeamTip;

	public UIToolBuffTip ToolBuffTip;

	public GameObject bg;

	public UIToolDeathTip ToolDeathTip;

	public UIToolTipEquipShow ToolEquipShow;

	public UIToolApplyPanel ToolApplyPanelTip;

	public UIToolInvitePanel ToolInvitePanelTip;

	public UIToolTeamPanel ToolTeamPanelTip;

	public ItemOrigion ToolItemOri;

	public RichManTip ToolRichManTip;

	public UISprite TipSprite;

	public UIGrid TipSpriteGrid;

	public UILabel TipLabel;

	public UISprite TipSprite2;

	public UILabel TipLabel2;

    public ToolQuickTip ToolQuickTip;
	


	/// <summary>
	/// Day number of the last activity load. The value -1 matches no weekday (0..6), so the first
	/// GetTodayActivityData call always loads.
	/// </summary>
	private int cacheWeek = -1;

	/// <summary>
	/// Points at ActivityHallPanel's activity list. It stays null until GetTodayActivityData runs,
	/// and while it is null Update skips the activity scan.
	/// </summary>
	private List<Variant> _actDatas;

	/// <summary>
	/// Number of activities found not running or not shown in the current scan. It is reset at the
	/// start of each UpdateActivityProcess.
	/// </summary>
	private int _num;

	private Dictionary<int, long> cacheTime;

	/// <summary>
	/// Maps an activity's icon key to a switch case in UpdateActivityProcess. It is static and
	/// built lazily on first use with seven entries.
	/// </summary>
	private static Dictionary<string, int> iconIndex;



    public UIToolTipManager()
    {
        isOne = false;
    }

    private void Start()
	{
		_instance = this;
	}

	private void OnDestroy()
	{
		_instance = null;
	}

	/// <summary>
	/// The order matters little, but the roll sprite must be hidden after ToolRollTip.UpdateTime,
	/// because that call is what can deactivate the roll tip.
	/// </summary>
	private void Update()
	{
        ToolQuickTip.UpdateState();
		ToolPopTip.UpdateTime();
		ToolRollTip.UpdateTime();
		if (!ToolRollTip.gameObject.activeSelf)
		{
            ToolRoll.gameObject.SetActive(false);
		}
		// When any condition fails (in a level, level below 50, or no data loaded), a visible
		// activity icon is hidden instead of refreshed.
		if (!GameDataManager.levelData.in_level && PlayerManager.characterInfo.level >= 50u && _actDatas != null)
		{
			UpdateActivityProcess();
		}
		else if (TipSprite.gameObject.activeSelf)
		{
			OpenTipSprite(false);
		}
	}

	/// <summary>
	/// Loads today's activities from ActivityHallPanel only when the weekday differs from the
	/// cached one. For example, two calls on a Tuesday load once, and a call on Wednesday loads
	/// again.
	/// </summary>
	public void GetTodayActivityData()
	{
		// The server time is divided by 1000 before conversion, the same scaling
		// UpdateActivityProcess uses for `now`.
		DateTime dt = APP.Instance.timer.ConvertIntDateTime(NetSocket.Connection.cur_server_tm / 1000f);
		int num = 0;
		if (dt.DayOfWeek == DayOfWeek.Monday)
		{
			num = 1;
		}
		else if (dt.DayOfWeek == DayOfWeek.Tuesday)
		{
			num = 2;
		}
		else if (dt.DayOfWeek == DayOfWeek.Wednesday)
		{
			num = 3;
		}
		else if (dt.DayOfWeek == DayOfWeek.Thursday)
		{
			num = 4;
		}
		else if (dt.DayOfWeek == DayOfWeek.Friday)
		{
			num = 5;
		}
		else if (dt.DayOfWeek == DayOfWeek.Saturday)
		{
			num = 6;
		}
		else if (dt.DayOfWeek == DayOfWeek.Sunday)
		{
			// Sunday maps to 0 and Monday through Saturday to 1..6, the same numbering DayOfWeek
			// itself uses.
			num = 0;
		}
		if (cacheWeek != num)
		{
			cacheWeek = num;
			GUIManager.ActivityHallPanel.getActsData(dt);
			_actDatas = GUIManager.ActivityHallPanel._actDatas;
		}
	}

	public static UIToolTipManager Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// A null item with isShow true returns before base.ShowPad, so nothing changes on screen. With
	/// isShow false, only the pad itself is hidden.
	/// </summary>
	public void ShowPad(bool isShow, BagItem bi)
	{
		if (isShow)
		{
			if (bi == null)
			{
				return;
			}
			bg.SetActive(true);
			ShowTip(bi);
			ToolPopTip.Hide();
		}
		base.ShowPad(isShow);
	}

	public void ShowPad(bool isShow, skillsInfo o)
	{
		if (isShow)
		{
			if (o == null)
			{
				return;
			}
			bg.SetActive(true);
			ToolTipSkill.Show(o, isShow);
			ToolPopTip.Hide();
		}
		base.ShowPad(isShow);
	}

	/// <summary>
	/// Unlike ShowPad, this does not register the pad through base.ShowPad.
	/// </summary>
	public void ShowShopSecondPad(bool isShow, TempShop o)
	{
		if (isShow)
		{
			if (o == null)
			{
				return;
			}
			bg.SetActive(true);
			ToolTipShop.Show(o, isShow);
			// The bag's buy callback is replaced only when the shop data carries one; otherwise
			// the callback already stored there stays in place.
			if (o.buyCallback != null)
			{
				PlayerManager.bagPacks._buy_callback = o.buyCallback;
			}
		}
	}

	public void ShowBatchUseTip(bool isShow, BagItem bi)
	{
		if (isShow && bi != null)
		{
			// SetToolTipsHide turns `bg` off, so the background must be enabled after it, not
			// before.
			SetToolTipsHide();
			bg.SetActive(true);
			ToolBatchUse.Show(bi, isShow);
			ToolPopTip.Hide();
		}
	}

	/// <summary>
	/// `auc` is passed on without a null check, unlike the other ShowPad overloads.
	/// </summary>
	public void ShowMarketBuy(bool isShow, auc_itm auc)
	{
		if (isShow)
		{
			bg.SetActive(true);
			ToolTipMarketBuy.Show(auc, true);
			ToolPopTip.Hide();
		}
		base.ShowPad(isShow);
	}

	public static void ShowPK()
	{
		Instance.bg.SetActive(false);
		Instance.ToolChangePk.showPad(true);
	}

	/// <summary>
	/// Hides every tip first, then picks the widget by template type id: only id 3 uses the
	/// equipment tip, and every other id uses the item tip.
	/// </summary>
	public void ShowTip(BagItem bi)
	{
		SetToolTipsHide();
		// With no template, the item tip is still shown, but the method returns before `bg` is
		// re-enabled, so the background stays off.
		if (bi.baseItemTemp == null)
		{
			UnityEngine.Debug.Log("baseItemTemplate is null");
			ToolTipItem.Show(bi, true);
			return;
		}
		else if (bi.GetBaseItemTempTpid() == 1)
		{
			ToolTipItem.Show(bi, true);
		}
		else if (bi.GetBaseItemTempTpid() == 2)
		{
			ToolTipItem.Show(bi, true);
		}
		else if (bi.GetBaseItemTempTpid() == 3)
		{
			ToolTipEquip.Show(bi, true);
		}
		else if (bi.GetBaseItemTempTpid() == 4)
		{
			ToolTipItem.Show(bi, true);
		}
		else
		{
			ToolTipItem.Show(bi, true);
		}
		bg.SetActive(true);
	}

	/// <summary>
	/// Each widget is hidden through its own Show/show call with false or empty arguments.
	/// ToolWriteTip, ToolDeathTip, ToolmissonTip, ToolRollTip and ToolPopTip are not touched here.
	/// </summary>
	public void SetToolTipsHide()
	{
		ToolTipEquip.Show(null, false);
		ToolTipItem.Show(null, false);
		ToolTipSkill.Show(null, false);
		ToolInfoTip.Show(false);
		ToolDialogTip.Show(false);
		ToolTipShop.Show(null, false);
		ToolPvpBuyCountTip.Show(false);
		ToolTipMarketBuy.Show(null, false);
		ToolHelpTip.show(null, false);
		ToolBatchUse.Show(null, false);
		ToolCheckInfoTip.Show(null, string.Empty, 0u, false, null);
		ToolChangePk.showPad(false);
		ToolSystemTip.Show(false);
		ToolApplyPanelTip.Show(false);
		ToolInvitePanelTip.Show(false);
		ToolTeamPanelTip.Show(false);
		ToolTextTip.show(string.Empty, string.Empty, false, false);
		ShowBuffPad(false, null, null);
		bg.SetActive(false);
        ToolQuickTip.Show(null, 0f);
		ToolEquipShow.Hide();
		ToollinkbagTip.show(-1, null, null, false, 0, string.Empty);
		ShowItemOrigian(false, null);
		ShowRichTip(false, string.Empty);
		// Removing this pad lets OnClick see an empty active list and restore the joystick.
		activePadBaseList.Remove(this);
	}

	/// <summary>
	/// Handles a click on the background. A pending shop close callback is consumed first: it runs
	/// once and is cleared, so the next click takes the normal path.
	/// </summary>
	public void OnClick()
	{
		if (ToolTipShop._buyitemData != null && ToolTipShop._buyitemData.closeCallback != null)
		{
			ToolTipShop._buyitemData.closeCallback();
			ToolTipShop._buyitemData.closeCallback = null;
			ToolTipItem.Show(null, false);
			ToolTipEquip.Show(null, false);
			return;
		}
		else if (!ToolDialogTip.gameObject.activeSelf || GUIManager.ClanPanel.gameObject.activeSelf || GUIManager.CloakConvertPanel.gameObject.activeSelf || GUIManager.ActivityHallPanel._Pvp.activeSelf || GUIManager.pad_CopyMap.gameObject.activeSelf || GUIManager.PadPlayCraps.gameObject.activeSelf)
		{
			SetToolTipsHide();
		}
		// The joystick comes back only when no pad remains active and a world exists.
		if (activePadBaseListClone.Count <= 0 && WorldManager.Instance != null)
		{
			WorldManager.Instance.ShowJoyStick(true);
		}
	}

	/// <summary>
	/// Expects "text" and a numeric channel code, as produced by ShowPopTipMessage. int.Parse
	/// throws on a non-numeric code. Codes 8 and 9 pass the range check but match no case, so
	/// nothing is shown for them.
	/// </summary>
	public void showErrTipByType(string[] arry)
	{
		int num = int.Parse(arry[1]);
		if (num > 9 || num < 1)
		{
			return;
		}
		s2c_chat_msg s2c_chat_msg = new s2c_chat_msg();
		// Codes combine outputs: 1 pop, 2 roll, 3 chat, 4 pop+chat, 5 roll+chat, 6 roll+pop, 7 all
		// three.
		switch (num)
		{
		case 1:
			ToolPopTip.Show(arry[0]);
			break;
		case 2:
			ShowRollTipMessage(arry[0], 1);
			break;
		case 3:
			s2c_chat_msg.msg = arry[0];
			s2c_chat_msg.tp = 6u;
			GUIManager.chattingroomPanel.ShowChatMessage(s2c_chat_msg);
			break;
		case 4:
			ToolPopTip.Show(arry[0]);
			s2c_chat_msg.msg = arry[0];
			s2c_chat_msg.tp = 6u;
			GUIManager.chattingroomPanel.ShowChatMessage(s2c_chat_msg);
			break;
		case 5:
			ShowRollTipMessage(arry[0], 1);
			s2c_chat_msg.msg = arry[0];
			s2c_chat_msg.tp = 6u;
			GUIManager.chattingroomPanel.ShowChatMessage(s2c_chat_msg);
			break;
		case 6:
			ShowRollTipMessage(arry[0], 1);
			ToolPopTip.Show(arry[0]);
			break;
		case 7:
			ToolPopTip.Show(arry[0]);
			ShowRollTipMessage(arry[0], 1);
			s2c_chat_msg.msg = arry[0];
			s2c_chat_msg.tp = 6u;
			GUIManager.chattingroomPanel.ShowChatMessage(s2c_chat_msg);
			break;
		}
	}

	/// <summary>
	/// TipsType selects the format. 0 is plain text, optionally carrying a channel code after '_'.
	/// 1 to 4 go to the money display. 5 is a comma list of a name and two integers. `type` is not
	/// read here.
	/// </summary>
	public void ShowPopTipMessage(string msg, PopTipMsgType type = PopTipMsgType.SYSMSG_TYPE_MIDMSG, int TipsType = 0, bool isMon = false)
	{
		if (TipsType == 0)
		{
			if (!msg.IsNullOrEmpty())
			{
				// For example, "Bag full_4" splits into two parts and is shown both as a pop tip
				// and in chat. Text with two or more underscores gives three or more parts and
				// shows nothing.
				string[] array = msg.Split('_');
				if (array.Length == 1)
				{
					ToolPopTip.Show(msg);
				}
				else if (array.Length == 2)
				{
					showErrTipByType(array);
				}
			}
		}
		else if (TipsType == 1 || TipsType == 2 || TipsType == 3 || TipsType == 4)
		{
			ToolPopTip.ShowMoney(msg, TipsType, isMon);
		}
		else if (TipsType == 5)
		{
			string[] array2 = msg.split(",");
			// A message with fewer than three comma parts, or a non-numeric part, throws here.
			ToolPopTip.ShowItem(array2[0], int.Parse(array2[1]), int.Parse(array2[2]));
		}
	}

	public void ShowQuickTip(string msg, float time = 5f)
	{
        ToolQuickTip.Show(msg, time);
	}

	public void ShowRollTipMessage(string msg, int times = 1)
	{
		ToolRoll.gameObject.SetActive(true);
		ToolRollTip.Show(msg, times);
	}

	public void ShowHelpTip(string str)
	{
		bg.SetActive(true);
		ToolPopTip.Hide();
		ToolHelpTip.show(str, true);
	}

	public void ShowInfoTip(string title, string info)
	{
		bg.SetActive(true);
		ToolPopTip.Hide();
		ToolInfoTip.Show(title, info);
	}

	/// <summary>
	/// Registers the pad through base.ShowPad so it counts as active for OnClick.
	/// </summary>
	public void ShowDialogTip(string title, Action sure, Action cancel = null, bool isCancle = true, string surStr = "确 定", string cacelStr = "取 消")
	{
		bg.SetActive(true);
		base.ShowPad(true);
		// The button labels always come from the language table; whatever the caller passes for
		// surStr and cacelStr is replaced.
		surStr = SystemManager.database.GetLanguagePark("systembox", "btnyes");
		cacelStr = SystemManager.database.GetLanguagePark("systembox", "btnno");
		ToolPopTip.Hide();
		ToolDialogTip.Show(title, sure, cancel, isCancle, surStr, cacelStr);
	}

	public void ShowSystemTip(string desc, Action sure, Action cancel, string surelabel = "确定", string cancellabel = "取消")
	{
		ToolPopTip.Hide();
		ToolSystemTip.Show(desc, sure, cancel, surelabel, cancellabel);
	}

	public void ShowDeathTip(string desc, Action sure, Action cancel)
	{
		base.ShowPad(true);
		ToolPopTip.Hide();
		ToolDeathTip.Show(desc, sure, cancel);
	}

	public void ShowInvitePanelTip()
	{
		ToolPopTip.Hide();
		ToolInvitePanelTip.Show(true);
	}

	public void ShowToolPvpBuyCountTip()
	{
		ToolPopTip.Hide();
		bg.SetActive(true);
		ToolPvpBuyCountTip.Show(true);
	}

	public void ShowTeamPanelTip()
	{
		ToolPopTip.Hide();
		ToolTeamPanelTip.Show(true);
	}

	public void ShowApplyPanelTip()
	{
		ToolPopTip.Hide();
		ToolApplyPanelTip.Show(true);
	}

	public void ShowWriteTip(string title, string titleBtn, string msg, Action<string> act, bool isFirsst)
	{
		bg.SetActive(false);
		ToolPopTip.Hide();
		ToolWriteTip.Show(title, titleBtn, msg, act, isFirsst);
	}

	public void ShowCheckTip(List<TipsEnum> BtnName, string name, uint cid, bool IsShow, Action OnClose = null)
	{
		bg.SetActive(true);
		ToolPopTip.Hide();
		ToolCheckInfoTip.Show(BtnName, name, cid, IsShow, OnClose);
	}

	/// <summary>
	/// Entries are appended to the widget's existing list without clearing it, so repeated calls
	/// accumulate notices. IsShow is not read.
	/// </summary>
	public void ShowRightBottonTip(List<SisterNoticeData> Sisterdata, bool IsShow)
	{
		bg.SetActive(false);
		ToolRightBottonTip.gameObject.SetActive(true);
		ToolPopTip.Hide();
		for (int i = 0; i < Sisterdata.Count; i++)
		{
			ToolRightBottonTip.Sisterdata.Add(Sisterdata[i]);
		}
		ToolRightBottonTip.SetShowData();
	}

	public void ShowMissTransTip(uint id, bool IsShow)
	{
		base.ShowPad(true);
		ToolPopTip.Hide();
		ToolmissonTip.Show(id, IsShow);
	}

	public void ShowBagLinkInfos(int index, string title, BagLinkInfo info, bool isshow, int needlevel, string notopen = "")
	{
		bg.SetActive(true);
		ToolPopTip.Hide();
		ToollinkbagTip.show(index, title, info, isshow, needlevel, notopen);
	}

	/// <summary>
	/// The widget is always shown, since true is passed regardless of IsShow.
	/// </summary>
	public void ShowTextTip(string title, string txt, bool IsShow = true, bool isbaglink = false)
	{
		bg.SetActive(true);
		ToolPopTip.Hide();
		ToolTextTip.show(title, txt, true, isbaglink);
	}

	/// <summary>
	/// Rebuilds the activity icon state from scratch on each call. For every activity it builds
	/// today's begin and end timestamps from the first act_tmchk window's hour and minute. If the
	/// server time falls inside that window and showicon is set, it updates the countdown and
	/// sprite. When no activity qualifies, the icon is hidden.
	/// </summary>
	private void UpdateActivityProcess()
	{
		_num = 0;
		DateTime dateTime = APP.Instance.timer.ConvertIntDateTime(NetSocket.Connection.cur_server_tm / 1000L);
		long now = NetSocket.Connection.cur_server_tm / 1000L;
		for (int i = 0; i < _actDatas.Count; i++)
		{
			// Activities with no time check can never be running, so they count toward hiding the
			// icon.
			if (!_actDatas[i].ContainsKey("act_tmchk"))
			{
				_num++;
				continue;
			}
			Variant tm = _actDatas[i]["act_tmchk"][0];
			if (cacheTime == null)
			{
				cacheTime = new Dictionary<int, long>();
			}
			long begin = 0L;
			long end = 0L;
			// The lookup key is the plain sum of date and time fields. On a miss, the timestamp is
			// built from today's date with the window's hour and minute and zero seconds.
			if (!cacheTime.ContainsKey(dateTime.Year + dateTime.Month + dateTime.Day + tm["dtb"]["h"]._int + tm["dtb"]["min"]._int))
			{
				begin = APP.Instance.timer.createByYMDHMS(dateTime.Year, dateTime.Month, dateTime.Day, tm["dtb"]["h"]._int, tm["dtb"]["min"]._int, 0, 0);
			}
			else
			{
				begin = cacheTime[dateTime.Year + dateTime.Month + dateTime.Day + tm["dtb"]["h"]._int + tm["dtb"]["min"]._int];
			}
			if (!cacheTime.ContainsKey(dateTime.Year + dateTime.Month + dateTime.Day + tm["dte"]["h"]._int + tm["dte"]["min"]._int))
			{
				end = APP.Instance.timer.createByYMDHMS(dateTime.Year, dateTime.Month, dateTime.Day, tm["dte"]["h"]._int, tm["dte"]["min"]._int, 0, 0);
			}
			else
			{
				end = cacheTime[dateTime.Year + dateTime.Month + dateTime.Day + tm["dte"]["h"]._int + tm["dte"]["min"]._int];
			}
			// The bounds are inclusive. For a 20:00 to 20:30 window with now at 20:10, the label
			// shows 1800 - 600 = 1200 seconds remaining.
			if (now >= begin && now <= end && _actDatas[i]["showicon"]._bool)
			{
				TipLabel.text = UIUtility.get_time((uint)(end - now), true, true);
				// When several activities are running, later ones in the list overwrite the label
				// and sprite, so the last match is displayed.
				string icon = _actDatas[i]["icon"]._str;
				if (icon != null)
				{
					if (iconIndex == null)
					{
						iconIndex = new Dictionary<string, int>(7);
						iconIndex.Add("gcz", 0);
						iconIndex.Add("zxdz", 1);
						iconIndex.Add("jhpd", 2);
						iconIndex.Add("qzbg", 3);
						iconIndex.Add("sbqzbg", 4);
						iconIndex.Add("txdy", 5);
						iconIndex.Add("emgc", 6);
					}
					int index;
					// An icon key not in the map leaves the previous sprite name unchanged.
					if (iconIndex.TryGetValue(icon, out index))
					{
						switch (index)
						{
						case 0:
							TipSprite.spriteName = "攻城战";
							break;
						case 1:
							TipSprite.spriteName = "正邪对战";
							break;
						case 2:
							TipSprite.spriteName = "江湖泡点";
							break;
						case 3:
							TipSprite.spriteName = "夺宝奇兵";
							break;
						case 4:
							TipSprite.spriteName = "夺宝奇兵";
							break;
						case 5:
							TipSprite.spriteName = "天下第一";
							break;
						case 6:
							TipSprite.spriteName = "恶魔广场";
							break;
						}
					}
				}
				if (_actDatas[i]["showicon"]._bool)
				{
					if (!TipSprite.gameObject.activeSelf)
					{
						OpenTipSprite(true);
					}
				}
				else
				{
					_num++;
				}
			}
			else
			{
				_num++;
			}
		}
		// All activities were counted as not showing, so a visible icon is closed.
		if (_num == _actDatas.Count && TipSprite.gameObject.activeSelf)
		{
			OpenTipSprite(false);
		}
	}

	/// <summary>
	/// Index 0 is the main activity sprite, which is resized to its pixel size when shown. Index 1
	/// is the second sprite. Other indexes change nothing but still reposition the grid.
	/// </summary>
	private void OpenTipSprite(bool isShow, int index = 0)
	{
		if (isShow)
		{
			if (index == 0)
			{
				TipSprite.gameObject.SetActive(isShow);
				TipSprite.MakePixelPerfect();
			}
			if (index == 1)
			{
				TipSprite2.gameObject.SetActive(isShow);
			}
		}
		else
		{
			if (index == 0)
			{
				TipSprite.gameObject.SetActive(isShow);
			}
			if (index == 1)
			{
				TipSprite2.gameObject.SetActive(isShow);
			}
		}
		// Makes the grid re-lay out its children so the visible sprites close any gap.
		TipSpriteGrid.repositionNow = true;
	}

	public void SetTipSprite2(bool isShow, string timer = "")
	{
		TipLabel2.text = timer;
		OpenTipSprite(isShow, 1);
	}

	/// <summary>
	/// Uses activeInHierarchy, so this reports false whenever a parent object is inactive, even if
	/// the sprite itself is enabled.
	/// </summary>
	public bool GetTipSpite2State()
	{
		return TipSprite2.gameObject.activeInHierarchy;
	}

	public void OpenActivity()
	{
		GUIManager.ActivityHallPanel.ShowPad(true, 1);
	}

	public void ShowMainGuiTeamTip(int index, List<team_join_reqs> teamJoins = null, s2c_invite_join_team inviteJoin = null)
	{
		ToolPopTip.Hide();
		ToolTeamTip.SetData(index, teamJoins, inviteJoin);
	}

	/// <summary>
	/// Showing also refreshes the bottom-right notice widget. Hiding clears the buff tip's data and
	/// anchor.
	/// </summary>
	public void ShowBuffPad(bool isShow, msg_state_par o, Transform pos)
	{
		if (isShow)
		{
			bg.SetActive(true);
			ToolRightBottonTip.SetShowData();
			ToolBuffTip.ShowData(isShow, o, pos);
			ToolPopTip.Hide();
		}
		else
		{
			ToolBuffTip.ShowData(isShow, null, null);
		}
	}

	public void OpenRidePanel()
	{
		GUIManager.ExperiencePanel.OpenRidePanel();
	}

	/// <summary>
	/// The hide branch is used by SetToolTipsHide and, unlike the show branch, leaves `bg` alone.
	/// </summary>
	public void ShowItemOrigian(bool isShow, BagItem bagitem)
	{
		if (isShow)
		{
			bg.SetActive(true);
			ToolItemOri.SetOriData(bagitem, isShow);
			ToolPopTip.Hide();
		}
		else
		{
			ToolItemOri.SetOriData(null, false);
		}
	}

	/// <summary>
	/// Shows or closes the rich-man tip. SetToolTipsHide calls the close branch with an empty
	/// string.
	/// </summary>
	public void ShowRichTip(bool ishow, string data)
	{
		if (ishow)
		{
			bg.SetActive(true);
			ToolRichManTip.ShowRichManTip(data);
			ToolPopTip.Hide();
		}
		else
		{
			ToolRichManTip.CloseTip();
		}
	}
}
