/*
 * Drives a clan contribution panel that shows the clan's level, the next-level preview, upgrade
 * progress, daily salary and the player's own contribution, and lets the player donate gold, yb or
 * a configured item. UpdateAll is the refresh entry point: UpdateLimit inside it caches the
 * per-day limits and curDonaNum that the step buttons, max properties and preset-donation handlers
 * later read. The pending amounts _gold, _yb and _mpl are edited by the plus, minus, max and input
 * handlers, then sent by the OnDonation handlers through GameDataManager.clanData.clan_donate.
 * Upgrade and salary requests go straight to the server as c2s_spend_clan_money with different
 * tartp values.
 */
using UnityEngine;
using Cross;
using System;
using NetSocket;
using NetSocket.Request;
using System.Collections.Generic;
using Mogo.Util;

public class ClanGongXian : MonoBehaviour {

	public UILabel clanLevel;
	public UILabel _leftclanlevel, _leftclanskill, _leftclanshop,_rightclanlevel, _rightclanskill, _rightclanshop;
	public UIProgressBar _progressBar;
	public UILabel _percent;
	public UIButton _btn_upgrade;
	public UILabel canGetText;

	public UILabel max_gold, max_yb, left_gold, left_yb, personal, histroy;
	
	public UIInput gold;
	/// <summary>
	/// Pending gold amount for the next OnDonationGold call; UpdateAll resets it to zero along with
	/// _yb and _mpl.
	/// </summary>
	private int _gold = 0;
	public UIInput yb;
	private int _yb = 0;
	public UIInput mpl;
	private int _mpl = 0;
	/// <summary>
	/// Config item id used for item donations; Start fills it, and the MPL handlers use it for bag
	/// counts and the donation entry.
	/// </summary>
	private int _mplItemid = 0;

	/// <summary>
	/// Per-day donation ceilings read from config in UpdateLimit; they stay 0 until the first
	/// refresh, so the max properties have no allowance to work from before then.
	/// </summary>
	private int max_per_gold = 0;
	private int max_per_yb = 0;

	/// <summary>
	/// Compared with the player's cid right after GUIManager.ClanPanel.getleaderpcid() is called;
	/// nothing in this class assigns it.
	/// </summary>
	public uint leaderid;
	public GameObject notget;

	/// <summary>
	/// Remaining personal gold allowance from the last UpdateLimit, not clamped, so it can be zero
	/// or negative; the preset-donation handlers and OnDonationGold's tip choice read it.
	/// </summary>
	int curDonaNum;
 public GameObject btn_upgrade;
 
	void Start()
	{
		// Only item-donation handlers read this id, so UpdateAll running from OnEnable before
		// Start does not depend on it.
		_mplItemid = (int)LoadConfigManager.clientGeneralConfig.GetCommonConf ("donate_clan_item");
		UpdateAll();
	}

	void OnEnable()
	{
		UpdateAll();
	}
	void Update()
	{
		// Re-checked every frame, so the notget marker follows the salary flag as soon as clanData
		// changes.
		if(GameDataManager.clanData.IsGetClanDaySalary)
		{
			notget.SetActive(true);
		}
		else
		{
			notget.SetActive(false);
		}
	}

	/// <summary>
	/// 刷新
	/// </summary>
	public void UpdateAll () 
	{
		// Skips all refresh work while the object is inactive; OnEnable calls back in once it is
		// shown.
		if(this.gameObject.activeSelf)
		{
			UpdateText();
			UpdateProgress();
			UpdateSelf();
			// UpdateLimit must run before any donate button is used, because it sets max_per_gold,
			// max_per_yb and curDonaNum.
			UpdateLimit();

			// Pending amounts return to zero on each refresh so an old selection is not donated
			// after limits change.
			_gold = 0;
			_yb = 0;
			_mpl = 0;

			gold.value = _gold.ToString ();
			yb.value = _yb.ToString();
			mpl.value = _mpl.ToString();


            // The upgrade button is shown only when the player's cid equals leaderid;
            // OnClickUpgrade repeats the same check on click.
            GUIManager.ClanPanel.getleaderpcid();
            if (PlayerManager.characterInfo.cid == leaderid)
            {
                btn_upgrade.SetActive(true);


            }
            else
            {
                btn_upgrade.SetActive(false);
            }
		}



	}


	/// <summary>
	/// 更新text
	/// </summary>
	public void UpdateText()
	{
        // Every label here depends on base info, so nothing is updated while it is null.
        if (GameDataManager.clanData.getBaseInfo() != null)
        {
            clanLevel.text="["+"y"+ GameDataManager.clanData.getBaseInfo().lvl.ToString()+"]";
            _leftclanlevel.text = GameDataManager.clanData.getBaseInfo().lvl.ToString() + SystemManager.database.GetLanguagePark("LGUIClanImpl", "levels");
            _leftclanskill.text = GameDataManager.clanData.getBaseInfo().lvl.ToChinese() +SystemManager.database.GetLanguagePark("LGUIClanImpl","skills");
            _leftclanshop.text = GameDataManager.clanData.getBaseInfo().lvl.ToChinese() + SystemManager.database.GetLanguagePark("LGUIClanImpl","leveles");
            // Right-hand labels preview the next level by using lvl + 1; the left-hand labels show
            // the current lvl.
            _rightclanlevel.text = (GameDataManager.clanData.getBaseInfo().lvl + 1).ToString() + SystemManager.database.GetLanguagePark("LGUIClanImpl", "levels");
            _rightclanskill.text = (GameDataManager.clanData.getBaseInfo().lvl + 1).ToChinese()+ SystemManager.database.GetLanguagePark("LGUIClanImpl", "skills") ;
            _rightclanshop.text = (GameDataManager.clanData.getBaseInfo().lvl + 1).ToChinese() + SystemManager.database.GetLanguagePark("LGUIClanImpl", "leveles");
			//显示当前可以领取的工资
			Variant currlvlData = LoadConfigManager.svrGeneralConfig.GetCurClanDaySalary(GameDataManager.clanData.getBaseInfo().lvl);
			// canGetText is set only when the level's config has awd with a bndyb entry in its
			// first element; otherwise it keeps its previous text.
			if(currlvlData != null)
			{
				if(currlvlData.ContainsKey("awd"))
				{
                    if(currlvlData["awd"][0].ContainsKey("bndyb"))
					canGetText.text = currlvlData["awd"][0]["bndyb"]._str;
				}
			}
        }
    }

	/// <summary>
	/// 更新上限info
	/// </summary>
	public void UpdateLimit()
	{
        max_per_gold = (int)LoadConfigManager.svrGeneralConfig.get_game_general_data("gld_donate_perday");
		string text1 = SystemManager.database.GetLanguagePark("LGUIClanImpl", "donate_tips_0")  ;
        string tmp = SystemManager.database.GetLanguagePark("LGUIClanImpl", "leftCanDonateGold");
        // Shows the remaining gold in units of 10000 with a W suffix, e.g. limit 5,000,000 minus
        // 1,200,000 already donated gives 3,800,000 / 10000 = "380W".
        string text2 = ((max_per_gold - GameDataManager.clanData.GetSelfInfo().cur_clanagld)/10000).ToString () + "W";
        curDonaNum = (int)(max_per_gold - GameDataManager.clanData.GetSelfInfo().cur_clanagld);
        // The same leftCanDonateGold template formats both the gold and the yb remaining lines.
        string text3 = DebugTrace.Printf(tmp, text2);

        max_gold.text = text1;
        left_gold.text = text3;

        max_per_yb = (int)LoadConfigManager.svrGeneralConfig.get_game_general_data("yb_donate_perday");
        string text4 =SystemManager.database.GetLanguagePark("LGUIClanImpl", "donate_tips_1") ;
        max_yb.text = text4;
        long leftyb = max_per_yb - GameDataManager.clanData.GetSelfInfo().cur_clanayb;
        // Unlike curDonaNum, the yb remainder is floored at zero before display.
        if(leftyb <= 0)
        {
            leftyb = 0;
        }
        string tmpyb = leftyb.ToString();
        string text5 = DebugTrace.Printf(tmp, tmpyb);
        left_yb.text = text5;


    }

	/// <summary>
	/// 更新进度条
	/// </summary>
	public void UpdateProgress()
	{
		float prog = GameDataManager.clanData.getBaseInfo().clan_pt;
        float cur = LoadConfigManager.svrGeneralConfig.get_clanlvl_data(GameDataManager.clanData.getBaseInfo().lvl)["up_pt"];
		// Fill ratio is clan points over the level's up_pt, e.g. 600 / 1000 = 0.6.
		_progressBar.value = prog / cur;
		string text = string.Empty;
		// Chooses the colour tag for the count: the first when points reach or pass up_pt, the
		// second otherwise.
		if(prog >= cur)
		{
			text = "[5bff2f]";
		}
		else
		{
			text = "[ff3838]";
		}
        _percent.text = "所需贡献 " + text + GameDataManager.clanData.getBaseInfo().clan_pt + "/" + (string)LoadConfigManager.svrGeneralConfig.get_clanlvl_data(GameDataManager.clanData.getBaseInfo().lvl)["up_pt"];


    }

	/// <summary>
	/// 自己info
	/// </summary>
	public void UpdateSelf()
	{
        personal.text = GameDataManager.clanData.GetSelfInfo().clang.ToString();
        histroy.text = GameDataManager.clanData.GetSelfInfo().clana.ToString();
    }

	/// <summary>
	/// 升级军团
	/// </summary>
	public void OnClickUpgrade()
    {
        
        GUIManager.ClanPanel.getleaderpcid();
        // Client-side leader check; a non-leader gets a tip and no request is sent.
        if (PlayerManager.characterInfo.cid == leaderid)
        {
            c2s_spend_clan_money _c2s_spend_clan_money = new c2s_spend_clan_money();
            // tartp 1 asks the server to spend clan money on the upgrade; OnClickGet uses tartp 4
            // for the salary.
            _c2s_spend_clan_money.tartp = (uint)1;
            NetworkManager.ClientHandle.Send(_c2s_spend_clan_money);

			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        }
        else
        {
            UIToolTipManager.Instance.ShowPopTipMessage("只有门主才可以升级", PopTipMsgType.SYSMSG_TYPE_CENTER3, 0);
        }


    }

	/// <summary>
	/// 领取工资
	/// </summary>
	public void OnClickGet()
	{
		// The salary red dot is hidden before the request is sent, without waiting for a reply or
		// checking IsGetClanDaySalary.
		GUIManager.ClanPanel.SalaryRed.SetActive(false);
		c2s_spend_clan_money _c2s_spend_clan_money = new c2s_spend_clan_money();
		_c2s_spend_clan_money.tartp = 4;
		NetworkManager.ClientHandle.Send(_c2s_spend_clan_money);

		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);

    }

	/// <summary>
	/// 贡献金币
	/// </summary>
	public void OnClickMinGold()
	{
		// Steps down by 100000 and floors at zero, so 50000 becomes 0 rather than negative.
		if(_gold > 0)
		{
			_gold -= 100000;
		}
		if(_gold <= 0)
		{
			_gold = 0;
		}
		gold.value = _gold.ToString ();
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
	}

	public void OnClickPlusGold()
	{
		// Adds one 100000 step only while the pending amount is below _max_gold.
		if(_gold < _max_gold)
		{
			_gold+= 100000;
        }
        gold.value = _gold.ToString();
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
	}

	public void OnClickMaxGold()
	{
		// Jumps straight to _max_gold, which is already rounded to whole 100000 steps when the
		// player's gold is the limit.
		_gold = (int)_max_gold;
		gold.value = _gold.ToString();
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);

	}

	/// <summary>
	/// Largest gold amount the player can pick now: what is left of max_per_gold today, capped by
	/// the player's gold.
	/// </summary>
	uint _max_gold
	{
		get {
			long num = max_per_gold - GameDataManager.clanData.GetSelfInfo().cur_clanagld;
			// Returns 0 when no allowance is left or the player holds less than one 100000 step.
			if(num <= 0 || PlayerManager.characterInfo.gold < 100000)
			{
				return 0;
			}
			else
			{
				// When the player's gold is the tighter limit it is rounded down to a multiple of
				// 100000, e.g. remaining 2,000,000 and gold 1,234,567 give 1,200,000.
				if(num > PlayerManager.characterInfo.gold)
				{
					if(PlayerManager.characterInfo.gold/100000 > 0)
					{
						num = PlayerManager.characterInfo.gold/100000*100000;
					}
                }
				return (uint)num;
			}
		}
	}

	public void OnInputGoldChange()
	{
		// Clamps a typed value into 0.._max_gold; the input text is rewritten only when clamping
		// happened, otherwise the typed value is kept as is.
		if(UIInput.current.value.ToInt() > _max_gold)
		{
			_gold = (int)_max_gold;
			gold.value = _gold.ToString();
		}
		else if(UIInput.current.value.ToInt () < 0)
		{
			_gold = 0;
			gold.value = _gold.ToString();
		}
		else
		{
			_gold = UIInput.current.value.ToInt();
        }
        
	}

	/// <summary>
	/// 贡献元宝
	/// </summary>
	public void OnClickMinYB()
	{
		// Same stepping as gold but in steps of 100, floored at zero.
		if(_yb > 0)
		{
			_yb -= 100;
        }
        if (_yb <= 0) { _yb = 0; }
		yb.value = _yb.ToString();
	}
	
	public void OnClickPlusYB()
	{
		// Adds one 100 step only while _yb is below _max_yb.
		if(_yb < _max_yb)
		{
			_yb+= 100;
        }
        yb.value = _yb.ToString();
	}
	
	public void OnClickMaxYB()
	{
		_yb = _max_yb;
		yb.value = _yb.ToString();
	}
	
	/// <summary>
	/// Remaining daily yb allowance (max_per_yb minus cur_clanayb), capped by the player's yb with
	/// no rounding; 0 when nothing is left.
	/// </summary>
	int _max_yb
	{
		get {
			long num = max_per_yb - GameDataManager.clanData.GetSelfInfo().cur_clanayb;
			if(num <= 0)
			{
				return 0;
			}
			else
			{
				if(num > PlayerManager.characterInfo.yb)
				{
					num = (uint)PlayerManager.characterInfo.yb;
                }

                return (int)num;
			}
		}
	}
	
	public void OnInputYBChange()
	{
		// Clamps the typed yb into 0.._max_yb, rewriting the input text only when it was out of
		// range.
		if(UIInput.current.value.ToInt() > _max_yb)
		{
			_yb = (int)_max_yb;
			yb.value = _yb.ToString();
		}
		else if(UIInput.current.value.ToInt () < 0)
		{
			_yb = 0;
			yb.value = _yb.ToString();
		}
		else
		{
			_yb = UIInput.current.value.ToInt();
			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
		}
	}

	/// <summary>
	/// 贡献材料
	/// </summary>
	public void OnClickMinMPL()
	{
		if(_mpl > 0)
		{
			_mpl --;
		}
		mpl.value = _mpl.ToString();
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
	}

	public void OnClickPlusMPL()
	{
		// Item count cannot be raised past what the bag holds of _mplItemid.
		if(_mpl < PlayerManager.bagPacks.GetItemCount (_mplItemid))
		{
			_mpl ++;
		}
		mpl.value = _mpl.ToString();
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
	}

	public void OnClickMaxMPL()
	{
		_mpl = PlayerManager.bagPacks.GetItemCount (_mplItemid);
		mpl.value = _mpl.ToString();
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
	}

	public void OnInputMPLChange()
	{
		// Values at or above the bag count become the bag count, values at or below zero become 0,
		// and anything between is kept.
		if(UIInput.current.value.ToInt() >= PlayerManager.bagPacks.GetItemCount (_mplItemid))
		{
			_mpl = PlayerManager.bagPacks.GetItemCount (_mplItemid);
			mpl.value = _mpl.ToString();
		}
		else if(UIInput.current.value.ToInt () <= 0)
		{
			_mpl = 0;
			mpl.value = _mpl.ToString();
		}
		else
		{
			_mpl = UIInput.current.value.ToInt();
		}

	}

	public void OnDonationGold()
	{
		// Clan-wide daily gold cap from config, separate from the personal max_per_gold limit.
		uint ClanDayDonateMaxGold = (uint) LoadConfigManager.svrGeneralConfig.get_game_general_data("clan_day_donate_maxgold");
		if(GameDataManager.clanData.GetClanDayRecord() != null)
		{
			// The cap is checked only when the day record's day and month match the local date; a
			// record from another day skips the check.
			if(GameDataManager.clanData.GetClanDayRecord().d == (uint)DateTime.Now.Day && GameDataManager.clanData.GetClanDayRecord().mon == (uint)DateTime.Now.Month )
			{			
				bool ismax;
				if(GameDataManager.clanData.GetClanDayRecord().gold < ClanDayDonateMaxGold)
				{
					// Blocks the donation if it would push the clan total over the cap, e.g. cap
					// 10,000,000, recorded 9,500,000, pending 1,000,000 gives 10,500,000 and shows
					// the tip.
					ismax = (GameDataManager.clanData.GetClanDayRecord().gold + _gold) > ClanDayDonateMaxGold;
				}
				else
				{
					ismax =true;
				}
				
				if(_gold > 0 && ismax)
				{
					string tip = SystemManager.database.GetLanguagePark("LGUIClanImpl", "receive_maxgold");
					UIToolTipManager.Instance.ShowPopTipMessage(tip, PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0);
					return;
				}
			}
		}

		if(_gold > 0)
		{
            // -1 is passed in the slots not being donated; yb and item donations fill the other
            // slots the same way.
            GameDataManager.clanData.clan_donate(_gold, -1);
			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        }
        else
        {
            // With nothing pending, curDonaNum picks the tip: a positive allowance gets the
            // cantdongold text, otherwise the dinsuff text.
            if (curDonaNum > 0)
            {
                string str = SystemManager.database.GetLanguagePark("donategold", "cantdongold");
                UIToolTipManager.Instance.ShowPopTipMessage(str, PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0);
            }
            else
            {
                string str = SystemManager.database.GetLanguagePark("donategold", "dinsuff");
                UIToolTipManager.Instance.ShowPopTipMessage(str, PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0);
            }
        }
	}

	public void OnDonationGoldMAx()
	{
		uint ClanDayDonateMaxGold = (uint) LoadConfigManager.svrGeneralConfig.get_game_general_data("clan_day_donate_maxgold");
		day_recordC record = GameDataManager.clanData.GetClanDayRecord();
		// Fills the pending gold with the clan cap minus the recorded total, or the whole cap
		// without a record; the record's date, _max_gold and the player's gold are not checked
		// here.
		_gold = (int)ClanDayDonateMaxGold - (record != null ? (int)record.gold : 0);

		gold.value = _gold.ToString();

	}

	public void OnDonationGold100()
	{
		// Fixed 1,000,000 donation: needs that much gold on hand and curDonaNum at least as large;
		// the clan day record is not consulted.
		if(PlayerManager.characterInfo.gold >= 1000000)
		{
            if (curDonaNum >= 1000000)
            {
                GameDataManager.clanData.clan_donate(1000000, -1);
                GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
            }
            else
            {
                string str = SystemManager.database.GetLanguagePark("donategold", "goldinsuff100");
                UIToolTipManager.Instance.ShowPopTipMessage(str, PopTipMsgType.SYSMSG_TYPE_CENTER3, 0);
            }
        }
		else
		{
			string str = SystemManager.database.GetLanguagePark("donategold", "goldinsuff100_100");
			UIToolTipManager.Instance.ShowPopTipMessage(str, PopTipMsgType.SYSMSG_TYPE_CENTER3, 0);
		}
	}

	public void OnDonationGold300()
	{
		// Same two checks as OnDonationGold100 with 3,000,000.
		if(PlayerManager.characterInfo.gold >= 3000000)
		{
			if (curDonaNum >= 3000000)
			{
                GameDataManager.clanData.clan_donate(3000000, -1);
                GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
            }
            else
            {
                string str = SystemManager.database.GetLanguagePark("danategold", "goldinsuff300");
                UIToolTipManager.Instance.ShowPopTipMessage(str, PopTipMsgType.SYSMSG_TYPE_CENTER3, 0);
            }
        }
		else
		{
			string str = SystemManager.database.GetLanguagePark("donategold", "goldinsuff300_300");
			UIToolTipManager.Instance.ShowPopTipMessage(str, PopTipMsgType.SYSMSG_TYPE_CENTER3, 0);
		}
	}

	public void OnDonationGold500()
	{
		// Same two checks as OnDonationGold100 with 5,000,000.
		if(PlayerManager.characterInfo.gold >= 5000000)
		{
			if (curDonaNum >= 5000000)
			{
                GameDataManager.clanData.clan_donate(5000000, -1);
                GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
            }
            else
            {
                string str = SystemManager.database.GetLanguagePark("donategold", "goldinsuff500");
                UIToolTipManager.Instance.ShowPopTipMessage(str, PopTipMsgType.SYSMSG_TYPE_CENTER3, 0);
            }
        }
		else
		{
			string str = SystemManager.database.GetLanguagePark("donategold", "goldinsuff500_500");
			UIToolTipManager.Instance.ShowPopTipMessage(str, PopTipMsgType.SYSMSG_TYPE_CENTER3, 0);
		}
	}

	public void OnDonationYB()
	{
		// Mirrors OnDonationGold with the clan yb cap and the record's yb total.
		uint ClanDayDonateMaxyb = (uint) LoadConfigManager.svrGeneralConfig.get_game_general_data("clan_day_donate_maxyb");
		if(GameDataManager.clanData.GetClanDayRecord() != null)
		{
			if(GameDataManager.clanData.GetClanDayRecord().d == (uint)DateTime.Now.Day && GameDataManager.clanData.GetClanDayRecord().mon == (uint)DateTime.Now.Month )
			{			
				bool ismax;
				if(GameDataManager.clanData.GetClanDayRecord().yb < ClanDayDonateMaxyb)
				{
					ismax = (GameDataManager.clanData.GetClanDayRecord().yb + _yb) > ClanDayDonateMaxyb;
				}
				else
				{
					ismax = true;
				}
				
				if(_yb > 0 && ismax)
				{
					string str = SystemManager.database.GetLanguagePark("LGUIClanImpl", "receive_maxyb");
					UIToolTipManager.Instance.ShowPopTipMessage(str, PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0);
					return;
				}
			}			
		}

		if(_yb > 0)
		{
            // Sends the yb amount with -1 in the gold slot.
            GameDataManager.clanData.clan_donate(-1, _yb);
			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        }
		else
		{
			string str = SystemManager.database.GetLanguagePark("LGUIClanImpl", "receive_maxyb");
			string text3 = SystemManager.database.GetLanguagePark("donateyb", "cantdonyb");
			// Only the cantdonyb text is shown when nothing is pending.
			UIToolTipManager.Instance.ShowPopTipMessage(text3, PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0);
		}
	}

	public void OnDonationYBMAx()
	{
		uint ClanDayDonateMaxyb = (uint) LoadConfigManager.svrGeneralConfig.get_game_general_data("clan_day_donate_maxyb");
		day_recordC record = GameDataManager.clanData.GetClanDayRecord();
		// Pending yb is set to the clan cap minus the recorded yb, or the full cap with no record,
		// without a date check.
		_yb = (int)ClanDayDonateMaxyb - (record != null ? (int)record.yb : 0);
		
		yb.value = _yb.ToString();
	}

	public void OnDonationMPL()
	{
		// Sends a single-entry item list holding _mplItemid and the pending count, with -1 in both
		// currency slots.
		if(_mpl>0)  
		{
			List<itmsC> list = new List<itmsC> ();
			itmsC itm = new itmsC();

			itm.tpid = (uint)_mplItemid;

			itm.cnt = (uint)_mpl;

			list.Add(itm);

            GameDataManager.clanData.clan_donate(-1, -1, list);

			GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        }
        else
        {
            string text3 = SystemManager.database.GetLanguagePark("donatempl", "cantdonmpl");
            UIToolTipManager.Instance.ShowPopTipMessage(text3, PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0);
        }
	}






}
