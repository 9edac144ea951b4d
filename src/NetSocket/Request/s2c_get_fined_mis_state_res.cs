/*
 * Decodes a server message carrying two lists of 32-bit ids: fined, behind a 12-bit count, then
 * fintars, behind a 10-bit count. readbyte must read them in that order after the base part.
 * writebyte sends only what the base part put in the stream.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 已完成的任务与任务目标点
    [MessagePortalAttribute(50112)]
    public class s2c_get_fined_mis_state_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50112;

        public List<uint> fined;
        public List<uint> fintars;

        public s2c_get_fined_mis_state_res()
        {
            msg_type_ = 50112;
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
            fined = new List<uint>();
            // A 12-bit count allows at most 4095 entries, and each entry then takes 32 bits, so 3
            // entries cost 12 + 96 bits.
            cnt = buff.read_uint(12);
            for (i = 0; i < cnt; ++i)
                fined.Add(buff.read_uint(32));
            fintars = new List<uint>();
            cnt = buff.read_uint(10);
            for (i = 0; i < cnt; ++i)
                fintars.Add(buff.read_uint(32));
            return this;
        }
    }
}
