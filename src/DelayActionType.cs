/// <summary>
/// 延迟执行的动作类别。
/// </summary>
public class DelayActionType
{
    public const int None = 0;
    public const int DamageAction = 1;          //伤害飘字/扣血
    public const int UnderAttackAction = 2;     //受击
    public const int MonsterRespawn = 3;        //怪物重生
}
