/*
 * Reads id, then tm, from a BitsArray with widths 16 and 32, in stream order.
 */
namespace Cross
{
    // 成就：id 与达成时间
    public class msg_achives
    {
        public uint id;
        public uint tm;

        public void read(NetSocket.Request.BitsArray buff)
        {
            id = buff.read_uint(16);
            tm = buff.read_uint(32);
        }
    }
}
