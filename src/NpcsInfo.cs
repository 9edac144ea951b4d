/// <summary>
/// 服务器临时添加的npc
/// </summary>
public class NpcsInfo
{
    public uint npc_id;
    public uint nr;
    public uint npc_x;
    public uint npc_y;
}
