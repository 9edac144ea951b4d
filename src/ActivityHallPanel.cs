/*
 * Shows the activities open today from the client activity config. The list is filtered once by
 * weekday and written both into a text label and into reusable cells, one per activity. Each
 * activity with a time window gets an "isopen" state from the server clock, which is stored on its
 * Variant and handed to its cell. ShowItems and OnClickJoin work on whatever currAct holds.
 */
using System;
using System.Collections.Generic;
using Cross;
using UnityEngine;

/// <summary>
/// 活动大厅: 今天的活动列表, 选中活动的说明和奖励, 参加按钮
/// </summary>
public class ActivityHallPanel : PadBase
{
    public GameObject JoinIn;
    /// <summary>
    /// Shown only when the two-argument ShowPad is called with type 2.
    /// </summary>
    public GameObject _Pvp;
    public UILabel actName;
    public UILabel actTime;
    public UILabel actDesc;
    public UILabel actListLabel;
    //活动列表: 每项放在以序号命名的格子里
    public UIGrid actGrid;

    //当前选中的活动
    public int ActIndex;
    /// <summary>
    /// When null, both ShowItems and OnClickJoin do nothing.
    /// </summary>
    public Variant currAct;

    //模拟战冷却中
    public bool cd_lock = false;
    //已挑战过
    public bool _isChallenged = false;

    //今天的活动
    public List<Variant> _actDatas;
    /// <summary>
    /// Cells are indexed by list position; surplus cells are hidden, not destroyed.
    /// </summary>
    private List<ActivityPrefab> _actItems = new List<ActivityPrefab>();

    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            _showList();
        }
    }

    /// <summary>
    /// type 1: 日常活动, 2: 竞技场
    /// </summary>
    public override void ShowPad(bool isShow, int type)
    {
        // The base one-argument ShowPad is called, so the list is built once per showing.
        base.ShowPad(isShow);
        if (isShow)
        {
            _Pvp.SetActive(type == 2);
            _showList();
        }
        else
        {
            _Pvp.SetActive(false);
        }
    }

    /// <summary>
    /// 取dt这一天(星期)开放的活动
    /// </summary>
    public void getActsData(DateTime dt)
    {
        // Reset first, so a missing config yields an empty list rather than null. An activity
        // without "week" is shown every day. Days use DayOfWeek numbers, Sunday 0, so "1,3,5"
        // matches Monday, Wednesday and Friday.
        _actDatas = new List<Variant>();
        Variant conf = LoadConfigManager.clientActivityViewConf.conf;
        if (conf == null || !conf.ContainsKey("act"))
        {
            return;
        }
        string day = ((int)dt.DayOfWeek).ToString();
        List<Variant> acts = conf["act"]._arr;
        for (int i = 0; i < acts.Count; i++)
        {
            Variant act = acts[i];
            if (act.ContainsKey("week"))
            {
                string[] days = act["week"]._str.Split(',');
                if (Array.IndexOf(days, day) < 0)
                {
                    continue;
                }
            }
            _actDatas.Add(act);
        }
    }

    private void _showList()
    {
        if (_actDatas == null)
        {
            // Server time is in milliseconds and is converted to seconds here.
            getActsData(APP.Instance.timer.ConvertIntDateTime(NetSocket.Connection.cur_server_tm / 1000f));
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < _actDatas.Count; i++)
        {
            if (sb.Length > 0)
            {
                sb.Append("\n");
            }
            sb.Append(SystemManager.database.GetLanguagePark("activity_view_xml", "a_" + _actDatas[i]["id"]._str));
        }
        actListLabel.text = sb.ToString();

        long now = NetSocket.Connection.cur_server_tm / 1000;
        DateTime dt = APP.Instance.timer.ConvertIntDateTime(now);
        for (int i = 0; i < _actDatas.Count; i++)
        {
            Variant act = _actDatas[i];
            // Only the first act_tmchk entry is used.
            if (act.ContainsKey("act_tmchk"))
            {
                act["isopen"] = _isOpen(act["act_tmchk"][0], dt, now);
            }
            ActivityPrefab item = _actItem(i);
            // The numbered parent cell is toggled, not the item itself.
            item.transform.parent.gameObject.SetActive(true);
            item.SetInfo(SystemManager.database.GetLanguagePark("activity_view_xml", "a_" + act["id"]._str), _timeStr(act), act["icon"]._str, string.Empty, act);
        }
        for (int i = _actDatas.Count; i < _actItems.Count; i++)
        {
            _actItems[i].transform.parent.gameObject.SetActive(false);
        }
        // The grid is repositioned after visibility changes so hidden cells leave no gaps.
        actGrid.Reposition();
    }

    /// <summary>
    /// 第index个活动的列表项, 没有时建一个: 点击时选中这个活动
    /// </summary>
    private ActivityPrefab _actItem(int index)
    {
        if (index < _actItems.Count)
        {
            return _actItems[index];
        }
        // The hierarchy is a cell named by index under the grid, with an "ActivityPrefab" child
        // holding the item and its button, and an "isAttend" texture child under that.
        GameObject cell = new GameObject(index.ToString());
        cell.transform.parent = actGrid.transform;
        GameObject go = new GameObject("ActivityPrefab");
        go.transform.parent = cell.transform;
        ActivityPrefab item = go.AddComponent<ActivityPrefab>();
        GameObject attend = new GameObject("isAttend");
        attend.SetActive(false);
        attend.transform.parent = go.transform;
        item.isAttend = attend.AddComponent<TextureManager>();
        item.isAttend.TextureName = string.Empty;
        attend.SetActive(true);
        EventDelegate.Add(go.AddComponent<UIButton>().onClick, item.OnClickAct);
        _actItems.Add(item);
        return item;
    }

    /// <summary>
    /// 活动今天的开放状态: 0 未开始, 1 进行中, 2 已结束
    /// </summary>
    private int _isOpen(Variant tm, DateTime dt, long now)
    {
        // Both bounds fall on the same date as dt, and both are inclusive. For a 19:00-20:00
        // window, 20:00:30 gives 2. A window whose end is before its start never yields 1.
        long begin = APP.Instance.timer.createByYMDHMS(dt.Year, dt.Month, dt.Day, tm["dtb"]["h"]._int, tm["dtb"]["min"]._int, 0, 0);
        long end = APP.Instance.timer.createByYMDHMS(dt.Year, dt.Month, dt.Day, tm["dte"]["h"]._int, tm["dte"]["min"]._int, 0, 0);
        if (now < begin)
        {
            return 0;
        }
        return now <= end ? 1 : 2;
    }

    private string _timeStr(Variant act)
    {
        if (!act.ContainsKey("act_tmchk"))
        {
            return string.Empty;
        }
        Variant tm = act["act_tmchk"][0];
        // Hours and minutes are zero-padded: 9:05 to 10:30 gives "09:05-10:30".
        return tm["dtb"]["h"]._int.ToString("00") + ":" + tm["dtb"]["min"]._int.ToString("00") + "-" + tm["dte"]["h"]._int.ToString("00") + ":" + tm["dte"]["min"]._int.ToString("00");
    }

    /// <summary>
    /// 显示选中活动的信息
    /// </summary>
    public void ShowItems()
    {
        if (currAct == null)
        {
            return;
        }
        // Name and description use the prefixes "a_" and "d_" plus the activity id.
        actName.text = SystemManager.database.GetLanguagePark("activity_view_xml", "a_" + currAct["id"]._str);
        actDesc.text = SystemManager.database.GetLanguagePark("activity_view_xml", "d_" + currAct["id"]._str);
        actTime.text = _timeStr(currAct);
    }

    /// <summary>
    /// 参加选中的活动: 前往活动的地点
    /// </summary>
    public void OnClickJoin()
    {
        // Only "map" is checked; x and y are read assuming they are present.
        if (currAct == null || !currAct.ContainsKey("map"))
        {
            return;
        }
        GameDataManager.lguiNewKfActivityData.GotoPos(currAct["map"]._int, currAct["x"]._int, currAct["y"]._int);
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
