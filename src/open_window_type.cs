/// <summary>
/// GUIManager.OpenWindow 能打开的窗口
/// </summary>
public enum open_window_type
{
    MainGUIPanel,
    NPCPanel,
    ShopPanel,
    PlayerShopPanel
}
