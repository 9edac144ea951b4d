/// <summary>
/// 地图上的npc
/// </summary>
public class Map_npcInfo
{
    public uint nid;
    public uint nr;             //朝向
    public int x;               //格子坐标
    public int y;
    public int ctm;             //临时npc的创建时间
    public int dis_tm;          //临时npc的消失时间
    public string doAction;     //出现时的动作
    public bool isVir;          //假npc(只显示)
}
