/*
 * Decodes two lists in sequence, each behind its own 8-bit count: msg_pvipinfo_board entries, then
 * msg_level_sidept entries. Each element parses itself via read, so the second count is found only
 * after every first-list element has consumed exactly its own bits.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 副本积分榜
    [MessagePortalAttribute(50237)]
    public class s2c_lvl_pvpinfo_board_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50237;

        public List<msg_pvipinfo_board> infos;
        public List<msg_level_sidept> sidept;

        public s2c_lvl_pvpinfo_board_res()
        {
            msg_type_ = 50237;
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
            infos = new List<msg_pvipinfo_board>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_pvipinfo_board e = new msg_pvipinfo_board();
                e.read(buff);
                infos.Add(e);
            }
            // A zero first count moves straight on to this count, and both lists are rebuilt on
            // every read.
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
