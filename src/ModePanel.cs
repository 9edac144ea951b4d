/*
 * Shows one challenge entry: a name, a combat-point value, a 1-based rank and a 3D model, plus a
 * button that enters the ladder level. SetValue stores the ChallengeData and calls Updata. For a
 * monster entry, Updata takes the name from the language table and spawns the monster model once.
 * For a player entry, it asks RemotePlayerManager for the player's info and finishes in
 * onGetPlyModeChallengeInfoRes. That callback has UpdateEqp fill the equipment fields, snapshots
 * them into _NowData after moving the previous snapshot to _OldData, and respawns the model only
 * when judgeCreatMode sees a change. Clicking the model invokes ActionOnClick.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModePanel : MonoBehaviour
{
    public GuiModelBag modeplayer;
    public GuiModelBag modestor;
    public UILabel lableName;
    public UILabel lableCom;
    public UILabel lableRank;
    public UIButton btnAtk;
    /// <summary>
    /// Displayed rank, stored 1-based as data.rank + 1; OnEnterLvl subtracts 1 again before passing
    /// it on.
    /// </summary>
    private int rank;
    public int id;
    private ChallengeData data;
    /// <summary>
    /// Copied from data.ismon in SetValue and cleared once a monster model has been spawned, so
    /// SetModelMon spawns at most once per SetValue call.
    /// </summary>
    bool isCreatModeMon = false;

    /// <summary>
    /// Snapshot of the equipment values that decide the player model's look, kept so consecutive
    /// server replies can be compared; judgeCreatMode does not compare BaoBao_id, so a change there
    /// alone does not respawn the model.
    /// </summary>
    class bufferData
    {
         public uint  cid;
        //属性组    第一件套装id
        public int clothing;
        public int weapon_right_;

        public bool isEduCloth;
        public bool isEduWeapon;
        public int BaoBao_id;
    }
    bufferData _OldData;
    bufferData _NowData;
    /// <summary>
    /// Cache for isWxEqp: the comma-separated config string and its split array, loaded on the
    /// first call.
    /// </summary>
    string tempids1;
    string[] Ltpidcamp1;
    //教育重铸衣服
    bool isEduCloth = false;
    /// <summary>
    /// Working values written by UpdateEqp, reset at its start, then copied into _NowData by the
    /// info callback.
    /// </summary>
    bool isEduWeapon = false;
    int weapon_right_ = 0;
    int clothing = 0;
    int BaoBao_id = 0;

    void Start()
    {
        // Start wires the model click and the attack button click; OnEnterLvl gets the button.
        UIEventListener.Get(modeplayer.gameObject).onClick = OnClickItem;
        UIEventListener.Get(btnAtk.gameObject).onClick = OnEnterLvl;
    }
    void OnEnable()
    {
        //对象启用时，需要恢复模型为原来颜色
        SetModeGray(false);
    }
    /// <summary>
    /// 设置模型是否是灰色
    /// </summary>
    public void SetModeGray(bool isGray)
    {
        modeplayer.SetModeGray(isGray);
    }
    public void SetValue(ChallengeData data)
    {
        // A null argument is ignored and the previously shown data stays in place.
        if (data == null)
        {
            return;
        }
        this.data = data;
        this.isCreatModeMon = data.ismon;
        this.id = (int)data.id;
        Updata();
    }

    public void Updata()
    {
        if (data == null)
        {
            return;
        }
        if (data.ismon)
        {
            // Monster names come from the language table keyed by the monster id, not from
            // data.name.
            SetName(SystemManager.database.GetLanguagePark("monName",data.id.ToString ()));
            SetModelMon();
            SetCom(data.combpt);
        }
        else
        {
            SetName(data.name);
            SetCom(data.combpt);
            // SetModel only issues a request; the model and the player's name and value are filled
            // later by the callback.
            SetModel();
        }
        // data.rank is 0-based; for example, data.rank 0 shows "1".
        SetRank((int)data.rank+1);
    }

    public int getRank()
    {
        return rank;
    }


    public void SetName(string name)
    {
        // An empty or null name leaves the label's previous text.
        if (!string.IsNullOrEmpty(name))
        {
            lableName.text = name;
        }
    }
    public void SetCom(int name)
    {
        // Zero or negative values leave the label unchanged.
        if (name > 0)
        {
            lableCom.text = name.ToString();
        }
    }
    public void SetRank(int name)
    {
        this.rank = name;
        lableRank.text = name.ToString();
    }
    public void SetModel()
    {
        //获取玩家外形
        //1 表示排行榜外形
        RemotePlayerManager.Instance.GetPlayerInfoByCid(data.id, onGetPlyModeChallengeInfoRes, 1);
    }

    /// <summary>
    /// Returns true on the first reply, when there is no earlier snapshot. Otherwise it returns
    /// false only when cid, clothing, weapon and both education flags all match. For example, the
    /// same cid with a different clothing id returns true and the model is rebuilt.
    /// </summary>
    bool judgeCreatMode()
    {
        if (_OldData == null)
        {
            return true;
        }
        if (_NowData.cid == _OldData.cid && _NowData.clothing == _OldData.clothing
            && _NowData.weapon_right_ == _OldData.weapon_right_ && _NowData.isEduCloth == _OldData.isEduCloth && _NowData.isEduWeapon == _OldData.isEduWeapon)
            return false;
        return true;
    }
    /// <summary>
    /// Checks the id string against the list configured under "wuxunequipid"; the first call reads
    /// and splits the config, and later calls reuse the cached array.
    /// </summary>
    bool isWxEqp(string id)
    {
        if (tempids1 == null)
        {
            tempids1 = (string)LoadConfigManager.clientGeneralConfig.GetCommonConf("wuxunequipid");
            Ltpidcamp1 = tempids1.split(",");
        }
        if (System.Array.IndexOf(Ltpidcamp1, id) >= 0)
            return true;
        return false;
    }
    void onGetPlyModeChallengeInfoRes(uint cid, NetSocket.Request.s2c_query_ply_info_res data)
    {
        // The current snapshot must move to _OldData before the new one is built, so
        // judgeCreatMode compares the previous reply with this one.
        _OldData = _NowData;
        // Fills the clothing, weapon, education flag and BaoBao_id fields that are read right
        // below.
        UpdateEqp(data);
        _NowData = new bufferData();
        _NowData.cid = cid;
        _NowData.clothing = clothing;
        _NowData.weapon_right_ = weapon_right_;
        _NowData.isEduCloth = isEduCloth;
        _NowData.isEduWeapon = isEduWeapon;
        _NowData.BaoBao_id = BaoBao_id;


        SetCom((int)data.combpt);
        SetName(data.name);
        if (judgeCreatMode())
        {
            uint eweapon = 0;
            bool is_eduweapon = false;
            uint emodel = 0;
            bool is_edumodel = false;
            // When an active education item exists, its template id is resolved from id and line;
            // otherwise 0 and false are passed to the spawn call.
            if (data.edu_equip != null && data.edu_equip.is_active)
            {
                emodel = LoadConfigManager.clientGeneralConfig.GetEduTpid(data.edu_equip.id, data.edu_equip.line);
                is_edumodel = true;
            }
            if (data.edu_weapon != null && data.edu_weapon.is_active)
            {
                eweapon = LoadConfigManager.clientGeneralConfig.GetEduTpid(data.edu_weapon.id, data.edu_weapon.line);
                is_eduweapon = true;
            }
            modeplayer.SpawnGuiCharModel(modeplayer.transform, (int)data.carr, (int)data.sex, (int)emodel
                , (int)eweapon, 110, is_edumodel, is_eduweapon, null, 150, false);

            //设置武勋特效
            if (data.equip.Count >= 15)
            {
                List<uint> list = new List<uint>();
                for (int i = 0; i < data.equip.Count; i++)
                {
                    if (data.equip[i].tpid != 44651 && !isWxEqp(data.equip[i].tpid.ToString()))
                        list.Add(data.equip[i].flvl);
                }
                if (list[0] > 6)
                {
                    modeplayer.AddWuxunEffectToModel((int)list[0], (int)data.camp);
                }
            }
        }
        // Removes the cid from backActlist once this reply has been handled.
        if (RemotePlayerManager.Instance.backActlist.ContainsKey(cid))
        {
            RemotePlayerManager.Instance.backActlist.Remove(cid);
        }
    }
    /// <summary>
    /// 更新武器和外装状态 看看上衣是否切换成了教育重铸
    /// 看看武器是否是教育重铸武器
    /// </summary>
    /// <param name="msg"></param>
    public void UpdateEqp(NetSocket.Request.s2c_query_ply_info_res msg)
    {
        isEduWeapon = false;
        weapon_right_ = 0;
        isEduCloth = false;
        clothing = 0;
        BaoBao_id = 0;
        if (msg.equip != null)
        {
            for (int i = 0; i < msg.equip.Count; i++)
            {
                EquipInfo item = msg.equip[i];
                int pos = LoadConfigManager.svrItemConfig.getEqpPosByTpid(item.tpid);
                //武器
                if (pos == 6)
                {
                    weapon_right_ = (int)item.tpid;
                }
                //衣服
                else if (pos == 3)
                {
                    clothing = (int)item.tpid;
                }
                else if (pos == 12)
                {
                    BaoBao_id = (int)item.tpid;
                }
            }
        }
        if (msg.edu_equip != null && msg.edu_equip.is_active)
        {
            Cross.Variant conf = LoadConfigManager.clientGeneralConfig.GetEduConfByIdAndLine(msg.edu_equip.id, msg.edu_equip.line);
            if (conf.ContainsKey("cha"))
            {
                // Picks the first "cha" entry that has no "attchk" or whose first check passes.
                // The check runs against the local player's characterInfo, not the queried player.
                // If none matches, conf stays the top-level config.
                for (int i = 0; i < conf["cha"]._arr.Count; ++i)
                {
                    Cross.Variant item = conf["cha"]._arr[i];
                    if (!item.ContainsKey("attchk"))
                    {
                        conf = item;
                        break;
                    }
                    if (PlayerManager.chks.attchk(PlayerManager.characterInfo, item["attchk"]._arr[0]))
                    {
                        conf = item;
                        break;
                    }
                }
            }
            if (conf.ContainsKey("ava"))
            {
                clothing = conf["ava"][0]["id"]._int32;
                isEduCloth = true;
            }
        }
        if (msg.edu_weapon != null && msg.edu_weapon.is_active)
        {
            // Repeats the clothing logic for the weapon, overriding weapon_right_ and setting
            // isEduWeapon.
            Cross.Variant conf = LoadConfigManager.clientGeneralConfig.GetEduConfByIdAndLine(msg.edu_weapon.id, msg.edu_weapon.line);
            Cross.Variant count = LoadConfigManager.svrGeneralConfig.GetEducationConfById(msg.edu_weapon.id);
            if (conf.ContainsKey("cha"))
            {
                for (int i = 0; i < conf["cha"]._arr.Count; ++i)
                {
                    Cross.Variant item = conf["cha"]._arr[i];
                    if (!item.ContainsKey("attchk"))
                    {
                        conf = item;
                        break;
                    }
                    if (PlayerManager.chks.attchk(PlayerManager.characterInfo, item["attchk"]._arr[0]))
                    {
                        conf = item;
                        break;
                    }
                }
            }
            if (conf.ContainsKey("ava"))
            {
                weapon_right_ = conf["ava"][0]["id"]._int32;
                isEduWeapon = true;
            }
        }
    }

    public void SetShowAtk(bool atk)
    {
        btnAtk.gameObject.SetActive(atk);
    }

   public void SetModelMon()
    {
	    if (isCreatModeMon )
	    {
            Monster monster = SystemManager.database.GetMonster((int)data.id);
		    // The flag is cleared only after a successful spawn, so a missing monster or a modelId
		    // of 0 lets a later Updata try again.
		    if ( monster != null && monster.modelId > 0 && modeplayer != null)
		    {
			    modeplayer.SpawnNuiModel(modeplayer.transform, monster.modelId, 110, 0, null, 0,0,false);
			    isCreatModeMon = false;
		    }
	    }
    }
    //进入模拟战
    public void OnEnterLvl(GameObject go)
    {
        // While the hall's cd_lock is set, only a tip is shown and no level is entered.
        if(!GUIManager.ActivityHallPanel.cd_lock)
        {
            Cross.Variant cheallge = LoadConfigManager.clientGeneralConfig.GetChallengelvl();
            uint ltpid = LoadConfigManager.svrLevelConfig.GetChallengelvl((uint)cheallge["ltpid"]);
            // getRank() - 1 turns the displayed rank back into the 0-based rank.
            GUIManager.ScriptEnter.EnterScript_Ladder(ltpid, 0, 1, getRank()-1);
            GUIManager.ActivityHallPanel._isChallenged = true;
        }
        else
        {
            UIToolTipManager.Instance.ShowPopTipMessage(SystemManager.database.GetLanguagePark("ServerErrorCode", "-2800"), PopTipMsgType.SYSMSG_TYPE_RB1, 0);
        }
    }

    /// <summary>
    /// Set by the owning list; when null, a click only plays the sound.
    /// </summary>
    public System.Action<ModePanel> ActionOnClick;

    void OnClickItem(GameObject go)
    {
        if (ActionOnClick != null)
        {
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
            ActionOnClick(this);
        }                
        else
        {
            GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        }
    }
}
