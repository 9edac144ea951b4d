// 道具与其背包位置
public class itmidx
{
    /// <summary>
    /// A plain holder with no reader; callers fill both fields themselves.
    /// </summary>
    public int itemid;
    public int itemidx;
}
