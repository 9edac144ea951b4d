/// <summary>
/// 垃圾回收方式（UtilityTools.GarbageCollect 的标记位）。
/// </summary>
public class GCMode
{
    public const int Bylevel = 1;   //切换地图时回收一次
}
