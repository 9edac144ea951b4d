/*
 * Answers client lookups against the loaded configuration tables in conf. Each lookup either scans
 * a named table for a matching row or builds a keyed cache on first use and returns it on later
 * calls. The shared cache fields (buff list, level nodes, multi-camp levels, market view, world
 * maps, spawn points, drop items, achievements, settings groups) are filled only while they are
 * null, or empty for the display-stand index. After that they are reused, not re-read from conf.
 * Each lookup starts its own initialisation, so callers need no particular call order.
 */
using System;
using System.Collections.Generic;
using Cross;
public partial class ClientGeneralConfig : DataConfigBase
{
	/// <summary>
	/// Reports whether any world boss entry has both the given ltpid and mid, skipping entries that
	/// lack either key. carr only matters on the first call, while the boss table is still null and
	/// is built from a RoleInfo carrying just that value.
	/// </summary>
	public bool NoteBossInfo(uint ltpid,uint mid,int carr)
	{
		if(_worldBossData == null)
		{
			Cross.RoleInfo identity = new Cross.RoleInfo();
			identity.carr = carr;
			initWorldBosData(identity);
		}

		foreach (Variant va in _worldBossData.Values) {
			if(va.ContainsKey("ltpid") && va.ContainsKey("mid"))
			{
				if(va["mid"]._uint == mid&& va["ltpid"]._uint== ltpid)
				{
					return true;
				}
			}
		}
		return false;
	}

	#region 跨服占城战buff
	/// <summary>
	/// Replaces _buffDataArr with the buff rows of the first broad_citywar_buybuff entry, swapping
	/// each desc key for its text from the chat language set before storing the row.
	/// </summary>
	private void readBroadCitywarBuybuff(Variant data)
	{
		_buffDataArr = new Variant();
		List<Variant> arr = data[0]["buff"]._arr;
		for (int i = 0; i < arr.Count; ++i)
		{
			Variant item = arr[i];
			string desc = SystemManager.database.GetLanguagePark("chat",(string) item["desc"]);
			item["desc"] = desc;
			_buffDataArr.pushBack(item);
		}
	}

	/// <summary>
	/// Builds the buff list on first use, then returns the desc of the first row whose id and lvl
	/// strings both match; an unmatched pair gives an empty string rather than null.
	/// </summary>
	public string get_buff_desc_bytpid(string id, string lvl)
	{
		if (_buffDataArr == null)
			readBroadCitywarBuybuff(conf["broad_citywar_buybuff"]);
		for (int i = 0; i < _buffDataArr._arr.Count; i++)
		{
			if ((string) _buffDataArr[i]["id"] == id && (string) _buffDataArr[i]["lvl"] == lvl)
			{
				return (string) (_buffDataArr[i]["desc"]);
			}
		}
		return string.Empty;
	}
	#endregion
	/// <summary>
	/// 读取军团战相关的配置表。
	/// </summary>
	/// <returns>The clan war conf.</returns>
	public Variant GetClanWarConf()
	{
		if (conf.ContainsKey("clanWarConf"))
		{
			return conf["clanWarConf"];
		}
		return null;
	}

	/// <summary>
	/// Uses awdmis of the final mlineTip row as the threshold: if that row has awdmis 500, mission
	/// ids 500 and above count as last and 499 does not.
	/// </summary>
	public bool IsLastMis(uint misid)
	{
		bool result = false;
		int l = conf["mlineTip"].Length;
		result = (uint)misid >= conf["mlineTip"][l -1]["awdmis"]._int;
		return result;
	}

	/// <summary>
	/// 获取在重生到Lvl时不能使用的物品
	/// </summary>
	/// <param name="lvl">Lvl.</param>
	public Variant GetItemsByResetlvl(int lvl)
	{
		// Gathers the items entry of every shopFilter row whose lvl is above the given level. With
		// lvl 3, rows at lvl 5 and 10 contribute and a row at lvl 3 does not. The result holds one
		// item group per matching row and is empty when the table is absent.
		Variant result = new Variant();
		if (conf.ContainsKey("shopFilter"))
		{
			Variant tmp = conf["shopFilter"];
			foreach (Variant item in tmp._dct)
			{
				if(item.ContainsKey("lvl") && item["lvl"]!=null &&  lvl < item["lvl"]._int){
					result.pushBack(item["items"]);
				}
			}
		}
		return result;
	}

	public Variant GetComposeMaterialConf()
	{
		if(this.conf == null || !conf.ContainsKey("composeMaterial"))
		{
			return null;
		}
		return conf["composeMaterial"];
	}
	/// <summary>
	/// Fills _lvlnodedata as tpid, then diffid, then a list of {x, y} points, keyed by the numbers'
	/// string forms; rows sharing a tpid and diffid append to the same list instead of replacing
	/// it. The field must already be assigned, as get_lvl_node does before calling.
	/// </summary>
	private void _initLvlNodeData()
	{
		Variant temp = conf["level"][0]["level"];
		foreach(Variant item in temp._arr){
			int tpid = (int)item["tpid"];
			if(!_lvlnodedata.ContainsKey(tpid.ToString()))
			{
				_lvlnodedata[tpid.ToString()] = new Variant();
			}
			Variant diff= item["diff"];
			foreach(Variant v in diff._arr){
				int diffid = v["diffid"]._int;
				Variant nodelst = v["node"];
				if(!_lvlnodedata[tpid.ToString()].ContainsKey(diffid.ToString()))
				{
					_lvlnodedata[tpid.ToString()][diffid.ToString()] = new Variant();
				}
				List<Variant> lst = nodelst._arr;
				for(int i=0;i<lst.Count;i++)
				{
					int nodex = lst[i]["x"]._int;
					int nodey = lst[i]["y"]._int;
                    _lvlnodedata[tpid.ToString()][diffid.ToString()].pushBack(APP.createGroup(new object[] { "x", nodex, "y", nodey }));
				}
			}
		}
	}

	/// <summary>
	/// Returns the node points for a level template and difficulty, or null when the template has
	/// none.
	/// </summary>
	public Variant get_lvl_node(int tpid,int diff)
	{
		if(_lvlnodedata == null)
		{
			_lvlnodedata = new Variant();
			_initLvlNodeData();
		}
		Variant tpdiffnode = _lvlnodedata[tpid.ToString()];
		if(tpdiffnode == null)
		{
			return null;
		}
		Variant ret =  _lvlnodedata[tpid.ToString()][diff.ToString()];
		// With no nodes at the exact difficulty, falls back to the highest lower one: with
		// difficulties 1, 3, 5 and diff 4, lastDiff ends at 3. If none is lower, lastDiff stays 0
		// and key "0" is looked up.
		if(ret == null)
		{
			int lastDiff = 0;
			int temp = 0;
			foreach(int d in tpdiffnode.IntKeys)
			{
				temp = d;
				if(temp < diff)
				{
					if (lastDiff < temp)
						lastDiff = temp;
				}
			}
			ret = _lvlnodedata[tpid.ToString()][lastDiff.ToString()];
		}
		return ret;
	}
	public Variant GetKfActConf()
	{
		if (conf.ContainsKey("kfactConf"))
		{
			return conf["kfactConf"];
		}
		return null;
	}

	/// <summary>
	/// Returns the first kfactConf row whose type string and id both match, or null.
	/// </summary>
	public Variant GetKfActCliConf(string type,uint id)
	{
		for (int i = 0; i < conf["kfactConf"]._arr.Count; i++)
		{
			if (conf["kfactConf"]._arr[i]["type"]._str ==type && conf["kfactConf"]._arr[i]["id"]._uint==id)
			{
				return conf["kfactConf"]._arr[i];
			}
		}
		return null;
	}
	#region 多阵营副本

	/// <summary>
	/// Returns copies of the multi_level rows ordered by sort, with ltpid narrowed to the camp's
	/// part. For example "101,102" with camp 2 becomes "102", while a single value is kept
	/// unchanged. Camp 0 yields null.
	/// </summary>
	public List<Variant> GetMultilvlInfo(int camp = 1)
	{
		if (camp == 0)
		{
			return null;
		}
		if(_multiLvlInfo == null)
		{
			Variant temp = conf["multi_level"][0];
            if (temp != null)
            {
                _multiLvlInfo = temp["lvl"]._arr;
				// Sorting happens once, when the cache is filled, so every later call sees the
				// same order.
				_multiLvlInfo.Sort(sortMultilvl);
            }
		}
		if (_multiLvlInfo == null)
		{
			return null;
		}
		List<Variant> ret = new List<Variant>();
		for (int i = 0; i < _multiLvlInfo.Count;i++ )
		{
			// Each row is merged into a new Variant, so the ltpid replacement is made on the copy
			// and not on the cached row, which keeps the full list for calls with other camps.
			Variant item = new Variant();
			item.mergeFrom(_multiLvlInfo[i]);
			string[] tmp = item["ltpid"]._str.split(",");
			if (tmp != null && tmp.Length > 1)
			{
				item["ltpid"] = tmp[camp-1];
			}
			ret.Add(item);
		}
		return ret;
	}

	/// <summary>
	/// Finds the camp-narrowed row whose ltpid (its first comma part) parses to fbid; returns null
	/// for camp 0 or no match.
	/// </summary>
	public Variant GetSinisterZoneInfo(int fbid, int camp = 1)
	{
		if (camp == 0)
		{
			return null;
		}
		List<Variant> lvls = GetMultilvlInfo(camp);
		for (int i = 0; i < lvls.Count;i++ )
		{
			string[] tmp = lvls[i]["ltpid"]._str.split(",");
			if (tmp != null && int.Parse(tmp[0]) == fbid)
			{
				return lvls[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Orders rows ascending by sort; ties return 0, and List.Sort is not stable, so tied rows may
	/// end up in any order.
	/// </summary>
	protected int sortMultilvl(Variant lvla,Variant lvlb)
	{
		int sorta = lvla["sort"]._int;
		int sortb = lvlb["sort"]._int;
		if (sorta > sortb)
		{
			return 1;
		}
		else if(sorta < sortb)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Compares fbid-style ltpid values as ints after camp narrowing and returns the first match,
	/// or null when nothing matches or the list is unavailable.
	/// </summary>
	public Variant GetMultiLvlConf(int ltpid, int camp = 1)
	{
		List<Variant> lvls = GetMultilvlInfo(camp);
		Variant conf = null;
		if (lvls != null)
		{
			for (int i = 0; i < lvls.Count; i++)
			{
				if (lvls[i]["ltpid"]._int == ltpid)
				{
					conf = lvls[i];
					break;
				}
			}
		}
		return conf;
	}
	#endregion
	/// <summary>
	/// Registers each comma-separated npcid of the first row in _npcSingleLevel, storing the id
	/// string itself as the value; lookups below use the int's string form as key.
	/// </summary>
	public void readSingleLevel(Cross.Variant node)
	{
		string ns = (string)node[0]["npcid"];
		string[] npcids = ns.split(",");
		for(int i =0;i < npcids.Length;++i)
		{
			_npcSingleLevel[npcids[i]] = (Variant)npcids[i];
		}
	}
	public Variant get_npcSingleLevelData(int npcid)
	{
		return _npcSingleLevel[npcid.ToString()];
	}
	/// <summary>
	/// Turns the comma strings grp and, when present, entergrp of each row into lists of strings in
	/// place, then indexes the row by npcid; a later row with the same npcid replaces the earlier
	/// one.
	/// </summary>
	public void readLentry(Variant node)
	{
		foreach(Variant one in node._arr)
		{
			string[] grps = one["grp"]._str.split(",");
			one["grp"] = new Variant();
			for(int i = 0;i < grps.Length;++i)
			{
				one["grp"].pushBack((Variant)grps[i]);
			}
			
			if(one.ContainsKey("entergrp"))
			{
				grps = one["entergrp"]._str.split(",");
				one["entergrp"] = new Variant();
				for(int i = 0;i < grps.Length;++i)
				{
					one["entergrp"].pushBack((Variant)grps[i]);
				}
			}
			_npcLentry[one["npcid"]._str] = one;
		}
	}
	
	public Variant get_npcLentry(int npcid)
	{
		return _npcLentry[npcid.ToString()];
	}
	
	public Variant GetLvlGrp(int grpid)
	{
		return conf["levelgrp"][grpid];
	}
	
	/// <summary>
	/// Builds the market view once. items holds one {id, name, carr} entry per market kind, and
	/// info holds that kind's item list at the same position, so index i in both refers to one
	/// kind. Kind and item names are replaced with their market-language text.
	/// </summary>
	public Variant getMarketConf(){
		if (!conf.ContainsKey("market"))
			return null;
		if(_market == null)
		{
			_market = new Variant();
			_market.useDct();
			_market["items"] = new Variant(); //市场分类,名称
			_market["info"] = new Variant(); //市场物品map
			foreach(Variant item in conf["market"]._intDct) {
				string kind_prk = SystemManager.database.GetLanguagePark("market", item["name"]._str);
				for (int i = 0; i < item["items"]._arr.Count; i++)
				{
					Variant itm = item["items"][i];
					itm["name"] = SystemManager.database.GetLanguagePark("market", itm["name"]._str);
				}
				Variant data = new Variant();
				data["id"] = item["tp"];
				data["name"] = kind_prk;
				if(item.ContainsKey("carr")){
					data["carr"] = item["carr"];
				} else {
					// carr is set even when absent, so every entry in items carries the key.
					data["carr"] = null;
				}
				_market["items"].pushBack(data);
				_market["info"].pushBack(item["items"]);
			}
			return _market;
		}

		return _market;
	}
	//========== 展示台 信息==============
	public Variant getShowStnByItemId (uint tpid)
	{
		if (!conf.ContainsKey("show_stn"))
			return null;

		// The index is filled only while it is empty, so an empty show_stn table is scanned again
		// on every call.
		if (ShowStnIndexs.Count == 0)
		{
			foreach (Variant d in conf["show_stn"]._dct)
			{
				ShowStnIndexs.Add(d["tpid"]._uint, d);
			}
		}
		
		if (ShowStnIndexs.ContainsKey(tpid))
			return (Variant)ShowStnIndexs[tpid];
		else
			return null;
	}

	/// <summary>
	/// Returns the carrName entry for the class and its rank, or the fixed fallback string when
	/// either is missing.
	/// </summary>
	public Variant getPlayerCarrStruct(uint carr, uint carrlvl)
	{
		if (!conf["carr"].ContainsKey(carr.ToString()))
			return "[000000]";
		Variant carr_data = conf["carr"][carr.ToString()];
		if (carr_data["carrName"][carrlvl] == null)
			return "[000000]";
		return carr_data["carrName"][carrlvl];
	}
	/// <summary>
	/// Flattens the first defaultSet row into one Variant, taking the first value under each key;
	/// an absent table leaves it empty.
	/// </summary>
	public Variant defaultSet
	{
		get{
			if(_defaultSet == null)
			{
				_defaultSet = new Variant();
				if(conf.ContainsKey("defaultSet"))
				{
					foreach(string vk in conf["defaultSet"][0]._udct.Keys){
						_defaultSet[vk] = conf["defaultSet"][0][vk][0];
					}
				}
			}
			return _defaultSet;
		}
	}

	/// <summary>
	/// Same flattening for the autoSet row, built once and reused.
	/// </summary>
	public Variant autoSet
	{
		get
		{
			if (_autoSet == null)
			{
				_autoSet = new Variant();
				foreach (string vk in conf["autoSet"][0]._udct.Keys)
				{
					_autoSet[vk] = conf["autoSet"][0][vk][0];
				}
			}
			return _autoSet;
		}
	}
	/// <summary>
	/// Same flattening for the system row.
	/// </summary>
	public Variant system
	{
		get{
			if(_systemdata == null)
			{
				_systemdata = new Variant();
				foreach(string vk in conf["system"][0]._udct.Keys){
					_systemdata[vk] = conf["system"][0][vk][0];
				}
			}
			return _systemdata;
		}
	}
	
	
	/// <summary>
	/// Same flattening for the camera row.
	/// </summary>
	public Variant camera
	{
		get{
			if(_camera == null)
			{
				_camera = new Variant();
				foreach(string vk in conf["camera"][0]._udct.Keys){
					_camera[vk] = conf["camera"][0][vk][0];
				}
			}
			return _camera;
		}
	}
	
	/// <summary>
	/// Same flattening for ColorSet, left empty when that table is absent.
	/// </summary>
	public Variant taskColor
	{
		get{
			if(_taskColor == null)
			{
				_taskColor = new Variant();
				if(conf.ContainsKey("ColorSet"))
				{
					foreach(string vk in conf["ColorSet"][0]._udct.Keys){
						_taskColor[vk] = conf["ColorSet"][0][vk][0];
					}
				}
			}
			return _taskColor;
		}
	}
	public Variant get_buffSkill(){
		if (!conf.ContainsKey("auto_buff"))
			return null;
		return conf["auto_buff"];
	}
	/// <summary>
	/// Splits the first ai.mprecitms value on commas; with no ai table or key the split is applied
	/// to an empty string.
	/// </summary>
	public string[] mpRecItms
	{
		get {
			string ret = string.Empty;
			if(conf.ContainsKey("ai") )
			{
				Variant ai = conf["ai"];
				if(ai.ContainsKey("mprecitms"))
				{
					ret = conf["ai"]["mprecitms"][0];
				}
			}
			return ret.split(",");
		}
	}
	
	/// <summary>
	/// Same as mpRecItms, for ai.hprecitms.
	/// </summary>
	public string[] hpRecItms
	{
		get {
			string ret = string.Empty;
			if(conf.ContainsKey("ai") )
			{
				Variant ai = conf["ai"];
				if(ai.ContainsKey("hprecitms"))
				{
					ret = conf["ai"]["hprecitms"][0];
				}
			}
			return ret.split(",");
		}
	}
	/// <summary>
	/// Indexes achiveInfo rows by their id string on first call, with a later duplicate id
	/// replacing the earlier one, then returns the row for the given id.
	/// </summary>
	public Variant getAchiveData(int id)
	{
		if(_achiveData == null)
		{
			_achiveData = new Variant();
			if(conf != null && conf.ContainsKey("achiveInfo"))
			{
				Variant achiveInfo = conf["achiveInfo"];
				foreach(Variant temp in achiveInfo._arr)
				{
					_achiveData[temp["id"]._str] = temp;
				}
			}
		}
		return _achiveData[id.ToString()];
	}
	/// <summary>
	/// Parses the comma list in fushiextra_award into ints once and caches it; returns null while
	/// that entry is absent.
	/// </summary>
	public List<int> GetFuShiExtraAward()
	{
		if(conf != null && GetCommonConf("fushiextra_award") != null)
		{
			if(extra_award == null)
			{
				extra_award = new List<int> ();
				Variant fushi_ext_award = GetCommonConf("fushiextra_award");
				string[] temp = fushi_ext_award._str.split(",");
				for(int i = 0;i < temp.Length;i++)
				{
					extra_award.Add(((string)temp[i]).ToInt());
				}
			}
		}
		return extra_award;
	}

	/// <summary>
	/// Picks the camp's row by 1-based camp and the type's entry by index, then returns its id
	/// string split on commas, or null when any level is missing.
	/// </summary>
	public string[] GetAchiveForType(int type,int camp = 1)
	{
		if (conf != null && conf.ContainsKey("achiveType"))
		{
			Variant achiveType = conf["achiveType"][0]["camp"];
			if(achiveType[camp-1]!=null)
			{
				Variant atyped = achiveType[camp-1]["achive"];
				if(atyped[type]!=null)
				{
					string temp = atyped[type]["id"]._str;
					return temp.split(",");
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Selects maps of the camp's group. For a nonzero camp, group 0 maps are added only when isMid
	/// is set, while camp 0 returns only group 0 maps whatever isMid says. When isNotCamp is set,
	/// maps listed in not_camp_map are appended unless their group equals camp: with camp 2 and
	/// list "5,7", map 5 is added if its group is 1 but not if it is 2. The list is then sorted by
	/// westHightest.
	/// </summary>
	public List<Variant> getWorldMapByCamp(int camp,bool isMid = true,bool isNotCamp = true)
	{
		if(conf.ContainsKey("worldmap"))
		{
			//世界地图
			List<Variant> wordmap = conf["worldmap"][0]["wm"]._arr;
			if(spMap == null){
				// The not_camp_map list is split once and kept in spMap for later calls.
				spMap = GetCommonConf("not_camp_map")._str.split(",");
			}
			List<Variant> MapData = new List<Variant>();
			for(int i =0;i<wordmap.Count;i++)
			{
				Variant mapData = wordmap[i];
				if(camp == 0)
				{
					if(mapData["group"]._int == camp)
					{
						MapData.Add(mapData);
					}
				}
				else if(mapData["group"]._int == camp)
				{
					MapData.Add(mapData);
				}
				else if(mapData["group"]._int == 0)
				{
					if(isMid)
					{
						MapData.Add(mapData);
					}
				}
			}
			if(isNotCamp && spMap != null && spMap.Length  > 0){
				for(int i = 0;i < spMap.Length;i ++)
				{
					Variant mapConf = getWorldMapConfByMapid(((string)spMap[i]).ToInt());
					if (mapConf != null && mapConf["group"]._int != camp) {
						MapData.Add(mapConf);
					}
				}
			}

			MapData.Sort(westHightest);
			return MapData;
		}
		return null;
	}
	
	/// <summary>
	/// Caches and returns the wm list of the world map table, or null when the table is absent.
	/// </summary>
	public List<Variant> getAllWorldmap()
	{
		if(_worldmaps != null) {
			return _worldmaps;
		}
		if(conf.ContainsKey("worldmap"))
		{
			_worldmaps = conf["worldmap"]["0"]["wm"]._arr;
		}
		return _worldmaps;
	}
	
	/// <summary>
	/// Fills _worldmaps through getAllWorldmap when needed, then scans linearly for the first map
	/// with the given mapid.
	/// </summary>
	public Variant getWorldMapConfByMapid(int mpid) {
		if (_worldmaps == null)
		{
			getAllWorldmap();
		}
		for (int i = 0; i < _worldmaps.Count;i++ )
		{
			Variant item = _worldmaps[i];
			if (item["mapid"]._int == mpid)
				return item;
		}
		return null;

	}

	#region 随机出生点配置
	/// <summary>
	/// Builds an int-keyed index of randpos auto rows by id, switching the Variant to int-key mode
	/// before the first insert; a later duplicate id replaces the earlier one.
	/// </summary>
	protected void _initRandpos()
	{
		if (this._randposConf != null)
			return;
		_randposConf = new Variant();
		List<Variant> autos = conf["randpos"][0]["auto"]._arr;
		for (int i = 0; i < autos.Count;i++ )
		{
			if(!_randposConf.isIntkeyDct)
				{_randposConf.setToIntkeyDct();}
			Variant item = autos[i];
			_randposConf[item["id"]._int] = item;
		}
	}

	public Variant getRandPosConfById(int id)
	{
		if (_randposConf == null)
		{
			_initRandpos();
		}
		if(_randposConf.ContainsKey(id))
		{
			return _randposConf[id];
		}
		return null;
	}

	#endregion

	/// <summary>
	/// Caches the map list of the first mapdropitems row on first call.
	/// </summary>
	public Variant getWorldMapDropItems(){
		if(_mapDropItems != null) {
			return _mapDropItems;
		}
		if(conf.ContainsKey("mapdropitems"))
		{
			_mapDropItems = conf["mapdropitems"][0]["map"];
		}
		return _mapDropItems;
	}
	
	/// <summary>
	/// Returns the drop entry whose id equals mapid, or null when the table or the id is missing.
	/// </summary>
	public Variant getWorldmapDropItem(int mapid)
	{
		if(_mapDropItems == null){
			getWorldMapDropItems();
		}
		if(_mapDropItems == null){
			return null;
		}
		foreach(Variant one in _mapDropItems._arr)
		{
			if(one["id"]._int == mapid)
			{
				return one;
			}
		}
		return null;
	}

	/// <summary>
	/// Looks up the nobility colour by 1-based camp and exact lvl, wrapped in brackets like the
	/// fallback returned when nothing matches.
	/// </summary>
	public string getNobilityColor(int camp, int lvl)
	{
		if (conf.ContainsKey("nob_color"))
		{ 
			Variant camp_nob = conf["nob_color"][0]["camp"];
			if(camp_nob!=null)
			{
				if(camp_nob[camp-1] != null)
				{
					Variant nob = camp_nob[camp-1]["lvl"];
					foreach(Variant ss in nob._arr)
					{
						if(ss["lvl"]._int== lvl)
						{
							return "[" + ss["color"]._str + "]";
						}
					}
				}
			}
		}
		return "[47e517]";
	}

	/// <summary>
	/// Only the first row with the matching carr is checked: the break ends the scan even when the
	/// skill is absent from that row. Each skid part is parsed with Convert.ToUInt32, which throws
	/// FormatException on a non-numeric part.
	/// </summary>
	public bool IsAutoLearn(uint carr, uint skid)
	{
		if(conf.ContainsKey("autolearn"))
		{
			foreach(Variant tmp in conf["autolearn"]._arr)
			{
				if(carr == tmp["carr"]._uint )
				{
					string[] str = tmp["skid"]._str.split(",");
					foreach(string temp in str)
					{
						if(System.Convert.ToUInt32(temp) == skid)
						{
							return true;
						}
					}
					break;
				}
			}
		}
		return false;
	}

	#region 宠物相关表配置

	/// <summary>
	/// Returns the first pet_breeder row whose inclusive minlvl to maxlvl range holds lvl; lvl 10
	/// matches a 1–10 row or a 10–19 row, whichever comes first.
	/// </summary>
	public Variant GetPetBreederConf(uint lvl)
	{
		if (conf.ContainsKey("pet_breeder"))
		{
			for (int i = 0; i < conf["pet_breeder"].Count;i++ )
			{
				if(conf["pet_breeder"][i]["minlvl"]._int32 <= lvl && lvl <= conf["pet_breeder"][i]["maxlvl"]._int32)
				{
					return conf["pet_breeder"][i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the pet_pos entry keyed by the id's string form, or null when the table is absent.
	/// </summary>
	public Variant GetPetPos(uint id)
	{
		if (conf.ContainsKey("pet_pos"))
		{
			return conf["pet_pos"][id.ToString()];
		}
		return null;
	}

	/// <summary>
	/// 根据宠物等级获得宠物基础属性
	/// </summary>
	/// <param name="grade"></param>
	/// <returns></returns>
	public Variant GetPetBreederConfBygrade(uint grade)
	{
		if (conf.ContainsKey("pet_breeder"))
		{
			for (int i = 0; i < conf["pet_breeder"].Count; i++)
			{
				if (conf["pet_breeder"][i]["grade"]._int32 ==  grade )
				{
					return conf["pet_breeder"][i];
				}
			}
		}
		return null;
	}

	#endregion
	/// <summary>
	/// Same first-matching-carr rule as IsAutoLearn, applied to the selflearn table.
	/// </summary>
	public bool IsSelfLearn(uint carr, uint skid)
	{
		if (conf.ContainsKey("selflearn"))
		{
			foreach (Variant tmp in conf["selflearn"]._arr)
			{
				if (carr == tmp["carr"]._uint)
				{
					string[] str = tmp["skid"]._str.split(",");
					foreach (string temp in str)
					{
						if (System.Convert.ToUInt32(temp) == skid)
						{
							return true;
						}
					}
					break;
				}
			}
		}
		return false;
	}
	//================lvlupbk

	public Variant GetLvlupBookdata(uint carr, uint camp, uint lvl)
	{
		// Keeps the highest-lvl row for this carr and camp that does not exceed lvl: with rows at
		// 10, 20 and 30, lvl 25 gives 20. On equal lvl values the first row stays, since the
		// comparison is strict.
		Variant ret = null;
		if (conf.ContainsKey("lvlupbk"))
		{
			foreach (Variant tmp in conf["lvlupbk"]._arr)
			{
				if (carr == tmp["carr"]._uint && camp == tmp["camp"]._uint && lvl >= tmp["lvl"]._uint)
				{
					if (ret == null || ret["lvl"]._uint < tmp["lvl"]._uint)
					{
						ret = tmp;
					}
				}
			}
			return ret;
		}
		return ret;
	}


	/// <summary>
	/// Raises qual to the configured minimum for rid in mission mid: qual 1 with rqual 3 returns 3,
	/// while qual 4 stays 4. Only the first row with that rid is used.
	/// </summary>
	public int GetDailyQual(int mid, int rid, int qual)
	{
		Variant temp = conf["dailyMis"];
		if (temp != null )
		{
			Variant rids = temp[mid];
			if(rids != null)
			{
				foreach (Variant rd in rids["rqual"]._arr)
				{
					if ((int)rd["id"] == rid)
					{
						if (qual < (int)rd["qual"])
						{
							qual = (int)rd["qual"];
						}
						break;
					}
				}
			}
		}
		return qual;
	}
	
	public int GetCurCarrDefaultNSkill(int carr)
	{
		// Returns -1 when the table is absent or has no entry for the class.
		int defauilt_nskill = -1;
		if (conf.ContainsKey("defaultNSkill"))
		{
			Variant defaultNSkill = conf["defaultNSkill"]._arr[0]["skill"];

			for (int i = 0; i < defaultNSkill._arr.Count; i++)
			{
				Variant var = defaultNSkill[i];
				if (var["carr"]._int == carr)
				{
					defauilt_nskill = var["sid"]._int;
					break;
				}
			}
		}
				
		return defauilt_nskill;
	}
}
