/*
 * Answers lookups against the client's general configuration tree held in conf, plus a few strings
 * read through GetCommonConf. Many getters split a comma-separated config string into tokens, scan
 * an array for the first row whose key matches, and return null, 0 or an empty string when the
 * section or row is absent. Several results are built on first use and kept in fields such as
 * _buffArr, _bossDieEff or _cloakCoatAvatarList, so later calls reuse that first result. Some
 * lookups also run rows through an attchk condition against a RoleInfo, keeping only the rows that
 * pass.
 */
using System;
using System.Collections.Generic;
using Cross;
using Mogo.Util;

//客户端通用配置

public partial class ClientGeneralConfig : DataConfigBase
{
    //套装兑换模式卡片列表 
    public Dictionary<int, int> getCumComCards()
    {
        // Returns null whenever the config string is empty, even if a cache was built earlier.
        // Otherwise the dictionary is built once and reused; for "101,,205" it holds {101:101,
        // 205:205}. Empty tokens are skipped, a repeated id overwrites itself, and a non-numeric
        // token makes Convert.ToInt32 throw.
        String cardStr = GetCommonConf("comCumHfCards")._str;
        if(cardStr.IsNullOrEmpty())
        {
            return null;
        }
        if(_comCumComCards == null)
        {
            _comCumComCards = new Dictionary<int, int>();
            string[] cTpids = cardStr.split(",");
            for (int i = 0; i < cTpids.Length; ++i)
            {
                if (cTpids[i].IsNullOrEmpty() == false)
                {
                    int tpid = Convert.ToInt32(cTpids[i]);
                    _comCumComCards[tpid] = tpid;
                }
            }
        }
        return _comCumComCards;
    }

    // 后台配置物品包掉率
    public Variant GetGetDropItms(int dpid, RoleInfo chkObj)
    {
        // With no package for dpid the caller gets an empty Variant rather than null, so it can
        // iterate the result without a null check.
        Variant itm   = GetDropItmpkg((uint)dpid);
        Variant atms  = new Variant();
        if (itm == null)
        {
            return atms;
        }

        // Keeps only items whose attchk passes for chkObj, in their configured order.
        for (int i = 0; i < itm["itm"]._arr.Count; ++i)
        {
            Variant attchk = itm["itm"]._arr[i]["attchk"];
            if (checks.is_attchk(attchk, chkObj, null, false))
            {
                atms.pushBack(itm["itm"]._arr[i]);
            }
        }

        return atms;
    }
    public Variant GetDropItmpkg(uint dpid)
    {
        // Scans dropitmpkg in order and returns the first entry whose dpid matches; null if none
        // matches or the section is missing.
        if (conf.ContainsKey("dropitmpkg"))
        {
            foreach (Variant vItm in conf["dropitmpkg"]._dct)
            {
                if (vItm["dpid"]._uint == dpid)
                {
                    return vItm;
                }
            }
        }
        return null;
    }

    //获得自动关卡等级配置
    public Variant GetAutogameLvl(uint ltpid)
    {
        if (this.conf.ContainsKey("autogamelvl"))
        {
            // Returns the first autogamelvl row with a matching ltpid, or null.
            for (int i = 0; i < this.conf["autogamelvl"]._arr.Count; i++)
            {
                Variant vItmLvl = this.conf["autogamelvl"]._arr[i];
                if (ltpid == vItmLvl["ltpid"]) 
                {
                    return vItmLvl;
                }
            }
        }
        return null;
    }

    public Variant lvl_need_buy_buff(int ltpid)
    {
        // Matching is by exact string: a row with id "3,7,12" has ids "3", "7", "12", so ltpid 7
        // matches, but a token written as "07" never would. The first matching row wins.
        Variant vLvl = _getBuffArr();
        for (int i = 0; i < vLvl._arr.Count; ++i)
        {
            Variant pLvl = vLvl[i];
            if (pLvl["ids"]._arr.Contains(ltpid.ToString()))
            {
                return pLvl;
            }
        }
        return null;
    }

    private Variant _getBuffArr()
    {
        // Built once. Each lvl row from the first lvlbuff entry gets its comma-separated id string
        // split into the row's ids list, which is what lvl_need_buy_buff searches.
        if (_buffArr == null)
        {
            _buffArr = new Variant();
            Variant vLvl = new Variant();
            Variant serverConfig = conf["lvlbuff"][0];
            // Without a usable lvl entry, vLvl stays an empty Variant and the cache is left empty.
            if (serverConfig != null && serverConfig["lvl"] != null)
            {
                vLvl = serverConfig["lvl"];
            }
            for (int i = 0; i < vLvl._arr.Count; ++i)
            {
                Variant pLvl = vLvl._arr[i];
                string[] lvlArr = pLvl["id"]._str.split(",");
                for (int j = 0; j < lvlArr.Length; ++j)
                {
                    pLvl["ids"].pushBack(lvlArr[j]);
                }
                _buffArr.pushBack(pLvl);
            }
        }
        return _buffArr;
    }

    //取得比武场关卡列表
    public Variant GetLvlDirIds()
    {
        // Cached after the first call. Each comma token of lvlDirlvlId is converted with ToUint
        // and stored in config order.
        if (this._lvlDirIds == null)
        {
            this._lvlDirIds = new Variant();

            string strColorIds = this.GetCommonConf("lvlDirlvlId")._str;
            string[] arrColors = strColorIds.split(",");
            for (int i = 0; i < arrColors.Length; i++)
            {
                this._lvlDirIds.pushBack(arrColors[i].ToUint());
            }
        }

        return this._lvlDirIds;
    }
    
    public Variant getSpVkmLvlObj(NetSocket.Request.s2c_enter_lvl_res data)
    {
        // An ltpid of 0 short-circuits to null before any lookup.
        if (data.ltpid == 0)
        {
            return null;
        }

        uint ltpid = data.ltpid;
        uint lvl = data.diff_lvl;
        // The sp_vkm_lvl section is keyed by ltpid as a string. Within it, the diff_lvl entry
        // whose id equals the entered difficulty is returned; otherwise the result is null.
        if (conf.ContainsKey("sp_vkm_lvl") && conf["sp_vkm_lvl"][ltpid.ToString()] != null)
        {
            Variant vLvl = conf["sp_vkm_lvl"][ltpid.ToString()];
            List<Variant> arr = vLvl["diff_lvl"]._arr;
            for (int i = 0; i < arr.Count; ++i)
            {
                var diff    = arr[i];
                if ((uint)diff["id"] == lvl)
                {
                    return diff;
                }
            }
        }
        return null;
    }

    //——————————章节
    public List<Variant> GetChapterConf()
    {
        // Returns the configured chapter array itself, or null when no chapter section exists.
        if (this.conf.ContainsKey("chapter"))
        {
            return this.conf["chapter"]._arr;
        }
        return null;
    }
    
    // 获取襄阳积分商店配置
    public Variant GetpointShop()
    {
        // 客户端通用配置
        if (conf.ContainsKey("pointShop"))
        {
            return conf["pointShop"];
        }
        return null;
    }
    
    /// <summary>
    /// 获得披风转换信息
    /// </summary>
    public List<Variant> GetCloakConvertInfo()
    {
        // Only the info array of the first cloak_convert_compose record is used.
        if (conf.ContainsKey("cloak_convert_compose"))
        {
            Variant vInfo = conf["cloak_convert_compose"];
            return vInfo[0]["info"]._arr;
        }
        return null;
    }

    public List<string> GetCloakConverArr()
    {
        // Clears and refills the shared CacheClockArr on every call, then returns that field
        // itself. A list obtained from an earlier call therefore changes too. Rows without itemid
        // are skipped.
        if (conf.ContainsKey("cloak_convert_compose"))
        {
            Variant vInfo = conf["cloak_convert_compose"];
            List<Variant> arrs = vInfo[0]["info"]._arr;
            CacheClockArr.Clear();
            for (int i = 0; i < arrs.Count;i++ )
            {
                Variant var = arrs[i];
                if (var.ContainsKey ("itemid"))
                {
                    CacheClockArr.Add (var["itemid"]._str);
                }
            }
            return CacheClockArr;
        }
        return null;
    }

    public bool isCloakRecipe(int recipe)
    {
        // With no cloak section configured, every recipe reports false and no cache is built.
        if (conf.ContainsKey("cloak_convert_compose") == false)
        {
            return false;
        }

        // The itemid-keyed cache is filled once. If two rows share an itemid, the later row
        // replaces the earlier one.
        if (cloak_convert_compose == null)
        {
            cloak_convert_compose = new Dictionary<int, Variant>();
            Variant vInfo = conf["cloak_convert_compose"];
            List<Variant> arrs = vInfo[0]["info"]._arr;
            for (int i = 0; i < arrs.Count; i++)
            {
                Variant var = arrs[i];
                if (var.ContainsKey("itemid"))
                {
                    cloak_convert_compose[var["itemid"]._int] = var;
                }
            }
        }

        return cloak_convert_compose != null && cloak_convert_compose.ContainsKey(recipe);
    }

    public string[] GetNewBroadcastWay()
    {
        // Returns the comma tokens of newBroadcastWay as strings, or null when the setting is
        // empty.
        string globalStr = GetCommonConf("newBroadcastWay")._str;
        if (globalStr.IsNullOrEmpty() == false)
        {
            string[] broadcastWayArr = globalStr.split(",");
            return broadcastWayArr;
        }
        return null;
    }

    // boss网络消息
    void readBossDieEffFun(Variant data)
    {
        // Rebuilds the table from scratch. Each row's msg key is replaced in place by its text
        // from the "chat" language pack, and rows are keyed by their integer id, so a repeated id
        // keeps the later row.
        _bossDieEff = new Variant();
        List<Variant> dArr = data[0]["bcase"]._arr;
        for (int i = 0; i < dArr.Count; i++)
        {
            Variant v = dArr[i];
            String msg = SystemManager.database.GetLanguagePark("chat", v["msg"]);
            v["msg"] = msg;

            // The int-key mode is switched on with the first row, before any keyed store.
            if (_bossDieEff.isIntkeyDct == false)
            {
                _bossDieEff.setToIntkeyDct();
            }
            _bossDieEff[v["id"]._int] = v;
        }
    }

    public Variant GetBossDieEffById(int id)
    {
        // Reads boss_die_eff on first use only; later calls index the cached table directly.
        if (_bossDieEff == null)
        {
            readBossDieEffFun(conf["boss_die_eff"]);
        }
        return _bossDieEff[id];
    }

    void readBroadRMisAwd(Variant data)
    {
        // Each rmis row is reduced to a small group holding only its misid and desc strings.
        List<Variant> dArr = data[0]["rmis"]._arr;
        for (int i = 0; i < dArr.Count; i++)
        {
            Variant v = dArr[i];
            string misid = v["misid"]._str;
            string desc = v["desc"]._str;

            if (_broad_mis_awd.isIntkeyDct == false)
            {
                _broad_mis_awd.setToIntkeyDct();
            }
            _broad_mis_awd[misid] = APP.createGroup(
                "misid", misid,
                "desc", desc);
        }
    }

    public string get_acpmis_desc_bymisid(uint misid)
    {
        // The table is created here and then filled by readBroadRMisAwd, which writes into
        // _broad_mis_awd and so needs it to exist first.
        if (_broad_mis_awd == null)
        {
            _broad_mis_awd = new Variant();
            readBroadRMisAwd(conf["broad_rmis_desc"]);
        }

        // Walks the stored groups for the first whose misid equals the request and returns its
        // desc; string.Empty when none matches.
        for (int i = 0; i < _broad_mis_awd._intDct.Count; ++i)
        {
            Variant misData = _broad_mis_awd._intDct[i];
            if ((uint)misData["misid"] == misid)
            {
                return (string)misData["desc"];
            }
        }
        return string.Empty;
    }

    public uint GetBoxId(uint id)
    {
        // Stays 0 when no row lists the id.
        uint boxType = 0;
        for (int i = 0; i < conf["boxId"]._arr.Count; ++i)
        {
            Variant boxId = conf["boxId"]._arr[i];
            string[] ids = boxId["id"]._str.split(",");
            for (int j = 0; j < ids.Length; j++)
            {
                if (id == ids[j].ToUint())
                {
                    boxType = boxId["type"];
                    // break leaves only the inner loop, so the scan goes on over later rows. If
                    // several rows list the same id, the last of them sets boxType.
                    break;
                }
            }
        }
        return boxType;
    }

    public string get_bossdie_desc_bytpid(uint mid = 0, uint mapid = 0)
    {
        // Loads broad_boss on first use, then passes the "die" type to get_boss_desc_bytype with
        // mapid ahead of mid.
        if (_broad_boss == null)
        {
            readBroadBoss(conf["broad_boss"]);
        }

        return get_boss_desc_bytype("die", mapid, mid);
    }
    void readBroadMalldItems(Variant data)
    {
        // Item descriptions are localised once, when the table is built. Rows are keyed by their
        // integer tpid.
        _broad_mall_items = new Variant();

        List<Variant> dArr = data[0]["itm"]._arr;
        for (int i = 0; i < dArr.Count; i++)
        {
            Variant v = dArr[i];
            string desc = SystemManager.database.GetLanguagePark("chat", v["desc"]);
            v["desc"] = desc;

            if (_broad_mall_items.isIntkeyDct == false)
            {
                _broad_mall_items.setToIntkeyDct();
            }
            _broad_mall_items[v["tpid"]._int] = v;
        }
    }

    public string get_desc_bytpid(string tpid)
    {
        if (_broad_mall_items == null)
        {
            readBroadMalldItems(conf["broad_mall_items"]);
        }

        // The match compares tpid as strings, so the caller must pass the same text form as the
        // config, for example "1001". A miss returns string.Empty.
        for (int i = 0; i < _broad_mall_items._intDct.Count; ++i)
        {
            Variant item = _broad_mall_items._intDct[i];
            if(item["tpid"]._str == tpid)
            {
                return (string)item["desc"];
            }
        }

        return string.Empty;
    }

    void readBroaddItems(Variant data)
    {
        // Rows are stored in a string-keyed dictionary by their tpid text, so a repeated tpid
        // keeps the later row.
        _broad_items = new Variant();

        List<Variant> special_items = data[0]["itm"]._arr;
        for (int i = 0; i < special_items.Count; i++)
        {
            Variant item = special_items[i];
            if (_broad_items.isDct == false)
            {
                _broad_items.setToDct();
            }
            _broad_items[item["tpid"]._str] = item;
        }
    }

    public bool is_need_broad(string tpid)
    {
        // Builds the table on first call. Any item whose tpid key yields an entry counts as
        // needing a broadcast.
        if (_broad_items == null)
        {
            readBroaddItems(conf["broad_items"]);
        }
        return _broad_items[tpid] != null;
    }

    public String get_broadstr_bytpid(string tpid)
    {
        // Reads _broad_items without building it, so is_need_broad has to run first. The desc is
        // localised through the "chat" pack on each call and is not cached.
        if (_broad_items.ContainsKey(tpid))
        {
            Variant rs = _broad_items[tpid];
            String desc = SystemManager.database.GetLanguagePark("chat", rs["desc"]);
            return desc;
        }
        return String.Empty;
    }

    public string[] GetNeedHideMarketChatArray() 
    {
        if(this.conf.ContainsKey("need_hide_chat_market"))
        {
            // Both strings come from the first entry of the item and eqp lists.
            string strItem = (string)this.conf["need_hide_chat_market"][0]["item"][0]["id"];
            string strEqp  = (string)this.conf["need_hide_chat_market"][0]["eqp"][0]["id"];
            // The item list takes priority. The eqp list is returned only when the item string is
            // null or empty; the two lists are never merged.
            if (strItem != null && strItem != string.Empty)
            {
                string[] arrSplit = strItem.split(",");
                return arrSplit;
            }
            else if (strEqp != null && strEqp != string.Empty)
            {
                string[] arrSplit = strEqp.split(",");
                return arrSplit;
            }
        }
        return null;
    }

    public Variant GetClkUseItemConf(uint tpid)
    {
        // Indexes clkuseitem directly by tpid, with no check for a missing section.
        return conf["clkuseitem"][tpid];
    }

    public Variant getTranMission(uint id)
    {
        if(conf["tranmission"] != null)
        {
            Variant vTranmission = conf["tranmission"];
            // A missing id gives null rather than whatever the indexer would produce.
            if (vTranmission.ContainsKey(id.ToString()) == false)
            {
                return null;
            }
            return conf["tranmission"][id.ToString()];
        }
        return null;
    }

    public bool isShowInMisPanel(uint tpid)
    {
        Variant vNotShow = GetCommonConf("mispanelnotshow");
        // Every comma token of mispanelnotshow is parsed with Convert.ToUInt32. A tpid in that
        // list is hidden (false); any other tpid is shown.
        string[] arrTpids = vNotShow._str.split(",");
        foreach (var strTpid in arrTpids)
        {
            if (Convert.ToUInt32(strTpid) == tpid)
            {
                return false;
            }
        }
        return true;
    }

    public List<uint> getCloakEquAvatarList()
    {
        // Computed once from GetEducationClient and cached. It gathers distinct avatar ids at pos
        // 6 in order of first appearance.
        if (_cloakEquAvatarList == null)
        {
            _cloakEquAvatarList = new List<uint>();
            Variant vEdu = GetEducationClient();
            for (int i = 0; i < vEdu._arr.Count; ++i)
            {
                var edu = vEdu._arr[i];

                if (edu.ContainsKey("id") && edu["id"]._uint == 304)
                {
                    DebugTrace.Log("1");
                }

                // A line either nests its avatars under cha entries or holds ava directly; only
                // one of the two forms is read for each line.
                if (edu.ContainsKey("line"))
                {
                    for (int j = 0; j < edu["line"]._arr.Count; ++j)
                    {
                        Variant line = edu["line"]._arr[j];
                        if (line.ContainsKey("cha"))
                        {
                            for (int k = 0; k < line["cha"]._arr.Count; ++k)
                            {
                                Variant cha = line["cha"]._arr[k];
                                if (cha.ContainsKey("ava"))
                                {
                                    // Only the first ava entry of each cha is examined here,
                                    // unlike the coat list, which checks every entry.
                                    Variant ava = cha["ava"][0];
                                    if (ava["pos"]._uint == 6 && _cloakEquAvatarList.IndexOf(ava["id"]._uint) == -1)
                                    {
                                        _cloakEquAvatarList.Add(ava["id"]._uint);
                                    }
                                }
                            }
                        }
                        else if (line.ContainsKey("ava"))
                        {
                            Variant ava = line["ava"][0];
                            // IndexOf keeps the list free of repeats, so an id shared by several
                            // lines appears once.
                            if (ava["pos"]._uint == 6 && _cloakEquAvatarList.IndexOf(ava["id"]._uint) == -1)
                            {
                                _cloakEquAvatarList.Add(ava["id"]._uint);
                            }
                        }
                    }
                }
            }
        }
        return _cloakEquAvatarList;
    }

    public List<uint> getCloakCoatAvatarList()
    {
        // Same walk over education lines as the pos 6 list, but it collects pos 3 ids and inspects
        // every ava entry rather than only the first.
        if (_cloakCoatAvatarList == null)
        {
            _cloakCoatAvatarList = new List<uint>();
            Variant vEdu     = GetEducationClient();
            for (int i = 0; i < vEdu._arr.Count; ++i)
            {
                var edu = vEdu._arr[i];
                if (edu.ContainsKey("line"))
                {
                    for (int j = 0; j < edu["line"]._arr.Count; ++j)
                    {
                        Variant line = edu["line"]._arr[j];
                        if (line.ContainsKey("cha"))
                        {
                            for (int k = 0; k < line["cha"]._arr.Count; ++k)
                            {
                                Variant cha = line["cha"]._arr[k];
                                if (cha.ContainsKey("ava"))
                                {
                                    // Each ava entry at pos 3 adds its id once, for example
                                    // entries with id 40, 41 and 40 yield [40, 41].
                                    for (int l = 0; l < cha["ava"]._arr.Count; ++l)
                                    {
                                        Variant ava = cha["ava"]._arr[l];
                                        if (ava["pos"]._uint == 3 && _cloakCoatAvatarList.IndexOf(ava["id"]._uint) == -1)
                                        {
                                            _cloakCoatAvatarList.Add(ava["id"]._uint);
                                        }
                                    }
                                }
                            }
                        }
                        else if (line.ContainsKey("ava"))
                        {
                            for (int l = 0; l < line["ava"]._arr.Count; ++l)
                            {
                                Variant ava = line["ava"]._arr[l];
                                if (ava["pos"]._uint == 3 && _cloakCoatAvatarList.IndexOf(ava["id"]._uint) == -1)
                                {
                                    _cloakCoatAvatarList.Add(ava["id"]._uint);
                                }
                            }
                        }
                    }
                }
            }
        }
        return _cloakCoatAvatarList;
    }

    public uint GetEduTpid(uint id, uint line)
    {
        Variant edu = LoadConfigManager.clientGeneralConfig.GetEduConfByIdAndLine(id, line);
        // 0 is returned when no education config exists for this id and line.
        if (edu == null)
        {
            return 0;
        }

        // Picks the first cha that has no attchk, or whose first attchk passes for the current
        // character. If none qualifies, edu remains the line itself and its own ava is used.
        if (edu.ContainsKey("cha"))
        {
            for (int i = 0; i < edu["cha"]._arr.Count; ++i)
            {
                var cha = edu["cha"]._arr[i];

                if (!cha.ContainsKey("attchk"))
                {
                    edu = cha;
                    break;
                }

                if (PlayerManager.chks.attchk(PlayerManager.characterInfo, cha["attchk"]._arr[0]))
                {
                    edu = cha;
                    break;
                }
            }
        }

        if (edu != null && edu.ContainsKey("ava"))
        {
            // The result is the id of the first ava of the chosen node; 0 when that node has no
            // ava.
            return edu["ava"][0]["id"]._uint;
        }

        return 0;
    }

    public Variant GetRideObj(int id)
    {
        // The ride section is keyed by the id's string form; a missing section or key gives null.
        if (conf.ContainsKey("ride") == false)
        {
            return null;
        }

        if (conf["ride"].ContainsKey(id.ToString()) == false)
        {
            return null;
        }

        return conf["ride"][id.ToString()];
    }
    
    // 获取1v1自动挑战怪配置
    public Variant GetKfKillMonConf(uint monid)
    {
        // Missing section or missing monid key both return null.
        if (conf.ContainsKey("kfAutoKillMon") == false)
        {
            return null;
        }
        Variant row = conf["kfAutoKillMon"];
        if (row.ContainsKey(monid.ToString()) == false)
        {
            return null;
        }

        return row[monid.ToString()];
    }

    private void setPermanentItemsArr()
    {
        // If the section is absent the field stays null, so the lookup is tried again on every
        // later call.
        if (conf.ContainsKey("permanentItems"))
        {
            _permanentItemsArr = conf["permanentItems"][0]["tp"]._arr;
        }
    }

    public Variant get_permanentItems_by_type(string type)
    {
        if (_permanentItemsArr == null)
        {
            setPermanentItemsArr();
        }

        // A null array here means no permanentItems section, so every type resolves to null.
        if (_permanentItemsArr == null)
        {
            return null;
        }

        // Returns the first tp row whose type string equals the request.
        for (int i = 0; i < _permanentItemsArr.Count; i++)
        {
            if (_permanentItemsArr[i]["type"]._str == type)
            {
                return _permanentItemsArr[i];
            }
        }
        return null;
    }

    public Variant GetNotifyWingInfoByTpid(int tpid)
    {
        if (this.conf.ContainsKey("notifyWing"))
        {
            // Each wing row lists several tpids as a comma string. The first row containing tpid
            // is returned, and a non-numeric token makes Convert.ToInt32 throw.
            List<Variant> arrWings = this.conf["notifyWing"][0]["itm"]._arr;
            for (int i = 0; i < arrWings.Count; i++)
            {
                Variant wingInfo = arrWings[i];
                string strTpids = wingInfo["tpids"]._str;
                string[] arrTpid = strTpids.split(",");
                foreach (var strTemp in arrTpid)
                {
                    int tpidTemp = Convert.ToInt32(strTemp);
                    if (tpidTemp == tpid)
                    {
                        return wingInfo;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 获取通知气泡的图片路径
    /// </summary>
    public string getNotificationImgPath(string strNotifyType)
    {
        // Searches the item list of the first notification entry and returns the path of the first
        // matching type; string.Empty otherwise.
        if (conf.ContainsKey("notification"))
        {
            Variant item = conf["notification"];
            for (int i = 0; i < item[0]["item"].Count; i++)
            {
                string type = item[0]["item"][i]["type"]._str;
                if (type == strNotifyType)
                {
                    return item[0]["item"][i]["path"]._str;
                }
            }
        }
        return string.Empty;
    }

    //获取怪物原型配置
    public Variant GetMonOriConf(uint mid)
    {
        // monori is keyed by mid as a string.
        if (this.conf.ContainsKey("monori"))
        {
            return this.conf["monori"][mid.ToString()];
        }
        return null;
    }

    // 获取关卡组合称号
    public Variant GetlevelCombKPTitle(uint kpcnt)
    {
        if (this.conf.ContainsKey("levelCombKPTitle"))
        {
            // Returns the first title row with a matching kpcnt, or null.
            for (int i = 0; i < this.conf["levelCombKPTitle"]._arr.Count; i++)
            {
                Variant title = this.conf["levelCombKPTitle"]._arr[i];
                if (title["kpcnt"]._uint == kpcnt)
                {
                    return title;
                }
            }
        }
        return null;
    }

    // 获取关卡称号
    public Variant GetlevelTitle(uint tpid)
    {
        if (this.conf.ContainsKey("levelTitle"))
        {
            // Returns the first title row with a matching tpid, or null.
            for (int i = 0; i < this.conf["levelTitle"]._arr.Count; i++)
            {
                Variant title = this.conf["levelTitle"]._arr[i];
                if (title["tpid"]._uint == tpid)
                {
                    return title;
                }
            }
        }
        return null;
    }

    //取得完成任务配置
    public Variant GetCompleteMissToDo(uint id)
    {
        // Indexes complete_mis_todo by the id's string form.
        if (conf.ContainsKey("complete_mis_todo"))
        {
            return conf["complete_mis_todo"][id.ToString()];
        }
        return null;
    }
    //取得通天塔开通pk模式开通配置
    public Variant GetOpenPKModeConf(int ltpid)
    {
        // Unlike most lookups here, openpkmode is checked and indexed with the integer ltpid
        // itself.
        if (this.conf.ContainsKey("openpkmode") && this.conf["openpkmode"].ContainsKey(ltpid))
        {
            return this.conf["openpkmode"][ltpid];
        }
        return null;
    }


    public string GetTreasureMisssion(int ltpid)
    {
        // Stays null when no mis row of the first treasureGuideMission entry matches ltpid.
        string mission = null;
        if (this.conf.ContainsKey("treasureGuideMission"))
        {
            Variant misnConf = this.conf["treasureGuideMission"]._arr[0]["mis"];
            for (int i = 0; i < misnConf._arr.Count; i++)
            {
                Variant missionid = misnConf[i];
                if (missionid["ltpid"]._int == ltpid)
                {
                    mission = missionid["misid"]._str;
                    break;
                }
            }
        
        }
        return mission;
    }

    //返回界面开启配置
    public Variant GetOpenUiData()
    {
        // Returns the whole openui section, or null when it is absent.
        if (conf.ContainsKey("openui"))
            return conf["openui"];

        return null;
    }

    public uint getLimitLvlByName(string name)
    {
        // 0 means no openui section or no row with this name.
        uint lvl = 0;
        Variant vLimit = GetOpenUiData();
        if(vLimit == null)
        {
            return lvl;
        }
        foreach (var map in vLimit._arr)
        {
            // string.Compare with two arguments compares using the current culture. The first
            // equal name supplies the level.
            if(string.Compare(map["name"]._str, name) == 0)
            {
                lvl = map["lvl"]._uint;
                return lvl;
            }
        }
        return lvl;
    }

    public Variant getAutoMapByLvl(int camp, int lvl)
    {
        // Rows come from the wm list of the first autoToMap entry. A group of 0 applies to every
        // camp, and the level bounds are inclusive: camp 2 at lvl 35 matches a row with group 0,
        // minlvl 30 and maxlvl 40.
        if (conf.ContainsKey("autoToMap"))
        {
            for (int i = 0; i < conf["autoToMap"][0]["wm"]._arr.Count; ++i)
            {
                Variant map = conf["autoToMap"][0]["wm"]._arr[i];
                if ((int)map["group"] == 0 || (int)map["group"] == camp)
                {
                    if (lvl >= (int)map["minlvl"] && lvl <= (int)map["maxlvl"])
                    {
                        return map;
                    }
                }
            }
        }

        // With no matching row the caller still gets a map: a new Variant whose mapid is 1.
        Variant defaultVal = new Variant();
        defaultVal["mapid"] = 1;
        return defaultVal;
    }

    //判断是否锁定其他UI
    public bool GetHidAllUI(int tpid)
    {
        if (this.conf.ContainsKey("hide_all_ui"))
        {
            // Scans the id list of the first hide_all_ui entry. The matching tpid returns its
            // ischallengelvl flag; no match returns false.
            Variant vConf = this.conf["hide_all_ui"][0];

            for (int i = 0; i < vConf["id"].Length; i++)
            {
                if (tpid == vConf["id"][i]["tpid"]._int)
                {
                    return vConf["id"][i]["ischallengelvl"];
                }
            }
        }
        return false;
    }

    // 获取活动商店配置
    public Variant GetActShopingConf()
    {
        // Returns the whole actShopingConf section, or null.
        if (this.conf.ContainsKey("actShopingConf"))
        {
            return this.conf["actShopingConf"];
        }
        return null;
    }
    // 获取战力分析配置
    public List<Variant> getcombatConfByInfo(RoleInfo playInfo)
    {
        if(this.conf.ContainsKey("combatAnalyConf"))
        {
            // Flattens the a lists of every combatAnalyConf row into one list. Entries with an
            // attchk are kept only when it passes for playInfo; entries without one are always
            // kept.
            List<Variant> list = new List<Variant>();
            Variant combatConf = this.conf["combatAnalyConf"];
            for(int i = 0; i < combatConf._arr.Count; i++)
            {
                Variant conf = combatConf[i];
                Variant arr = conf["a"];
                for (int j = 0; j < arr._arr.Count; j++)
                {
                    Variant a = arr[j];
                    if (a.ContainsKey("attchk"))
                    {
                        if (checks.is_attchk(a["attchk"], playInfo, null, false))
                        {
                            list.Add(a);
                        }
                    }
                    else
                    {
                        list.Add(a);
                    }
                }
            }
            return list;
        }
        return null;
    }

    // 获取第一行所有阶段提示
    public List<Variant> getTypeArr()
    {
        if (this.conf.ContainsKey("combatAnalyConf"))
        {
            List<Variant> list = new List<Variant>();
            Variant combatConf = this.conf["combatAnalyConf"];
            for (int i = 0; i < combatConf._arr.Count; i++)
            {
                Variant conf = combatConf[i];
                Variant arr = conf["a"];
                // Collects each row's distinct type strings in first-seen order, so types "atk",
                // "def", "atk" give ["atk", "def"]. Each row's list is wrapped in a group under
                // "arr".
                Variant tmpVarArr = new Variant();
                for (int j = 0; j < arr._arr.Count; j++)
                {
                    Variant a = arr[j];
                    bool isAdd = true;
                    for (int k = 0; k < tmpVarArr.Count; k++)
                    {
                        if (a["type"]._str == tmpVarArr[k]._str)
                        {
                            isAdd = false;
                            break;
                        }
                    }
                    if (isAdd)
                    {
                        tmpVarArr.pushBack(a["type"]._str);
                    }
                }
                list.Add(APP.createGroup(
                    "arr", tmpVarArr));

            }
            return list;
        }
        return null;
    }

    public int getdefalultEqpStoneTpid(int pos, int lvl)
    {
        if (this.conf.ContainsKey("defalultEqpStone"))
        {
            Variant defConf = this.conf["defalultEqpStone"];
            // Only the lvl list of the first defalultEqpStone entry is searched.
            Variant lvlConf = defConf._arr[0]["lvl"];
            for(int i = 0; i < lvlConf._arr.Count; i++)
            {
                Variant curLvlConf = lvlConf._arr[i];
                string str = curLvlConf["pos"]._str;
                // A row covers several positions listed as a comma string. The tpid is returned
                // when pos is in that list and the row's lvl equals lvl, and 0 when no row fits. A
                // malformed token makes int.Parse throw.
                string[] arrConf = str.split(",");
                foreach(var conf in arrConf)
                {
                    var intPos  = int.Parse(conf);
                    if(pos == intPos && curLvlConf["lvl"]._int == lvl)
                    {
                        return curLvlConf["tpid"]._int;
                    }
                }
            }
        }
        return 0;
    }
    
}
