/*
 * Runs the tower-level side panel. _scriptTowerOpen takes the entry response and a level info row
 * and stores the end time. It fills the labels through a TowerInfo and fills the reward slots,
 * then schedules the automatic slides. Each frame while istower is set, Update refreshes both
 * countdown labels. It also slides LeftContainer1 between x = -379 and x = 0 at 10 units per
 * frame, using leftState and before.
 */
using System.Collections.Generic;
using UnityEngine;
using Cross;

using NetSocket;
using NetSocket.Request;
using XLua;
using Mogo.Util;

/// <summary>
/// Holds the four display strings that _scriptTowerOpen builds and _setCurData writes to the
/// labels.
/// </summary>
internal class TowerInfo
{
	public string index;
	public string chapter;
	public string desc;
	public string name;
}

[LuaCallCSharp]
public class TowerGuide : MonoBehaviour
{
	public UILabel ToptimeRemain;
	public UILabel LefttimeRemain;
	public UILabel curTarget;
	public UILabel curDays;
	public UILabel curFloor;
	public UILabel titleName;
	public UILabel curDesc;
	public Transform ItemParent;
	public bool istower;

	GuiBagItem[] bagitems;

	public UILabel leftcnt;
	public GameObject LeftContainer1;
    public GameObject btn_arrow;
    /// <summary>
    /// 0 is idle, 1 moves toward x = 0, and 2 moves toward x = -379.
    /// </summary>
    int leftState = 0;
    /// <summary>
    /// Side last reached: 1 for x = 0 and 2 for x = -379.
    /// </summary>
    int before = 2;
    float gap = 0;
	NetSocket.Request.s2c_enter_lvl_res _towerInfo;
	double _endTm = 0;
    public double _startTm = 0;

	public void OnClickLeftFadeOut()
    {
        // Exact comparison works because Update snaps to -379 and 0. Mid-slide clicks do nothing.
        if (LeftContainer1.transform.localPosition.x == -379)
        {
            leftState = 1;
        }
    }

    public void OnClickLeftFadeIn()
    {
        if (LeftContainer1.transform.localPosition.x == 0)
        {
            leftState = 2;
        }
    }

    public void OnClickLeftFade()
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

    void Update()
    {
        if(istower)
        {
	        onTowerProcess();

	        // gap records the realtime each time more than two seconds have passed since it was
	        // last set.
	        if(Time.realtimeSinceStartup - gap > 2)
	        {
				gap = Time.realtimeSinceStartup;

	        }
	    }

        if (leftState == 1)
        {
            // From -379 it takes 38 frames: x reaches 1, then snaps to 0.
            LeftContainer1.transform.localPosition += new Vector3(10, 0, 0);
            Vector3 transform = LeftContainer1.transform.localPosition;
            if (transform.x >= 0)
            {
                leftState = 0;
                before = 1;
                btn_arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
                LeftContainer1.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        else if (leftState == 2)
        {
            // From 0 it takes 38 frames: x reaches -380, then snaps to -379.
            LeftContainer1.transform.localPosition += new Vector3(-10, 0, 0);
            if (LeftContainer1.transform.localPosition.x <= -379)
            {
                leftState = 0;
                before = 2;
                btn_arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                LeftContainer1.transform.localPosition = new Vector3(-379, 0, 0);
            }
        }
    }

    public void OnPlayerIn()
	{
		// At 2 s the panel moves right if collapsed. At 5 s it moves back if it is then resting at
		// 0.
		APP.Instance.timer.doOnce((2 * 1000), OnStarLeftFadeOut, true);
		APP.Instance.timer.doOnce((5 * 1000), OnClickLeftFadeIn, true);

	}

	public void OnStarLeftFadeOut()
	{
		if(LeftContainer1.transform.localPosition.x == -379)
		{
			leftState = 1;
		}
	}

	public void _scriptTowerOpen(s2c_enter_lvl_res data = null, Cross.Variant info = null)
	{
		// data must be non-null. istower is set even without info, so the countdown runs either
		// way.
		_endTm = data.end_tm;
		istower = true;
		_towerInfo = data;
	    
		Cross.Variant tmpLvlData = info;
		
		if(tmpLvlData == null)
			tmpLvlData = info;

		// Labels, rewards and the automatic slides are set up only when an info row is given.
		if(tmpLvlData != null)
		{
			string target_0 = SystemManager.database.GetLanguagePark("multiLvlInfo", "floor");
			TowerInfo _cLEVEL = new TowerInfo();
				Cross.Variant lvl_dataS = LoadConfigManager.svrLevelConfig.get_level_data(tmpLvlData["tpid"]._uint);
			// The floor text is the localized "floor" template formatted with the row's index.
			_cLEVEL.index = DebugTrace.Printf(target_0, tmpLvlData["index"]._str);
			_cLEVEL.chapter = _setchapter(tmpLvlData["chapter"]._int32);
			// The description key is "tips_<chapter>_<index>". For chapter 2 and index 5 it is
			// "tips_2_5".
			_cLEVEL.desc = UIUtility.GetHtmlText("tower", "tips_" +tmpLvlData["chapter"]._str+"_"+ tmpLvlData["index"]._str);
			_cLEVEL.name = SystemManager.database.GetLanguagePark("levelName", tmpLvlData["tpid"]._str);
			_setCurData(_cLEVEL); 
			
			List<Cross.Variant> items = GameDataManager.levelData.GetItems((int)data.ltpid, (int)data.diff_lvl)._arr;

			// The two reward slots are created once and reused on later calls.
			if (bagitems == null)
				bagitems = GuiBagItemTools.instance.CreateGuiBagItems(ItemParent.transform, 2, 140);

			_setTowerAwdList(items);
			_setTarget(SystemManager.database.GetLanguagePark("ui_text", "mdlg_scripttower_9"));

			OnPlayerIn();
		}
	}

	private string _setchapter(int chapter)
	{
		string rs = string.Empty;
		// The key is "need_town_lvl_" plus the chapter. For example, 3 gives "need_town_lvl_3".
		rs = SystemManager.database.GetLanguagePark("cloak", "need_town_lvl_" + chapter);

		return rs;
	}

	/// <summary>
	/// A null TowerInfo leaves all four labels unchanged.
	/// </summary>
	private void _setCurData(TowerInfo data)
	{
		if (data != null)
		{
			_setcurDays(data.chapter);
			_setcurFloor(data.index);
			_setcurDesc(data.desc);
			_setTitleName(data.name);
		}
	}

	private void _setTitleName(string txt)
	{
		if (titleName != null)
		{
			titleName.text = txt;
		}
	}

	private void _setTarget(string txt)
	{
		if (curTarget != null)
		{
			curTarget.text = txt;
		}
	}

	private void _setcurDays(string txt)
	{
		if (curDays != null)
		{
			curDays.text = txt;
		}
	}

	private void _setcurFloor(string txt)
	{
		if (curFloor != null)
		{
			curFloor.text = txt;
		}
	}

	private void _setcurDesc(string txt)
	{
		if (curDesc != null)
		{
			curDesc.text = txt;
		}
	}

	private void _setTowerAwdList(List<Cross.Variant> data)
	{
		// Slots are activated and filled in reward order. Slots beyond the reward count keep their
		// previous state.
		for (int i = 0; i < data.Count; i++)
		{
			bagitems[i].SetActive(true);
			bagitems[i].SetValue(data[i]["tpid"]._int32);
		}
	}
	/// <summary>
	/// Writes text supplied by the caller. Like the other setters, it does nothing when the label
	/// isn't assigned.
	/// </summary>
	public void SetKillCnt(string txt)
	{
		if (leftcnt != null)
		{
			leftcnt.text = txt;
		}
	}

	public void onTowerProcess()
	{
		long now_tm = Connection.cur_server_tm / 1000;
		// After the end time passes, both labels keep their last text.
		if(_endTm > now_tm)
		{
			string txt = UIUtility.get_time((uint)(_endTm - now_tm), true, true);
			ToptimeRemain.text = txt;
			LefttimeRemain.text = txt;
		}
	}

}
