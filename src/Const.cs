/*
 * Holds shared constants: mission-line ids and an alias enum, an error-message key, a distance, a
 * status flag bit, skill types and cutscene map ids. The Animator hashes are computed once, when
 * the class is first used, with Animator.StringToHash, so animation code compares ints rather than
 * strings; each name must match the animator controller exactly, or its hash matches nothing.
 */
using UnityEngine;

/// <summary>
/// 全局常量：任务线、动画状态机的哈希、剧情地图、技能类型等。
/// </summary>
public class Const
{
    /// <summary>任务线（任务配置 misline 的取值）</summary>
    public enum MISS_LINE
    {
        /// <summary>
        /// Values match the misline numbers in the mission config, so casting a config int to this
        /// enum keeps its meaning.
        /// </summary>
        MAIN = 1,           //主线
        EXTENSION = 2,      //支线
        LOOP = 3,           //环任务
        DAILY = 4,          //日常
        ENTRUST = 5,        //委托
        LEVEL = 6,          //副本
        JOB = 7,            //职业
        ACT = 8,            //活动
        EXTENSION_1 = 9,    //合服支线
        EXTENSION_2 = 10,   //开服支线
        EXTENSION_3 = 11,   //常规支线
    }

    /// <summary>带日常奖励（rmis）的任务所在的任务线</summary>
    public enum MIS_TYPE
    {
        /// <summary>
        /// Reuses the MISS_LINE numbers, so RJ_LATERAL equals 2 and RJ_DALY equals 4.
        /// </summary>
        RJ_LATERAL = (int)MISS_LINE.EXTENSION,
        RJ_DALY = (int)MISS_LINE.DAILY,
    }

    //客户端错误提示（语言包 clientError 的键）
    public const int HAS_MAST_QUAL = 10001;     //任务品质已是最高

    //打开 NPC 对话的距离
    public const float OPEN_NPC_DISTANCE = 3f;

    //状态效果标记位：不能攻击
    public const int PST_CANT_ATTACK = 0x01;

    //技能类型（技能配置 skill_type）
    public const uint SKILL_TYPE_CHEATS = 2;        //秘籍
    public const uint SKILL_TYPE_CHEATS_OTHER = 3;  //其他秘籍
    public const uint SKILL_TYPE_CLOAK = 6;         //披风

    //播放剧情的地图
    public const uint skillCseMapid = 9001;
    public const uint ForceCseMapid = 9002;
    public const uint RideCseMapid = 9003;
    public const uint taitanCseMapid = 9004;

    //动画参数
    public static readonly int ParamHash_Action = Animator.StringToHash("Action");
    /// <summary>
    /// Parameter hashes for Animator.SetInteger/SetFloat/SetBool/SetTrigger-style calls; the string
    /// must equal the parameter name in the controller.
    /// </summary>
    public static readonly int ParamHash_Status = Animator.StringToHash("Status");
    public static readonly int ParamHash_Speed = Animator.StringToHash("Speed");
    public static readonly int ParamHash_Death = Animator.StringToHash("Death");
    public static readonly int ParamHash_Interrupt = Animator.StringToHash("Interrupt");
    public static readonly int ParamHash_KnockOut = Animator.StringToHash("KnockOut");
    public static readonly int ParamHash_Relive = Animator.StringToHash("Relive");
    public static readonly int ParamHash_Rush = Animator.StringToHash("Rush");
    public static readonly int ParamHash_SkillType = Animator.StringToHash("SkillType");
    public static readonly int ParamHash_UnderAttack = Animator.StringToHash("UnderAttack");
    public static readonly int ParamHash_UnderAttackType = Animator.StringToHash("UnderAttackType");

    //动画状态（完整路径）
    public static readonly int NameHash_Idle = Animator.StringToHash("Base Layer.Idle");
    /// <summary>
    /// Full-path hashes with the "Base Layer." prefix are compared against
    /// AnimatorStateInfo.fullPathHash; NameHash_KnockOutGetUp has no prefix, so it equals the short
    /// name hash instead.
    /// </summary>
    public static readonly int NameHash_Idle1 = Animator.StringToHash("Base Layer.Idle1");
    public static readonly int NameHash_Ready = Animator.StringToHash("Base Layer.Ready");
    public static readonly int NameHash_RunForward = Animator.StringToHash("Base Layer.RunForward");
    public static readonly int NameHash_Born = Animator.StringToHash("Base Layer.Born");
    public static readonly int NameHash_Death = Animator.StringToHash("Base Layer.Death");
    public static readonly int NameHash_UnderAttack = Animator.StringToHash("Base Layer.UnderAttack");
    public static readonly int NameHash_KnockOut = Animator.StringToHash("Base Layer.KnockOut");
    public static readonly int NameHash_KnockOutGetUp = Animator.StringToHash("KnockOutGetUp");
    public static readonly int NameHash_knockdown = Animator.StringToHash("Base Layer.knockdown");
    public static readonly int NameHash_BeatBackGetUp = Animator.StringToHash("Base Layer.BeatBackGetUp");
    public static readonly int NameHash_GetUp = Animator.StringToHash("Base Layer.GetUp");
    public static readonly int NameHash_push = Animator.StringToHash("Base Layer.push");
    public static readonly int NameHash_stun = Animator.StringToHash("Base Layer.stun");

    //任意状态出发的过渡
    public static readonly int NameHash_AnyState_hit = Animator.StringToHash("AnyState -> Base Layer.hit");
    /// <summary>
    /// Hashes of names in the "AnyState -&gt; Base Layer.X" form, used to compare against the name
    /// hash of the transition currently running.
    /// </summary>
    public static readonly int NameHash_AnyState_hitground = Animator.StringToHash("AnyState -> Base Layer.hitground");
    public static readonly int NameHash_AnyState_Fly = Animator.StringToHash("AnyState -> Base Layer.Fly");
    public static readonly int NameHash_AnyState_Up = Animator.StringToHash("AnyState -> Base Layer.Up");
    public static readonly int NameHash_AnyState_push = Animator.StringToHash("AnyState -> Base Layer.push");
    public static readonly int NameHash_AnyState_QingGong1 = Animator.StringToHash("AnyState -> Base Layer.QingGong1");
    public static readonly int NameHash_AnyState_QingGong11 = Animator.StringToHash("AnyState -> Base Layer.QingGong11");

    //动画状态标签
    public static readonly int TagHash_attack = Animator.StringToHash("attack");
    /// <summary>
    /// Tag hashes are compared with AnimatorStateInfo.tagHash, so several states sharing one tag
    /// are caught by a single check.
    /// </summary>
    public static readonly int TagHash_NormalAttack = Animator.StringToHash("NormalAttack");
    public static readonly int TagHash_ShiftAttack = Animator.StringToHash("ShiftAttack");
    public static readonly int TagHash_UnderAttack = Animator.StringToHash("UnderAttack");
    public static readonly int TagHash_Fly = Animator.StringToHash("Fly");
}
