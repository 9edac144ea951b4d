/// <summary>
/// 技能书信息
/// </summary>
public class skillbooks
{
    public uint bkid;
    public uint bk_lvl;
}
