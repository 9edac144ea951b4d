/*
 * Data holder for one finger-guess opponent: id, a numeric field and a name.
 */
namespace NetSocket.Request
{
    // 猜拳对手
    public class msg_ary
    {
        public uint cid;
        public uint fgid;
        public string nm;
    }
}
