/// <summary>
/// 格子地图上的八个方向。
/// </summary>
public enum Dir
{
    /// <summary>
    /// Values run clockwise from UP in steps of one, 0 through 7.
    /// </summary>
    UP = 0,
    RIGHTUP = 1,
    RIGHT = 2,
    RIGHTBOTTOM = 3,
    BOTTOM = 4,
    LEFTBOTTOM = 5,
    LEFT = 6,
    LEFTUP = 7,
}
