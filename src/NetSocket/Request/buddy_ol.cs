/*
 * One buddy's status, read as a 32-bit id followed by a bool flag.
 */
namespace NetSocket.Request
{
    // 好友在线状态中的一人
    public class buddy_ol
    {
        public uint fcid;
        public bool online;

        public void read(BitsArray buff)
        {
            fcid = buff.read_uint(32);
            online = buff.read_bool();
        }
    }
}
