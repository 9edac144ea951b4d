/*
 * Fills one arena battle-log row. SetValue stores the log and calls UpData, which shows the win or
 * lose marker, a message chosen by the attack and win flags, and the log's age relative to server
 * time. SetMsg reads the stored log field, not UpData's argument, so calling UpData alone with a
 * different log mixes that log's result and time with the stored log's message.
 */
using UnityEngine;
using Mogo.Util;

/// <summary>
/// 竞技场战报条目脚本。
/// </summary>
public class LogTemplate : MonoBehaviour {

    public GameObject win;
    public GameObject lose;
    public UILabel msg;
    public UILabel time;

    private msg_olarena_logs log;


    private void Start() 
    {
       
    }

    //初始化战斗log
    public void SetValue(msg_olarena_logs log) 
    {
        // A null log is ignored and the row keeps its previous display.
        if (log == null)
            return;

        this.log = log;

        UpData(log);
    }

    //刷新在线战报数据
    public void UpData(msg_olarena_logs log) 
    {
        SetWin(log.is_win);

        SetMsg();

        SetTime(log.tm);
    }

    //设置战斗结果
    public void SetWin(bool bl)
    {
        win.gameObject.SetActive(bl);

        lose.gameObject.SetActive(!bl);
    }

    //设置战斗信息
    public void SetMsg() 
    {
        string tmpTmsg = string.Empty;

        if (log.is_attack && log.is_win)
        {
            string name = log.enemy_name;

            tmpTmsg = SystemManager.database.GetLanguagePark("activity_colosseum", "player_win_logs");

            // rank_new is shown plus one, e.g. rank_new 0 appears as 1.
            tmpTmsg = DebugTrace.Printf(tmpTmsg, name, (log.rank_new + 1).ToString());
        }
        else if (log.is_attack && !log.is_win)
        {
            string name = log.enemy_name;

            tmpTmsg = SystemManager.database.GetLanguagePark("activity_colosseum", "player_fail_logs");

            tmpTmsg = DebugTrace.Printf(tmpTmsg, name);
        }
        else if (!log.is_attack && log.is_win)
        {
            // As defender, a win uses the challenger_fail_logs text and a loss the
            // challenger_win_logs text with the new rank.
            tmpTmsg = SystemManager.database.GetLanguagePark("activity_colosseum", "challenger_fail_logs");

            tmpTmsg = DebugTrace.Printf(tmpTmsg, log.enemy_name);
        }
        else if (!log.is_attack && !log.is_win)
        {
            tmpTmsg = SystemManager.database.GetLanguagePark("activity_colosseum", "challenger_win_logs");

            tmpTmsg = DebugTrace.Printf(tmpTmsg, log.enemy_name, (log.rank_new + 1).ToString());
        }

        msg.text = tmpTmsg;
    }

    //设置战斗时间
    public void SetTime(uint time) 
    {
        //时间
        long t = NetSocket.Connection.cur_server_tm / 1000;

        //分钟
        int min = (int)(t - time) / 60;

        //小时
        int h = min / 60;

        //天
        int d = h / 24;

        //月
        int M = d / 30;

        //年
        int y = d / 365;

        //文本
        string str = string.Empty;
        //1分钟之内
        if (min < 1)
        {
            // Age is server seconds (cur_server_tm divided by 1000) minus the log time, floored
            // into minutes, hours, days, 30-day months and 365-day years. E.g. 90000 s gives 1500
            // min, 25 h and 1 day, shown through time4. A log time later than server time gives a
            // negative minute count and lands here.
            str = SystemManager.database.GetLanguagePark("newpanel", "time1");
        }
        //  < 60分钟 1分钟 ~ 1小时前
        else if (h < 1)
        {
            str = min+SystemManager.database.GetLanguagePark("newpanel", "time2");
        }
        //  < 24小时 1 ~ 24小时
        else if (h < 24)
        {
            str = h + SystemManager.database.GetLanguagePark("newpanel", "time3");
        }
        //< 30天 24小时 ~ 30天
        else if (h >= 24 && M < 1)
        {
            str = d + SystemManager.database.GetLanguagePark("newpanel", "time4");
        }
        //< 12月 30天 ~ 12月
        else if (M >= 1 && y < 1)
        {
            // From 360 to 364 days M is 12 while y is still 0, so this branch shows 12.
            str = M + SystemManager.database.GetLanguagePark("newpanel", "time5");
        }
        //>12月 5  1年以上
        else
        {
            str = y + SystemManager.database.GetLanguagePark("newpanel", "time6");
        }

        this.time.text = str;
    }


}
