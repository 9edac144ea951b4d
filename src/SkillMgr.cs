/*
 * Turns skill-button presses into server attack or skill requests for one controller, and plays
 * skill casts received for that unit. UseSkill and UseSpecificSkill both go through
 * Want_to_Attack. When the current target is missing, invalid or not hostile, Want_to_Attack picks
 * the first hostile monster, then boss, from PlayerManager's distance ordering. cast_skill_real
 * then checks the character state and the cooldown slots, sends c2s_attack or
 * c2s_cast_target_skill, faces the target and starts the cooldowns. The target setter keeps
 * PlayerManager's selection marker in step for the major character. AttackTarget is a separate
 * path for showing a received cast.
 */
using System.Collections.Generic;
using Cross;
using NetSocket.Request;
using UnityEngine;

//技能释放：选择目标、检查能否释放、向服务器发送攻击/技能请求，表现其他单位的技能
public class SkillMgr
{
    //普通攻击的距离(米)
    public const float ATTACK_RANGE = 3f;

    private BaseController inst;
    /// <summary>
    /// Public backing field: writing it directly skips the selection-marker update done by the
    /// target setter, while every method here reads this field.
    /// </summary>
    public BaseController _target;

    public SkillMgr(BaseController es)
    {
        inst = es;
    }

    public BaseController target
    {
        get { return _target; }
        set
        {
            _target = value;
            // Only the major character drives the selection marker; other controllers just store
            // the target.
            if (inst.ObType == ObjectType.MajorCharacter && PlayerManager.Instance != null)
            {
                if (_target != null)
                {
                    PlayerManager.Instance.AddSelectRoot(_target);
                }
                else
                {
                    PlayerManager.Instance.RemoveSelectRoot();
                }
            }
        }
    }

    //技能按钮
    public bool UseSkill(int skillId)
    {
        //空的或锁着的技能位没有技能
        if (skillId <= 0)
        {
            return false;
        }
        // UseSpecificSkill has no such check, so an id of 0 passed there reaches cast_skill_real
        // and takes the normal-attack branch.
        return Want_to_Attack(skillId);
    }

    //指定技能(如变身技能)，同样需要目标
    public bool UseSpecificSkill(int skillId)
    {
        return Want_to_Attack(skillId);
    }

    //切换到最近的另一个敌人
    public void SwitchEnemy(ObjectType type)
    {
        if (PlayerManager.Instance == null || inst.CacheTrans == null)
        {
            return;
        }
        // Candidates are walked in the order SortBcsByToDisUp returns for this controller's
        // transform.
        List<uint> sorted = PlayerManager.Instance.SortBcsByToDisUp(inst.CacheTrans);
        BaseController first = null;
        for (int i = 0; i < sorted.Count; i++)
        {
            BaseController bc = PlayerManager.Instance.get_Character_by_iid(sorted[i]);
            if (bc == null || bc.ObType != type || !inst.isEnemy(bc))
            {
                continue;
            }
            // first remembers the earliest match. If the only enemy of this type is the current
            // target, the loop never returns, and that enemy is assigned again.
            if (first == null)
            {
                first = bc;
            }
            // Example: order A (current target), B: A is skipped but kept as first, so B becomes
            // the target. With only A, the target stays A.
            if (bc != _target)
            {
                target = bc;
                return;
            }
        }
        if (first != null)
        {
            target = first;
        }
    }

    //想要攻击：没有目标时自动选最近的敌方怪物
    public bool Want_to_Attack(int skillId)
    {
        if (_target == null || !_target.IsValid() || !inst.isEnemy(_target))
        {
            // Clearing the target first makes SwitchEnemy take the first candidate instead of
            // skipping the old one. A boss is tried only when no monster was found, and the target
            // may still be null afterwards.
            target = null;
            SwitchEnemy(ObjectType.Monster);
            if (_target == null)
            {
                SwitchEnemy(ObjectType.Boss);
            }
        }
        return cast_skill_real(skillId);
    }

    public bool cast_skill_real(int skillId)
    {
        if (!inst.CanCastSkill())
        {
            return false;
        }
        //技能所在的技能位还在冷却
        List<int> cdSlots = getCdSlots(skillId);
        SkillCdController cd = SkillCdController.Instance;
        for (int i = 0; i < cdSlots.Count; i++)
        {
            if (cd != null && cd.IsInCd(cdSlots[i]))
            {
                return false;
            }
        }
        // The class's default normal skill: skill id 0 or this id is sent as a plain attack, which
        // needs a target.
        int defaultSkill = (int)LoadConfigManager.clientGeneralConfig.GetCurCarrDefaultNSkill(PlayerManager.characterInfo.carr);
        // 0 stands for "no target" in both requests.
        uint toIid = _target != null ? _target.IID : 0;
        uint startTm = (uint)NetSocket.Connection.cur_server_ms_tm;

        if (skillId == 0 || skillId == defaultSkill)
        {
            if (_target == null)
            {
                return false;
            }
            c2s_attack attack = new c2s_attack();
            attack.start_tm = startTm;
            attack.to_iid = toIid;
            NetworkManager.ClientHandle.Send(attack);
        }
        else
        {
            // With no target, the skill is aimed at the caster's own position. Ground x/z are sent
            // in hundredths, e.g. (12.34, 0, 7.5) gives x 1234, y 750.
            Vector3 pos = _target != null ? _target.CacheTrans.position : inst.CacheTrans.position;
            c2s_cast_target_skill cast = new c2s_cast_target_skill();
            cast.start_tm = startTm;
            cast.to_iid = toIid;
            cast.sid = (uint)skillId;
            cast.x = (uint)(pos.x * 100f);
            cast.y = (uint)(pos.z * 100f);
            NetworkManager.ClientHandle.Send(cast);
        }

        if (_target != null && _target.CacheTrans != null)
        {
            inst.LookAtTargePos(new Vector2(_target.CacheTrans.position.x, _target.CacheTrans.position.z));
        }
        // The attack state and effect are set locally right after sending, without waiting for a
        // server reply.
        inst.ObState = ObjectState.Attack;
        // Id 0 plays no effect, but the default skill's own nonzero id does.
        if (skillId != 0)
        {
            SkillManager.PlaySkillEffect(inst, skillId);
        }
        //同一冷却组的技能位开始冷却(技能配置 lv 的 cd, 毫秒)
        float cdTime = getSkillCd(skillId);
        for (int i = 0; i < cdSlots.Count; i++)
        {
            if (cd != null && cdTime > 0f)
            {
                cd.cdEndTime[cdSlots[i]] = Time.time + cdTime;
            }
        }
        return true;
    }

    //主角技能栏上和这个技能同一冷却组的技能位
    private List<int> getCdSlots(int skillId)
    {
        // Collects the indexes of the six skill-bar slots whose cooldown group equals this skill's
        // cdgroup. Example: cdgroup 3 on slots 1 and 4 gives [1, 4], so casting from either slot
        // blocks both. An id of 0 or less gives an empty list.
        List<int> slots = new List<int>();
        PlayerSkillUseController bar = PlayerSkillUseController.Instance;
        SkillTemplate skill = skillId > 0 && SystemManager.database != null ? SystemManager.database.GetSkill(skillId) : null;
        if (bar == null || skill == null || inst.ObType != ObjectType.MajorCharacter)
        {
            return slots;
        }
        for (int i = 0; i < 6; i++)
        {
            if (bar.GetSkillBtnCdGroupByIndex(i) == skill.cdgroup)
            {
                slots.Add(i);
            }
        }
        return slots;
    }

    private float getSkillCd(int skillId)
    {
        // Only the first "lv" entry's cd is read, converted from milliseconds to seconds. A
        // missing config, lv entry or cd gives 0.
        Variant conf = LoadConfigManager.svrSkillConfig.get_skill_conf(skillId);
        if (conf == null || !conf.ContainsKey("lv") || !conf["lv"][0].ContainsKey("cd"))
        {
            return 0f;
        }
        return conf["lv"][0]["cd"]._float / 1000f;
    }

    //其他单位(怪物)释放技能的表现
    public void AttackTarget(BaseController to, SkillTemplate skill, msg_jump jump, msg_fly fly, msg_telep telep, uint targetx = 0, uint targety = 0)
    {
        // An invalid caster shows nothing.
        if (!inst.IsValid())
        {
            return;
        }
        if (to != null && to.CacheTrans != null)
        {
            inst.LookAtTargePos(new Vector2(to.CacheTrans.position.x, to.CacheTrans.position.z));
        }
        else if (targetx != 0 || targety != 0)
        {
            inst.LookAtTargePos(new Vector2(targetx / 100f, targety / 100f));
        }
        if (inst.components != null && inst.components.locomotor != null)
        {
            // Movement is stopped so the attack state set next is not overridden by ongoing
            // locomotion.
            inst.components.locomotor.Stop();
        }
        inst.ObState = ObjectState.Attack;
        SkillManager.PlaySkillEffect(inst, skill.skillID);
        if (to != null)
        {
            // The victim plays its hit reaction only when a target unit was given.
            to.HandleUnderAttack();
        }
    }
}
