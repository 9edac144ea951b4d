/// <summary>
/// 正在升级的技能
/// </summary>
public class skillInfoup
{
    public uint itpid;
    public uint end_tm;
}
