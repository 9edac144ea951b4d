/*
 * Decodes a list of msg_lvl_cnt records behind an 8-bit count, so at most 255 entries. Each record
 * parses itself through its own read, and that read must consume exactly its own bits for the next
 * record to line up.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 各副本的进入次数
    [MessagePortalAttribute(50244)]
    public class s2c_get_lvl_info_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50244;

        public List<msg_lvl_cnt> lvls;

        public s2c_get_lvl_info_res()
        {
            msg_type_ = 50244;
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
            lvls = new List<msg_lvl_cnt>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_lvl_cnt e = new msg_lvl_cnt();
                e.read(buff);
                lvls.Add(e);
            }
            return this;
        }
    }
}
