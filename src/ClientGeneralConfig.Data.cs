/*
 * Loads general.xml into conf and reshapes some nodes once at load: listed elements become maps
 * keyed by an attribute, single nodes become their first element, and combpt_exatt becomes a
 * nested lookup. The getters then read conf directly, mostly finding a child with FindBy by
 * comparing an attribute to the number's string form. When conf or the node is missing, most
 * getters return null, and a few return an empty Variant, array or list, or 0, so callers can skip
 * a null check.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Cross;

/// <summary>
/// 通用配置（general.xml）：读入、缓存字段和按编号查找的部分
/// </summary>
public partial class ClientGeneralConfig : DataConfigBase
{
    private static XLua.__Gen_Hotfix_Delegate0 _c__Hitfix0_ctor = null;

    /// <summary>
    /// 按编号查找的节点：元素名和作键的属性
    /// </summary>
    private static readonly string[,] _keyedNodes = new string[,]
    {
        { "only_show_miss", "id" },
        { "education", "id" },
        { "worldbossDrop", "id" },
        { "pet_pos", "id" },
        { "npcfun", "id" },
        { "tower", "id" },
        { "tranmission", "id" },
        { "ride", "id" },
        { "monori", "id" },
        { "complete_mis_todo", "id" },
        { "collectMon", "id" },
        { "carr", "id" },
        { "sp_vkm_lvl", "id" },
    };

    /// <summary>
    /// 只出现一次、按字典读的节点
    /// </summary>
    private static readonly string[] _singleNodes = new string[] { "ai" };

    protected Variant _npcHelpData;
    protected Variant _npcMarketData;
    protected Variant _npcRanShopData;
    protected Variant _npcGiftData;
    protected Variant _npcTransferData;
    protected Variant _npcMarryData;
    protected Variant _npcPkKingData;
    protected Variant _npcLevelData;
    protected Variant _crossCollisionData;
    protected Variant _npcSingleLevel;
    protected Variant _npcLentry;
    protected Dictionary<uint, object> ShowStnIndexs;
    protected List<string> CacheClockArr;

    protected Variant _achiveData;
    protected Variant _autoMis;
    protected Variant _autoSet;
    protected Variant _bossDieEff;
    protected Variant _broad_boss;
    protected Variant _broad_items;
    protected Variant _broad_mall_items;
    protected Variant _broad_mis_awd;
    protected Variant _buffArr;
    protected Variant _buffDataArr;
    protected Variant _camera;
    protected List<uint> _cloakCoatAvatarList;
    protected List<uint> _cloakEquAvatarList;
    protected Variant _combptConf;
    /// <summary>
    /// Created at field init because _loadConifg writes into it without a null check.
    /// </summary>
    protected Variant _combptExatt = new Variant();
    protected Dictionary<int, int> _comCumComCards;
    protected Variant _defaultSet;
    protected Variant _itemsFeatures;
    protected List<Variant> _lotterys;
    protected Variant _lvlDirIds;
    protected Variant _lvlnodedata;
    protected Variant _mapDropItems;
    protected Dictionary<uint, Variant> _maplimit;
    protected Variant _market;
    protected Variant _misRelate;
    protected List<Variant> _multiLvlInfo;
    protected string[] _negativeAttrArr;
    protected List<Variant> _permanentItemsArr;
    protected Variant _randposConf;
    protected string[] _rateAttrNameArr;
    protected string[] _smithy_needBuy;
    protected Variant _systemdata;
    protected Variant _taskColor;
    protected string[] _thousandArr;
    protected Dictionary<int, Variant> _worldBossData;
    protected List<Variant> _worldmaps;
    protected Dictionary<int, Variant> cloak_convert_compose;
    protected Variant combptConf;
    protected List<int> extra_award;
    protected string[] spMap;

    /// <summary>
    /// 世界地图排序：按 sort 从小到大
    /// </summary>
    protected Comparison<Variant> westHightest = (a, b) => a["sort"]._int.CompareTo(b["sort"]._int);

    /// <summary>
    /// 物品排序：按 sort 从小到大
    /// </summary>
    protected Comparison<Variant> zj = (a, b) => a["sort"]._int.CompareTo(b["sort"]._int);

    /// <summary>
    /// 读入 general.xml
    /// </summary>
    public void _loadConifg(byte[] data)
    {
        // A failed parse returns here, leaving _combptExatt and the other caches as they were.
        conf = XmlToVariant(data);
        if (conf == null)
        {
            return;
        }
        // For each row of _keyedNodes, the element list in conf is replaced by MapBy over that
        // list and key attribute; GetOnlyShowMissObj relies on this when it indexes only_show_miss
        // by the id string.
        for (int i = 0; i < _keyedNodes.GetLength(0); i++)
        {
            string name = _keyedNodes[i, 0];
            if (conf.ContainsKey(name))
            {
                conf[name] = MapBy(conf[name], _keyedNodes[i, 1]);
            }
        }
        // Single nodes such as ai are replaced by their first element, so readers index one
        // dictionary, not a list.
        for (int i = 0; i < _singleNodes.Length; i++)
        {
            if (conf.ContainsKey(_singleNodes[i]))
            {
                conf[_singleNodes[i]] = conf[_singleNodes[i]][0];
            }
        }
        if (conf.ContainsKey("combpt_exatt"))
        {
            // 附加属性战斗力：att 为属性位，grade 为品阶
            _combptExatt.setToIntkeyDct();
            // Builds att then grade then val, e.g. an entry with att 3, grade 2, val 150 gives
            // _combptExatt[3][2] = 150; a repeated att/grade pair keeps the last value read.
            foreach (Variant v in conf["combpt_exatt"]._arr)
            {
                // The inner map for an att is created only the first time that att is seen.
                if (_combptExatt[v["att"]._int] == null)
                {
                    _combptExatt[v["att"]._int] = new Variant();
                    _combptExatt[v["att"]._int].setToIntkeyDct();
                }
                _combptExatt[v["att"]._int][v["grade"]._int] = (Variant)v["val"]._int;
            }
        }
        if (conf.ContainsKey("crossCollision"))
        {
            _formatCrossCollision(conf["crossCollision"]);
        }
        if (conf.ContainsKey("singleLevel"))
        {
            readSingleLevel(conf["singleLevel"]);
        }
        if (conf.ContainsKey("lentry"))
        {
            readLentry(conf["lentry"]);
        }
    }

    /// <summary>
    /// 通用单项配置：&lt;common 名字="值" .../&gt;，没有该项时返回 null
    /// </summary>
    public Variant GetCommonConf(string name)
    {
        if (conf == null || !conf.ContainsKey("common"))
        {
            return null;
        }
        // Reads attributes of the first common element only.
        return conf["common"][0][name];
    }

    /// <summary>
    /// 千分比属性换成百分比数值，其它属性原样
    /// </summary>
    public float ChangeThousandToHundred(string attName, int val)
    {
        initThousand();
        // e.g. a per-mille attribute with val 125 returns 12.5; any other attribute returns 125
        // unchanged.
        if (Array.IndexOf(_thousandArr, attName) > -1)
        {
            return val / 10f;
        }
        return val;
    }

    /// <summary>
    /// 配置里的 html 文字转成界面用的文字：&lt;font color='#rrggbb'&gt;..&lt;/font&gt; 转成 [rrggbb]..[-]，&lt;br&gt; 转成换行
    /// </summary>
    public string TransToSuperText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        // e.g. <font color='#ff0000'>Hi</font><br/> becomes [ff0000]Hi[-] followed by a newline;
        // the quotes are optional, but '#' and exactly six hex digits are required, and the match
        // is case-sensitive, so <BR> or a font tag with other attributes stays as it is.
        text = Regex.Replace(text, "<font\\s+color\\s*=\\s*['\"]?#([0-9a-fA-F]{6})['\"]?\\s*>", "[$1]");
        text = Regex.Replace(text, "</font>", "[-]");
        text = Regex.Replace(text, "<br\\s*/?>", "\n");
        return text;
    }

    /// <summary>
    /// 单人副本分组（经验本、宝石本……按类型依次排列）
    /// </summary>
    public Variant GetSinglelvlInfos(int type)
    {
        if (conf == null || !conf.ContainsKey("singlelvl"))
        {
            return null;
        }
        return conf["singlelvl"];
    }

    /// <summary>
    /// 自动进副本的等级上下限
    /// </summary>
    public Variant GetAutoToLevel(uint ltpid)
    {
        if (conf == null || !conf.ContainsKey("autoToLevel"))
        {
            return null;
        }
        // The level id is matched as text against the ltpid attribute.
        return FindBy(conf["autoToLevel"], "ltpid", ltpid.ToString());
    }

    /// <summary>
    /// 帮派领地相关的悬赏任务
    /// </summary>
    public string[] GetClanLvlRmis(int tp)
    {
        if (conf == null || !conf.ContainsKey("clanLvlRmis"))
        {
            return null;
        }
        Variant item = FindBy(conf["clanLvlRmis"], "tp", tp.ToString());
        if (item == null)
        {
            return null;
        }
        // rmis holds comma-separated task ids, e.g. "101,102" yields two strings, each later used
        // as a language key.
        return item["rmis"]._str.split(",");
    }

    /// <summary>
    /// 每日悬赏（tp 区分普通、日常环）的配置：rmis 为悬赏任务编号
    /// </summary>
    public Variant GetDalyrepTypeRmis(int tp)
    {
        if (conf == null || !conf.ContainsKey("dalyrep"))
        {
            return null;
        }
        return FindBy(conf["dalyrep"], "tp", tp.ToString());
    }

    public List<Variant> getGeneralrichman()
    {
        if (conf == null || !conf.ContainsKey("richman"))
        {
            return null;
        }
        return conf["richman"]._arr;
    }

    /// <summary>
    /// 大富翁第 step 格的配置
    /// </summary>
    public Variant GetRichmanStepInfo(int step)
    {
        List<Variant> richman = getGeneralrichman();
        if (richman == null || richman.Count == 0)
        {
            return null;
        }
        // Searches the info children of the first richman element for id equal to step.
        return FindBy(richman[0]["info"], "id", step.ToString());
    }

    /// <summary>
    /// 技能书在技能栏上显示的技能
    /// </summary>
    public Variant GetBookSkillForIndex(int bkid)
    {
        if (conf == null || !conf.ContainsKey("bookSkill"))
        {
            return null;
        }
        Variant book = FindBy(conf["bookSkill"], "bkid", bkid.ToString());
        if (book == null)
        {
            return null;
        }
        return book["skill"];
    }

    /// <summary>
    /// 按职业、阵营取技能书编号
    /// </summary>
    public string[] getBookListCampId(int tp, int carr, int camp)
    {
        if (conf == null || !conf.ContainsKey("bookList"))
        {
            // An empty array rather than null lets callers loop without checking.
            return new string[0];
        }
        foreach (Variant v in conf["bookList"]._arr)
        {
            // The first matching entry wins; an entry with no camp attribute matches any camp,
            // e.g. tp 1, carr 2 without camp serves both camp 1 and camp 2.
            if (v["tp"]._int == tp && v["carr"]._int == carr && (!v.ContainsKey("camp") || v["camp"]._int == camp))
            {
                return v["bkid"]._str.split(",");
            }
        }
        return new string[0];
    }

    public Variant GetChallengelvl()
    {
        if (conf == null || !conf.ContainsKey("challenge"))
        {
            return null;
        }
        return conf["challenge"][0];
    }

    /// <summary>
    /// 剧情副本（npc 副本）的配置
    /// </summary>
    public Variant GetNpcLevelConf(uint ltpid)
    {
        if (conf == null || !conf.ContainsKey("npcLevel"))
        {
            return null;
        }
        return FindBy(conf["npcLevel"], "ltpid", ltpid.ToString());
    }

    public Variant GetNpcLevelData(uint ltpid, int npcid)
    {
        Variant lvl = GetNpcLevelConf(ltpid);
        if (lvl == null || !lvl.ContainsKey("npc"))
        {
            return null;
        }
        // Two-level lookup: the level by ltpid, then its npc child by npcid; null if either step
        // finds nothing.
        return FindBy(lvl["npc"], "npcid", npcid.ToString());
    }

    /// <summary>
    /// 任务追踪里推荐挂机的链接
    /// </summary>
    public Variant GetAutogameLinks()
    {
        if (conf == null || !conf.ContainsKey("autogameLinks"))
        {
            // Returns an empty Variant, not null, when the node is absent; GetMisTrackShowLevel
            // does the same.
            return new Variant();
        }
        return conf["autogameLinks"][0]["link"];
    }

    /// <summary>
    /// 任务追踪里显示的副本（id、开放等级）
    /// </summary>
    public Variant GetMisTrackShowLevel()
    {
        if (conf == null || !conf.ContainsKey("misTrackShowLevel"))
        {
            return new Variant();
        }
        return conf["misTrackShowLevel"][0]["level"];
    }

    public Variant GetMisAction(int misid)
    {
        if (conf == null || !conf.ContainsKey("misAction"))
        {
            return null;
        }
        return FindBy(conf["misAction"], "id", misid.ToString());
    }

    public Variant GetMisLinksById(int misid)
    {
        if (conf == null || !conf.ContainsKey("misLinks"))
        {
            return null;
        }
        return FindBy(conf["misLinks"], "id", misid.ToString());
    }

    public Variant GetOnlyShowMissObj(int misid)
    {
        if (conf == null || !conf.ContainsKey("only_show_miss"))
        {
            return null;
        }
        // Direct indexing works because _loadConifg already keyed only_show_miss by id.
        return conf["only_show_miss"][misid.ToString()];
    }

    /// <summary>
    /// 日常任务的排列顺序
    /// </summary>
    public List<int> GetDmisSort()
    {
        // Ids come out in the order of the dmis elements in the file; the list is empty when the
        // node is absent.
        List<int> sort = new List<int>();
        if (conf == null || !conf.ContainsKey("dmis"))
        {
            return sort;
        }
        foreach (Variant v in conf["dmis"]._arr)
        {
            sort.Add(v["id"]._int);
        }
        return sort;
    }

    /// <summary>
    /// 日常任务的开放等级
    /// </summary>
    public int GetDmisLimitLvl(int id)
    {
        // Both a missing node and an unknown id give 0.
        if (conf == null || !conf.ContainsKey("dmis"))
        {
            return 0;
        }
        Variant v = FindBy(conf["dmis"], "id", id.ToString());
        if (v == null)
        {
            return 0;
        }
        return v["lvl"]._int;
    }
}
