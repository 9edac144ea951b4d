/// <summary>
/// 飞行的阶段。
/// </summary>
public enum FlyStateType
{
    None = 0,
    Up = 1,     //起飞
    Fly = 2,    //飞行中
    Down = 3,   //降落
}
