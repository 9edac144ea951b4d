//通用动作编号
public static class BaseAnimation
{
    /// <summary>
    /// Action ids taken from the matching eActionGraph enum values.
    /// </summary>
    public const int DEAD = (int)eActionGraph.Death;
    public const int DEAD2 = (int)eActionGraph.Death2;
    public const int DOWN_HORSE = (int)eActionGraph.DownHorse;
}
