/*
 * Selects which of the two manifests, normal or UI, a request uses.
 */
namespace AssetBundles
{
    /// <summary>
    /// 资源包的分类：普通资源与界面资源各有一份清单（manifest）
    /// </summary>
    public enum AssetType
    {
        Normal = 0,
        UI = 1,
    }
}
