/*
 * Runs a board-game style "adventure" panel: a fixed grid of tiles is built from client config,
 * each tile is filled from the server config for the current gate, and the player's model is
 * walked across the tiles after a dice roll. Server data arrives through the S2C* handlers into
 * _richmanData, which refreshTileSvrData, isEndStep and the progress bar all read. The handlers
 * only redraw tiles once CreateAdventureStepTile has set _createTileFin, because most methods
 * index into _adventureStepTileArr. User buttons go through adventureEvent, which sends numbered
 * getRichman requests, opens the buy page or starts clearing the cooldown. Update drives the
 * once-per-second cooldown label and finds the model's Animator for the idle and funny-idle
 * timers.
 */
using System;
using System.Collections;
using UInt8 = System.Byte;
using UInt16 = System.UInt16;
using Int16 = System.Int16;
using Int32 = System.Int32;
using UInt32 = System.UInt32;
using Int64 = System.Int64;
using UInt64 = System.UInt64;
using Boolean = System.Boolean;
using String = System.String;
using Byte = System.Byte;
using Object = System.Object;
using UnityEngine;
using System.Collections.Generic;
using Welrovo.Game;
using Welrovo.Util;
using Mogo.Util;



public class PlayCrapsPanel : PadBase
{
    public UITexture bg;

    public GuiBagItem[] Tips;

    /// <summary>
    /// Parent for every instantiated tile, so tile localPosition values are relative to this
    /// transform.
    /// </summary>
    public  Transform       BoxList;  //格子显示层
    public GameObject       _eachpoint; //格子预制件

    /// <summary>
    /// Shows one texture per gate, chosen by _setCurGateSpName for gates 1 to 4.
    /// </summary>
    public  TextureManager  CurGateSp; //当前关卡样式

    public  UILabel         CDtime;    //冒险时间标签
    public UILabel leftTimes;
    public  UISlider        CurStep;   //进度条
    float STEP_LEN=53f;              //预制格子的长宽

    /// <summary>
    /// Indexed by zero-based tile index; a 1-based step id n maps to element n-1, which is why
    /// SetPerson and _Rotation subtract or offset by one.
    /// </summary>
    List<eachpoint>         _adventureStepTileArr;      //保存显示的格子数据
    /// <summary>
    /// Latest server state; null until the first S2CRichmanDataBack, and isEndStep and the S2C
    /// handlers dereference it without a check.
    /// </summary>
    rich__man_data          _richmanData;   //保存当前走到的位置数据

    public GuiModelBag RoleBag;
    public Transform RoleTrs; 
    public BuyTimesPanel BuyPage;

    public Animator    animator;

    public Animator Shaizi;
    public GameObject ShaiziTrs;


    /// <summary>
    /// Loaded lazily from the server general config by several methods; holds the "level" list and
    /// the purchase and cooldown cost keys.
    /// </summary>
    Cross.Variant           _richmanConfData;    //保存配置文件中数据
    bool _firstCome = true;                       //第一次调用数据
    public GameObject[]     getLables;            //保存当前关卡应获得的奖励
    List<Cross.Variant>     _movePath;
    System.Action           _finfun;
    Vector3 velocity = Vector3.zero;                    //move速度
    /// <summary>
    /// Extra tile-index offset used by _Rotation; set to 14 when the move starts from step 16,
    /// otherwise 0.
    /// </summary>
    int Diff=0;
    /// <summary>
    /// Seconds since the cooldown label was last redrawn; starts at 1 so the first CountTime call
    /// redraws at once.
    /// </summary>
    float dtime = 1;
    /// <summary>
    /// True while the dice animation plays, between S2CRowBack starting it and its callback.
    /// </summary>
    bool _isplay = false;
    bool _resetui = false;

    #region 生成格子
    /// <summary>
    /// 服务端返回数据，生成格子
    /// </summary>
    public void CreateAdventureStepTile(List<Cross.Variant> arr) 
    {
        // Replaces the list on every call; tiles from an earlier call stay under BoxList.
        _adventureStepTileArr = new List<eachpoint>();
     
        for (int i = 0; i < arr.Count; i++)
        {
            // _eachpoint is a template object; each clone is activated and reset to unit scale
            // because parenting can carry over the template's state.
            GameObject go=UnityEngine.Object.Instantiate(_eachpoint);
            go.transform.parent = BoxList;
            go.SetActive(true);
            go.transform.localScale = Vector3.one;

            eachpoint tile = go.GetComponent<eachpoint>();
            // Objects are named 1, 2, 3... so the name matches the 1-based step id while tile.idx
            // stays zero-based.
            go.name = (i + 1).ToString();
            tile.idx = i;
            // Grid coordinates are 1-based; y is negated so rows go downward. Example: potx 3,
            // poty 2 gives posx (3-1)*53 = 106 and posy (2-1)*-53 = -53.
            tile.posx = (arr[i]["potx"] - 1) * STEP_LEN;
            tile.posy = (arr[i]["poty"] - 1) * -STEP_LEN;
            _adventureStepTileArr.Add(tile);

            go.transform.localPosition = new Vector3(tile.posx, tile.posy, 1);
        }

        // Starts the role on the first tile; an empty arr would fail here on index 0.
        RoleTrs.position = _adventureStepTileArr[0].transform.position;
        RoleBag.SpawnGuiCharModel(RoleTrs, PlayerManager.characterInfo.carr, (int)PlayerManager.characterInfo.sex, PlayerManager.characterInfo.clothing, PlayerManager.characterInfo.weapon_right_, 50, PlayerManager.characterInfo.isEduCloth, PlayerManager.characterInfo.isEduWeapon);
        // Lets S2CRichmanDataBack know the tiles exist before it calls refreshTileSvrData.
        _createTileFin = true;
    }
    #endregion

    protected override void OnEnable()             //初始化UI资源
    {
        base.OnEnable();
        RefreshAdventureInfo();
        // The background is loaded through a callback and released again in OnDisable under the
        // same key.
        LuaHelper.LoadTexture("jhqy", delegate(Texture2D obj)
        {
            bg.mainTexture = obj;
        });
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        LuaHelper.UnloadObject("jhqy");
    }

    public  override  void  ShowPad(Boolean isShow)  //显示topui
    {
        base.ShowPad(isShow);

        for (int i = 0; i < Tips.Length; i++)
        {
            // Assigns fixed ids to the first four tip items, so Tips needs at least four elements
            // whenever it is non-empty.
            Tips[0].SetValue(571);
            Tips[1].SetValue(642);
            Tips[2].SetValue(643);
            Tips[3].SetValue(641);
        }
        
        // Puts the dice Animator into its state for value 6 whenever the pad is shown, if the dice
        // is active.
        if (Shaizi != null && Shaizi.isActiveAndEnabled)
        {
            Shaizi.SetInteger("ready", 6);
        }
		
    }


    /// <summary>
    /// Set only by CreateAdventureStepTile; gates the tile refresh in S2CRichmanDataBack.
    /// </summary>
    bool _createTileFin = false;    //显示界面内容生成完成
    
    /// <summary>
    /// 刷新界面数据
    /// </summary>
    /// <param name="arr"></param>
    public void RefreshAdventureStepTile(List<Cross.Variant> arr) 
    {
        // Every tile is cleared first so tiles past arr.Count keep no data from an earlier gate.
        for (int i = 0; i < _adventureStepTileArr.Count; i++)
        {
            _adventureStepTileArr[i].ClearTile();
        }

        // Precondition: arr must not be longer than the tile list, otherwise the index goes out of
        // range.
        for (int i = 0; i < arr.Count; i++) 
        {
            _adventureStepTileArr[i].SetConfData(arr[i]);
        }
    }

    #region 请求数据及刷新界面
    /// <summary>
    /// 冒险历程进度条
    /// </summary>
    private void RefreshAdventureInfo()
    {
        // Loaded once and reused; the same lazy load also appears in getMaxCur_gate and
        // getAdventureLvlStep.
        if (_richmanConfData == null) 
        {
            _richmanConfData = LoadConfigManager.svrGeneralConfig.Get_richman();
        }
        // The first enable builds the tiles and asks for data only if none has arrived; later
        // enables just request fresh data.
        if (_firstCome)
        {
            _firstCome = false;
            CreateSteptile();

            if (_richmanData == null)
            {
                // Request type 1 asks for the panel's full data, which comes back in
                // S2CRichmanDataBack.
                GameDataManager.playerFunData.getRichman(1, 1, false);
            }
            //获取当前等级应该获得的博饼数及一币博饼数及规则说明
            string bnd_daily_get = SystemManager.database.GetLanguagePark("ui_text", "adventureBndStr");
            string yb_daily_get = SystemManager.database.GetLanguagePark("ui_text", "adventureYbStr");
            string help = SystemManager.database.GetLanguagePark("ui_text", "adventureRuleStr");

            bnd_daily_get = LoadConfigManager.clientGeneralConfig.TransToSuperText(bnd_daily_get);
            yb_daily_get = LoadConfigManager.clientGeneralConfig.TransToSuperText(yb_daily_get);
            help = LoadConfigManager.clientGeneralConfig.TransToSuperText(help);

        }
        else
        {
            GameDataManager.playerFunData.getRichman(1, 1, false);
        }
    }

    /// <summary>
    /// Counts the non-null entries of the "level" list and uses that count as the number of gates
    /// for the progress bar.
    /// </summary>
    int getMaxCur_gate() 
    {
        if (_richmanConfData == null) 
        {
            _richmanConfData = LoadConfigManager.svrGeneralConfig.Get_richman();
        }

        List<Cross.Variant> arr = _richmanConfData["level"];
        int len = 0;
        for (int i = 0; i < arr.Count; i++)
        {
            Cross.Variant lvl = arr[i];
            if (lvl != null) 
            {
                len++;
            }
        }
        return len;
    }

    /// <summary>
    /// 创建冒险历程格子
    /// </summary>
    private void CreateSteptile()
    {
        //获取客户端配置文件
        List<Cross.Variant> clientInfo = LoadConfigManager.clientGeneralConfig.getGeneralrichman();
        // Only the "info" list of the first client config entry describes tile positions.
        CreateAdventureStepTile(clientInfo[0]["info"]);
    }

    /// <summary>
    /// 更新当前样式及服务端返回数据更新界面显示数据
    /// </summary>
    void refreshTileSvrData()
    {
        // Nothing to draw before the first server data arrives.
        if (_richmanData == null) 
        {
            return;
        }
        //获取数据
        int lvl = (int)_richmanData.cur_gate;     //当前级别
        int step = (int)_richmanData.cur_step;    //当前步骤索引
        //取出数据
        List<Cross.Variant> svrInfo = getAdventureLvlStep(lvl);     //传入当前等级，返回服务端 level_step项
        //解析配置文件数据
        List<Cross.Variant> anaArr = analyConfData(svrInfo);
        RefreshAdventureStepTile(anaArr);

        //当前关卡
        _setCurGateSpName(lvl, step);

        //设置进度条
        float cur = 0;
        //如果 走到终点 
        if (isEndStep(step))
        {
            cur = (float)lvl / getMaxCur_gate();
        }
        else
        {
            cur = ((float)lvl - 1) / getMaxCur_gate();
        }
        CurStep.value = cur;
    }
    
    /// <summary>
    /// 设置当前关卡样式
    /// </summary>
    /// <param name="lvl"></param>
    void _setCurGateSpName(int gate,int step)
    {
        //设置当前文字样式
        if (gate == 1)
        {
            CurGateSp.LoadTextureNow("chuchujianghu");
        }
        if (gate == 2)
        {
            CurGateSp.LoadTextureNow("niudaoxiaoshi");
        }
        if (gate == 3)
        {
            CurGateSp.LoadTextureNow("dengtangrushi");
        }
        if (gate == 4)
        {
            CurGateSp.LoadTextureNow("dengfengzaoji");
        }
        // The reward labels depend on the same gate and step, so they are refreshed together.
        _SetCurGateGetlable(gate, step);
    }
    
    /// <summary>
    /// 设置当前关卡应打开的Label
    /// </summary>
    void _SetCurGateGetlable(int gate, int step)
    {
        if (getLables == null) 
        {
            return;
        }
        // Labels for completed gates are turned on. Example with 4 labels at gate 3: indices 0 and
        // 1 shown, 2 and 3 hidden.
        for (int i = 0; i < gate-1 ; i++)
        {
            if (i < getLables.Length)
            {
                if (getLables[i] != null)
                {
                    if (!getLables[i].activeSelf)
                    {
                        getLables[i].SetActive(true);
                    }
                }
            }
        }
        // When gate is 0 or less, i starts at a negative index, so gate is expected to be at least
        // 1.
        for (int i = gate-1; i < getLables.Length; i++)
        {
            if (i < getLables.Length)
            {
                if (getLables[i] != null)
                {
                    if (getLables[i].activeSelf)
                    {
                        getLables[i].SetActive(false);
                    }
                }
            }
        }

        // The last gate's label is shown only once its end step is reached, since the loops above
        // leave it hidden at that gate.
        if (gate == getLables.Length && isEndStep(step))
        {
            if (getLables[getLables.Length - 1] != null)
            {
                if (!getLables[getLables.Length - 1].activeSelf)
                {
                    getLables[getLables.Length - 1].SetActive(true);
                }
            }
        }
    }

    #region 解析配置文件数据
    /// <summary>
    /// 解析配置文件，返回解析后的数据，用于界面显示
    /// </summary>
    List<Cross.Variant> analyConfData(List<Cross.Variant> anaArr)
    {
        // Builds one display entry per server step, in order; each branch adds to retArr and
        // continues, so the first matching rule wins.
        List<Cross.Variant> retArr = new List<Cross.Variant>();

        for (int i = 0; i < anaArr.Count; i++)
        {
            Cross.Variant retVal = new Cross.Variant();
            Cross.Variant val = anaArr[i];      //解析

            retVal["id"] = val["id"];
            string tips = string.Empty;

            #region 开始格子

            // Step id 1 is always drawn as the start tile, whatever its tp value.
            if (val["id"] == 1)
            {
                retVal["img"] = "startImg";
                retArr.Add(retVal);
                continue;
            }
            #endregion

            #region 结束格子
            // Only the presence of is_end is checked here, not its value.
            if (val.ContainsKey("is_end"))
            {
                retVal["img"] = "endImg";
                retArr.Add(retVal);
                continue;
            }
            #endregion

            #region 发奖格子：掉落物品 --> buff
            // tp 1 is the reward type; only the first award and its first item are shown, and an
            // award without "itm" leaves the tile without an item.
            if (val.ContainsKey("awd") && val["tp"] == 1)
            {
                    Cross.Variant awdval = val["awd"][0];

                    if (awdval.ContainsKey("itm"))
                    {
                        Cross.Variant item = awdval["itm"][0];

                        Cross.Variant itemVal = new Cross.Variant();
                        itemVal = APP.createGroup("tpid", item["id"], "cnt", (int)item["cnt"], "bnd", item["bnd"]);

                        retVal["awd"] = itemVal;
                    }
                    retArr.Add(retVal);
                    continue;
            }

            #endregion

            #region 前进，后退
            // tp 2 and tp 4 share the arrow images, green for 2 and red for 4, and the arrow
            // direction comes from the client step info "nori" for the same 1-based step. Example:
            // tp 4, cnt 3, nori 2 gives img "down_red" and cnt "3步".
            if (val.ContainsKey("tp") && (val["tp"] == 2 || val["tp"] == 4) && val.ContainsKey("cnt"))
            {
                // Client step info is looked up by position i+1, not by the step's id.
                Cross.Variant lvlInfo = LoadConfigManager.clientGeneralConfig.GetRichmanStepInfo(i + 1);
                if (lvlInfo != null)
                {
                    String imgName = string.Empty;
                    // nori outside 1 to 4 leaves imgName as the empty string, which still passes
                    // the null check below.
                    switch ((int)lvlInfo["nori"])
                    {
                        case 1:
                            imgName = val["tp"] == 2 ? "up_green" : "up_red";
                            break;
                        case 2:
                            imgName = val["tp"] == 2 ? "down_green" : "down_red";
                            break;
                        case 3:
                            imgName = val["tp"] == 2 ? "left_green" : "left_red";
                            break;
                        case 4:
                            imgName = val["tp"] == 2 ? "right_green" : "right_red";
                            break;
                    }

                    tips = val["tp"] == 2 ? SystemManager.database.GetLanguagePark("ui_text", "AdventuregotoNext") : SystemManager.database.GetLanguagePark("ui_text", "AdventuregotoBack");
                    // Inserts the step count into the localized forward or backward text.
                    tips = DebugTrace.Printf(tips, val["cnt"]);

                    if (imgName != null)
                    {
                        retVal["img"] = imgName;
                        retVal["cnt"] = val["cnt"] + "步";
                    }
                }
                retVal["tips"] = tips;
                retArr.Add(retVal);
                continue;
            }
            #endregion

            #region 随机
            if (val.ContainsKey("tp") && val["tp"] == 3)
            {
                retVal["img"] = "randomimg";
                tips = SystemManager.database.GetLanguagePark("ui_text", "AdventurereStart");
                retVal["tips"] = tips;
                retArr.Add(retVal);
                continue;
            }
            #endregion

            #region 转向格子
            // A turn_to key makes the tile a turn tile even when tp is missing or different.
            if ((val.ContainsKey("tp") && val["tp"] == 5) || val.ContainsKey("turn_to"))
            {
                retVal["img"] = "stepturn";
                tips = SystemManager.database.GetLanguagePark("ui_text", "AdventureTurnto");
                retVal["tips"] = tips;
                retArr.Add(retVal);
                continue;
            }
            #endregion

            #region 状态 
            if (val.ContainsKey("tp") && val["tp"] == 6)
            {
                // Only the first state entry is shown; the image name and description key both use
                // tar_state.
                Cross.Variant stata = val["state"][0];
                retVal["img"] = "state";
                retVal["state"] = "state_" + stata["tar_state"];

                String tarState = SystemManager.database.GetLanguagePark("UITileBuff", "state_desc_" + stata["tar_state"]);
                String time = SystemManager.database.GetLanguagePark("ui_text", "durationTimeStr");
                String state = SystemManager.database.GetLanguagePark("UITileBuff", "stateStr");

                // state_tm is divided by 10 before being shown. Example: state_tm 300 is shown as
                // 30.
                tips = DebugTrace.Printf(state, tarState) + DebugTrace.Printf(time, ((int)stata["state_tm"] / 10).ToString());

                retVal["tips"] = tips;
                retArr.Add(retVal);
                continue;
            }
            #endregion

            #region 增加挑战次数
            // tp 7 needs a cnt key as well; without it the step falls through to the plain entry
            // below.
            if (val.ContainsKey("tp") && val["tp"] == 7 && val.ContainsKey("cnt"))
            {
                retVal["img"] = "addCntImg";
                tips = SystemManager.database.GetLanguagePark("ui_text", "AdventureAddcnt");
                retVal["tips"] = tips;
                retArr.Add(retVal);
                continue;
            }
            #endregion
            //设置提示
            retVal["tips"] = tips;
            retArr.Add(retVal);
        }
        return retArr;
    }
    #endregion

    /// <summary>
    /// 传入当前级别，返回服务端 level_step项
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    List<Cross.Variant> getAdventureLvlStep(int lvl)
    {
        if (_richmanConfData == null) 
        {
            _richmanConfData = LoadConfigManager.svrGeneralConfig.Get_richman();
        }
        List<Cross.Variant> arr = _richmanConfData["level"];
        for (int i = 0; i < arr.Count; i++)
        {
            Cross.Variant lvlVal = arr[i];
            if (lvlVal["id"] == lvl)
            {
                return lvlVal["step"];
            }
        }
        return null;
    }

    /// <summary>
    /// True only when the step with id step in the current gate's list has an is_end key; a missing
    /// step returns false.
    /// </summary>
    bool isEndStep(int step) 
    {
        int lvl = (int)_richmanData.cur_gate;
        List<Cross.Variant> arr = getAdventureLvlStep(lvl);
        for (int i = 0; i < arr.Count; i++)
        {
            Cross.Variant v = arr[i];

            if (v.ContainsKey("id") && v["id"] == step)
            {
                if (v.ContainsKey("is_end"))
                {
                    return true;
                }
                else 
                {
                    return false;
                }
            }
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Keeps the dice in state 7 for just over 1.5 seconds of frame time, then sets the rolled
    /// value and runs onfin.
    /// </summary>
    System.Collections.IEnumerator _playDiceEff( int rowNum, System.Action onfin ) 
    {
        bool waitFin = false;
        float wait = 0.0f;
        while (!waitFin)
        {
            wait += Time.deltaTime;
            if (Shaizi != null && Shaizi.isActiveAndEnabled)
            {
                Shaizi.SetInteger("ready", 7);
            }
            if (wait > 1.5f)
            {
                waitFin = true;
            }
            yield return null;
        }
        
        if (Shaizi != null && Shaizi.isActiveAndEnabled)
        {
            Shaizi.SetInteger("ready", rowNum);
        }
        // onfin runs even when the dice is inactive, so the move chain continues without the
        // animation.
        onfin();
    }

    public void playDiceEff(int rowNum,  System.Action onfin) 
    {
        StartCoroutine(_playDiceEff(rowNum, onfin));
    }

    /// <summary>
    /// A path still pending blocks a new one; an empty or null path completes at once through
    /// finFun.
    /// </summary>
    public void playPlayerMoveEff(List<Cross.Variant> movePath, System.Action finFun) 
    {
        if (_movePath != null && _movePath.Count > 0) 
        {
            return;
        }

        if (movePath == null || movePath.Count <= 0)
        {
            finFun();
            return;
        }
        else 
        {
            _finfun = finFun;
            _movePath = movePath;
            Cross.Variant mov_val = _movePath[0];
            _movePath.Remove(0);
        }
    }

    public void MovetoStep(int curstep, int tarstep, System.Action onfin)
    {

    }

    /// <summary>
    /// Does nothing when the model bag or tile list is missing, and onfin is then never called.
    /// </summary>
    void MoveTo(int curstep, int tarstep , System.Action onfin)
    {
        if (RoleBag == null || _adventureStepTileArr == null)
        {
            return;
        }
        StartCoroutine(_Rotation(curstep,tarstep,onfin));
    }

    /// <summary>
    /// Walks the role tile by tile from curstep toward tarstep, one SmoothDamp step per frame, then
    /// calls onfin. Example: curstep 10, tarstep 14 gives offset 4 and visits indices 10 to 13,
    /// which are step ids 11 to 14.
    /// </summary>
    System.Collections.IEnumerator _Rotation(int curstep, int tarstep, System.Action onfin)
    {
        bool over = false;
        // Starting from step 16 shifts every visited index by 14. Example: tarstep 33 gives offset
        // 33-16-14 = 3 and visits indices 30, 31 and 32.
        if (curstep == 16)
        {
            Diff = 14;
        }
        else
        {
            Diff = 0;
        }

        int offset = 0;
        // From steps 26 to 30 toward step 39 or beyond, offset counts only the tiles up to index
        // 30. Example: curstep 28 gives offset 3.
        if (curstep >= 26 && curstep <= 30 && tarstep >= 39)
        {
            offset = 31 - curstep;
        }
        else
        {
            offset = tarstep - curstep - Diff;
        }

        int i = 0;

        while (!over)
        {
            if (i < offset)
            {
                Transform nextTrs = _adventureStepTileArr[(curstep + i) + Diff].transform;
                if (curstep >= 26 && curstep <= 30 && tarstep >= 39)
                {
                    // On the last hop of that branch the target is replaced by index 38. Example:
                    // curstep 28 visits indices 28 and 29, then 38.
                    if (offset - i == 1)
                    {
                        nextTrs = _adventureStepTileArr[38].transform;
                    }
                }
                if (curstep + 1 <= _adventureStepTileArr.Count)
                {
                    // Faces the model along the axis of travel before moving; see GetRotateAngle.
                    RoleTrs.transform.localEulerAngles = GetRotateAngle(RoleTrs.transform.localPosition, nextTrs.localPosition);
                }
                // A tile counts as reached when the role is within 1 unit on both axes; the index
                // then advances on the next frame without moving.
                if (Mathf.Abs(RoleTrs.localPosition.x - nextTrs.localPosition.x) < 1)
                {
                    if (Mathf.Abs(RoleTrs.localPosition.y - nextTrs.localPosition.y) < 1)
                    {
                        i++;
                        yield return null;
                        continue;
                    }
                }
                // velocity is a field, so damping state carries over between hops and between
                // calls.
                RoleTrs.localPosition = Vector3.SmoothDamp(RoleTrs.localPosition, nextTrs.localPosition, ref velocity, 0.2f);
                RoleStartMove();
            }
            else
            {
                over = true;
                RoleStartIde();
                // The facing is reset to zero and the idle animation resumes once every hop is
                // done.
                RoleTrs.transform.localEulerAngles = Vector3.zero;
            }
            yield return null;
        }
        onfin();
    }

    /// <summary>
    /// Vertical moves give 0 degrees when going down and 180 when going up; horizontal moves give
    /// -90 when going right and 90 when going left. Diagonal or zero moves return the zero vector.
    /// </summary>
    Vector3 GetRotateAngle(Vector3 cur, Vector3 pos)
    {
        Vector3 retAngle = new Vector3();
        if (Mathf.Abs(pos.x - cur.x) < 0.1)
        {
            if (pos.y < cur.y)
            {
                retAngle = Vector3.zero;
            }
            else if (pos.y > cur.y)
            {
                retAngle = new Vector3(0,180,0);
            }
        }
        if (Mathf.Abs(pos.y - cur.y) < 0.1)
        {
            if (pos.x > cur.x)
            {
                retAngle = new Vector3(0, -90, 0);
            }
            else if (pos.x < cur.x)
            {
                retAngle = new Vector3(0,90,0);
            }

        }
        return retAngle;
    }

    /// <summary>
    /// Builds up to six hops {s, e} from cur_step toward mov_to_step. The first hop follows
    /// turn_to, then next_end, then id+1, while later hops ignore turn_to. Returns null when the
    /// current step has no config or is an end step.
    /// </summary>
    List<Cross.Variant> getPath(int cur_step , int mov_to_step) 
    {
        int lvl = (int)_richmanData.cur_gate;
        Cross.Variant curStep_conf = getStepConf(lvl, cur_step);
        //当前为结束格子
        if (!curStep_conf) {
            return null;
        }
        if (curStep_conf.ContainsKey("is_end") && curStep_conf["is_end"] == 1) {
            return null;
        }

        List<Cross.Variant> retPath = new List<Cross.Variant>();

        Cross.Variant curStepVal = new Cross.Variant();
        //获取下一个点
        if (curStep_conf.ContainsKey("turn_to"))
        {
            curStepVal = getStepConf(lvl, (int)curStep_conf["turn_to"]);
        }
        else if (curStep_conf.ContainsKey("next_end"))
        {
            curStepVal = getStepConf(lvl, (int)curStep_conf["next_end"]);
        }
        else
        {
            curStepVal = getStepConf(lvl, cur_step+1);
        }

        Cross.Variant step_t = APP.createGroup("s", cur_step, "e", (int)curStepVal["id"]); 

        retPath.Add(step_t);

        //6步足以让玩家走出当前路线
        for (int i = 2 ; i <= 6; i++)
        {
            // Stops early at an end step or once the move target is reached, so the list can be
            // shorter than six.
            if (curStepVal.ContainsKey("is_end") && curStepVal["is_end"] == 1) 
            {
                break;
            }
            if (curStepVal["id"] == mov_to_step)
            {
                break;
            }

            int valId = (int)curStepVal["id"];

            if (curStepVal.ContainsKey("next_end"))
            {
                curStepVal = getStepConf(lvl, (int)curStepVal["next_end"]);
            }
            else
            {
                curStepVal = getStepConf(lvl, valId + 1);
            }

            step_t = new Cross.Variant();
            step_t = APP.createGroup("s", valId, "e", (int)curStepVal["id"]);
            retPath.Add(step_t);
        }
        return retPath;
    }

    Cross.Variant getStepConf(int level, int step)
    {
        return null;
    }

        //--------------只能请服务端---------------------
    #region 请求数据与服务端推送数据
    public void Update() 
    {
        // Runs the cooldown label every frame, and keeps looking for the model's Animator until
        // the spawned model appears as a child of RoleTrs.
        CountTime();
        if (animator == null)
        {
            if (RoleTrs.childCount > 0)
            {
                animator = RoleTrs.GetChild(0).GetComponent<Animator>();
                RoleStartIde();
            }
        }
    }

    private void setnext_throw_tm(UInt32 throw_tm)
    {
        if (_richmanConfData == null) 
        {
            return;
        }
        // Stores the remaining seconds for CountTime to count down from; the cast through int maps
        // values at or below zero to 0.
        int idx = (int)((int)throw_tm <= 0 ? 0 : throw_tm);
        _oldadventTm = idx;

        if (_richmanConfData == null) {
            _richmanConfData = LoadConfigManager.svrGeneralConfig.Get_richman();
        }

        String time = UIUtility.get_time(throw_tm, false, false);
        // More than 1800 seconds remaining selects one color tag, anything else the other; the tag
        // is prefixed to the label text.
        if (throw_tm > 1800)
        {
            color = "[ff3838]";
        }
        else 
        {
            color = "[5bff2f]";
        }
        CDtime.text = color + SystemManager.database.GetLanguagePark("lan_panel", "remintime") + time;
    }

    private void CountTime() 
    {
         
            // Redraws once per second of accumulated frame time and decrements the stored seconds
            // each time. Example: 3 stored shows 3, 2, 1 on three successive seconds, then 00:00.
            if (dtime >= 1)
            {
                dtime = 0;
                if (_oldadventTm > 0)
                {
                    int modifyTm = _oldadventTm;
                    --_oldadventTm;
                    if (modifyTm < 0)
                    {
                        modifyTm = 0;
                    }
                    string time = UIUtility.get_time((UInt32)modifyTm, false, false);
                    if (modifyTm > 1800)
                    {
                        color = "[ff3838]";
                    }
                    else
                    {
                        color = "[5bff2f]";
                    }

                    CDtime.text = color + SystemManager.database.GetLanguagePark("lan_panel", "remintime") + "：" + time;
                
                }
                else 
                {
                    CDtime.text = "[5bff2f]" + SystemManager.database.GetLanguagePark("lan_panel", "remintime") + "：" + "00:00";
                }
            }

            dtime += Time.deltaTime;
        
    }
    string color = string.Empty;

    /// <summary>
    /// 预计进度条
    /// </summary>
    /// <param name="tm"></param>
    void Adventureprocess(float tm) 
    {
        
    }

    private void sethadCntToday(UInt32 cnt) 
    {
        if (leftTimes != null) 
        {
            // Shows the remaining tries count after the localized label.
            leftTimes.text = SystemManager.database.GetLanguagePark("lan_panel", "rtimes") + ":" + cnt;
        }
    }

    private void setadventureRemind()
    {
        
    }

    private void setAwdLogs(List<object> logs)
    {
        
    }


    private string getlogsStr(object data)
    {
        return string.Empty;
    }

    /// <summary>
    /// Remaining cooldown in seconds, set by setnext_throw_tm and counted down by CountTime.
    /// </summary>
    int _oldadventTm ;
    /// <summary>
    /// 所有数据初始化都会走这里
    /// </summary>
    /// <param name="msg"></param>
    public void S2CRichmanDataBack(rich__man_data msg)
    {   
        // Data that arrives while the panel is inactive is dropped, and RefreshAdventureInfo asks
        // for it again on the next enable.
        if (!gameObject.activeSelf)
        {
            return;
        }
        _richmanData = msg;   

        
        //如果创建格子完成
        if (_createTileFin) 
        {
            refreshTileSvrData();
        }

        // next_throw_tm is in seconds while cur_server_tm is in milliseconds, hence the division
        // by 1000.
        setnext_throw_tm(msg.next_throw_tm - (uint)((NetSocket.Connection.cur_server_tm) / 1000));

        sethadCntToday(msg.richman_leftcnt);
        setadventureRemind();

        //先移动到预移动位置
        if (msg.mov_to_step > 0)
        {
            SetPerson((int)msg.mov_to_step);
            adventureEvent("moveFin");
        }
        else 
        {
            SetPerson((int)msg.cur_step);
        }
    }

    public void S2CRowBack(NetSocket.Request.s2c_ply_msg msg)
    {
        //play 摇骰子
        _richmanData.mov_to_step = msg.mov_to_step;
        if (msg.mov_to_step > 0)
        {
            // When num is greater than -9999999 the dice plays first and the walk starts from its
            // callback; otherwise the role walks at once.
            if (msg.num > -9999999)
            {
                _isplay = true;
                playDiceEff(msg.num, delegate()
                {
                    _isplay = false;
                    // The walk runs from the current step to the pending step, then reports the
                    // finished move to the server.
                    MoveTo((int)_richmanData.cur_step, (int)_richmanData.mov_to_step, delegate()
                    {
                        adventureEvent("moveFin");
                    });
                });
            }
            else 
            {
                MoveTo((int)_richmanData.cur_step, (int)_richmanData.mov_to_step,delegate() {
                    adventureEvent("moveFin");
                });
            }
        }

        setadventureRemind();
    }

    public void S2Cthrow_tm(NetSocket.Request.s2c_ply_msg msg)
    {
        // Keeps _richmanData in step with the new time so throwTmclear prices the right remaining
        // cooldown.
        _richmanData.next_throw_tm = msg.next_throw_tm;
        setnext_throw_tm(msg.next_throw_tm - (uint)((NetSocket.Connection.cur_server_tm) / 1000));
    }

    public void S2Cbndyb_cnt(NetSocket.Request.s2c_ply_msg msg)
    {
        _richmanData.bndyb_buy_cnt = msg.bndyb_buy_cnt;
    }

    public void S2Cleftcnt(NetSocket.Request.s2c_ply_msg msg)
    {
        _richmanData.richman_leftcnt = msg.richman_leftcnt;
        sethadCntToday(msg.richman_leftcnt);
        setadventureRemind();
    }

    public void S2CRichmanlog(rich__man_data msg)
    {
        
    }

    /// <summary>
    /// nextlevel moves to the new gate, puts the role back on the first tile and redraws every
    /// tile; reset only puts the role back. Labels and the progress bar are then refreshed from
    /// msg.
    /// </summary>
    public void S2CMoveFinBack(NetSocket.Request.s2c_ply_msg msg,bool nextlevel=false,bool reset=false)
    {
        int lvl = (int)msg.cur_gate;   //等级id
        int step = (int)msg.cur_step;  //步骤id
        //走到当前关卡的终点
        if (nextlevel)
        {
            //切换到下一关
            _richmanData.cur_gate = msg.cur_gate;
            _richmanData.cur_step = msg.cur_step;
            //玩家从新开始
            RoleTrs.position = _adventureStepTileArr[0].transform.position;
            //设置新的数据
            refreshTileSvrData();
        }
        else if (reset)
        {
            RoleTrs.position = _adventureStepTileArr[0].transform.position;
        }

        //设置新的格子颜色
        _setCurGateSpName(lvl, step);

        float cur = 0;
        //如果 走到终点 
        if (isEndStep(step))
        {
            cur = (float)lvl / (float)getMaxCur_gate();
        }
        else
        {
            cur = ((float)lvl - 1) / (float)getMaxCur_gate();
        }
        CurStep.value = cur;
    }

    /// <summary>
    /// 行动点小气泡按钮事件
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="data"></param>
    void adventureEvent(string msg, Cross.Variant data = null)
    {
        switch (msg)
        {
            case "rowNum" :                                             //掷骰子按钮事件
                    // Request type 4 is sent for a dice roll; the result comes back through
                    // S2CRowBack.
                    GameDataManager.playerFunData.getRichman(4, 1, false);
                break;

            case "throwTm":                                     //清除CD
                throwTmclear();
                break;


            case "moveFin":                                     //服务端拖动玩家到新位置
                    GameDataManager.playerFunData.getRichman(5, 1, false);
                break;

            case "buycnt_bnd":                                  //触发博饼购买消息
                {
                    int it_bind = _richmanConfData["need_bndyb"];       //一次仓促原价
                    int addColect_Times = _richmanConfData["bnd_yb_cnt"];   //允许购买的博饼次数
                    int nowDailyTime = (int)_richmanData.bndyb_buy_cnt;     //当前已经购买博饼的次数
                    //判断当前已经博饼购买的次数
                    if (addColect_Times <= nowDailyTime)
                    {
                        #region 飘浮字
                            string noBndybCnt = SystemManager.database.GetLanguagePark("ui_text", "AdventureNoBndybCnt");   
                            UIToolTipManager.Instance.ShowPopTipMessage(noBndybCnt, PopTipMsgType.SYSMSG_TYPE_MIDMSG, 0);
                        #endregion
                        return;
                    }

                    //传入参数
                    Cross.Variant valInfo = new Cross.Variant();
                    valInfo = APP.createGroup(
                        "isbnd", true,
                        "cnt", 1,
                        "need", it_bind,
                        "max", (addColect_Times - nowDailyTime)    //最大购买次数
                        );

                    #region 扣除元宝提示
                    string tileName = SystemManager.database.GetLanguagePark("ui_text", "AdventureNoBndybCost"); //博饼
                    tileName = DebugTrace.Printf(tileName, it_bind.ToString(), valInfo["max"]);
                    valInfo["tileName"] = new Cross.Variant();
                    valInfo["tileName"] = tileName;
                    #endregion
                    BuyPage.SetData(valInfo);
                    // The role model and dice are hidden while the buy page is open.
                    RoleTrs.gameObject.SetActive(false);
                    ShaiziTrs.SetActive(false);
                }
                break;

            case "buycnt_yb":                                   //触发元宝购买消息
                {
                    //传入参数
                    Cross.Variant valInfo = new Cross.Variant();

                    // The non-bound purchase has no max key, unlike the bound one.
                    valInfo["isbnd"] = false;
                    int it_yb = _richmanConfData["need_yb"];        //一个元宝原价
                    valInfo["cnt"] = 1;
                    valInfo["need"] = it_yb;
                    #region 扣除元宝提示
                    string tileName = SystemManager.database.GetLanguagePark("ui_text", "AdventureNoYbCost");
                    tileName = DebugTrace.Printf(tileName, it_yb.ToString());
                    valInfo["tileName"] = tileName;
                    #endregion
                    BuyPage.SetData(valInfo);
                    RoleTrs.gameObject.SetActive(false);
                    ShaiziTrs.SetActive(false);
                }
                break;

            case "overcheck":           //当前是否是首关
                break;

            case "onoutCheck":          //当前是否超出投掷步数
                break;

            case "overThrowTm":
                String addventureThrowTips = SystemManager.database.GetLanguagePark("ui_text", "addventureThrowTips");  //CD时间无法使用博饼清除
                break;

            case "outThrowTm":          //CD时间无法使用博饼清除
                break;
        }
    }

    /// <summary>
    /// 发送请求清楚博饼CD
    /// </summary>
    void throwTmclear() 
    {
        // Server time is in milliseconds; the cooldown end is in seconds.
        int cur_tm = (int)(NetSocket.Connection.cur_server_tm / 1000);


        // Nothing to clear once the cooldown has ended.
        if (_richmanData.next_throw_tm - cur_tm <= 0) {
            return;
        }
        int clear_tm = (int)(_richmanData.next_throw_tm) - cur_tm;
        int minute = clear_tm / 60;
        // Partial minutes are rounded up. Example: 125 seconds gives 2 minutes plus a remainder of
        // 5, so 3 minutes are charged.
        if (clear_tm % 60 > 0)
        {
            minute++;
        } 

        //发送消息           
        int once_cost = _richmanConfData["tm_clear_cost"];              //清空CD时间一分钟所需的元宝数
        int need_cost = once_cost * minute;                             //需要花费的元宝数
        
        //检查元宝数是否足够
        long account = PlayerManager.characterInfo.yb;
        // Too little currency opens a dialog whose confirm action opens the shop; otherwise a
        // confirm tip shows the cost and systemEvent sends the request.
        if (account < need_cost)
        {
            #region 1钻石 $ 1元宝
            string notenoughmoney = SystemManager.database.GetLanguagePark("firstcharge", "notenoughmoney");
            UIToolTipManager.Instance.ShowDialogTip(notenoughmoney, buyEvent, null, true, "确 定", "取 消");
            #endregion
        }
        else
        {
            #region 扣除元宝提示
            string tileName = SystemManager.database.GetLanguagePark("ui_text", "AdventureThrowtmCost");
            tileName = DebugTrace.Printf(tileName, need_cost.ToString());
            // The dice is hidden while the confirm tip is open and shown again by systemEvent.
            ShaiziTrs.SetActive(false);
            UIToolTipManager.Instance.ShowSystemTip(tileName, systemEvent, null, "确定", "取消");
            #endregion
        }
    }

    #region 系统提示
    /// <summary>
    /// 玩家元宝不足，打开商店面板提示玩家充值
    /// </summary>
    static void buyEvent()
    {
        // Opens the shop on toggle 2 before showing it.
        GUIManager.PadShop.SetCurrentToggle(2);
        GUIManager.PadShop.ShowPad(true);
    }

    void systemEvent() 
    {
        // Request type 3 is sent once the player confirms the cooldown clear.
        GameDataManager.playerFunData.getRichman(3, 1, false);
        ShaiziTrs.SetActive(true);
    }

    #endregion
    #endregion

    /// <summary>
    /// 显示tips
    /// </summary>
    /// <param name="obj"></param>
    public void ShowadventureTips(GuiBagItem obj)
    {
        // The clicked item's object name is used as the suffix of the language key.
        string tipsid = obj.name;
        string tipsInfo = SystemManager.database.GetLanguagePark("ui_text", "addventureLvlInfo_"+tipsid);
        UIToolTipManager.Instance.ShowRichTip(true, tipsInfo);
    }

    private void openAdventurebuy(Cross.Variant data)
    {
        
    }

    private void closeadventureTpis()
    {
        
    }

    public void OnClickrownum()
    {
            adventureEvent("rowNum");
    }

    public void OnClickBYbuy() 
    {
        adventureEvent("buycnt_bnd");
    }

    public void OnClickYBbuy() 
    {
        adventureEvent("buycnt_yb");
    }
	
    public void OnClickClearCD()
    {
        adventureEvent("throwTm");
    }

    public void CloseBtn()
    {
        ShowPad(false);
    }

    #region 设置玩家位置
    public void SetPerson(int cur_step)
    {
        // Only steps that have client step info are placed; step ids are 1-based, so step n uses
        // tile index n-1.
        Cross.Variant Info = LoadConfigManager.clientGeneralConfig.GetRichmanStepInfo(cur_step);
        if (Info == null)
        {
            return;
        }

        if (RoleBag != null)
        {
            RoleTrs.position = _adventureStepTileArr[cur_step - 1].transform.position;
        }
    }
    #endregion

    #region 播放动作

    /// <summary>
    /// Moving cancels any pending funny-idle timers and sets the speed parameter to 1.
    /// </summary>
    void RoleStartMove()
    {
        if (animator != null && animator.isActiveAndEnabled)
        {
            DeleteFunnyIdleIdleTimer();
            isMove = true;
            animator.SetFloat(Const.ParamHash_Speed, 1);
        }
    }

    /// <summary>
    /// Lets the funny-idle callbacks skip their work if a move started after they were scheduled.
    /// </summary>
    bool isMove  = false;
    float lastIdleTime = 0;
    /// <summary>
    /// Sets speed to 0 and schedules a funny idle after a random whole number of seconds; Range(6,
    /// 10) on ints gives 6 to 9, so 6000 to 9000 ms.
    /// </summary>
    void RoleStartIde()
    {
        if (animator != null && animator.isActiveAndEnabled)
        {
            isMove = false;
            lastIdleTime = Time.time;
            animator.SetFloat(Const.ParamHash_Speed, 0);
            DeleteFunnyIdleIdleTimer();
            int randomFunnyIdleTime = UnityEngine.Random.Range(6, 10);
            funnyIdleTimer = FrameTimerHeap.AddTimer((uint)(randomFunnyIdleTime * 1000), 0, RoleStartFunnyIdle);
        }
    }
    /// <summary>
    /// Timer id of the pending funny-idle start; 0 means none.
    /// </summary>
    uint funnyIdleTimer = 0;
    /// <summary>
    /// Starts the entertainment action, then shortly after reads the current state's length and
    /// schedules a return to idle after that many milliseconds.
    /// </summary>
    void RoleStartFunnyIdle()
    {
        funnyIdleTimer = 0;
        if (isMove)
        {
            return;
        }
        if (animator == null || !animator.gameObject.activeInHierarchy)
        {
            return;
        }
        // The short delay of about two frames lets the Animator enter the new state before its
        // length is read.
        FrameTimerHeap.AddTimer((uint)(2 * Time.deltaTime * 1000), 0, delegate()
        {
            //funny,从模型移除temp上的动作配置
            animator.SetInteger(Const.ParamHash_Action, -1);
            float length = animator.GetCurrentAnimatorStateInfo(0).length;
            idleTimer = FrameTimerHeap.AddTimer((uint)(length * 1000), 0, delegate()
            {
                if (!isMove && animator != null)
                {
                    // The model's local position is reset to zero before idling again, then the
                    // cycle is rescheduled.
                    animator.transform.localPosition = Vector3.zero;
                    RoleStartIde();
                }
            });
        });

        animator.SetInteger(Const.ParamHash_Action, WelrovoAnimationType.Personal_Entertainment);
        return;
    }


    /// <summary>
    /// Timer id of the scheduled return to idle after a funny idle; 0 means none.
    /// </summary>
    uint idleTimer = 0;

    void PlayIdleAnim()
    {
        if (animator != null && animator.isActiveAndEnabled)
        {
            animator.SetInteger(Const.ParamHash_Action, WelrovoAnimationType.Idle);
        }
    }

    /// <summary>
    /// 取消idle计时器。
    /// </summary>
    void DeleteFunnyIdleIdleTimer()
    {
        PlayIdleAnim();
        if (funnyIdleTimer != 0)
        {
            FrameTimerHeap.DelTimer(funnyIdleTimer);
            funnyIdleTimer = 0;
        }

        if (idleTimer != 0)
        {
            FrameTimerHeap.DelTimer(idleTimer);
            idleTimer = 0;
        }

    }

    #endregion

    public void OpenHelpTip() 
    {
        // Shows the rules text under the same language key RefreshAdventureInfo reads.
        string help = SystemManager.database.GetLanguagePark("ui_text", "adventureRuleStr");
        UIToolTipManager.Instance.ShowHelpTip(help);
    }
}
