/*
 * Drives the opening-activities panel. SetCurrentType records the type, tab and sub-page and shows
 * only the content object for that tab. OnClickTab does the same and also asks
 * lguiNewKfActivityData for the data of the first configured activity whose sort matches the mode.
 * The Init methods receive data that is already computed and write it into labels as plain text,
 * one line or comma-separated entry per item, and they set button and bubble visibility. The state
 * kept here is the current selection, per-slot investment button states and the four gift red-dot
 * flags.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 开服活动: 冲榜, 元宝榜, 超值礼包, 投资计划, 零转领钞卡, 累计充值/消费
/// </summary>
public class NewServerActive : PadBase
{
    /// <summary>
    /// Contents[i] is the page for tab i + 1, because tab numbers start at 1.
    /// </summary>
    public GameObject[] Contents;
    public UILabel rankLabel;
    public UILabel ybRankLabel;
    public UILabel giftLabel;
    public UIButton giftBuyBtn;
    public GameObject[] GiftRed;
    public UILabel dayLabel;
    public UILabel chargeLabel;
    public UILabel consumeLabel;
    public UILabel cardLabel;
    public UILabel investLabel;
    public UILabel canInvestLabel;
    public UILabel investNumLabel;
    public UILabel upLvlAwdLabel;
    public GameObject investBtn;
    public GameObject investBubble;
    public GameObject tzBubble;
    public UILabel tzDayLabel;

    //当前大类, 页签, 子页
    public int curType = 1;
    public int curTab = 1;
    public int curSub = 0;

    //投资计划各档按钮状态
    public Dictionary<int, int> tzBtnStates = new Dictionary<int, int>();
    //礼包红点
    public int[] giftRed = new int[4];

    public void SetCurrentType(int type, int tab, int sub)
    {
        curType = type;
        curTab = tab;
        curSub = sub;
        if (Contents != null)
        {
            for (int i = 0; i < Contents.Length; i++)
            {
                if (Contents[i] != null)
                {
                    // Tab 2 activates Contents[1] and hides every other entry. A tab outside
                    // 1..Length hides them all, and null entries are skipped.
                    Contents[i].SetActive(i + 1 == tab);
                }
            }
        }
    }

    /// <summary>
    /// 页签: 选中它的页, 取开放着的这种显示方式的开服活动(活动的 sort 即显示方式)的数据
    /// </summary>
    public void OnClickTab(int mode, int tab)
    {
        SetCurrentType(mode, tab, 0);
        List<kf_info> acts = GameDataManager.lguiNewKfActivityData.activityConfArr;
        // Find returns the first match, so when several activities share a sort only the first is
        // requested. A null list or no match sends nothing.
        kf_info act = acts == null ? null : acts.Find(k => k.sort == mode);
        if (act != null)
        {
            GameDataManager.lguiNewKfActivityData.SendTitleMessage((uint)mode, act.type, act.id);
        }
    }

    /// <summary>
    /// 冲榜活动: 自己的名次和榜值
    /// </summary>
    public void InitDayContent1(third_mode info)
    {
        // A self_idx of 0 or less means not ranked, so the localized no-rank text is shown in
        // front of the rank value rnkv.
        string rank = info.self_idx > 0 ? info.self_idx.ToString() : SystemManager.database.GetLanguagePark("newpanel", "norank");
        rankLabel.text = rank + "  " + info.rnkv;
    }

    /// <summary>
    /// 元宝榜
    /// </summary>
    public void InitDay4_1(ybract info)
    {
        string rank = info.self_idx > 0 ? info.self_idx.ToString() : SystemManager.database.GetLanguagePark("newpanel", "norank");
        ybRankLabel.text = rank + "  " + info.rnkv;
    }

    /// <summary>
    /// 冲榜奖励领取状态
    /// </summary>
    public void InitDayContent(List<first_mode> arr)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < arr.Count; i++)
        {
            if (sb.Length > 0)
            {
                sb.Append("\n");
            }
            // Each award becomes one line: a mark (√ for claimed, ! for claimable, - otherwise)
            // followed by left_cnt. This overwrites rankLabel, which InitDayContent1 also writes.
            sb.Append(arr[i].selfgot ? "√" : (arr[i].canGet ? "!" : "-"));
            sb.Append(" ");
            sb.Append(arr[i].left_cnt);
        }
        rankLabel.text = sb.ToString();
    }

    /// <summary>
    /// 领取按钮 param: {状态, 按钮序号}
    /// </summary>
    public void InitDayContent2(int[] param)
    {
        // Only param[0] is read, and the button is enabled only when it is 1; an empty array
        // throws IndexOutOfRangeException.
        giftBuyBtn.isEnabled = param[0] == 1;
    }

    /// <summary>
    /// 超值礼包: 物品(tpid, cnt 交替)和购买按钮状态
    /// </summary>
    public void InitContent1(List<int> itmArr, int btnstate)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // Reads the list in (tpid, count) pairs, and the loop condition drops a trailing unpaired
        // value. For example, [101, 2, 205, 1] gives two entries, "name x2,name x1", with each
        // name looked up by its tpid.
        for (int i = 0; i + 1 < itmArr.Count; i += 2)
        {
            if (sb.Length > 0)
            {
                sb.Append(",");
            }
            sb.Append(SystemManager.database.GetLanguagePark("itemname", itmArr[i].ToString()));
            sb.Append(" x");
            sb.Append(itmArr[i + 1]);
        }
        giftLabel.text = sb.ToString();
        giftBuyBtn.isEnabled = btnstate == 1;
    }

    public void SetRedGift(int state1, int state2, int state3, int state4)
    {
        // Stores all four flags first, then shows a red dot only where the flag is 1. GiftRed
        // objects beyond the fourth are left untouched.
        giftRed[0] = state1;
        giftRed[1] = state2;
        giftRed[2] = state3;
        giftRed[3] = state4;
        if (GiftRed != null)
        {
            for (int i = 0; i < GiftRed.Length && i < giftRed.Length; i++)
            {
                if (GiftRed[i] != null)
                {
                    GiftRed[i].SetActive(giftRed[i] == 1);
                }
            }
        }
    }

    /// <summary>
    /// 累计充值
    /// </summary>
    public void InitContent2(List<msg_cards> data)
    {
        chargeLabel.text = _cardsText(data);
    }

    /// <summary>
    /// 单笔充值
    /// </summary>
    public void InitContent3(List<msg_cards> data)
    {
        cardLabel.text = _cardsText(data);
    }

    /// <summary>
    /// 累计消费
    /// </summary>
    public void InitContent5(List<msg_cards> data)
    {
        consumeLabel.text = _cardsText(data);
    }

    private static string _cardsText(List<msg_cards> data)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < data.Count; i++)
        {
            if (sb.Length > 0)
            {
                sb.Append("\n");
            }
            sb.Append(data[i].tp);
            // Writes one line per entry starting with tp: btn_state 1 shows !, -1 shows √, and any
            // other value shows -.
            sb.Append(data[i].btn_state == 1 ? " !" : (data[i].btn_state == -1 ? " √" : " -"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// 投资额度
    /// </summary>
    public void InitContent4Msg1(string invest, string canInvest)
    {
        investLabel.text = invest;
        canInvestLabel.text = canInvest;
    }

    public void InitContent4Msg2(bool state)
    {
        investBubble.SetActive(state);
    }

    public void InitContent4Msg3(List<int> numarr)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < numarr.Count; i++)
        {
            if (sb.Length > 0)
            {
                sb.Append(",");
            }
            sb.Append(numarr[i]);
        }
        investNumLabel.text = sb.ToString();
    }

    /// <summary>
    /// 零转领钞卡: 各等级返还的绑定元宝
    /// </summary>
    public void InitContent4Msg4(List<msg_noretbndyb> infos, uint inverstnum)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < infos.Count; i++)
        {
            if (sb.Length > 0)
            {
                sb.Append("\n");
            }
            sb.Append("Lv.");
            sb.Append(infos[i].level);
            sb.Append(" ");
            sb.Append(infos[i].bndyb);
        }
        upLvlAwdLabel.text = sb.ToString();
        // The invest button is shown only while inverstnum is 0.
        investBtn.SetActive(inverstnum == 0);
    }

    /// <summary>
    /// 投资计划档位按钮状态
    /// </summary>
    public void InitContent6Msg(int ind, int state)
    {
        // Records the state for slot ind, replacing any earlier value; no widget is changed here.
        tzBtnStates[ind] = state;
    }

    public void InitContent6Msg1(bool state)
    {
        tzBubble.SetActive(state);
    }

    public void InitContent6Msg2(int day)
    {
        tzDayLabel.text = day.ToString();
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
