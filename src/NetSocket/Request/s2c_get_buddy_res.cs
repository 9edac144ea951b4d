/*
 * Decodes the buddy list: an 8-bit type, then an 8-bit count of msg_buddy entries. It uses the
 * same entry decoder as the plys list in the add-buddy reply.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 好友列表
    [MessagePortalAttribute(50172)]
    public class s2c_get_buddy_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50172;

        public uint type;
        public List<msg_buddy> buddy;

        public s2c_get_buddy_res()
        {
            msg_type_ = 50172;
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
            // buddy is always allocated, so a count of zero gives an empty list, and the 8-bit
            // count caps it at 255.
            buddy = new List<msg_buddy>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_buddy e = new msg_buddy();
                e.read(buff);
                buddy.Add(e);
            }
            return this;
        }
    }
}
