/*
 * Shows one ring offer read from a Variant. On Buy, it opens the shop confirmation pad for one of
 * that ring, using the remembered item id and market type.
 */
using UnityEngine;
using Cross;

public class MarryRingitem : MonoBehaviour {
    public GuiBagItem  Ringitem;
    public UILabel pirce;
    public UISprite tpye;
    private int itemid;
    private int mktp;

    public void SetRing(Cross.Variant info)
    {
        if (info.ContainsKey("id"))
        {
            itemid = info["id"]._int;
            Ringitem.SetValue(info["id"]._int);
        }
        // The yb price is checked first, so it wins when both exist; with neither, mktp keeps its
        // previous value, which is zero on a fresh item.
        if (info.ContainsKey("conf") && info["conf"]["conf"].ContainsKey("yb"))
        {
            pirce.text = info["conf"]["conf"]["yb"]._str;
            tpye.spriteName = "元宝";
            mktp = 1;
        }
        else if (info.ContainsKey("conf") && info["conf"]["conf"].ContainsKey("bndyb"))
        {
            pirce.text = info["conf"]["conf"]["bndyb"]._str;
            tpye.spriteName = "绑元";
            mktp = 7;
        }
    }

    public void OnClickBuy()
    {
        TempShop tempitem = new TempShop();
        tempitem.buyType = "shop";
        tempitem.tpid = (uint)itemid;
        tempitem.npcid = 0;
        tempitem.mktp = (uint)mktp;
        tempitem.gift_cid = -1;
        tempitem.cnt = 1;
        tempitem.buydata = null;

        UIToolTipManager.Instance.ShowShopSecondPad(true, tempitem);
    }

  
}
