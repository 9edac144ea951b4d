/*
 * Plain record for one jump across an obstacle, with no behaviour.
 */
namespace Cross
{
    /// <summary>
    /// 跨越障碍的一次跳跃：所用的跨越配置、时长（毫秒）与落点（服务器坐标）。
    /// </summary>
    public class cross
    {
        public uint cross_id;
        public uint tm;
        public int to_x;
        public int to_y;
    }
}
