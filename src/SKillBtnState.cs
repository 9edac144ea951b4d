/// <summary>
/// 技能按钮状态
/// </summary>
public class SKillBtnState
{
    /// <summary>
    /// Plain int constants, so they fit int fields such as SkillBtnContainer.skillbtnState.
    /// </summary>
    public const int Locked = 0;
    public const int ReadyToUnlock = 1;
    public const int Unlocked = 2;
}
