/// <summary>
/// 主界面底部提示按钮
/// </summary>
public enum MainGuiTipIndex
{
    Team = 5,
    Apply = 6
}
