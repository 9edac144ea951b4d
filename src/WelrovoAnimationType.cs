/// <summary>
/// 动画参数 Action 的取值。
/// </summary>
public class WelrovoAnimationType
{
    public const int Idle = 0;                      //待机
    public const int Personal_Entertainment = 1;    //休闲动作
}
