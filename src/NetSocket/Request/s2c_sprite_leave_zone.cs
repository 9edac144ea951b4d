/*
 * Decodes sprites leaving view: a 16-bit count, then that many 16-bit instance ids, appended to
 * iidary in the order they arrive.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 精灵离开视野
    [MessagePortalAttribute(50056)]
    public class s2c_sprite_leave_zone : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50056;

        public List<uint> iidary;

        public s2c_sprite_leave_zone()
        {
            msg_type_ = 50056;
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
            iidary = new List<uint>();
            // The count is 16 bits, allowing up to 65535 ids; a count of 3 means 48 more bits
            // follow.
            cnt = buff.read_uint(16);
            for (i = 0; i < cnt; ++i)
                iidary.Add(buff.read_uint(16));
            return this;
        }
    }
}
