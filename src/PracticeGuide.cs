/*
 * Runs the practice-level side panel. While the object is active, Update refreshes the countdown
 * from the server clock, turns the current timed trigger into a round number, and advances to the
 * next trigger when its time has passed. It also slides LeftContainer1 between x = -339 and x =
 * 24. _setModeF fills the labels, resets the experience total and schedules the automatic slides
 * through OnPlayerIn. Outside callers push progress in through _updateGetEXP and levelKill.
 */
using UnityEngine;
using Cross;
using NetSocket.Request;
using NetSocket;

public class PracticeGuide : MonoBehaviour
{
	public UILabel monsterNumLabel;
	public UILabel expLabel;
	public UILabel targetLabel;
	public UILabel processLabel;
	public UILabel timeLabel;
	/// <summary>
	/// Slide state read each frame by Update: 0 is idle, 1 moves right toward x = 24, and 2 moves
	/// left toward x = -339.
	/// </summary>
	int leftState = 0;
	/// <summary>
	/// Side that was last reached, set when a slide ends: 1 for x = 24 and 2 for x = -339. It
	/// starts at 2, so the first toggle moves right.
	/// </summary>
	int before = 2;
	public GameObject LeftContainer1;
	public GameObject btn_arrow;
	public GuiBagItem guibagitem;
	public UILabel title;
	public UILabel Desc;

	/// <summary>
	/// Acts only when the panel rests exactly at -339, where Update snaps it. A click in mid-slide
	/// is therefore ignored.
	/// </summary>
	public void OnClickLeftFadeOut()
	{
		if(LeftContainer1.transform.localPosition.x == -339)
		{
			leftState = 1;
        }
    }

	public void OnClickLeftFadeIn()
	{
		if(LeftContainer1.transform.localPosition.x == 24)
		{
			leftState = 2;
		}
	}
	
	/// <summary>
	/// Picks the direction from the side that was last reached.
	/// </summary>
	public void OnClickLeftFade()
	{
		if(before == 1)
		{
			OnClickLeftFadeIn();
		}
		else
		{
			OnClickLeftFadeOut();
		}
	}

	/// <summary>
	/// At 4 s the panel toggles. At 8 s it moves back left, but only if it is then resting at 24.
	/// </summary>
	public void OnPlayerIn()
	{
		APP.Instance.timer.doOnce((4 * 1000), OnClickLeftFade, true);
		APP.Instance.timer.doOnce((8 * 1000), OnClickLeftFadeIn, true);
	}

	void Update()
	{
		if(gameObject.activeInHierarchy)
		{
			_processForModeF();
			// Moves 10 units per frame and snaps at the limit. From -339 it takes 37 frames: -339
			// + 370 = 31 is at least 24, so it snaps to 24.
			if(leftState == 1)
			{
				LeftContainer1.transform.localPosition += new Vector3(10, 0, 0);
				Vector3 transform = LeftContainer1.transform.localPosition;
				if (transform.x >= 24)
				{
					leftState = 0;
					before = 1;
					btn_arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
					LeftContainer1.transform.localPosition = new Vector3(24, 0, 0);
				}
			}
			else if(leftState == 2)
			{
				LeftContainer1.transform.localPosition += new Vector3(-10, 0, 0);
				if (LeftContainer1.transform.localPosition.x <= -339)
				{
					leftState = 0;
					before = 2;
					btn_arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
					LeftContainer1.transform.localPosition = new Vector3(-339, 0, 0);
				}
			}
		}
	}

	public void _processForModeF()
	{
		// The server clock is in milliseconds, so it is divided down to seconds to match _endTm.
		long now_tm = Connection.cur_server_tm / 1000;
		// The label is written only while time remains, so it keeps its last text after the end.
		if(GUIManager.CopyGuidePanel._endTm > now_tm)
		{
			bool ishour;

			if(GUIManager.CopyGuidePanel._endTm - now_tm < 86400)
			{
				ishour = true;
			}else{
				ishour = false;
			}
	        string txt = UIUtility.get_time((uint)(GUIManager.CopyGuidePanel._endTm - now_tm), true, true);
			timeLabel.text = txt;
		}

		if(GUIManager.CopyGuidePanel._battleGuide._current_tmtrig != null)
		{

			// Trigger showid values 100, 39, 40 and 41 map to rounds 1–4. Any other id leaves the
			// previous round in place.
			if(GUIManager.CopyGuidePanel._battleGuide._current_tmtrig["showid"]._int == 100)
			{
				_curModeFRound1 = 1;
			}
			else if(GUIManager.CopyGuidePanel._battleGuide._current_tmtrig["showid"]._int == 39)
			{
				_curModeFRound1 = 2;
			}
			else if(GUIManager.CopyGuidePanel._battleGuide._current_tmtrig["showid"]._int == 40)
			{
				_curModeFRound1 = 3;
			}
			else if(GUIManager.CopyGuidePanel._battleGuide._current_tmtrig["showid"]._int == 41)
			{
				_curModeFRound1 = 4;
			}

			setModeFCurPro();
	        // The trigger is advanced only once the current second is past its "tm" value.
	        if(now_tm > GUIManager.CopyGuidePanel._battleGuide._current_tmtrig["tm"]._int)
		    {
				GUIManager.CopyGuidePanel._battleGuide.nextTmtrig();			
			}
		}
		else
		{
			// With no current trigger, the index is reset and the next one is requested. This
			// repeats each frame until a trigger exists.
			GUIManager.CopyGuidePanel._battleGuide._num = 0;
			GUIManager.CopyGuidePanel._battleGuide.nextTmtrig();
        }
    }

	public void _setModeF()
	{
		expLabel.text = "0";
		GUIManager.CopyGuidePanel.Practice.SetActive(true);
		s2c_enter_lvl_res s2c_enter_lvl_res = GUIManager.CopyGuidePanel._curLvlData;
		Cross.Variant lvl_data = LoadConfigManager.svrLevelConfig.get_level_data(s2c_enter_lvl_res.ltpid);

		// The title key is "a_" followed by the level tpid.
		title.text = SystemManager.database.GetLanguagePark("activity_view_xml", "a_" + lvl_data["tpid"]._str);
		_expF = 0;
		string target = SystemManager.database.GetLanguagePark("scriptenter", "lvl_goal_xiulian");
		targetLabel.text = target;
		refreModeFCurKillMonNum();
		setModeFCurPro();
		guibagitem.SetActive(true);
		uint exp_item = (uint)LoadConfigManager.clientGeneralConfig.GetCommonConf("exp_item");
		guibagitem.SetValue((int)exp_item);
		OnPlayerIn();
		Desc.text = SystemManager.database.GetLanguagePark("newpanel", "emodescribe");


	}

	
	public void _updateGetEXP(int exp)
	{
		// Amounts of zero or less are ignored, but the label is still refreshed.
		if (exp > 0) { _expF += exp; }

		expLabel.text = _expF.ToString();
	}

	protected void refreModeFCurKillMonNum()
	{
		s2c_enter_lvl_res lvldata = GameDataManager.levelData.get_curr_lvl_info();
		// The kill count is looked up by the template id of the current level.
		int kill_num = GameDataManager.levelData.get_level_kilmon_count((uint)lvldata.ltpid);
		monsterNumLabel.text = kill_num.ToString();
	}


	public void levelKill()
	{
		refreModeFCurKillMonNum();
	}

	protected int _expF;
	int _curModeFRound1 = 0;


	public void setModeFCurPro()
	{
		string guideInfo = SystemManager.database.GetLanguagePark("leveldesc", "mode_g_pro");
		// Shows the round number followed by the localized suffix. For example, round 2 gives "2"
		// plus that text.
		processLabel.text = _curModeFRound1 + SystemManager.database.GetLanguagePark("newpanel", "Montimes");
	}

	public void AutoGame()
	{
		GUIManager.MainGUIPanel.OnClickAutoGame();
	}

	public void BuyItem()
	{
		uint exp_item = (uint)LoadConfigManager.clientGeneralConfig.GetCommonConf("exp_item");
		Cross.Variant item_conf = LoadConfigManager.svrItemConfig.get_item_conf(exp_item);
		// Nothing opens if the experience item has no item config.
		if(item_conf == null)
		{
			return;
		}
		// Builds a shop purchase of one unit of the configured experience item.
		TempShop tmp = new TempShop();
		tmp.buyType = "shop";
		tmp.tpid = exp_item;
		tmp.mktp = 1;
		tmp.npcid = 0;
		tmp.gift_cid = -1;
		tmp.cnt = 1;
		tmp.buydata = null;

		UIToolTipManager.Instance.ShowShopSecondPad(true, tmp);
	}

	public void OnClickExit()
	{
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        // Leaves the level only when the dialog is confirmed.
        UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("newpanel", "quitPra"), delegate ()
		{
			GameDataManager.levelData.OutLevel();
		}
		, null, true, "确 定", "取 消");
	}
}
