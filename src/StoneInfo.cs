/// <summary>
/// 装备上镶嵌的宝石
/// </summary>
public class StoneInfo
{
    public uint id;
    public uint tpid;
    public bool bnd;
    public uint idx;        //孔位
    public bool is_active;
}
