using System.Collections.Generic;

/// <summary>
/// 地图之间的连接(跨地图寻路用)
/// </summary>
public class mapsInfo
{
    public List<ushort> links = new List<ushort>();     //能传送到的地图
    public uint parent;                                 //寻路时的上一张地图
}
