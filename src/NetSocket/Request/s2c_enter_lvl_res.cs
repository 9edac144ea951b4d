/*
 * Decodes entry into a level instance. It reads a 32-bit llid, a 16-bit ltpid, an 8-bit diff_lvl
 * and a 32-bit end_tm. Then comes an 8-bit count of msg_level_sidept entries, each of which reads
 * itself.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 进入副本：副本实例 llid、模板 ltpid、难度、结束时间与阵营积分
    [MessagePortalAttribute(50242)]
    public class s2c_enter_lvl_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50242;

        public uint llid;
        public uint ltpid;
        public uint diff_lvl;
        public uint end_tm;
        public List<msg_level_sidept> sidept;

        public s2c_enter_lvl_res()
        {
            msg_type_ = 50242;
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
            llid = buff.read_uint(32);
            ltpid = buff.read_uint(16);
            diff_lvl = buff.read_uint(8);
            end_tm = buff.read_uint(32);
            // sidept is always allocated. A count of zero leaves it empty, and the 8-bit count
            // caps it at 255 entries.
            sidept = new List<msg_level_sidept>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_level_sidept e = new msg_level_sidept();
                e.read(buff);
                sidept.Add(e);
            }
            return this;
        }
    }
}
