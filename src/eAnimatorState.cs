/// <summary>
/// 动画状态机里被跟踪进入/退出的状态。
/// </summary>
public enum eAnimatorState
{
    /// <summary>
    /// none is zero, so an unset eAnimatorState field reads as none.
    /// </summary>
    none = 0,
    Idle = 1,
    Idle1 = 2,
    RunForward = 3,
    Attack = 4,
    UnderAttack = 5,
    Death = 6,
    Born = 7,
    KnockDown = 8,
    Stun = 9,
    Push = 10,
}
