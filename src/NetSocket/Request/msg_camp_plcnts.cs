/*
 * Data holder pairing a faction with its player count.
 */
namespace NetSocket.Request
{
    // 阵营人数
    public class msg_camp_plcnts
    {
        public uint camp;
        public uint plcnt;
    }
}
