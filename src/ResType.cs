/// <summary>
/// 资源的分类（放回缓存池时使用）。
/// </summary>
public enum ResType
{
    Resource_Model = 0,     //模型
    Resource_Drop = 1,      //掉落物
}
