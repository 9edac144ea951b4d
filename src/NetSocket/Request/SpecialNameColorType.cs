/*
 * Name colour codes, with none as the zero default.
 */
namespace NetSocket.Request
{
    /// <summary>
    /// 怪物名字的特殊颜色。
    /// </summary>
    public enum SpecialNameColorType
    {
        none = 0,
        yellow = 1,
        blue = 2,
    }
}
