/*
 * Reads showid, then tm, from a BitsArray with widths 16 and 32, in stream order.
 */
namespace Cross
{
    // 副本时间触发器：显示 id 与触发时间
    public class tmtrigs
    {
        public uint showid;
        public uint tm;

        public void read(NetSocket.Request.BitsArray buff)
        {
            showid = buff.read_uint(16);
            tm = buff.read_uint(32);
        }
    }
}
