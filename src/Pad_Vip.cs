/*
 * Drives the VIP panel: showing it requests VIP data, and the reply callback refreshVipUI decides
 * whether the reward has already been taken, then UpdateVip switches between the two bottom areas
 * and fills the reward slots. The hasGetaward field carries that decision from refreshVipUI to
 * UpdateVip, so the reply must arrive before the bottom layout is correct. The buy button either
 * sends a c2s_get_vip request for VIP players or opens a shop purchase, whose callback uses the
 * bought item straight away.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pad_Vip : PadBase
{
    public GuiBagItem templateBg;
    public UILabel name;
    public GameObject state;
    public UILabel day;
    public UILabel btn_get_text;
    public GameObject bottom;
    public GameObject bottom1;
    public GameObject itemParent;
    public GuiBagItem[] awardItems;
    /// <summary>
    /// Set only by refreshVipUI and read only by UpdateVip; when no award entry matches it keeps
    /// its previous value.
    /// </summary>
    private bool hasGetaward;

    void Awake()
    {
        name.text = PlayerManager.characterInfo.name;
    }

    public void setCharacterName()
    {
        name.text = PlayerManager.characterInfo.name;

    }

    /// <summary>
    /// Lets the slot row be rebuilt from the component's context menu in the editor.
    /// </summary>
    [ContextMenu("creatckbag")]
    public void creatckbag()
    {
        awardItems = null;
        // Old slots are destroyed before rebuilding, so repeated calls do not stack extra rows
        // under itemParent.
        NGUITools.DestroyChildren(itemParent.transform);

        if (awardItems == null || awardItems.Length == 0)
        {
            awardItems = CreateGuiBagItems(itemParent.transform, 5, 85);
        }
    }

    /// <summary>
    /// Clones templateBg once per column into a single row under tf, spaced width apart along x
    /// starting at 0, so with width 85 slot 2 sits at x = 170. The returned array is indexed the
    /// same way as the row.
    /// </summary>
    public GuiBagItem[] CreateGuiBagItems(Transform tf, int column, float width)
    {
        GuiBagItem[] bagItems = new GuiBagItem[column];
        Vector3 centerPos = new Vector3();
        for (int maxColumnIdx = 0; maxColumnIdx < column; ++maxColumnIdx)
        {
            GameObject go = GameObject.Instantiate(this.templateBg.gameObject) as GameObject;
            go.transform.parent = tf;
            centerPos.x = width * maxColumnIdx;
            go.transform.localPosition = centerPos;
            go.transform.localScale = Vector3.one;
            // Each clone is initialised and given an empty icon before being stored, so slots
            // start blank until SetAward gives them values.
            go.transform.GetComponent<GuiBagItem>().Maincreat();
            go.transform.GetComponent<GuiBagItem>().SetIcon(string.Empty);
            bagItems[maxColumnIdx] = go.transform.GetComponent<GuiBagItem>();
        }
        return bagItems;
    }

    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            // Hiding the panel does not re-request data; only showing it does.
            UpdateAll();
        }
    }




    public void UpdateAll()
    {
        // The panel refreshes asynchronously: refreshVipUI runs when the VIP data arrives.
        GameDataManager.vipInfoData.getVipData(0, 0, refreshVipUI);
    }

    public void refreshVipUI(vip_info vipdata)
    {
        bool wasVip = false;
        bool hasAct = false;

        bool isVIP = GameDataManager.vipInfoData.isVip();

        if (vipdata.fbvip_awd != null)
        {

            if (vipdata.fbvip_awd.Count > 0)
            {
                List<fbvip_awd> awdlist = vipdata.fbvip_awd;
                // Only entries with lvl 2 are considered, and when several match, the last one in
                // the list decides the flag. State 2 counts as taken, states 0 and 1 as not taken,
                // and any other state leaves the flag unchanged.
                for (int i = 0; i < awdlist.Count; i++)
                {
                    fbvip_awd awd = awdlist[i];
                    if (awd.lvl != 2)
                    {
                        continue;
                    }
                    if (awd.get_state == 2)
                    {
                        hasGetaward = true;
                    }
                    else if (awd.get_state == 1)
                    {
                        hasGetaward = false;
                    }
                    else if (awd.get_state == 0)
                    {
                        hasGetaward = false;
                    }

                }
            }
            else
            {

                // An empty award list with a positive vip level is treated as the reward already
                // being taken.
                if (vipdata.vip > 0)
                {
                    hasGetaward = true;
                }
            }
        }


        UpdateVip();

        if (isVIP)
        {
            // The expiry line is written only for current VIP players; otherwise the day label
            // keeps its old text, and UpdateVip hides it for non-VIP characters.
            SetDay();
        }
    }




    public void UpdateVip()
    {
        // This branch uses the character's vip value, while refreshVipUI checks isVip()
        // separately, so the two tests are independent.
        if (PlayerManager.characterInfo.vip > 0)
        {
            if (hasGetaward)
            {
                NGUITools.SetActive(bottom.gameObject, false);
                NGUITools.SetActive(bottom1.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(bottom.gameObject, true);
                btn_get_text.text = SystemManager.database.GetLanguagePark("lan_panel", "vip1");
                NGUITools.SetActive(bottom1.gameObject, false);
                // Reward slots are filled only when the reward button is shown, in both the
                // untaken-VIP and non-VIP cases.
                SetAward();
            }
            NGUITools.SetActive(state, false);
            NGUITools.SetActive(day.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(bottom.gameObject, true);
            btn_get_text.text = SystemManager.database.GetLanguagePark("lan_panel", "vip2");
       
            NGUITools.SetActive(bottom1.gameObject, false);
            NGUITools.SetActive(state, true);
            NGUITools.SetActive(day.gameObject, false);
            SetAward();
        }
    }
    public void SetAward()
    {
        // The reward list is chosen by the character's camp, sex and carr; a null result leaves
        // the slots unchanged.
        string[] awdstrs = LoadConfigManager.clientGeneralConfig.GetClientVipAwd((int)PlayerManager.characterInfo.camp, (int)PlayerManager.characterInfo.sex, (int)PlayerManager.characterInfo.carr);
        if (awdstrs == null)
        {
            return;
        }

        for (int i = 0; i < awdstrs.Length; i++)
        {

            // Strings beyond the number of slots are skipped, so with 5 slots and 7 strings only
            // the first 5 are shown.
            if (awardItems != null && awardItems.Length >= i + 1)
            {
                GuiBagItem item = awardItems[i];
                item.SetValue(awdstrs[i].ToInt());
            }
        }
    }


    public void SetDay()
    {
        // The [fff004] and [-] NGUI colour tags colour only the label part; the expiry value that
        // follows uses the label's default colour.
        day.text = "[fff004]" + SystemManager.database.GetLanguagePark("lan_panel", "vip3") + "：[-]" + GameDataManager.vipInfoData.expireDay;
    }


    public void OnClickClose()
    {

        ShowPad(false);
    }

    public void OnClickBuy()
    {
        if (GameDataManager.vipInfoData.isVip())
        {
            // VIP players send the request with awdtp 3 and lvl 2; lvl 2 matches the award entries
            // read in refreshVipUI.
            var get_vip = new NetSocket.Request.c2s_get_vip();
            get_vip.awdtp = 3;
            get_vip.lvl = 2;
            NetworkManager.ClientHandle.Send(get_vip);
        }
        else
        {
            // Non-VIP players get a one-item shop purchase of the configured VIP item, and after
            // it completes _buyVipCB uses that item.
            uint vipitm = LoadConfigManager.clientGeneralConfig.GetVipNeedItm();
            TempShop shop = new TempShop();
            shop.buyType = "shop";
            shop.tpid = vipitm;
            shop.npcid = 0;
            shop.mktp = 1;
            shop.buydata = null;
            shop.gift_cid = -1;
            shop.cnt = 1;
            shop.buyCallback = _buyVipCB;
            UIToolTipManager.Instance.ShowShopSecondPad(true, shop);
        }
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1",false,true);
    }

    /// <summary>
    /// Opens the same purchase as the non-VIP path of OnClickBuy, without the click sound.
    /// </summary>
    public void ContineBuyVip()
    {
        uint vipitm = LoadConfigManager.clientGeneralConfig.GetVipNeedItm();
        TempShop shop = new TempShop();
        shop.buyType = "shop";
        shop.tpid = vipitm;
        shop.npcid = 0;
        shop.mktp = 1;
        shop.buydata = null;
        shop.gift_cid = -1;
        shop.cnt = 1;
        shop.buyCallback = _buyVipCB;
        UIToolTipManager.Instance.ShowShopSecondPad(true, shop);
    }

    /// <summary>
    /// Uses the VIP item only when the bag holds at least one; with a count of zero nothing
    /// happens.
    /// </summary>
    void _buyVipCB()
    {
        uint vipitm = LoadConfigManager.clientGeneralConfig.GetVipNeedItm();
        int itemcount = PlayerManager.bagPacks.GetItemCount((int)vipitm);
        if (itemcount > 0)
        {
            GameDataManager.itemData.UseItem((int)vipitm, 0);
        }

    }

    public void OnClickCharge()
    {

        GUIManager.PadShop.SetCurrentToggle(2);
        GUIManager.PadShop.ShowPad(true);
    }
	
}
