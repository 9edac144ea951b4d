using System;
using System.Collections.Generic;
using System.Text;
using Cross;

public class UIUtility
{
    // set when the player starts auto play; the auto play state clears it when it takes over
    public static bool beginAutoGame;

    // NGUI colour of each item quality (0 and 1 white, 2 green, 3 blue, 4 purple, 5 orange, 6 red)
    private static readonly string[] qualColors = { "ffffff", "ffffff", "2c7400", "0096ff", "c800ff", "ff8a00", "ff0000" };

    /// <summary>
    /// seconds as a count-down: "hh:mm:ss" (or "mm:ss" without hours) when isNum, else "1时2分3秒" with the units of the language table
    /// </summary>
    public static string get_time(uint time, bool showHour = true, bool isNum = false)
    {
        uint hour = showHour ? time / 3600 : 0;
        uint min = (time - hour * 3600) / 60;
        uint sec = time % 60;
        if (isNum)
        {
            if (showHour)
            {
                return hour.ToString("d2") + ":" + min.ToString("d2") + ":" + sec.ToString("d2");
            }
            return min.ToString("d2") + ":" + sec.ToString("d2");
        }
        StringBuilder sb = new StringBuilder();
        if (hour > 0)
        {
            sb.Append(hour).Append(SystemManager.database.GetLanguagePark("time", "hour"));
        }
        if (min > 0)
        {
            sb.Append(min).Append(SystemManager.database.GetLanguagePark("time", "min"));
        }
        if (sec > 0)
        {
            sb.Append(sec).Append(SystemManager.database.GetLanguagePark("time", "sec"));
        }
        return sb.ToString();
    }

    public static string strGetFormatTime(DateTime time)
    {
        return time.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// NGUI colour tag of an item quality, put before the item's name (callers of both forms put it before a text)
    /// </summary>
    public static string GetItemColorbyQual(int qual, bool isTag = true)
    {
        if (qual < 0)
        {
            qual = 0;
        }
        if (qual >= qualColors.Length)
        {
            qual = qualColors.Length - 1;
        }
        return "[" + qualColors[qual] + "]";
    }

    /// <summary>
    /// a number written with the symbols of a picture font: every character c becomes prefix + c
    /// </summary>
    public static string ConvertToSpecNum(string num, string prefix)
    {
        if (string.IsNullOrEmpty(num))
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < num.Length; i++)
        {
            sb.Append(prefix).Append(num[i]);
        }
        return sb.ToString();
    }

    public static string ConvertToJSON(Dictionary<string, string> data)
    {
        StringBuilder sb = new StringBuilder("{");
        bool first = true;
        foreach (KeyValuePair<string, string> kv in data)
        {
            if (!first)
            {
                sb.Append(",");
            }
            first = false;
            sb.Append("\"").Append(EscapeJson(kv.Key)).Append("\":\"").Append(EscapeJson(kv.Value)).Append("\"");
        }
        sb.Append("}");
        return sb.ToString();
    }

    private static string EscapeJson(string s)
    {
        if (s == null)
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder();
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ')
                    {
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        sb.Append(c);
                    }
                    break;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// name of a career ({carr, camp, carrlvl})
    /// </summary>
    public static string DecodeCarrNew(Variant data)
    {
        if (data == null || !data.ContainsKey("carr"))
        {
            return string.Empty;
        }
        return SystemManager.database.GetLanguagePark("carr", "carr_" + data["carr"]._str);
    }

    /// <summary>
    /// text of the language table with the html-like marks of the old client turned into NGUI marks
    /// </summary>
    public static string GetHtmlText(string group, string key)
    {
        string text = SystemManager.database.GetLanguagePark(group, key);
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder();
        int i = 0;
        while (i < text.Length)
        {
            if (text[i] == '<')
            {
                int end = text.IndexOf('>', i);
                if (end < 0)
                {
                    sb.Append(text, i, text.Length - i);
                    break;
                }
                string tag = text.Substring(i + 1, end - i - 1).Trim();
                string lower = tag.ToLower();
                if (lower == "br" || lower == "br/" || lower == "br /")
                {
                    sb.Append("\n");
                }
                else if (lower.StartsWith("font"))
                {
                    int c = lower.IndexOf("color");
                    int h = c >= 0 ? tag.IndexOf('#', c) : -1;
                    if (h >= 0 && h + 7 <= tag.Length)
                    {
                        sb.Append("[").Append(tag.Substring(h + 1, 6)).Append("]");
                    }
                    else
                    {
                        sb.Append("[ffffff]");
                    }
                }
                else if (lower == "/font")
                {
                    sb.Append("[-]");
                }
                i = end + 1;
            }
            else
            {
                sb.Append(text[i]);
                i++;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// text of the language table with the "\n" written in it turned into line breaks
    /// </summary>
    public static string tansformTxt(string group, string key)
    {
        string text = SystemManager.database.GetLanguagePark(group, key);
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        return text.Replace("\\n", "\n");
    }

    /// <summary>
    /// combat points of a set of attributes, each weighted by the general config's <combpt attname per> rows
    /// </summary>
    public static int GetAttToCombpt(Dictionary<string, int> atts, RoleInfo role)
    {
        Variant weights = LoadConfigManager.clientGeneralConfig.GetCombptConf();
        if (atts == null || weights == null)
        {
            return 0;
        }
        double sum = 0;
        foreach (KeyValuePair<string, int> kv in atts)
        {
            if (weights.ContainsKey(kv.Key))
            {
                sum += kv.Value * weights[kv.Key]._double;
            }
        }
        return (int)sum;
    }

    /// <summary>
    /// combat points of an equipment: the attributes of its template
    /// </summary>
    public static int GetCombpt(EquipInfo eqp)
    {
        if (eqp == null)
        {
            return 0;
        }
        Variant item = LoadConfigManager.svrItemConfig.get_item_conf(eqp.tpid);
        if (item == null || !item.ContainsKey("conf") || !item["conf"].ContainsKey("att"))
        {
            return 0;
        }
        Variant att = item["conf"]["att"];
        if (att.isArr && att.Count > 0)
        {
            att = att[0];
        }
        Dictionary<string, int> atts = new Dictionary<string, int>();
        foreach (string key in att.StrKeys)
        {
            atts[key] = att[key]._int;
        }
        return GetAttToCombpt(atts, PlayerManager.characterInfo);
    }

    /// <summary>
    /// the awards of an award entry as one list of {tpid, cnt} / {gld} / {bndyb} / {exp}
    /// </summary>
    public static Variant GetAwardItems(Variant award)
    {
        Variant list = new Variant();
        if (award == null)
        {
            return list;
        }
        if (award.isArr)
        {
            for (int i = 0; i < award.Count; i++)
            {
                Variant sub = GetAwardItems(award[i]);
                for (int j = 0; j < sub.Count; j++)
                {
                    list.pushBack(sub[j]);
                }
            }
            return list;
        }
        string[] money = { "gld", "bndyb", "yb", "exp" };
        for (int i = 0; i < money.Length; i++)
        {
            if (award.ContainsKey(money[i]) && award[money[i]]._int > 0)
            {
                Variant v = new Variant();
                v[money[i]] = award[money[i]]._int;
                list.pushBack(v);
            }
        }
        if (award.ContainsKey("tpid"))
        {
            Variant v = new Variant();
            v["tpid"] = award["tpid"]._int;
            v["cnt"] = award.ContainsKey("cnt") ? award["cnt"]._int : 1;
            list.pushBack(v);
        }
        string[] lists = { "itm", "eqp" };
        for (int k = 0; k < lists.Length; k++)
        {
            if (!award.ContainsKey(lists[k]))
            {
                continue;
            }
            Variant items = award[lists[k]];
            for (int i = 0; i < items.Count; i++)
            {
                Variant v = new Variant();
                Variant it = items[i];
                v["tpid"] = it.ContainsKey("tpid") ? it["tpid"]._int : it["id"]._int;
                v["cnt"] = it.ContainsKey("cnt") ? it["cnt"]._int : 1;
                list.pushBack(v);
            }
        }
        return list;
    }

    /// <summary>
    /// the skill's description for a level, from the skill language table (skill id and level)
    /// </summary>
    public static string GetContentSkill(skillsInfo o, int lvl, Variant skillConf, bool isNext)
    {
        if (o == null)
        {
            return string.Empty;
        }
        string desc = SystemManager.database.GetLanguagePark("skilldesc", o.skid + "_" + lvl);
        if (string.IsNullOrEmpty(desc))
        {
            desc = SystemManager.database.GetLanguagePark("skilldesc", o.skid.ToString());
        }
        return desc;
    }

    /// <summary>
    /// the links of the equipment chain (strengthen, inlay, soul) the player can open: the "chainsystem" entries of the general config
    /// </summary>
    public static Variant GetChainSystemConf(RoleInfo role)
    {
        Variant conf = LoadConfigManager.clientGeneralConfig.GetCommonConf("chainsystem");
        if (conf == null)
        {
            return null;
        }
        if (conf.ContainsKey("chain"))
        {
            return conf["chain"];
        }
        return conf;
    }

    /// <summary>
    /// what entering a level costs once its free entries are used: {cost_tp, cnt, str}
    /// </summary>
    public static Variant GetLevelCostTp(uint tpid, uint diff)
    {
        Variant lvl = LoadConfigManager.svrLevelConfig.get_level_data(tpid);
        if (lvl == null || !lvl.ContainsKey("cost_tp"))
        {
            return null;
        }
        Variant costs = lvl["cost_tp"];
        for (int i = 0; i < costs.Count; i++)
        {
            Variant c = costs[i];
            if (c.ContainsKey("diff") && c["diff"]._uint != diff)
            {
                continue;
            }
            Variant result = new Variant();
            result["cost_tp"] = c.ContainsKey("tp") ? c["tp"]._uint : c["cost_tp"]._uint;
            result["cnt"] = c.ContainsKey("cnt") ? c["cnt"]._uint : 1u;
            uint itemTpid = c.ContainsKey("tpid") ? c["tpid"]._uint : 0u;
            result["str"] = itemTpid > 0 ? SystemManager.database.GetLanguagePark("itemname", itemTpid.ToString()) : string.Empty;
            return result;
        }
        return null;
    }

    /// <summary>
    /// the items the market buys back from the player, by item template id
    /// </summary>
    public static Variant get_market_data_sell()
    {
        Variant conf = LoadConfigManager.svrMarketConfig.conf;
        if (conf == null || !conf.ContainsKey("sell"))
        {
            return null;
        }
        Variant sell = conf["sell"];
        if (sell.isArr && sell.Count > 0 && !sell[0].ContainsKey("tpid"))
        {
            return sell[0];
        }
        if (sell.isArr)
        {
            Variant byTpid = new Variant();
            for (int i = 0; i < sell.Count; i++)
            {
                byTpid[sell[i]["tpid"]._str] = sell[i];
            }
            return byTpid;
        }
        return sell;
    }
}
