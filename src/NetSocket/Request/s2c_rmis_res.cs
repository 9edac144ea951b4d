/*
 * Decodes a list of msg_rmis entries: a 5-bit count, then that many entries, each parsed by
 * msg_rmis.read from the current buffer position.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 日常环任务信息
    [MessagePortalAttribute(50108)]
    public class s2c_rmis_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50108;

        public List<msg_rmis> rmis;

        public s2c_rmis_res()
        {
            msg_type_ = 50108;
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
            rmis = new List<msg_rmis>();
            // A 5-bit count caps the list at 31 entries; zero gives an empty list.
            cnt = buff.read_uint(5);
            for (i = 0; i < cnt; ++i)
            {
                msg_rmis e = new msg_rmis();
                e.read(buff);
                rmis.Add(e);
            }
            return this;
        }
    }
}
