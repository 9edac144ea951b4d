/*
 * Decodes the list of created level instances. It reads an 8-bit count, then that many msg_lvls
 * entries, each reading its own fields from the shared buffer.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 已创建的副本
    [MessagePortalAttribute(50243)]
    public class s2c_get_associate_lvls_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50243;

        public List<msg_lvls> lvls;

        public s2c_get_associate_lvls_res()
        {
            msg_type_ = 50243;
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
            // Each decode assigns lvls a new list, so a count of zero leaves an empty list rather
            // than null.
            lvls = new List<msg_lvls>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_lvls e = new msg_lvls();
                e.read(buff);
                lvls.Add(e);
            }
            return this;
        }
    }
}
