/// <summary>
/// 等模型创建好后再挂上的时装
/// </summary>
public class FashionEquip
{
    public uint equipid;
    public int pos;
}
