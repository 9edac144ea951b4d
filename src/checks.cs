/*
 * Evaluates attribute conditions stored as Variants: each condition names a key in a data Variant
 * and may bound its numeric value by min, max or equal. A condition list passes only when every
 * element passes, and a single non-array condition is checked alone. Role checks feed
 * RoleInfo.getChecksData into this, while equipment checks build a data Variant for each worn item
 * from its tpid, flvl and item config, count the matches, and compare that count with a required
 * cnt.
 */
using Cross;

//条件检查(attchk)：每个条件为 {name:属性名, min, max, equal}，全部满足才通过
public class checks
{
    //单个条件转成 {属性名: 条件}
    public static Variant ChkToObj(Variant chk)
    {
        Variant obj = new Variant();
        if (chk != null && chk.ContainsKey("name"))
        {
            obj[chk["name"]._str] = chk;
        }
        return obj;
    }

    private static bool checkValue(Variant chk, Variant data)
    {
        // A condition without a name imposes nothing and passes, whereas a named key missing from
        // data fails.
        if (chk == null || !chk.ContainsKey("name"))
        {
            return true;
        }
        string name = chk["name"]._str;
        if (data == null || !data.ContainsKey(name))
        {
            return false;
        }
        // Example: value 5 with min 3 and max 10 passes, but equal 4 fails it.
        double value = data[name]._double;
        if (chk.ContainsKey("min") && value < chk["min"]._double)
        {
            return false;
        }
        if (chk.ContainsKey("max") && value > chk["max"]._double)
        {
            return false;
        }
        if (chk.ContainsKey("equal") && value != chk["equal"]._double)
        {
            return false;
        }
        return true;
    }

    //条件列表(或单个条件)是否全部满足
    public bool config_util_attchk(Variant attchk, Variant data)
    {
        if (attchk == null)
        {
            return true;
        }
        if (attchk.isArr)
        {
            // An empty array passes, since no element can fail.
            for (int i = 0; i < attchk._arr.Count; i++)
            {
                if (!checkValue(attchk._arr[i], data))
                {
                    return false;
                }
            }
            return true;
        }
        return checkValue(attchk, data);
    }

    public bool attchk(RoleInfo info, Variant chk)
    {
        return info != null && config_util_attchk(chk, info.getChecksData());
    }

    public static bool is_attchk(Variant attchk, RoleInfo info, object extra = null, bool showTip = false)
    {
        return PlayerManager.chks.attchk(info, attchk);
    }

    public static bool is_attchk_bagPad(Variant attchk, RoleInfo info, object extra = null, bool showTip = false)
    {
        return is_attchk(attchk, info, extra, showTip);
    }

    //身上满足条件的装备数量，装备的属性为 EquipInfo 与物品配置 conf 中的值
    public int GetEquipCntByChk(Variant chk)
    {
        int cnt = 0;
        RoleInfo info = PlayerManager.characterInfo;
        if (info.eqp == null)
        {
            return 0;
        }
        for (int i = 0; i < info.eqp.Count; i++)
        {
            EquipInfo eqp = info.eqp[i];
            Variant data = new Variant();
            data["tpid"] = eqp.tpid;
            data["flvl"] = eqp.flvl;
            // Items with no config or no conf entry are checked on tpid and flvl only.
            Variant conf = LoadConfigManager.svrItemConfig.get_item_conf(eqp.tpid);
            if (conf != null && conf.ContainsKey("conf"))
            {
                data.mergeFrom(conf["conf"]);
            }
            if (config_util_attchk(chk, data))
            {
                cnt++;
            }
        }
        return cnt;
    }

    //装备条件：{cnt:数量, 其余为装备条件}，身上满足的装备数达到数量即通过
    public bool eqpchk(Variant eqpchk)
    {
        if (eqpchk == null)
        {
            return true;
        }
        Variant items = eqpchk.isArr ? eqpchk : null;
        // A single non-array requirement is treated as a list of one.
        int count = items != null ? items._arr.Count : 1;
        for (int i = 0; i < count; i++)
        {
            Variant item = items != null ? items._arr[i] : eqpchk;
            // A missing cnt means one matching item is required; without a chk key the item itself
            // serves as the condition.
            int need = item.ContainsKey("cnt") ? item["cnt"]._int : 1;
            Variant chk = item.ContainsKey("chk") ? item["chk"] : item;
            if (GetEquipCntByChk(chk) < need)
            {
                return false;
            }
        }
        return true;
    }
}
