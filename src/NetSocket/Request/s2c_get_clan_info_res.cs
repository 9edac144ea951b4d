/*
 * Decodes clan information: an optional clan_base_info filled field by field behind a presence
 * bit, then a 16-bit count of 32-bit member ids.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 帮派信息与成员
    [MessagePortalAttribute(50219)]
    public class s2c_get_clan_info_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50219;

        public Cross.clan_base_info info;
        public List<uint> members;

        public s2c_get_clan_info_res()
        {
            msg_type_ = 50219;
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
            // The info block is eight fields: seven 32-bit values and the name string in second
            // position. It stays null when the presence bit is false.
            if (buff.read_bool())
            {
                info = new Cross.clan_base_info();
                info.id = buff.read_uint(32);
                info.name = buff.read_str();
                info.lvl = buff.read_uint(32);
                info.clan_pt = buff.read_uint(32);
                info.camp = buff.read_uint(32);
                info.leader_cid = buff.read_uint(32);
                info.gold = buff.read_uint(32);
                info.mem_cnt = buff.read_uint(32);
            }
            members = new List<uint>();
            // The members count is 16 bits, so up to 65535 ids. For example, 10 members take 16 +
            // 320 = 336 bits.
            cnt = buff.read_uint(16);
            for (i = 0; i < cnt; ++i)
                members.Add(buff.read_uint(32));
            return this;
        }
    }
}
