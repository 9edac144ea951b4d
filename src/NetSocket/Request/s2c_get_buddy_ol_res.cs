/*
 * Decodes buddy online status: an 8-bit type, then an 8-bit count of buddy_ol entries, each
 * reading itself from the buffer in turn.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 好友在线状态
    [MessagePortalAttribute(50174)]
    public class s2c_get_buddy_ol_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50174;

        public uint type;
        public List<buddy_ol> buddy;

        public s2c_get_buddy_ol_res()
        {
            msg_type_ = 50174;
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
            type = buff.read_uint(8);
            // The list is always allocated, and the 8-bit count keeps it at 255 entries or fewer.
            buddy = new List<buddy_ol>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                buddy_ol e = new buddy_ol();
                e.read(buff);
                buddy.Add(e);
            }
            return this;
        }
    }
}
