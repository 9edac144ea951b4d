/// <summary>
/// 装备的追加属性
/// </summary>
public class AdditionAttInfo
{
    public uint att_id;
    public uint att_lvl;
}
