/// <summary>
/// 角色头顶显示的属性标记
/// </summary>
public class PropSystemData
{
    /// <summary>
    /// 标记的种类(队长/队员)
    /// </summary>
    public enum PropTypeE
    {
        TeamLeader = 1,
        TeamMemb = 2,
    }
}
