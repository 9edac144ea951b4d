/*
 * Decodes states added to one sprite: a 16-bit iid, then an 8-bit count and that many
 * msg_state_par entries, each reading itself from the same buffer.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 精灵增加状态
    [MessagePortalAttribute(50024)]
    public class s2c_add_state : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50024;

        public uint iid;
        public List<msg_state_par> states;

        public s2c_add_state()
        {
            msg_type_ = 50024;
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
            // states is always allocated, so a count of zero yields an empty list, never null.
            states = new List<msg_state_par>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_state_par e = new msg_state_par();
                e.read(buff);
                states.Add(e);
            }
            return this;
        }
    }
}
