/// <summary>
/// 清理强度（UtilityTools.GarbageCollect 的标记位组合）。
/// </summary>
public class CleanMode
{
    public const int AGGRESSIVE = 7;    //回收、等待终结器、整理大对象堆
}
