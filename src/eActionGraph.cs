//动画状态机里动作参数(Action)的取值
public enum eActionGraph
{
    /// <summary>
    /// The explicit values are the parameter values themselves, so keep them unchanged when adding
    /// members.
    /// </summary>
    Idle0 = 0,
    Run = 1,
    Move0 = 2,
    BeAttacked0 = 3,
    BeAttacked1 = 4,
    BeAttacked2 = 5,
    Death = 6,
    Death2 = 7,
    DownHorse = 8,
    BossShow = 9,
    HugNpc = 10,
    FunnyIdle = 11,
    Victory = 12,
    RideIdle = 13,
}
