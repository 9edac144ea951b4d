/*
 * Sends requests for the richman board, camp transfer, investment and quiz features, and keeps the
 * latest quiz state from the server. Each send method builds one request message and passes it to
 * NetworkManager.ClientHandle.Send; the five investment calls share _sendInvest and differ only in
 * tp. Quiz replies come in through OnFeedBackRes, which updates the question set, answer and award
 * lists, flag and end time that GetCurrFeedBackInfo and ProbOfAnswer read.
 */
using System.Collections.Generic;
using NetSocket;
using NetSocket.Request;
using LuaInterface;

/// <summary>
/// 玩法数据: 大富翁, 问答, 投资, 转阵营
/// </summary>
public class PlayerFunData
{
    /// <summary>
    /// 问答记录: [1] 每题是否答对(1/0), [2] 已得到的奖励
    /// </summary>
    public Dictionary<int, List<uint>> answerdata = null;
    public int award_flag = 0;          //问答奖励: 1 已领取
    public long EndTime = 0;            //问答结束时间(毫秒)
    protected curr_feed_back _currFeedBack = null;

    /// <summary>
    /// 大富翁(玩家消息 e_ply_richman) subtp: 1 取数据, 3 系统事件, 4 掷骰子, 5 走完; par: 参数; buy: 次数不够时购买
    /// 回复由 s2c_ply_msg 交给大富翁面板
    /// </summary>
    public void getRichman(uint subtp, uint par, bool buy)
    {
        c2s_ply_msg msg = new c2s_ply_msg();
        msg.tp = (uint)e_ply_msg_tp.e_ply_richman;
        msg.subtp = subtp;
        msg.id = par;
        // The bool is sent as 1 or 0.
        msg.buy_cnt = buy ? 1u : 0u;
        NetworkManager.ClientHandle.Send(msg);
    }

    /// <summary>
    /// 转阵营
    /// </summary>
    public void transfer()
    {
        c2s_transfer msg = new c2s_transfer();
        NetworkManager.ClientHandle.Send(msg);
    }

    //投资: tp 1 周卡投资, 2 领周卡奖励, 3 等级投资, 4 领等级投资奖励, 5 棋盘
    public void SendWeekInvestMsg()
    {
        _sendInvest(1, 0);
    }

    public void GetWeekAward()
    {
        _sendInvest(2, 0);
    }

    public void SendUplvlInvestMsg(uint yb)
    {
        _sendInvest(3, yb);
    }

    public void GetUplvlInvestAward(uint lvl)
    {
        _sendInvest(4, lvl);
    }

    public void sendChessMsg(int par)
    {
        _sendInvest(5, (uint)par);
    }

    /// <summary>
    /// Shared builder: tp picks the investment action, and par carries the amount, level or board
    /// value the caller passed.
    /// </summary>
    void _sendInvest(uint tp, uint par)
    {
        c2s_invest msg = new c2s_invest();
        msg.tp = tp;
        msg.par = par;
        NetworkManager.ClientHandle.Send(msg);
    }

    //========================== 问答 ==========================

    public curr_feed_back GetCurrFeedBackInfo()
    {
        return _currFeedBack;
    }

    /// <summary>
    /// 提交答案领取奖励
    /// </summary>
    public void GetFeedBackAward(List<msg_ques> choice)
    {
        c2s_feed_back msg = new c2s_feed_back();
        msg.ques = choice;
        NetworkManager.ClientHandle.Send(msg);
    }

    public void OnFeedBackRes(s2c_feed_back_res data)
    {
        // Fields missing from the reply keep their earlier values, so a partial reply updates only
        // what it carries.
        if (data.curr != null)
        {
            _currFeedBack = data.curr;
        }
        if (data.answers != null)
        {
            // answerdata stays null until the first reply that carries answers or awards.
            if (answerdata == null)
            {
                answerdata = new Dictionary<int, List<uint>>();
            }
            answerdata[1] = data.answers;
        }
        if (data.awards != null)
        {
            if (answerdata == null)
            {
                answerdata = new Dictionary<int, List<uint>>();
            }
            answerdata[2] = data.awards;
        }
        award_flag = (int)data.award_flag;
        // endtm is widened to long before multiplying, so the product cannot wrap in 32 bits;
        // endtm 1000 gives 1,000,000.
        EndTime = (long)data.endtm * 1000;
        // The quiz panel is refreshed only when it exists and the reply brought a new question
        // set.
        if (GUIManager.PadGiftBad != null && data.curr != null)
        {
            GUIManager.PadGiftBad.InitQuestions(data.curr);
        }
    }

    /// <summary>
    /// 答对的比例
    /// </summary>
    public double ProbOfAnswer(int tp)
    {
        List<uint> list;
        if (answerdata == null || !answerdata.TryGetValue(tp, out list) || list.Count == 0)
        {
            return 0;
        }
        // Only entries equal to 1 count as right: [1, 0, 1, 1] gives 0.75, and a missing or empty
        // list gives 0.
        int right = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == 1)
            {
                right++;
            }
        }
        return (double)right / list.Count;
    }
}
