/// <summary>
/// 对象缓存池的分类。
/// </summary>
public enum CacheType
{
    ResName_Model = 0,      //模型
    ResName_Particle = 1,   //特效
}
