/*
 * Holds the attribute data behind one BaseController and pushes it into that controller's health
 * and magic components. The constructor creates the player record by object type, and then a
 * setter fills in the data. SetMonsterTemplate or SetPlayerAttribValue make their argument the
 * shared mBaseAttrib, which AttributeChange, AddEqp and RemoEqp read. AddEqp and RemoEqp keep
 * mBaseAttrib.eqp in step with the shown equipment. They also start or clear the forge effect,
 * using the lowest forge level among the counted equipment.
 */
using System.Collections.Generic;
using UnityEngine; 
using Cross;

namespace Nordarix
{
    //所有跟属性相关的接口由这里统一调用
    public class AttributeInfo {
        /// <summary>
        /// Owning controller: every method reaches the components and the equipment display through
        /// it.
        /// </summary>
        BaseController inst;
        public Monster					monsterTemplate;		//monster.cfg
        public MonsterInfo				monsterInfo;            //MonsterInfo
        public MonsterInfo              ActiveMonsterInfo;     //主动怪MonsterInfo
        public RoleInfo                 characterInfo;         //玩家信息
       
        public BaseAttrInfo mBaseAttrib;

        public RemotePlayerInfo RemotePlayerInfo;
        public BattlePetData               battlepetTemplate;     //宠物
        public ElfConfigInfo            elfTemplate;           //仙蕴
        public NpcData                     npcTemplate;           //npc
        public TrapTemplate             trapTemplate;          //TRAP

        public float attackSpeed = 1;

        /// <summary>
        /// Only the local and remote character types get a player record up front; other object
        /// types are filled later by the template setters.
        /// </summary>
        public AttributeInfo(BaseController es)
        {
            inst = es;
            
            if (inst.ObType == ObjectType.MajorCharacter)
            {
                characterInfo = new RoleInfo();
            }
            else if (inst.ObType == ObjectType.RemoteCharacter)
            {
                RemotePlayerInfo = new RemotePlayerInfo();
            }
         }

        ~AttributeInfo()
        {
            monsterInfo = null;
            npcTemplate = null;
            monsterTemplate = null;
            battlepetTemplate = null;
            elfTemplate = null;
            trapTemplate = null;
            characterInfo = null;
            mBaseAttrib = null;
            inst = null;
        }

        /// <summary>
        /// The monster record doubles as mBaseAttrib, so later AttributeChange and equipment calls
        /// read it; the health limits and current hp are copied straight from it.
        /// </summary>
        public void SetMonsterTemplate(Monster tmp, MonsterInfo info)
        {
            monsterTemplate = tmp;
            monsterInfo = info;
            mBaseAttrib = info;
            inst.components.health.minHp = 0;
            inst.components.health.maxHp = info.max_hp;
            inst.components.health.currenthp = info.hp;
        }

        public void SetPetTemplate(BattlePetData template)
        {
            battlepetTemplate = template;
        }

        public void SetElfTemplate(ElfConfigInfo tmp)
        {
            elfTemplate = tmp;
        }

        public void SetNpcTemplate(NpcData tmp)
        {
            npcTemplate = tmp;
        }

        public void SetTrapTemplate(TrapTemplate template)
        {
            trapTemplate = template;
        }

        /// <summary>
        /// Both overloads replace the player record, make it mBaseAttrib and then refresh the
        /// components from it through AttributeChange.
        /// </summary>
        public void SetPlayerAttribValue(RoleInfo playerInfo)
        {
            characterInfo = playerInfo;
            mBaseAttrib = playerInfo;
            AttributeChange(playerInfo);
        }

        public void SetPlayerAttribValue(RemotePlayerInfo playerInfo)
        {
            RemotePlayerInfo = playerInfo;
            mBaseAttrib = playerInfo;
            AttributeChange(playerInfo);
        }

        /// <summary>
        /// Sets the health range from the enter message and clamps hp into it, so hp 150 with
        /// max_hp 120 gives 120; any listed states go through the attr component's mBaseAttrib.
        /// </summary>
        public void SetRemotePlayerAttrWhenShow(RemotePlayerEnter info)
        {
            inst.components.health.minHp = 0;
            inst.components.health.maxHp = (int)info.max_hp;
            inst.components.magic.maxMp = (int)info.max_hp;
            inst.components.health.currenthp = (int)Mathf.Clamp(info.hp, 0, inst.components.health.maxHp);
            if (info.states!=null && info.states.state_par != null)
            {
                inst.components.attr.mBaseAttrib.AddStates(info.states.state_par);
            }
            
        }
        /// <summary>
        /// Reads hp and mp from mBaseAttrib rather than changeAttrib, refills mp to its maximum,
        /// clamps hp to 0..max_hp (hp -5 gives 0) and refreshes the health UI; changeAttrib only
        /// supplies the states, which are added with false as the second argument.
        /// </summary>
        public void AttributeChange(BaseAttrInfo changeAttrib,bool bl_setCurValue=true)
        {
            inst.components.health.minHp = 0;
            inst.components.health.maxHp = mBaseAttrib.max_hp;
            inst.components.magic.maxMp = mBaseAttrib.max_mp;

            inst.components.magic.currentmp = mBaseAttrib.max_mp;

            inst.components.health.currenthp = Mathf.Clamp(mBaseAttrib.hp, 0, inst.components.health.maxHp);
            inst.components.health.UpdateUI();
            if (changeAttrib != null && changeAttrib.states != null)
            {
                inst.components.attr.mBaseAttrib.AddStates(changeAttrib.states.state_par,false);
            }                      
        }
        /// <summary>
        /// Lazy cache of the config value and its split id list, filled once by the first isWxEqp
        /// call on this instance.
        /// </summary>
        string tempids1;
        string[] Ltpidcamp1;

        //是武勋装备
        bool isWxEqp(string id)
        {
            if (tempids1 == null)
            {
                tempids1 = (string)LoadConfigManager.clientGeneralConfig.GetCommonConf("wuxunequipid");
                Ltpidcamp1 = tempids1.split(",");
            }
            if (System.Array.IndexOf(Ltpidcamp1, id) >= 0)
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Each item is appended and shown only when mBaseAttrib and its eqp list exist.
        /// </summary>
        public void AddEqp(List<EquipInfo> addeqp)
        {
            for (int i = 0; i < addeqp.Count; i++)
            {
                if (mBaseAttrib != null && mBaseAttrib.eqp != null)
                {
                    mBaseAttrib.eqp.Add(addeqp[i]);
                    inst.AddShowEquip(addeqp[i].tpid,false,-1,addeqp[i].avatar_id);
               }
            }

            //计算装备最低的炼炉等级
            List<uint> LeuipLv = new List<uint>();
            // Collects the forge levels (flvl) of all worn equipment, leaving out template 44651
            // and the ids that isWxEqp accepts.
            for (int i=0; i<mBaseAttrib.eqp.Count; i++)
            {
                if (mBaseAttrib.eqp[i].tpid == 44651 || isWxEqp(mBaseAttrib.eqp[i].tpid + "")) continue;
                LeuipLv.Add(mBaseAttrib.eqp[i].flvl);
            }
            //如果玩家身上的装备数为15件
            if (LeuipLv.Count >= 15)
            {
                // Ascending sort puts the lowest level first; the effect is set only when at least
                // 15 pieces count and even the lowest level exceeds 6. For example, levels 7..12
                // pass 7, but a single piece at level 6 sets nothing.
                LeuipLv.Sort();
                if (LeuipLv[0] > 6)
                {
                    // The camp and nobshow values come from whichever record type mBaseAttrib is;
                    // records of any other type get no effect.
                    if (mBaseAttrib is RoleInfo)
                    {
                        PlayerManager.Instance.SetForgeEffName(inst, (int)LeuipLv[0], (int)(mBaseAttrib as RoleInfo).camp,(mBaseAttrib as RoleInfo).nobshow);
                    }
                    if (mBaseAttrib is RemotePlayerInfo)
                    {
                        PlayerManager.Instance.SetForgeEffName(inst, (int)LeuipLv[0], (int)(mBaseAttrib as RemotePlayerInfo).camp, (mBaseAttrib as RemotePlayerInfo).nobshow);
                    }
                }
            }
        }

        public void RemoEqp(List<EquipInfo> rmveqp)
        {
            // Levels are gathered before the removals below, so the lowest level still includes
            // the pieces being taken off.
            if (rmveqp != null && rmveqp.Count > 0 && mBaseAttrib != null && mBaseAttrib.eqp != null)
            {
                //计算装备最低的炼炉等级
                List<uint> LeuipLv = new List<uint>();
                for (int i = 0; i < mBaseAttrib.eqp.Count; i++)
                {
                    if (mBaseAttrib.eqp[i].tpid == 44651 || isWxEqp(mBaseAttrib.eqp[i].tpid + "")) continue;
                    LeuipLv.Add(mBaseAttrib.eqp[i].flvl);
                }
                //如果玩家身上的装备数为15件
                if (LeuipLv.Count >= 15)
                {
                    // Unlike AddEqp there is no level threshold here: with 15 or more counted
                    // pieces, the lowest level is passed for removal whatever its value.
                    LeuipLv.Sort();
                    if (mBaseAttrib is RoleInfo)
                    {
                        PlayerManager.Instance.RemoveForgeParticle(inst, LeuipLv[0], (mBaseAttrib as RoleInfo).camp);
                    }
                    if (mBaseAttrib is RemotePlayerInfo)
                    {
                        PlayerManager.Instance.RemoveForgeParticle(inst, LeuipLv[0], (mBaseAttrib as RemotePlayerInfo).camp);
                    }
                }
            }

            // Removes every worn entry with each requested template id, not only the first match,
            // and removes its display each time.
            for (int i = 0; i < rmveqp.Count; i++)
            {
                if (mBaseAttrib!=null&& mBaseAttrib.eqp != null)
                { 
                    for(int j=0;j< mBaseAttrib.eqp.Count;j++)
                    { 
                        if (mBaseAttrib.eqp[j].tpid == rmveqp[i].tpid)
                        {
                            mBaseAttrib.eqp.RemoveAt(j);
                            // Stepping back after RemoveAt keeps the element that slid into index
                            // j from being skipped.
                            j--;
                            inst.RemoveShowEquip(rmveqp[i].tpid);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns a fixed 10 without reading any attribute, as get_attack_min does.
        /// </summary>
        public int get_defence()
        {
            return 10;
        }

        public int get_attack_min()
        {
            return 10;
        }


        /// <summary>
        /// Every branch only breaks, so the call changes nothing.
        /// </summary>
        public void AttributeOnBuffChange()
        {
            switch (inst.ObType)
            {
                case ObjectType.Monster:
                    break;
                case ObjectType.MajorCharacter:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Plain cast: any int is accepted, including values with no named member in the enum.
        /// </summary>
        public eAttributeType ConvertToAttributeType(int effectId)
        {
            return (eAttributeType)effectId;
        }
    }
}
