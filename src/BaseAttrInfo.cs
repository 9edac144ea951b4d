/*
 * Holds a character's or monster's base stats, equipment and active states, and keeps state
 * particle effects and a combined effect mark in step with the state list. AddStates and
 * RemoveStates edit _selfStates, attach or detach effects through SkillManager when iid is set,
 * then rebuild _StateEffectmark from each state's config. State configs are looked up in the state
 * table first and the bless table second. The mvaction helpers report the first state whose config
 * overrides the move animation.
 */
using System.Collections.Generic;
using Cross;

/// <summary>
/// 角色/怪物的基础属性与身上的状态
/// </summary>
public class BaseAttrInfo
{
    public uint iid;
    public string name = string.Empty;
    public float _speed;                                    //移动速度(每秒 1/100 米)
    public int hp;
    public int max_hp;
    public int mp;
    public int max_mp;
    public uint teamid;
    public List<EquipInfo> eqp = new List<EquipInfo>();     //身上的装备
    public StatesInfo states;                               //进入视野时带的状态
    public education edu_equip;                             //培养的衣服外观
    public education edu_weapon;                            //培养的武器外观
    public education edu_baobao;
    public education edu_pet;
    public education edu_monster;

    /// <summary>
    /// Holds at most one entry per state id, since AddStates replaces by id.
    /// </summary>
    public List<msg_state_par> _selfStates = new List<msg_state_par>();  //身上的状态
    /// <summary>
    /// Bitwise OR of the mark values of all current states, rebuilt from scratch after every
    /// change.
    /// </summary>
    public int _StateEffectmark = 0;                                     //状态效果标记位(Const.PST_*)

    static Variant _stateDesc(uint id)
    {
        // Falls back to bless data when there is no state description; null when neither table has
        // the id.
        Variant data = LoadConfigManager.svrSkillConfig.get_state_desc((int)id);
        if (data == null)
        {
            data = LoadConfigManager.svrSkillConfig.get_bless_data((int)id);
        }
        return data;
    }

    /// <summary>
    /// 加上状态(同id的替换), isEvent: 是否新得到的状态(否则是进入视野时带的)
    /// </summary>
    public void AddStates(List<msg_state_par> list, bool isEvent = true)
    {
        if (list == null)
        {
            return;
        }
        // Every added state is stamped with the current server time as its start.
        long now = NetSocket.Connection.cur_server_tm;
        for (int i = 0; i < list.Count; i++)
        {
            // An existing state with the same id is replaced, not duplicated.
            _selfStates.RemoveAll(s => s.id == list[i].id);
            list[i].start_tm = now;
            _selfStates.Add(list[i]);
            // Effects need an owner id; with iid 0 only the list and the mark change, and
            // RecreateAllStateEff can attach effects later once iid is set.
            if (iid != 0)
            {
                _addEff(list[i].id);
            }
        }
        _refreshMark();
    }

    /// <summary>
    /// 去掉状态, isBinEvent: 主角的状态(需要通知界面)
    /// </summary>
    public void RemoveStates(List<uint> ids, bool isBinEvent)
    {
        if (ids == null)
        {
            return;
        }
        for (int i = 0; i < ids.Count; i++)
        {
            uint id = ids[i];
            // A particle is removed only when the state was present and the owner id is known; ids
            // not in the list are ignored.
            if (_selfStates.RemoveAll(s => s.id == id) > 0 && iid != 0)
            {
                SkillManager.RemoveStateParticle((int)id, iid);
            }
        }
        _refreshMark();
    }

    void _refreshMark()
    {
        // Example: states with marks 1 and 4 give 5; a state whose config has no mark adds
        // nothing.
        _StateEffectmark = 0;
        for (int i = 0; i < _selfStates.Count; i++)
        {
            Variant desc = _stateDesc(_selfStates[i].id);
            if (desc != null && desc.ContainsKey("mark"))
            {
                _StateEffectmark |= desc["mark"]._int;
            }
        }
    }

    void _addEff(uint id)
    {
        Variant desc = _stateDesc(id);
        if (desc != null && desc.ContainsKey("bind"))
        {
            // The config's bind value goes to SkillManager together with the state id and owner
            // iid; states without bind get no effect.
            SkillManager.AddStateParticle(desc["bind"]._int, (int)id, iid);
        }
    }

    /// <summary>
    /// 去掉角色身上全部状态特效(切换地图时)
    /// </summary>
    public void StopAllStateEff(uint ownerIid)
    {
        // Uses the given ownerIid rather than iid and leaves the state list as it is, so the
        // effects can be recreated later.
        for (int i = 0; i < _selfStates.Count; i++)
        {
            SkillManager.RemoveStateParticle((int)_selfStates[i].id, ownerIid);
        }
    }

    /// <summary>
    /// 角色创建好后挂上状态特效
    /// </summary>
    public void UpdateStateEffect()
    {
        _refreshMark();
        RecreateAllStateEff();
    }

    /// <summary>
    /// 重新挂上全部状态特效
    /// </summary>
    public void RecreateAllStateEff()
    {
        // Without an owner id there is nothing to attach effects to.
        if (iid == 0)
        {
            return;
        }
        for (int i = 0; i < _selfStates.Count; i++)
        {
            _addEff(_selfStates[i].id);
        }
    }

    /// <summary>
    /// Returns the first state, in list order, whose config has an mvaction key, or null.
    /// </summary>
    msg_state_par _mvactionState()
    {
        for (int i = 0; i < _selfStates.Count; i++)
        {
            Variant desc = _stateDesc(_selfStates[i].id);
            if (desc != null && desc.ContainsKey("mvaction"))
            {
                return _selfStates[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 是否有改变移动动作的状态
    /// </summary>
    public bool IsMvaction()
    {
        return _mvactionState() != null;
    }

    /// <summary>
    /// 状态指定的移动动作
    /// </summary>
    public string GetStateMvaction()
    {
        msg_state_par state = _mvactionState();
        // Looks the chosen state's config up again to read its action name; empty string when no
        // state has one.
        return state != null ? _stateDesc(state.id)["mvaction"]._str : string.Empty;
    }

    public uint GetStateMvactionStateID()
    {
        msg_state_par state = _mvactionState();
        return state != null ? state.id : 0;
    }
}
