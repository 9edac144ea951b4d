/*
 * Drives three equipment chain tip buttons (strengthen, inlay, soul) on a bag panel.
 * CreateChainTile turns a Variant list into BagLinkTipInfo entries and keeps the list and role for
 * later clicks. It greys each button's sprite when the role's level is below that entry's needlvl.
 * A click maps the button to an index into that list, builds tip text from the role's total
 * equipment levels and the server tier tables, and passes the result to UIToolTipManager. For an
 * unlocked chain the text is a marker-delimited string that Search_string splits back into
 * BagLinkInfo fields. GetChainTipsText sets _notopen, so it must run before that flag is read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cross;
using XLua;
using Mogo.Util;

public class BagLinkTips : MonoBehaviour 
{
    #region
    public GameObject StrengthenTip;
    public GameObject InlayTip;
    public GameObject SoulTip;
    public UISprite StrengthenBg;
    public UISprite InlayBg;
    public UISprite SoulBg;
    /// <summary>
    /// Entries kept in payload order. Clicks index this list by position (0, 1, 2), not by each
    /// entry's id, so the payload must list the chains in button order.
    /// </summary>
    private List<BagLinkTipInfo> _TipDatas;
    /// <summary>
    /// Titles indexed by the same 0..2 click index that picks the entry from _TipDatas.
    /// </summary>
    private string[] TitleStrs;
    /// <summary>
    /// Sprite name chosen for each chain, keyed "streng", "inlay" or "soul". It is filled by
    /// _setData.
    /// </summary>
    private Dictionary<string, string> IconName;   
    /// <summary>
    /// When false, OnClickChain passes otherinfo so the tip shows that role's chain data instead of
    /// the local player's.
    /// </summary>
    private bool _isself;
    private RoleInfo otherinfo;
    /// <summary>
    /// Last clicked position. HandleChainSystemMouseCallBack reads it for the title and for
    /// ShowBagLinkInfos.
    /// </summary>
    private int index;
    /// <summary>
    /// Set by GetChainTipsText: true when the role's level is below the entry's needlvl, false
    /// otherwise.
    /// </summary>
    private bool _notopen;
    private int curlevel;  
    #endregion

    public BagLinkTips()
    {
        TitleStrs = new string[] { "强化连锁", "镶嵌连锁", "附魂连锁" };
        IconName = new Dictionary<string, string>();
       
        _isself = true;
        index = -1;
    }
    
    public void Awake()
    {
        // All three buttons share one handler, which tells them apart by GameObject name.
        UIEventListener.Get(StrengthenTip).onClick += OnClickChain;
        UIEventListener.Get(InlayTip).onClick += OnClickChain;
        UIEventListener.Get(SoulTip).onClick += OnClickChain;
    }

    /// <summary>
    /// Uses the indexer, so a key that _setData did not add (a chain id absent from the payload)
    /// throws KeyNotFoundException instead of returning empty.
    /// </summary>
    public string GetIcon(string s)
    {
        if (IconName != null)
        {
            return IconName[s];
        }
        return string.Empty;
    }
    
    public void CreateChainTile(Variant tileDataArray, RoleInfo selfPlayer, bool isself)
    {
        // A null or empty payload leaves the previous list, role and sprites untouched.
        if (tileDataArray == null || tileDataArray.Count == 0)
        {
            return;
        }
        otherinfo = new RoleInfo();
        _TipDatas = new List<BagLinkTipInfo>();
        // A fresh dictionary on each call keeps the Adds in _setData from colliding with keys left
        // by an earlier call.
        IconName = new Dictionary<string, string>();
        for (int i = 0; i < tileDataArray.Count; i++)
        {
            BagLinkTipInfo st = new BagLinkTipInfo();

            Variant var = tileDataArray[i];
            st.id = var["id"]._int;
            st.name = var["name"]._str;
            st.needlvl = var["needlvl"]._int;
            st.tipswidth = var["tipswidth"]._int;
            st.icon = var["icon"]._str;
            _TipDatas.Add(st);
        }

        otherinfo = selfPlayer;
        _isself = isself;
        _setData(_TipDatas, selfPlayer);
    }

    private void _setData(List<BagLinkTipInfo> data, RoleInfo selfPlayer)
    {
        if (data == null || data.Count == 0)
        {
            return;
        }
        for (int i = 0; i < data.Count; i++)
        {
            // Ids other than 0, 1 and 2, including the default -999, change no sprite. A second
            // entry with the same id makes Dictionary.Add throw.
            if (data[i].id == 0)
            {                
                // Example: needlvl 30 with role level 25 gives the grey sprite, while role level
                // 30 gives the entry's own icon.
                if (data[i].needlvl > selfPlayer.level)
                {
                    StrengthenBg.spriteName = "streng_grey";
                }
                else
                {
                    StrengthenBg.spriteName = data[i].icon;
                }
                IconName.Add("streng", StrengthenBg.spriteName);
            }
            else if (data[i].id == 1)
            {
                if (data[i].needlvl > selfPlayer.level)
                {
                    InlayBg.spriteName = "inlay_grey";
                }
                else
                {
                    InlayBg.spriteName = data[i].icon;
                }
                IconName.Add("inlay", InlayBg.spriteName);
            }
            else if (data[i].id == 2)
            {
                if (data[i].needlvl > selfPlayer.level)
                {
                    SoulBg.spriteName = "soul_grey";
                }
                else
                {
                    SoulBg.spriteName = data[i].icon;
                }
                IconName.Add("soul", SoulBg.spriteName);
            }
        }
    }

    public void OnClickChainStrengthen()
    {
        // These three entry points always pass a null role, so they show the local player's data
        // even when another role is being viewed.
        index = 0;
        if (_TipDatas == null || _TipDatas.Count == 0)
        {
            return;
        }
        HandleChainSystemMouseCallBack(_TipDatas[index], null);
        
    }

    public void OnClickChainInlay()
    {        
        index = 1;
        if (_TipDatas == null || _TipDatas.Count == 0)
        {
            return;
        }
        HandleChainSystemMouseCallBack(_TipDatas[index], null);
        
    }

    public void OnClickChainSoul()
    {
        index = 2;
        if (_TipDatas == null || _TipDatas.Count == 0)
        {
            return;
        }
        HandleChainSystemMouseCallBack(_TipDatas[index], null);

    }

    public void OnClickChain(GameObject go)
    {
        index = -1;
        // The objects must be named exactly as below for a click to map to an entry.
        switch (go.name)
        {
            case "StrengthenTip": index = 0; break;
            case "InlayTip": index = 1; break;
            case "SoulTip": index = 2; break;
            default: index = -1; break;
        }
        if (_TipDatas == null || _TipDatas.Count == 0)
        {
            return;
        }
        if (_isself)
        { 
            HandleChainSystemMouseCallBack(_TipDatas[index], null);
        }
        else
        {           
            HandleChainSystemMouseCallBack(_TipDatas[index], otherinfo);
        }     
    }
    //开启各系统Tips
    private void HandleChainSystemMouseCallBack(BagLinkTipInfo tile, RoleInfo _roleinfo = null)
    {
        if (tile == null)
        {
            return;
        }
        // A null role means the local player's chain info is shown.
        if (_roleinfo == null)
        {
            //自己的连锁tips信息
            _roleinfo = PlayerManager.characterInfo;
        }

        // Always asks for the untitled self form, which is the marker-delimited string. The call
        // also sets _notopen, which is read just below.
        string text = GetChainTipsText(_roleinfo, tile, false, true);

        // Empty text means tile data, role or server config was missing, so no tooltip is shown.
        if (text == string.Empty)
        {
            return;
        }
        //未达到开启的等级
        if (_notopen == true)
        {
            // Locked chain: the plain text is passed through with needlvl and no BagLinkInfo.
            UIToolTipManager.Instance.ShowBagLinkInfos(index, TitleStrs[index], null, true, tile.needlvl, text);
        }
        //达到开启等级
        else
        {
            //保存返回的信息
            BagLinkInfo _baglinktip = new BagLinkInfo();
            
            // Example: "cur12curAtt+5\nnext20nextAtt+8\nend" yields curlevel "12", curAtt "+5\n",
            // nextlevel "20" and nextAtt "+8\n".
            _baglinktip.curlevel = Search_string(text, "cur", "curAtt");
            _baglinktip.curAtt = Search_string(text, "curAtt", "next");
            _baglinktip.nextlevel = Search_string(text, "next", "nextAtt");
            _baglinktip.nextAtt = Search_string(text, "nextAtt", "end");
            UIToolTipManager.Instance.ShowBagLinkInfos(index, TitleStrs[index], _baglinktip, true, tile.needlvl, string.Empty);
        }
    }

    private string Search_string(string s, string s1, string s2)
    {
        // Returns the text between the first s1 and the next s2 after it. If either marker is
        // missing, the whole string comes back. Example: "cur12curAtt…" with "cur" and "curAtt"
        // gives t=3, r=5, so the result is "12".
        int t = s.IndexOf(s1, 0) + s1.Length;
        int r = s.IndexOf(s2, t);

        if (s.IndexOf(s1, 0) == -1 || r == -1)
        {
            return s;
        }
        return s.Substring(t, r - t);
    }

    /// <summary>
    /// 得到连锁tips显示的信息
    /// </summary>
    /// <param name="selfplayer">玩家个人信息</param>
    /// <param name="tiledata">玩家连锁按钮数据</param>
    /// <param name="hasTitle">是否带标题</param>
    /// <param name="isSelf">是否点击自己的</param>
    /// <returns>返回连锁tip文本</returns>
    private string GetChainTipsText(RoleInfo selfplayer, BagLinkTipInfo tiledata, bool hasTitle, bool isSelf)
    {

        if (tiledata == null || tiledata.name == null)
        {
            return string.Empty;
        }

        if (selfplayer == null)
        {
            return string.Empty;
        }
        //获取服务器配置表
        SvrItemsConfig svrConfig = LoadConfigManager.svrItemConfig;

        if (svrConfig == null)
        {
            return string.Empty;
        }
               
        string tempstr = string.Empty;

        // Reset on each call that gets this far, so a locked result from an earlier click does not
        // carry over.
        _notopen = false;

        //若未达到开启的等级
        if (selfplayer.level < tiledata.needlvl)
        {                    
            // The locked text is picked by chain name and then formatted with needlvl. A name
            // outside the three leaves it empty before formatting.
            if (tiledata.name == "streng")
            {
                tempstr = SystemManager.database.GetLanguagePark("qianghua", "1");
            }
            else if (tiledata.name == "inlay")
            {
                tempstr = SystemManager.database.GetLanguagePark("xiangqian", "1");
            }
            else if (tiledata.name == "soul")
            {
                tempstr = SystemManager.database.GetLanguagePark("fushu", "1");
            }
            tempstr = DebugTrace.Printf(tempstr, tiledata.needlvl.ToString());
           _notopen = true;
            return tempstr;
        }
        _notopen = false;
        string strAll = string.Empty;
        string curson = string.Empty;
        string nextson = string.Empty;
        string curlv = string.Empty;
        string curatt = string.Empty;
        string nextatt = string.Empty;
        string nextlv = string.Empty;
        string goaldesc = string.Empty;
        
        string typename = string.Empty;
        // Localized chain type name, reused in every message built below.
        typename = SystemManager.database.GetLanguagePark("mdlg_chainfo", "tips_type_" + tiledata.name);

        if (hasTitle)
        {            
            curson = SystemManager.database.GetLanguagePark("mdlg_chainfo", "tips_hastitle");
            curson = DebugTrace.Printf(curson, typename, typename);
        }
        else
        {
            curson = string.Empty;
        }
        
        // Config of the tier after the role's current one. Null means no next tier was found.
        Variant nextConf = getChainServerConfig(selfplayer, tiledata.name);
        
        if (nextConf != null)
        {          
            goaldesc = getChainGoalDesc(tiledata.name, typename, selfplayer, nextConf);
            curatt = getChainAttributeString(nextConf);

            // nextlv is the next tier's "min" total level, and curlv is the role's matching total
            // level.
            if (tiledata.name == "streng")
            {
                nextlv = nextConf["min"]._str;              
                curlv = selfplayer.eqp_flvl_total_lvl.ToString();
            }

            else if (tiledata.name == "inlay")
            {
                nextlv = nextConf["min"]._str;
                curlv = selfplayer.eqp_stone_total_lvl.ToString();
            }

            else if(tiledata.name == "soul")
            {
                nextlv = nextConf["min"]._str;
                curlv = selfplayer.eqp_fh_total_lvl.ToString();
            }            
        }
        else
        {
            // No next tier: nextConf is replaced by the current tier's config and the next-level
            // slot stays empty. The congratulation text goes into the nextAtt slot, so the tooltip
            // shows the current bonuses plus that message.
            if (tiledata.name == "streng")
            {
                nextConf = svrConfig.get_eqp_flvl_total_lvl_conf((int)selfplayer.eqp_flvl_total_lvl);
                curlv = selfplayer.eqp_flvl_total_lvl.ToString();
            }

            else if (tiledata.name == "inlay")
            {
                nextConf = svrConfig.get_eqp_stone_total_lvl_conf((int)selfplayer.eqp_stone_total_lvl);
                curlv = selfplayer.eqp_stone_total_lvl.ToString();
            }

            else if (tiledata.name == "soul")
            {
                nextConf = svrConfig.get_eqp_fh_total_lvl_conf((int)selfplayer.eqp_fh_total_lvl);
                curlv = selfplayer.eqp_fh_total_lvl.ToString();
            }
            
            nextlv = string.Empty;            
            curson = SystemManager.database.GetLanguagePark("mdlg_chainfo", "tips_congratulation");
            curson = DebugTrace.Printf(curson, typename);
            curatt = getChainAttributeString(nextConf);           
            strAll = "cur" + curlv + "curAtt" + curatt + "next" + nextlv + "nextAtt" + curson + "end";
            return strAll;
        }
        
        // The current tier is looked up again to show its own attributes next to the next tier's.
        Variant curConf = getChainCurrentServerConfig(svrConfig, selfplayer, tiledata.name);
       
        if (curConf != null && curConf["id"] != null)
        {
            nextson = SystemManager.database.GetLanguagePark("mdlg_chainfo", "tips_cur_att");
            // The tier id is turned into a numeral word by NumberToChar for display.
            nextson = DebugTrace.Printf(nextson, typename, NumberToChar(curConf["id"]._int));
            nextatt = getChainAttributeString(curConf);
        }

        if (isSelf)
        {
            // Self form: the curAtt segment holds the current tier's attributes (nextatt) and the
            // nextAtt segment holds the next tier's (curatt). If the role has no current tier,
            // curAtt is empty.
            strAll = "cur" + curlv + "curAtt" + nextatt + "next" + nextlv + "nextAtt" + curatt + "end";
        }

        else
        {
            // Other-role form: plain text without markers. It falls back to a no-chain message
            // when neither part was built.
            strAll = nextson + nextatt;
            if (strAll == string.Empty)
            {
                strAll = SystemManager.database.GetLanguagePark("mdlg_chainfo", "tips_nochain_add");
                strAll = DebugTrace.Printf(strAll, typename);
            }
        }

        return strAll;
    }

    //返回当前服务器配置
    private Variant getChainCurrentServerConfig(SvrItemsConfig svrItemConf, RoleInfo selfplayer, string type)
    {
        Variant curConf = null;

        // Picks one of the three tier tables by chain name and looks up the role's total level. An
        // unknown name returns null.
        if (type == "streng")
        {
            curConf = svrItemConf.get_eqp_flvl_total_lvl_conf((int)selfplayer.eqp_flvl_total_lvl);
        }

        else if (type == "inlay")
        {
            curConf = svrItemConf.get_eqp_stone_total_lvl_conf((int)selfplayer.eqp_stone_total_lvl);
        }

        else if (type == "soul")
        {
            curConf = svrItemConf.get_eqp_fh_total_lvl_conf((int)selfplayer.eqp_fh_total_lvl);
        }

        return curConf;
    }
    //返回服务器配置
    private Variant getChainServerConfig(RoleInfo selfplayer, string type)
    {
        // Finds the role's current tier by total level, then asks for tier id+1, or tier 1 when
        // there is no current tier. Example: current tier id 3 leads to a lookup of tier 4.
        Variant curConf = null;
        Variant nextConf = null;
        if (selfplayer == null)
        {
            selfplayer = PlayerManager.characterInfo;
        }
        SvrItemsConfig svrItemConf = LoadConfigManager.svrItemConfig;
        if (type == "streng")
        {
            curConf = svrItemConf.get_eqp_flvl_total_lvl_conf((int)selfplayer.eqp_flvl_total_lvl);
            if (curConf == null || curConf["id"] == null)
            {
                nextConf = svrItemConf.get_next_eqp_flvl_total_lvl_conf(1);
            }
            else
                nextConf = svrItemConf.get_next_eqp_flvl_total_lvl_conf(curConf["id"]._int + 1);
        }

        else if (type == "inlay")
        {
            curConf = svrItemConf.get_eqp_stone_total_lvl_conf((int)selfplayer.eqp_stone_total_lvl);
           
            if (curConf == null || curConf["id"] == null)
            {
                nextConf = svrItemConf.get_next_eqp_stone_total_lvl_conf(1);
            }
            else
                nextConf = svrItemConf.get_next_eqp_stone_total_lvl_conf(curConf["id"]._int + 1);
        }

        else if (type == "soul")
        {
            curConf = svrItemConf.get_eqp_fh_total_lvl_conf((int)selfplayer.eqp_fh_total_lvl);
            
            if (curConf == null || curConf["id"] == null)
            {
                 nextConf = svrItemConf.get_next_eqp_fh_total_lvl_conf(1);
            }
            else
                nextConf = svrItemConf.get_next_eqp_fh_total_lvl_conf(curConf["id"]._int + 1);            
        }

        return nextConf;
    }

    //返回tips目标
    private string getChainGoalDesc(string type, string typeName, RoleInfo selfPlayer, Variant serverConf)
    {
        // Builds a "current tier" text followed by a "reach" text. The second is filled with the
        // type name, the next tier's min, the role's current total and the next tier's min again.
        if (type == null || typeName == null || selfPlayer == null || serverConf == null)
        {
            return string.Empty;
        }
        uint id = 0;
        string chain = string.Empty;
        string chainDesc = string.Empty;
        string cur = SystemManager.database.GetLanguagePark("mdlg_chainfo", "tips_desc_cur");//当前
        string reach = SystemManager.database.GetLanguagePark("mdlg_chainfo", "tips_desc_reach");
        uint curlv = 0;
        uint nextlv = 0;

        if (type == "streng")
        {
            curlv = selfPlayer.eqp_flvl_total_lvl;
            nextlv = serverConf["min"]._uint;
        }

        else if (type == "inlay")
        {
            curlv = selfPlayer.eqp_stone_total_lvl;
            nextlv = serverConf["min"]._uint;
        }

        else if (type == "soul")
        {
            curlv = selfPlayer.eqp_fh_total_lvl;
            nextlv = serverConf["min"]._uint;
        }

        id = serverConf["id"]._uint;
        // The tier id is shown as a numeral word from NumberToChar.
        chain = NumberToChar((int)id);
        
        chainDesc = DebugTrace.Printf(cur, chain) + DebugTrace.Printf(reach, typeName, nextlv.ToString(), curlv.ToString(), nextlv.ToString());
        return chainDesc;
    }

    /// <summary>
    /// 将数 转换为中文
    /// </summary>
    /// <param name="num">数字可大于10</param>
    /// <returns>中文</returns>
    public string NumberToChar(int num)
    {
        // Negative input gives an empty string.
        if (num < 0)
        {
            return string.Empty;
        }
        string str = string.Empty;

        List<string> dataList = new List<string>();
        // Language entries tips_level_0 through tips_level_10 give the words for 0 to 10. Entry 10
        // also serves as the tens word in the compound cases below.
        for (int i = 0; i < 11; i++)
        {
            dataList.Add(SystemManager.database.GetLanguagePark("mdlg_chainfo", "tips_level_" + i));
        }

        // Values 0 to 10 map directly to their entry.
        if (num <= 10)
        {
            str = dataList[num];
            return str;
        }

        //如果是十几
        if (num < 20 && num > 0)
        {
            str = dataList[10] + dataList[num % 10];
            return str;
        }

        // Example: 30 becomes entry 3 followed by entry 10.
        if ((num % 10) == 0) //如果是10，20，30等
        {
            str = dataList[num / 10] + dataList[10];
            return str;
        }

        // Example: 23 becomes entry 2, entry 10, then entry 3.
        str = dataList[num / 10] + dataList[10] + dataList[num % 10];

        return str;
    }
        

    /// <summary>
    /// Attribute keys in display order, loaded once and reused for the component's lifetime.
    /// </summary>
    private string[] cacheorderStr;

    private string getChainAttributeString(Variant servConf)
    {     
        string curdata = string.Empty;

        if (servConf == null)
        {
            return string.Empty;
        }
        if (cacheorderStr == null)
        {
            // Comma-separated key list from the client config entry "chain_att_order".
            cacheorderStr = LoadConfigManager.clientGeneralConfig.GetCommonConf("chain_att_order")._str.split(",");
        }
        
        string str = string.Empty;

        for (int i = 0; i < cacheorderStr.Length; i++)
        {
            str = cacheorderStr[i];
            
            // Only keys present in the first element of the tier's "att" list are shown, in the
            // cached order. Example: order "x,y" with att[0] holding only y:12 gives one line, y's
            // localized name formatted with "+12".
            if (servConf["att"][0].ContainsKey(str))
            {
                string zh = SystemManager.database.GetLanguagePark("base_attr_name", str);
                string s = DebugTrace.Printf(zh, "+" + (string)servConf["att"][0][str]);
                // Each attribute ends with a newline, so the tooltip lists one attribute per line.
                curdata = curdata + s + "\n";
            }
        }
        return curdata;
    }
}

/// <summary>
/// One chain entry parsed from the payload. The -999 defaults match none of the ids 0 to 2 that
/// _setData handles.
/// </summary>
public class BagLinkTipInfo
{
    public int id;
    public int needlvl;
    public string name;
    public int tipswidth;
    public string icon;

    public BagLinkTipInfo()
    {
        id = -999;
        needlvl = -999;
        name = string.Empty;
        icon = string.Empty;
    }
}

/// <summary>
/// Segments split out of the marker-delimited tip text for ShowBagLinkInfos.
/// HandleChainSystemMouseCallBack fills the four level and attribute fields.
/// </summary>
public class BagLinkInfo
{
    public string curlevel;
    public string curAtt;

    public string nextlevel;
    public string nextAtt;

    public string curtitle;
}
