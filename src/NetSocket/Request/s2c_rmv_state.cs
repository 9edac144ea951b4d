/*
 * Decodes the states removed from one sprite: a 16-bit iid, an 8-bit count, then that many 16-bit
 * state ids collected into ids.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 精灵移除状态
    [MessagePortalAttribute(50031)]
    public class s2c_rmv_state : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50031;

        public uint iid;
        public List<uint> ids;

        public s2c_rmv_state()
        {
            msg_type_ = 50031;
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
            iid = buff.read_uint(16);
            ids = new List<uint>();
            // A count of 2 is followed by 32 bits of ids; a count of 0 leaves ids empty, not null.
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
                ids.Add(buff.read_uint(16));
            return this;
        }
    }
}
