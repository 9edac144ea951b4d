/*
 * Switches between the marriage info page (page 1) and the proposal page (page 2), fetches the
 * spouse name by cid, lists the flower types from the server general config, and answers a
 * proposal. curPage keeps the last page shown, so the one-argument ShowPad reopens it. MarryData
 * calls CloseMarry and logPage/toDivorce on server replies.
 */
using NetSocket.Request;
using UnityEngine;

/// <summary>
/// 结婚面板: 1 结婚信息(配偶, 送花, 记录, 离婚) 2 求婚(选择好友/戒指)
/// </summary>
public class MarryPanel : PadBase
{
    //回应求婚
    public const uint TP_REPLY_MARRY = 2;

    public GameObject MarryInfoPage;
    public GameObject GetMarryPage;
    public UILabel mateName;
    public SendFlowers sendFlowers;
    public MarryLogPage logPage;
    public ToDivorce toDivorce;

    /// <summary>
    /// Page restored by ShowPad(bool); it changes only when a page is shown.
    /// </summary>
    public int curPage = 1;

    private GetMarryPage __getMarryPage;

    /// <summary>
    /// Finds the GetMarryPage component on the proposal page object on first use, adds it if
    /// absent, and caches it.
    /// </summary>
    public GetMarryPage _getMarryPage
    {
        get
        {
            if (__getMarryPage == null)
            {
                __getMarryPage = GetMarryPage.GetComponent<GetMarryPage>();
                if (__getMarryPage == null)
                {
                    __getMarryPage = GetMarryPage.AddComponent<GetMarryPage>();
                }
            }
            return __getMarryPage;
        }
    }

    public override void ShowPad(bool isShow)
    {
        ShowPad(isShow, curPage);
    }

    public override void ShowPad(bool isShow, int page)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            curPage = page;
            MarryInfoPage.SetActive(page == 1);
            GetMarryPage.SetActive(page == 2);
            if (page == 1)
            {
                //好友列表供求婚页用
                GameDataManager.buddyData.c2sGetBuddy(1);
                // Cleared first, so with no spouse, or before the lookup returns, no stale name
                // shows.
                mateName.text = string.Empty;
                if (PlayerManager.characterInfo.mate_cid > 0)
                {
                    RemotePlayerManager.Instance.GetPlayerInfoByCid(PlayerManager.characterInfo.mate_cid, _setMateName);
                }
            }
        }
    }

    private void _setMateName(uint cid, s2c_query_ply_info_res data)
    {
        mateName.text = data.name;
    }

    /// <summary>
    /// 送花给配偶: 可选的花(general.cxml marry flower)
    /// </summary>
    public void OpenFlowers()
    {
        System.Collections.Generic.List<uint> flowers = new System.Collections.Generic.List<uint>();
        Cross.Variant marry = LoadConfigManager.svrGeneralConfig.GetMarryConf();
        // A missing marry config leaves the list empty; each flower entry gives its tpid.
        for (int i = 0; marry != null && i < marry["flower"].Count; i++)
        {
            flowers.Add(marry["flower"][i]["tpid"]._uint);
        }
        // Passes the name as shown now, which is empty if the spouse lookup hasn't returned.
        sendFlowers.OpenFlowerPanel(flowers, mateName.text);
    }

    /// <summary>
    /// 对求婚的回应: "Agree" 同意, "Refuse" 拒绝
    /// </summary>
    public void _onEvtBack(string evt, s2c_marry_res info)
    {
        if (info == null)
        {
            return;
        }
        c2s_marry msg = new c2s_marry();
        msg.tp = TP_REPLY_MARRY;
        msg.cid = info.cid;
        msg.tpid = (uint)info.id;
        // Any event other than "Agree" is sent as a refusal.
        msg.agree = evt == "Agree";
        NetworkManager.ClientHandle.Send(msg);
        if (evt == "Agree")
        {
            // On acceptance the info page is opened at once, without waiting for the marriage
            // result.
            ShowPad(true, 1);
        }
    }

    /// <summary>
    /// 离婚后关闭结婚界面
    /// </summary>
    public void CloseMarry()
    {
        ShowPad(false);
    }
}
