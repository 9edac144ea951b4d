/*
 * Data holder for one kill-ranking entry, with no read logic.
 */
namespace NetSocket.Request
{
    // 击杀排行
    public class msg_rnkary
    {
        public uint kp;
        public uint ac;
        public uint camp;
        public string nm;
    }
}
