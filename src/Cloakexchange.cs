/*
 * Drives an exchange dialog with two modes, picked by flags in the data given to SetConvrtInfo: a
 * recipe conversion that spends bag items, and a purchase paid from the player's lotexpt balance.
 * SetConvrtInfo fills the labels and computes the largest count the player can afford. minus, plus
 * and plusToMax keep the chosen count between 1 and that maximum, and ExchangeItem reads the typed
 * count, clamps it and calls SendMSG. In recipe mode SendMSG records the recipe on the bag, and
 * sendComposeMsg builds per-stack costs through addToCostItem for the compose panel; the other
 * mode buys directly and closes.
 */
using System.Collections.Generic;
using Cross;
using UnityEngine;
using Mogo.Util;

public class Cloakexchange : MonoBehaviour
{
	public UILabel name;
	public GuiBagItem guibagitem;
	public UIInput ItemCnt;
	public UILabel Desc;
	/// <summary>
	/// Stored by SetConvrtInfo and read by SendMSG and sendComposeMsg, so SetConvrtInfo has to run
	/// before either of them.
	/// </summary>
	private Variant _curdata;
	/// <summary>
	/// Set by SetConvrtInfo to how many times the cost can be paid, raised to 1 when that comes out
	/// as 0.
	/// </summary>
	private int _curComposeMaxNum;
	private int _curComposeNum;
	/// <summary>
	/// Replaced with a fresh list on every addToCostItem call and passed to the compose panel by
	/// sendComposeMsg.
	/// </summary>
	private List<msg_modcnts> _cost_itmsArr;
	private bool _isCanCompose;

	/// <summary>
	/// One static delegate per method. When a delegate is assigned, its method forwards its
	/// arguments and returns at once, skipping the C# body below.
	/// </summary>
	private static XLua.__Gen_Hotfix_Delegate0 _c__Hitfix0_ctor;
	private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0_SetConvrtInfo;
	private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0__setTitleName;
	private static XLua.__Gen_Hotfix_Delegate26 __Hitfix0__setNum;
	private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0__setDesc;
	private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_minus;
	private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_plus;
	private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_plusToMax;
	private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_ExchangeItem;
	private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_SendMSG;
	private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0_buyLotexpItem;
	private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_Close;
	private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_sendComposeMsg;
	private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0_addToCostItem;

	/// <summary>
	/// Only forwards to the constructor delegate when one is assigned; no fields are set here.
	/// </summary>
	public Cloakexchange()
	{
		if (_c__Hitfix0_ctor != null)
		{
			_c__Hitfix0_ctor.Invoke(this);
		}
	}

	public void SetConvrtInfo(Variant data)
	{
		if (__Hitfix0_SetConvrtInfo != null)
		{
			__Hitfix0_SetConvrtInfo.Invoke(this, data);
			return;
		}
		_curdata = data;
		string descText = string.Empty;
		Variant costConf, targetConf;
		string costName = string.Empty;
		string targetName = string.Empty;
		string costColor = string.Empty;
		string targetColor = string.Empty;
		int itemId = 0;
		// Recipe mode reads only the first entry of recipeObj's cost_itm list, both for the
		// description and for the affordable maximum.
		if (data.ContainsKey("isCloakConvert") && data["isCloakConvert"]._bool)
		{
			descText = SystemManager.database.GetLanguagePark("compose", "cloak_convert_text");
			Variant recipe = data["recipeObj"];
			Variant costItem = recipe["cost_itm"][0];
			costConf = LoadConfigManager.svrItemConfig.get_item_conf(costItem["itmid"]._uint);
			targetConf = LoadConfigManager.svrItemConfig.get_item_conf((uint)data["itemid"]);
			if (costConf == null || targetConf == null)
			{
				return;
			}
			costConf = costConf["conf"];
			targetConf = targetConf["conf"];
			costName = SystemManager.database.GetLanguagePark("itemname", costItem["itmid"]._str);
			targetName = SystemManager.database.GetLanguagePark("itemname", data["itemid"]._str);
			costColor = UIUtility.GetItemColorbyQual(costConf["qual"]._int, false);
			targetColor = UIUtility.GetItemColorbyQual(targetConf["qual"]._int, false);
			itemId = costItem["itmid"]._int;
			int ownedCount = PlayerManager.bagPacks.GetItemCount(itemId);
			// Integer division gives whole conversions. For example, 7 owned with a cost of 3
			// gives 2, and 2 owned gives 0, which the next check raises to 1.
			_curComposeMaxNum = ownedCount / costItem["cnt"]._int;
			if (_curComposeMaxNum == 0)
			{
				_curComposeMaxNum = 1;
			}
			_curComposeNum = 1;
			// The language text's placeholders are filled in this order: target color and name,
			// cost color and name, then cost count.
			descText = DebugTrace.Printf(descText, new string[] { targetColor, targetName, costColor, costName, costItem["cnt"]._str });
			guibagitem.SetValue(data["itemid"]._int);
			_setTitleName(targetName);
			_setNum(_curComposeNum);
			_setDesc(descText);
		}
		else if (data.ContainsKey("isLotexptConvert") && data["isLotexptConvert"]._bool)
		{
			// Lotexpt mode prices one item_id in lotexpt. For example, a balance of 250 at 100
			// each gives a maximum of 2.
			itemId = data["item_id"]._int;
			descText = SystemManager.database.GetLanguagePark("compose", "lotexp_convert_text");
			costConf = LoadConfigManager.svrItemConfig.get_item_conf((uint)itemId);
			if (costConf == null || costConf["conf"] == null)
			{
				return;
			}
			costConf = costConf["conf"];
			costName = SystemManager.database.GetLanguagePark("itemname", itemId.ToString());
			costColor = UIUtility.GetItemColorbyQual((int)costConf["qual"], false);
			int lotexpt = PlayerManager.characterInfo.lotexpt;
			_curComposeNum = 1;
			_curComposeMaxNum = lotexpt / data["lotexpt"]._int;
			if (_curComposeMaxNum == 0)
			{
				_curComposeMaxNum = 1;
			}
			descText = DebugTrace.Printf(descText, new string[] { costColor, costName, (string)data["lotexpt"] });
			guibagitem.SetValue(itemId);
			_setTitleName(costName);
			_setNum(_curComposeNum);
			_setDesc(descText);
		}
		// Reached after either branch, and also when neither flag is set. The early returns on
		// missing item config skip it, so the dialog is not shown then.
		gameObject.SetActive(true);
	}

	private void _setTitleName(string txt)
	{
		if (__Hitfix0__setTitleName != null)
		{
			__Hitfix0__setTitleName.Invoke(this, txt);
			return;
		}
		if (name != null)
		{
			name.text = txt;
		}
	}

	private void _setNum(int number)
	{
		if (__Hitfix0__setNum != null)
		{
			__Hitfix0__setNum.Invoke(this, number);
			return;
		}
		if (ItemCnt != null)
		{
			ItemCnt.value = number.ToString();
		}
	}

	private void _setDesc(string txt)
	{
		if (__Hitfix0__setDesc != null)
		{
			__Hitfix0__setDesc.Invoke(this, txt);
			return;
		}
		if (Desc != null)
		{
			Desc.text = txt;
		}
	}

	public void minus()
	{
		if (__Hitfix0_minus != null)
		{
			__Hitfix0_minus.Invoke(this);
			return;
		}
		// The count never drops below 1. The label is rewritten even when nothing changed.
		if (_curComposeNum > 1)
		{
			_curComposeNum--;
		}
		_setNum(_curComposeNum);
		GameManager.audioManager.PlayAndCacheSoundWithName("jm_ty_1", null, 0f, Vector3.zero);
	}

	public void plus()
	{
		if (__Hitfix0_plus != null)
		{
			__Hitfix0_plus.Invoke(this);
			return;
		}
		// The count stops at _curComposeMaxNum.
		if (_curComposeNum < _curComposeMaxNum)
		{
			_curComposeNum++;
		}
		_setNum(_curComposeNum);
		GameManager.audioManager.PlayAndCacheSoundWithName("jm_ty_1", null, 0f, Vector3.zero);
	}

	public void plusToMax()
	{
		if (__Hitfix0_plusToMax != null)
		{
			__Hitfix0_plusToMax.Invoke(this);
			return;
		}
		// Jumps straight to the maximum; a count already at or above it is left as it is.
		if (_curComposeNum < _curComposeMaxNum)
		{
			_curComposeNum = _curComposeMaxNum;
		}
		_setNum(_curComposeNum);
		GameManager.audioManager.PlayAndCacheSoundWithName("jm_ty_1", null, 0f, Vector3.zero);
	}

	public void ExchangeItem()
	{
		if (__Hitfix0_ExchangeItem != null)
		{
			__Hitfix0_ExchangeItem.Invoke(this);
			return;
		}
		int count;
		// Text that does not parse falls back to the current count.
		if (!int.TryParse(ItemCnt.value, out count))
		{
			count = _curComposeNum;
		}
		// Counts above the maximum are clamped; for example, "9" with a maximum of 4 becomes 4. A
		// value under 1 is kept, and the >= 1 checks in SendMSG and buyLotexpItem then send
		// nothing.
		if (count > _curComposeMaxNum)
		{
			count = _curComposeMaxNum;
		}
		_curComposeNum = count;
		_setNum(_curComposeNum);
		SendMSG();
		GameManager.audioManager.PlayAndCacheSoundWithName("jm_ty_1", null, 0f, Vector3.zero);
	}

	public void SendMSG()
	{
		if (__Hitfix0_SendMSG != null)
		{
			__Hitfix0_SendMSG.Invoke(this);
			return;
		}
		if (_curdata != null)
		{
			if (_curdata.ContainsKey("isCloakConvert") && _curdata["isCloakConvert"]._bool)
			{
				// The count is reduced by one, and cur_recipe is set, before sendComposeMsg runs.
				// Setting cur_recipe makes the recipe check in sendComposeMsg pass. sendComposeMsg
				// itself does not read _curComposeNum.
				if (_curComposeNum >= 1)
				{
					_curComposeNum--;
					PlayerManager.bagPacks.cur_recipe = _curdata["recipe"]._int;
					sendComposeMsg();
				}
			}
			else if (_curdata.ContainsKey("isLotexptConvert") && (bool)_curdata["isLotexptConvert"])
			{
				buyLotexpItem(_curdata);
			}
		}
	}

	protected void buyLotexpItem(Variant data)
	{
		if (__Hitfix0_buyLotexpItem != null)
		{
			__Hitfix0_buyLotexpItem.Invoke(this, data);
			return;
		}
		// Buys _curComposeNum copies of item_id with fixed extra arguments, then hides the dialog.
		if (_curComposeNum >= 1)
		{
			int itemId = data["item_id"]._int;
			PlayerManager.bagPacks.BuyItemNormal(0u, (uint)itemId, (uint)_curComposeNum, 9u, -1);
			Close();
		}
	}

	/// <summary>
	/// Hides the dialog by deactivating its GameObject; no stored data is cleared, so SetConvrtInfo
	/// refreshes it next time.
	/// </summary>
	public void Close()
	{
		if (__Hitfix0_Close != null)
		{
			__Hitfix0_Close.Invoke(this);
			return;
		}
		gameObject.SetActive(false);
		GameManager.audioManager.PlayAndCacheSoundWithName("jm_ty_1", null, 0f, Vector3.zero);
	}

	public void sendComposeMsg()
	{
		if (__Hitfix0_sendComposeMsg != null)
		{
			__Hitfix0_sendComposeMsg.Invoke(this);
			return;
		}
		// Without stored data, cur_recipe is reset to -1 and nothing is sent.
		if (_curdata == null)
		{
			PlayerManager.bagPacks.cur_recipe = -1;
			return;
		}
		Variant recipe = _curdata["recipeObj"];
		// Rebuilds _cost_itmsArr from the recipe's full cost list before it is handed to
		// itm_merge.
		addToCostItem(recipe["cost_itm"]._arr);
		// The merge is sent only when the bag's current recipe matches this one or is -1.
		if (PlayerManager.bagPacks.cur_recipe == _curdata["recipe"]._uint || PlayerManager.bagPacks.cur_recipe == -1)
		{
			GUIManager.ComposePanel.itm_merge(_curdata["recipe"]._uint, null, _cost_itmsArr, null, 0);
		}
	}

	/// <summary>
	/// For each cost entry, takes stacks of that item template from the bag. Bound stacks are used
	/// first, then unbound ones, and each stack used becomes one msg_modcnts of stack id and
	/// amount.
	/// </summary>
	protected void addToCostItem(List<Variant> arr)
	{
		if (__Hitfix0_addToCostItem != null)
		{
			__Hitfix0_addToCostItem.Invoke(this, arr);
			return;
		}
		int costCount = arr.Count;
		_cost_itmsArr = new List<msg_modcnts>();
		for (int i = 0; i < costCount; i++)
		{
			List<BagItem> bagItems = PlayerManager.bagPacks.getItemarrByTpid(arr[i]["itmid"]._uint);
			int remaining = arr[i]["cnt"]._int;
			List<BagItem> boundItems = new List<BagItem>();
			List<BagItem> unboundItems = new List<BagItem>();
			for (int j = 0; j < bagItems.Count; j++)
			{
				BagItem bagItem = bagItems[j];
				// Stacks are split by bnd so that bound copies are spent before unbound ones.
				if (bagItem.info.bnd)
				{
					boundItems.Add(bagItem);
				}
				else
				{
					unboundItems.Add(bagItem);
				}
			}
			// Set only when bound stacks cover the whole amount; unbound stacks are then not
			// touched.
			bool done = false;
			for (int j = 0; j < boundItems.Count; j++)
			{
				BagItem bagItem = boundItems[j];
				// A stack smaller than what is still needed is taken whole, and the next stack
				// covers the rest. For example, needing 5 from bound stacks of 3 and 4 gives
				// entries of 3 and 2. If the stacks run out first, the entries add up only to what
				// the bag holds.
				if (remaining > bagItem.info.cnt)
				{
					msg_modcnts cost = new msg_modcnts();
					cost.cnt = bagItem.info.cnt;
					cost.id = bagItem.info.id;
					_cost_itmsArr.Add(cost);
					remaining -= (int)bagItem.info.cnt;
				}
				else
				{
					msg_modcnts cost = new msg_modcnts();
					cost.cnt = (uint)remaining;
					cost.id = bagItem.info.id;
					_cost_itmsArr.Add(cost);
					done = true;
					break;
				}
			}
			if (!done)
			{
				for (int j = 0; j < unboundItems.Count; j++)
				{
					BagItem bagItem = unboundItems[j];
					if (remaining > bagItem.info.cnt)
					{
						msg_modcnts cost = new msg_modcnts();
						cost.cnt = bagItem.info.cnt;
						cost.id = bagItem.info.id;
						_cost_itmsArr.Add(cost);
						remaining -= (int)bagItem.info.cnt;
					}
					else
					{
						msg_modcnts cost = new msg_modcnts();
						cost.cnt = (uint)remaining;
						cost.id = bagItem.info.id;
						_cost_itmsArr.Add(cost);
						break;
					}
				}
			}
		}
	}
}
