namespace Cross
{
    /// <summary>
    /// 跳跃动作的种类（跳跃动作配置 FlyActionType 的取值）。
    /// </summary>
    public enum JumpActionType
    {
        normal = 0,         //普通跳跃
        Up = 1,             //起跳上升
        fly = 2,            //空中飞行
        down = 3,           //下落
        jumptomiddle = 4,   //跳到中间点
        jumpfrommiddle = 5, //从中间点跳出
    }
}
