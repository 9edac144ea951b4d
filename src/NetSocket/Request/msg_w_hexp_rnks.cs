/*
 * Data holder for one world honor ranking entry, with no read logic.
 */
namespace NetSocket.Request
{
    // 世界荣誉排行
    public class msg_w_hexp_rnks
    {
        public uint cid;
        public uint hexpt;
        public uint carr;
        public uint camp;
        public string nm;
    }
}
