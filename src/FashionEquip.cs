/// <summary>
/// 等模型创建好后再挂上的时装
/// </summary>
public struct FashionEquip
{
    /// <summary>
    /// As a value type, a copy taken from a collection does not change the stored entry.
    /// </summary>
    public uint equipid;
    public int pos;
}
