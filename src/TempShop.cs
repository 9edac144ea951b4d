/*
 * Holds the data for one shop purchase prompt, such as item, price, count and display text, along
 * with callbacks for buying and closing. The constructor only runs its static delegate, when one
 * is set.
 */
#pragma warning disable 414, 169
using System;
using XLua;






public class TempShop
{
    public uint tpid;
    public uint npcid;
    public bool usegold;
    public int gift_cid;
    public uint cnt;
    public uint mktp;
    public Cross.Variant buydata;
    public System.Action buyCallback;
    public System.Action closeCallback;
    public uint max;
    public uint num;
    public int index;
    public string btnDesc;
    public string _leftcnttxt;
    public int _costmoney;
    public string _moneySpritename;
    public string itemname;
    public string explain;
    public string buyType;

    private static XLua.__Gen_Hotfix_Delegate0 _c__Hitfix0_ctor;
    public TempShop()
    {
        if (_c__Hitfix0_ctor != null)
        {
            _c__Hitfix0_ctor(this);
        }
    }
}
