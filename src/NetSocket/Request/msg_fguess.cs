/*
 * Data holder for a finger-guess round's state, with no read method. ary holds bare uint values.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 猜拳
    public class msg_fguess
    {
        public uint curstrp;
        public uint lvl;
        public uint gid;
        public uint bpt;
        public uint ppt;
        public uint opt;
        public List<uint> ary;
    }
}
