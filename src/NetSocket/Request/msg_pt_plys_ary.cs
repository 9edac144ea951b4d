/*
 * Data holder for a ranked player. sideid is signed while the other numbers are unsigned.
 */
namespace NetSocket.Request
{
    // 积分排行的玩家
    public class msg_pt_plys_ary
    {
        public uint cid;
        public uint pt;
        public uint camp;
        public int sideid;
        public string nm;
    }
}
