/// <summary>
/// 平台客户端更新：下载新安装包（安卓）或跳转商店（苹果）。
/// </summary>
public interface IPlatformUpdate
{
    void DoPlatformUpdate(string url);
}
