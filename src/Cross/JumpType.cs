namespace Cross
{
    /// <summary>
    /// 跨越障碍的跳跃方式。
    /// </summary>
    public enum JumpType
    {
        Normal = 0,     //直接跳到终点
        Middle = 1,     //经过中间点
        UpDown = 2,     //起跳、飞行、下落
    }
}
