/// <summary>
/// 培养(时装、武器、坐骑...)的外观: 培养id与线路
/// </summary>
public class education
{
    public uint id;
    public uint line;
    public bool is_active;      //已激活(显示该外观)
}
