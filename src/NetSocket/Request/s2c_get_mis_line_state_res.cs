/*
 * Decodes a list of 32-bit mission ids behind a 6-bit count, so at most 63 ids. The list is
 * rebuilt on every read, and an empty list arrives as a zero count followed by nothing.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 各任务线的下一个可接任务
    [MessagePortalAttribute(50114)]
    public class s2c_get_mis_line_state_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50114;

        public List<uint> misids;

        public s2c_get_mis_line_state_res()
        {
            msg_type_ = 50114;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            misids = new List<uint>();
            cnt = buff.read_uint(6);
            for (i = 0; i < cnt; ++i)
                misids.Add(buff.read_uint(32));
            return this;
        }
    }
}
