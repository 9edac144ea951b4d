/// <summary>
/// 节日活动在线奖励的倒计时项
/// </summary>
public struct Content2Data
{
    public UILabel label;
    public long goalTime;       //需要的在线时间(秒)
    public string des;
    public int index;
}
