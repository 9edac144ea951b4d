/// <summary>
/// 地图上的传送点
/// </summary>
public class LinkInfo
{
    public uint x;              //格子坐标
    public uint y;
    public uint goto_pos;       //传送到的地图id
}
