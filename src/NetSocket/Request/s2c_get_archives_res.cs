/*
 * Decodes the achievement data: an 8-bit count of Cross.msg_achives entries that each read
 * themselves, then an 8-bit count of 16-bit acts ids.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 成就列表与已达成的成就
    [MessagePortalAttribute(50035)]
    public class s2c_get_archives_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50035;

        public List<Cross.msg_achives> achives;
        public List<uint> acts;

        public s2c_get_archives_res()
        {
            msg_type_ = 50035;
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
            // Both lists are always allocated and capped at 255 entries each.
            achives = new List<Cross.msg_achives>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                Cross.msg_achives e = new Cross.msg_achives();
                e.read(buff);
                achives.Add(e);
            }
            acts = new List<uint>();
            // The acts count is read only after every achievement entry is consumed. For example,
            // 3 acts take 8 + 3 × 16 = 56 bits.
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
                acts.Add(buff.read_uint(16));
            return this;
        }
    }
}
