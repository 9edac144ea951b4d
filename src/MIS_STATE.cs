/// <summary>
/// 任务状态。
/// </summary>
public enum MIS_STATE
{
    MIS_STATE_COMPLETE = 2,     //已完成（可交付）
}
