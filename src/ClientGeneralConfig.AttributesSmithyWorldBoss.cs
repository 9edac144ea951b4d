/*
 * Partial class members that answer lookups against the loaded client configuration tree held in
 * conf, a Variant keyed by section name, for attributes, smithy UI pages, education entries,
 * lotteries, combat-power weights, auto-missions, map limits and world bosses. Many sections are
 * read from conf only on the first call and kept in instance fields such as _rateAttrNameArr,
 * _lotterys, _maplimit, _misRelate and _worldBossData, so later calls skip the parsing.
 * Comma-separated strings in the config are split into arrays or Variant lists at that point. Most
 * getters return null, 0, -1 or an empty string when their section or key is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cross;


public partial class ClientGeneralConfig: DataConfigBase
{
    void initThousand()
    {
        // Split once from the common config entry and reused on every later call.
        if (_thousandArr == null) {
            _thousandArr = GetCommonConf ("thousand_Str")._str.split (",");
        }
    }
    public bool IsRateAttrName(string name)
    {
        // Fills the cached array on the first call; membership is an exact, case-sensitive match
        // against the comma-separated list.
        initRateAttrNameArr ();
        return Array.IndexOf (_rateAttrNameArr, name) > -1 ? true : false;
    }
    void initRateAttrNameArr()
    {
        if (_rateAttrNameArr == null) {
            _rateAttrNameArr = GetCommonConf ("rate_attr_name")._str.split (",");
        }
    }
    public bool IsNegativeAttrName(string name)
    {
        initNegativeAttrNameArr ();
        return Array.IndexOf(_negativeAttrArr , name) > -1 ? true : false;
    }
    void initNegativeAttrNameArr()
    {
        if (_negativeAttrArr == null) {
            _negativeAttrArr = GetCommonConf ("negative_attr_name")._str.split (",");
        }
    }
    /// <summary>
    /// Scans every book_qual entry and returns the qual of the first whose comma list of book ids
    /// contains bkid; for example bkid "101,102" and bkid 102 returns that entry's qual, and 0
    /// means no match.
    /// </summary>
    public int getBookQual(int bkid)
    {
        if(conf.ContainsKey ("book_qual"))
        {
            Variant ary = conf ["book_qual"];
            foreach(Variant vs in ary._arr)
            {
                string[] bkids = vs ["bkid"]._str.split (",");
                if(bkids != null && bkids.Length>0)
                {
                    for(int i = 0 ; i<bkids.Length ; i++)
                    {
                        // Empty pieces, such as those from a trailing comma, are skipped before
                        // Convert.ToInt32.
                        if(bkids[i] != string.Empty && Convert.ToInt32(bkids[i])==bkid)
                        {
                            return vs["qual"]._int;
                        }

                    }
                }

            }

        }
        return 0;
    }

    /// <summary>
    /// Prunes conf["compose"] in place, dropping each info entry whose attchk condition fails for
    /// the current player's check data, then returns the same section, so the removals stay in conf
    /// for every later caller.
    /// </summary>
    public Variant get_compose_conf_atts (uint camp, uint carr, int sex)
    {
        if (conf == null)
            return null;
        Variant composecfg = conf ["compose"];
        for (int i = 0; i < composecfg._arr.Count; i++) 
        {
            var vs = composecfg [i];
            for (int j = 0; j < vs ["items"]._arr.Count; j++) 
            {
                var itemcompose = vs ["items"][j];
                var tmpCount = itemcompose ["info"]._arr.Count;
                // Walks the info list backwards so RemoveAt(k) only shifts entries that have
                // already been checked.
                for (int k = tmpCount - 1; k >= 0; k--) {
                    if (itemcompose ["info"][k].ContainsKey("attchk") &&
                        !PlayerManager.chks.config_util_attchk (itemcompose ["info"][k] ["attchk"], PlayerManager.characterInfo.getChecksData ())) 
                    {
                        itemcompose ["info"]._arr.RemoveAt (k);
                    }
                }
            }
        }
        return conf ["compose"];
    }

    public Variant GetOnlnyShowMiss(int misid)
    {
        if (conf.ContainsKey ("only_show_miss") && conf ["only_show_miss"][misid.ToString()] != null) 
        {
            return conf ["only_show_miss"][misid.ToString()];
        }
        return null;
    }

    /// <summary>
    /// Builds a new map from each showTip id to its tpid, taken from the first lottery entry.
    /// </summary>
    public Variant getLotteryUseItems(){
        if (conf.ContainsKey ("lottery") && conf["lottery"][0].ContainsKey ("showTip")) {
            Variant tip = new Variant ();
            foreach (var tv in conf["lottery"][0] ["showTip"]._arr) {
                tip[tv ["id"]._int] = (Variant)tv["tpid"]._int;
            }
            return tip;
        }
        return null;
    }


    /// <summary>
    /// The ltr list of the first lottery entry is copied into _lotterys on the first call; an id
    /// outside that list makes the List indexer throw.
    /// </summary>
    public Variant GetlotterysByIdx (int id){
        if (_lotterys != null) {
            return _lotterys [id];
        }
        if (conf.ContainsKey ("lottery")){
            _lotterys = new List<Variant> ();
            foreach(var vl in conf["lottery"][0] ["ltr"]._arr) {
                _lotterys.Add (vl);
            }
            return _lotterys [id];
        }
        return null;
    }
    public Variant GetEducationClient()
    {
        if (!conf.ContainsKey ("education")) {
            return null;
        }

        return conf ["education"];
    }

    /// <summary>
    /// Returns education[id]["line"][line], looked up by the string forms of both numbers, or null
    /// when any level is absent.
    /// </summary>
    public Variant GetEduConfByIdAndLine (uint id, uint line = 0){
        if (!conf.ContainsKey ("education")) {
            return null;
        }
        Variant edu = null;
        if (conf ["education"].ContainsKey (id.ToString ())) {
            edu = conf ["education"] [id.ToString ()];
        }
        if (edu != null && edu.ContainsKey ("line") && edu ["line"] [line.ToString()] != null) {
            return edu ["line"] [line.ToString()];
        }
        return null;
    }

    public Variant GetEduColor (int tp, int sub_tp){
        if (!conf.ContainsKey ("edu_color")) {
            return null;
        }

        // The key is the two numbers joined by an underscore, so tp 2 and sub_tp 3 look for type
        // "2_3".
        string eduType = tp + "_" + sub_tp;
        foreach(var ku in conf["edu_color"]._dct)
        {
            if(ku.ContainsKey ("type") && ku["type"] != null && (string)ku["type"] == eduType){
                return ku;
            }
        }

        return null;
    }

    public uint GetEduIconImg(uint id)
    {
        Variant edu = GetEduConfByIdAndLine (id, 1);
        if (edu != null && edu.ContainsKey ("iconid"))
        {
            return edu ["iconid"]._uint;
        }
        return 0;
    }

    /// <summary>
    /// Follows smithyui[page]["tp"][tp]["item"]; tp defaults to 0, and null is returned if any step
    /// is missing.
    /// </summary>
    public Variant GetSmithyUIItms(int page, int tp = 0)
    {
        if (!conf.ContainsKey ("smithyui")) {
            return null;
        }
        Variant tmpItem = conf ["smithyui"] [page];
        Variant ary = null;
        if(tmpItem != null && tmpItem.ContainsKey("tp") && tmpItem["tp"][tp.ToString()] != null)
        {
            ary = tmpItem ["tp"] [tp.ToString()] ["item"];
        }

        return ary;
    }
    public Variant GetSmithyUIItmsByPage(int page)
    {
        if (!conf.ContainsKey ("smithyui")) {
            return null;
        }
        if(conf ["smithyui"][page] != null && conf ["smithyui"][page].ContainsKey ("tp")){
            return conf ["smithyui"][page]["tp"];
        }
        return null;
    }
    /// <summary>
    /// Returns the fun string stored under the tpid of the page's other table, or an empty string.
    /// </summary>
    public string GetSmithyUIOther (int page, uint tpid)
    {
        if (!conf.ContainsKey ("smithyui")) 
        {
            return string.Empty;
        }
        if(conf ["smithyui"][page] != null && conf ["smithyui"][page].ContainsKey ("other") && conf ["smithyui"][page]["other"].ContainsKey(tpid.ToString()))
        {
            return (string)conf ["smithyui"][page]["other"][tpid.ToString()]["fun"];
        }
        return string.Empty;
    }

    /// <summary>
    /// A page of -1 returns the whole smithyui section instead of a single page.
    /// </summary>
    public Variant GetSmithyUIConf(int page = -1)
    {
        if (!conf.ContainsKey ("smithyui")) {
            return null;
        }
        if (page == -1) {
            return conf ["smithyui"];
        }
        return conf ["smithyui"] [page];
    }

    /// <summary>
    /// Returns the item list of the first fh_buyitem entry only when it is not empty.
    /// </summary>
    public Variant Getfh_buyitem(){
        if(conf.ContainsKey ("fh_buyitem") && conf["fh_buyitem"][0]["item"].Count > 0){
            return conf ["fh_buyitem"][0]["item"];
        }
        return null;
    }

    public string[] getSmithyNeedBuyItem()
    {
        if (_smithy_needBuy == null) {
            _smithy_needBuy = GetCommonConf ("smithy_need_buy")._str.split (",");
        }
        return _smithy_needBuy;
    }

    /// <summary>
    /// Splits the tpid string of the named autoPick type into item ids; null only when the autoPick
    /// section itself is absent.
    /// </summary>
    public string[] GetAutoPickItems(string type)
    {
        if (conf.ContainsKey ("autoPick")) {
            Variant ap = conf ["autoPick"][type];
            string tid = ap ["tpid"]._str;
            return tid.split(",");
        }
        return null;
    }
    /// <summary>
    /// Returns the id of the first forge type whose comma list of att names contains type, or an
    /// empty string.
    /// </summary>
    public string GetForgeAttrName(string type)
    {
        if(conf.ContainsKey("attr_forge_type")){
            Variant atts = conf ["attr_forge_type"][0]["type"];
            foreach (Cross.Variant at in atts._intDct) 
            {
                string att1 = at["att"]._str;
                string[] att2 = att1.split (",");
                foreach(var att in att2){
                    if(att == type){
                        return at["id"]._str;
                    }
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Sums the grade entries of every key in _combptExatt whose bits are all set in att; for
    /// example att 5 with keys 1, 2 and 4 adds the values for keys 1 and 4 only.
    /// </summary>
    public int GetExattCombpt(int att, int grade = 1)
    {
        int ret = 0;
        foreach(int attr in _combptExatt.IntKeys){
            int num = Convert.ToInt32 (attr);
            if ((att & num) == num && _combptExatt [num] [grade] != null) {
                ret += (int)_combptExatt [num] [grade];
            }
        }
        return ret;
    }

    /// <summary>
    /// Builds a dictionary from each combpt attname to its per weight on the first call; it stays
    /// null while the combpt section is absent.
    /// </summary>
    public Variant GetCombptConf()
    {
        if (conf.ContainsKey ("combpt") && combptConf == null) {
            combptConf = new Variant ();
            Variant arr = conf ["combpt"];
            for (int i = 0; i < arr._arr.Count; i++) {
                combptConf [arr [i] ["attname"]._str] = (Variant)arr [i] ["per"]._int;
            }

        }
        return combptConf;
    }

    /// <summary>
    /// 战斗力特殊计算规则的相关配置，都是换算的权重
    /// </summary>
    /// <returns>The combpt ZD.</returns>
    public Variant GetCombptZDLConf()
    {
        // Built once, in dictionary mode, mapping each attname to its integer per weight.
        if (conf.ContainsKey ("combpt_zdl") && _combptConf == null) {
            _combptConf = new Variant ();
            _combptConf.setToDct ();
            for (int i = 0; i < conf["combpt_zdl"]._arr.Count; i++) {
                Variant data = conf["combpt_zdl"]._arr[i];
                _combptConf [data ["attname"]._str] = (Variant)data ["per"]._int;
            }
        }
        return _combptConf;
    }

    public Variant GetCombptAllSkillConfByLvl(int lvl)
    {
        if (conf.ContainsKey ("combptAllSkill") && conf ["combptAllSkill"] != null) {
            return conf ["combptAllSkill"] [lvl];
        }
        return null;
    }

    public Variant GetChainSystemConf()
    {
        if (conf == null || !conf.ContainsKey ("ChainSystem")) {
            return null;
        }
        return conf ["ChainSystem"];
    }

    public Variant GetChainLevelToColorConf()
    {
        if (conf == null || !conf.ContainsKey ("ChainLevelToColor")) {
            return null;
        }
        return conf ["ChainLevelToColor"];
    }
    public string GetColorByType(string s)
    {
        if (conf.ContainsKey ("showcolor")) {
            Variant arr = conf ["showcolor"];
            for (int i = 0; i < arr._arr.Count; i++) {
                if (arr._arr [i] ["type"]._str == s) {
                    return arr._arr [i] ["color"]._str;
                }
            }
        }
        return "ffffff";
    }
	/// <summary>
	/// Copies the first autoMis entry into a cache on the first call and randomises its values
	/// once, so every later call returns the same choices.
	/// </summary>
	public Variant GetAutoMis()
    {
		if (conf.ContainsKey ("autoMis")) {
			if (_autoMis == null) {
				_autoMis = new Variant ();
				_autoMis = conf ["autoMis"] [0];
				string maxlvl = (string)_autoMis ["maxlvl"];
				string[] str = maxlvl.split (",");
				int lvl = str [0].ToInt();
				if(str.Length > 1){
					// With maxlvl "30,40" the level becomes 30 plus 10 scaled by APP.Random(),
					// truncated to an int by the cast; a single value is used unchanged.
					lvl = (int)(lvl + (str [1].ToInt() - lvl)*APP.Random());
				}
				_autoMis ["maxlvl"] = (Variant)lvl;
                if (_autoMis.ContainsKey("misids"))
                {
                    string misids = _autoMis["misids"]._str;
                    string[] strMisids = misids.split(",");
                    // One mission id is picked at random from the comma list and stored as misid.
                    int nIndex = APP.Random(0, strMisids.Length);
                    _autoMis["misid"] = (Variant)strMisids[nIndex];
                }
                if (_autoMis.ContainsKey("disconnectlvl"))
                {
                    // The disconnect range "a,b" is split into disminlvl and dismaxlvl strings;
                    // both parts are read, so the value needs two pieces.
                    string discs_lvl = _autoMis["disconnectlvl"]._str;
                    string[] strLvl = discs_lvl.split(",");
                    _autoMis["disminlvl"] = (Variant)strLvl[0];
                    _autoMis["dismaxlvl"] = (Variant)strLvl[1];
                }
            }
			return _autoMis;
		}
		return null;
	}

    /// <summary>
    /// Indexes each entry by its integer id; the target is switched to int-key dictionary mode
    /// before the first write.
    /// </summary>
    protected void _formatCrossCollision(Variant data)
    {
        foreach (Cross.Variant item in data._arr){
            if (!_crossCollisionData.isIntkeyDct)
            {
                _crossCollisionData.setToIntkeyDct();
            }
            // An id that is already present keeps the entry stored first; later duplicates are
            // ignored.
            if(_crossCollisionData.ContainsKey (item ["id"]._int)){
            }else{
                _crossCollisionData [item ["id"]._int] = item;
            }
        }
    }
    public Variant GetCrossCollisionConf (int cross_id){
        if(_crossCollisionData.ContainsKey (cross_id)){
            return _crossCollisionData [cross_id];
        }
        return null;
    }

    /// <summary>
    /// On the first call every mapLimit entry is indexed under each map id in its comma list, so
    /// one entry can serve several maps.
    /// </summary>
    public Variant GetMapLimit (uint mapid){
        if (_maplimit == null) {
            _maplimit = new Dictionary<uint, Variant> ();
                
            Variant ml = conf ["mapLimit"];
            if (ml != null) {
                foreach(var ku in ml._dct)
                {
                    string[] mapids = ku ["mapid"]._str.split (",");
                    for (int i=0; i < mapids.Length; i++) {
                        uint ms = 0;
                        // A piece that does not parse leaves ms at 0, and a map id listed twice
                        // makes Dictionary.Add throw.
                        uint.TryParse (mapids [i], out ms);
                        _maplimit.Add (ms, ku);
                    }
                }
            }
        }
        if (_maplimit.ContainsKey (mapid)) {
            return _maplimit [mapid];
        }
        return null;
    }

    /// <summary>
    /// Builds _itemsFeatures keyed by feature type, each holding its tpid pieces as items and its
    /// mktp pieces as mktps; a repeated type replaces the earlier one.
    /// </summary>
    void readitemsFeatures()
    {
        _itemsFeatures = new Variant ();
        if (conf.ContainsKey ("features")) {
            foreach (Variant vs in conf ["features"]._arr) {
                string type = vs ["type"]._str;
                string items = vs ["tpid"]._str;
                string mktps = vs ["mktp"]._str;
                string[] itemsArr = items.split (",");
                string[] mktpsArr = mktps.split (",");
                Variant arr = new Variant ();
                arr ["type"] = (Variant)type;
                if (itemsArr.Length > 0) {
                    arr ["items"] = new Variant ();
                }
                for (int i = 0; i < itemsArr.Length; i++) {
                    arr ["items"].pushBack ((Variant)itemsArr [i]);
                   
                }
                if (mktpsArr.Length > 0) {
                    arr ["mktps"] = new Variant ();
                }
                for (int i = 0; i < mktpsArr.Length; i++) {
                    arr ["mktps"].pushBack ((Variant)mktpsArr [i]);
                }
                _itemsFeatures [type] = arr;

            }

        }
    }
    /// <summary>
    /// Returns the first item id listed for the feature type, reading the features section on the
    /// first call, or 0.
    /// </summary>
    public uint get_itemId_byFeatures (string type)
    {
        if (_itemsFeatures == null)
            readitemsFeatures ();
        Variant arr = _itemsFeatures [type];
        if (arr == null) {
            return 0;
        }
        List<Variant> items = arr ["items"]._arr;
        if (items != null && items.Count > 0) {
            return(uint)items [0];
        }
        return 0;
    }
    /// <summary>
    /// Returns the id of the first kind whose comma list of attribute names contains name, or -1.
    /// </summary>
    public int GetKindOfFushuAttr(string name)
    {
        if(conf.ContainsKey("kindoffushuattrname")){
            Variant atts = conf ["kindoffushuattrname"];
            foreach (Cross.Variant at in atts [0]["type"]._arr) {
                string att1 = at ["att"]._str;
                string[] att2 = att1.split (",");
                foreach(var att in att2){
                    if(att == name){
                        return at ["id"]._int;
                    }
                }
            }
        }
        return -1;
    }
	/// <summary>
	/// Ids 1 to 6 map to fixed names; any other value keeps the default label.
	/// </summary>
	public string GetKindOfFushuAttrString(int att)
    {
		string typeName = "其它";
		switch(att)
        {
	    case 1:
			typeName = "huo";
			break;
	    case 2:
			typeName = "du";
		    break;
	    case 3:
			typeName = "feng";
			break;
	    case 4:
			typeName = "shui";
			break;
		case 5:
			typeName = "waigong";
			break;
	    case 6:
			typeName = "neigong";
			break;
		}
		return typeName;
	}

	/// <summary>
	/// Same mapping as GetKindOfFushuAttrString with a trailing underscore added to each name.
	/// </summary>
	public string GetKindOfFushuAttrStringEff(int att)
    {
		string typeName = "其它";
		switch(att)
        {
	    case 1:
			typeName = "huo_";
			break;
	    case 2:
			typeName = "du_";
		    break;
	    case 3:
			typeName = "feng_";
			break;
	    case 4:
			typeName = "shui_";
			break;
		case 5:
			typeName = "waigong_";
			break;
	    case 6:
			typeName = "neigong_";
			break;
		}
		return typeName;
	}
    /// <summary>
    /// On the first call groups each misRelate id with every id from its rel list, appending when
    /// an id repeats; returns the list for mis or null.
    /// </summary>
    public Variant GetMisRelate (uint mis)
    {
        if (_misRelate == null) {
            _misRelate = new Variant ();
            foreach (Cross.Variant vs in conf ["misRelate"]._arr) {
                string[] ms = vs ["rel"]._str.split (",");
                for (int i = 0; i < ms.Length; i++) {
                    if (!_misRelate.ContainsKey (vs ["id"]._str)) {
                        _misRelate [vs ["id"]._str] = new Variant ();
                    }
                    _misRelate [vs ["id"]._str].pushBack ((Variant)ms [i]);
                }
            }
        }
        if (_misRelate.ContainsKey (mis.ToString ())) {
            return _misRelate [mis.ToString ()];
        }
        return null;
    }

    /// <summary>
    /// Indexes the first worldboss entry's boss list by mid, with a later duplicate replacing an
    /// earlier one, and attaches to each boss its drop list filtered for selfData.
    /// </summary>
    void initWorldBosData(RoleInfo selfData)
    {
        _worldBossData = new Dictionary<int, Variant> ();
        Variant arr = conf ["worldboss"] ["0"] ["boss"];
        for (int i = 0; i < arr._arr.Count; i++) {
            Variant vs = arr [i];
            int bossid = vs ["mid"]._int;
            string desc = vs ["desc2"]._str;
            _worldBossData [bossid] = vs;
            _worldBossData [bossid] ["items"] = getBossDesc2 (bossid, selfData);
        }
    }
	/// <summary>
	/// A drop item that names carr, camp or sex is kept only when it equals the role's value; an
	/// item without that key applies to every role, so carr 2 drops are skipped for a carr 1 role.
	/// </summary>
	public Variant getBossDesc2(int bossid, RoleInfo selfData)
	{
		Variant itemsD2 = new Variant ();
		if (conf.ContainsKey ("worldbossDrop") && conf ["worldbossDrop"].ContainsKey (bossid.ToString ())) 
        {
           
			Variant boss = conf["worldbossDrop"][bossid.ToString()];
			for (int i = 0; i < boss ["item"]._arr.Count; i++) {
				Variant vs = boss ["item"] [i];
				if (vs.ContainsKey ("carr") && vs ["carr"]._int != selfData.carr) {
					continue;
				}
				if (vs.ContainsKey ("camp") && vs ["camp"]._uint != selfData.camp) {      
					continue;
				}
				if (vs.ContainsKey ("sex") && vs ["sex"]._uint != selfData.sex) {
					continue;
	            }
	            itemsD2.pushBack (vs);
	        }
	    }
	    return itemsD2;
	}

    Variant translateStr (string str)
    {
        string[] strArr = str.split(",");
        if (strArr.Length == 0)
            return null;
        Variant vars = new Variant ();
        return vars;
    }

    /// <summary>
    /// Groups the broad_boss entries by type; each keeps desc and type plus its mid and mapid lists
    /// split into strings.
    /// </summary>
    void readBroadBoss(Variant data)
    {
        _broad_boss = new Variant();       
        List<Variant> bossArr = data[0]["boss"]._arr;
        for (int i=0; i < bossArr.Count; i++) 
        {
            var boss = bossArr[i];
            string type = (string)boss["type"];
            string[] bossCont;
            Variant vars = new Variant ();
            vars["desc"] = boss["desc"];
            vars["type"] = boss["type"];
            if (boss.ContainsKey("mid")) {
                bossCont = boss["mid"]._str.split(",");
                vars["mids"] = new Variant();
                for (int j = 0; j < bossCont.Length; j++) {
                    vars["mids"].pushBack((Variant)bossCont[j]);
                }
            }          
            if (boss.ContainsKey("mapid")) {
                bossCont = boss["mapid"]._str.split(",");
                vars["mapids"] = new Variant();
                for (int j = 0; j < bossCont.Length; j++) {
                    vars["mapids"].pushBack((Variant)bossCont[j]);
                }
            }
            if (!_broad_boss.ContainsKey (type)) {
                _broad_boss [type] = new Variant ();
            }
            _broad_boss [type].pushBack (vars);
        }
    }

    /// <summary>
    /// The match rule depends on which ids are non-zero: with both, an entry must list both; with
    /// only mapid, an entry listing that map; with only mid, an entry listing the monster and no
    /// maps at all.
    /// </summary>
    string get_boss_desc_bytype(string type, uint mapid, uint mid)
    {
        if (mapid == 0 && mid == 0)
            return string.Empty;
        Variant boss = _broad_boss[type];
        if (boss != null) {
            for (int i = 0; i < boss.Count; i++) {
                Variant b = boss [i];
                if (mapid != 0 && mid != 0) 
                {
                    if (b.ContainsKey ("mids") && b.ContainsKey ("mapids") && 
                        b ["mids"]._arr.Contains ((Variant)mid.ToString()) && b ["mapids"]._arr.Contains ((Variant)mapid.ToString())) {
                        return (string)b ["desc"];
                    }
                } else if (mapid != 0) {
                    if (b.ContainsKey ("mapids") && !b.ContainsKey ("+s") && b ["mapids"]._arr.Contains ((Variant)mapid.ToString())) {
                        return (string)b ["desc"];
                    }
                } else {
                    if (b.ContainsKey ("mids") && !b.ContainsKey ("mapids") && b ["mids"]._arr.Contains ((Variant)mid.ToString())) {
                        return (string)b ["desc"];
                    }
                }
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// Reads broad_boss on the first call and looks up the born descriptions; note mid comes before
    /// mapid in the parameters.
    /// </summary>
    public string get_bossrevive_desc_bytpid(uint mid=0,uint mapid=0)
    {
        if (_broad_boss == null) {
            readBroadBoss (conf["broad_boss"]);
        }
        return get_boss_desc_bytype ("born", mapid, mid);
       
    }

    /// <summary>
    /// The first call fixes the drop lists for the role passed then, and later calls reuse that
    /// table whatever role they pass.
    /// </summary>
    public Variant getWorldBossConfById(int bossid, RoleInfo selfData)
    {
        if (_worldBossData == null) {
            initWorldBosData (selfData);
        }
        if (!_worldBossData.ContainsKey (bossid)) {
            return null;
        }
        return _worldBossData [bossid];
    }

    public List<Variant> getWorldBossConfByMapId(uint mpid, RoleInfo selfData)
    {
        List<Variant> arr = new List<Variant> ();
        if (_worldBossData == null ) {
            initWorldBosData (selfData);
        }
        foreach (var ku in _worldBossData) {
            Variant boss = ku.Value;
            if (boss.ContainsKey ("mapid") && boss["mapid"]._uint == mpid) {
                arr.Add (boss);
            }
        }
        return arr;
    }
    /// <summary>
    /// When the table is not built yet it is made with a temporary role of carr 1 and the field is
    /// set back to null, so a later call with a real role still builds its own drop lists.
    /// </summary>
    public bool isLevelBoss(int bossid)
    {
        Dictionary<int, Variant> bossData = _worldBossData;
        if (bossData == null ){
            RoleInfo tmpRole = new RoleInfo();
            tmpRole.carr = 1;
            initWorldBosData (tmpRole);
            bossData = _worldBossData;
            _worldBossData = null;
        }
        if (bossData.ContainsKey (bossid) && bossData[bossid].ContainsKey ("ltpid")) {
            
            return true;
        }
        return false;
    }
    /// <summary>
    /// Uses the same temporary build as isLevelBoss and returns the boss's ltpid, or 0 when the
    /// boss or its ltpid is missing.
    /// </summary>
    public int getLtpidOfLevelBoss(int bossid)
    {
        Dictionary<int, Variant> bossData = _worldBossData;
        if (bossData == null ){
            RoleInfo tmpRole = new RoleInfo();
            tmpRole.carr = 1;
            initWorldBosData (tmpRole);
            bossData = _worldBossData;
            _worldBossData = null;
        }
        if (bossData.ContainsKey (bossid) && bossData[bossid].ContainsKey ("ltpid")) {

            return bossData [bossid] ["ltpid"]._int;
        }
        return 0;
    }
    /// <summary>
    /// Collects bosses matching map, ltpid and difficulty.
    /// </summary>
    public List<Variant> getWorldBossConfByLtpid(uint mapid, uint ltpid, uint diff, RoleInfo selfData)
    {
        List<Variant> arr = new List<Variant> ();
        if(_worldBossData == null ) {
            initWorldBosData (selfData);
        }
        foreach (var ku in _worldBossData) {
            Variant boss = ku.Value;
            if (boss.ContainsKey ("mapid") && boss.ContainsKey ("ltpid") && boss.ContainsKey ("diff") 
                && boss ["mapid"]._uint == mapid && boss ["ltpid"]._uint == ltpid && boss ["diff"]._uint == diff
            ) {
                // A boss tied to a camp is included only when it matches the current player's camp
                // from PlayerManager, not the camp of selfData.
                if (boss.ContainsKey ("camp")) {
                    if (boss ["camp"]._uint == PlayerManager.characterInfo.camp) {
                        arr.Add (boss);
                    }
                } else {
                    arr.Add (boss);
                }
            }
        }
        return arr;
    }

}
