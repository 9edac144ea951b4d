/*
 * Decodes the result of fetching a card event reward: a 16-bit res read with read_int, a 16-bit
 * tp, and an 8-bit count of 16-bit ids.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 领取卡片活动奖励的结果
    [MessagePortalAttribute(50098)]
    public class s2c_fetch_card_awd_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50098;

        public int res;
        public uint tp;
        public List<uint> ids;

        public s2c_fetch_card_awd_res()
        {
            msg_type_ = 50098;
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
            res = buff.read_int(16);
            tp = buff.read_uint(16);
            // ids is allocated and its count read whatever res holds, so a failure code still
            // yields a list, possibly empty.
            ids = new List<uint>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
                ids.Add(buff.read_uint(16));
            return this;
        }
    }
}
