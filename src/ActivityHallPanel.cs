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
    public GameObject _Pvp;
    public UILabel actName;
    public UILabel actTime;
    public UILabel actDesc;
    public UILabel actListLabel;

    //当前选中的活动
    public int ActIndex;
    public Variant currAct;

    //模拟战冷却中
    public bool cd_lock = false;
    //已挑战过
    public bool _isChallenged = false;

    //今天的活动
    public List<Variant> _actDatas;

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
        actName.text = SystemManager.database.GetLanguagePark("activity_view_xml", "a_" + currAct["id"]._str);
        actDesc.text = SystemManager.database.GetLanguagePark("activity_view_xml", "d_" + currAct["id"]._str);
        if (currAct.ContainsKey("act_tmchk"))
        {
            Variant tm = currAct["act_tmchk"][0];
            actTime.text = tm["dtb"]["h"]._int.ToString("00") + ":" + tm["dtb"]["min"]._int.ToString("00") + "-" + tm["dte"]["h"]._int.ToString("00") + ":" + tm["dte"]["min"]._int.ToString("00");
        }
        else
        {
            actTime.text = string.Empty;
        }
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
