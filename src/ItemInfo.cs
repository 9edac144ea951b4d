/// <summary>
/// 掉落的普通物品
/// </summary>
public class ItemInfo
{
    public uint id;         //物品模板id
    public uint cnt;
}
