/// <summary>
/// 任务面板的分类（与任务线 Const.MISS_LINE 取值一致）。
/// </summary>
public enum MISSION_TYPE
{
    MIS_TYPE_MAIN = 1,      //主线
    MIS_TYPE_TIME = 2,      //额外
    MIS_TYPE_DAILY = 4,     //日常
}
