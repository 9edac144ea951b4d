/*
 * Decodes an equipment change as two lists of 32-bit item ids: first the ids put on, then the ids
 * taken off.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 身上装备变化: 穿上的物品(从背包来), 脱下的物品(回到背包)
    [MessagePortalAttribute(50016)]
    public class s2c_equip_change : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50016;

        public List<uint> eqpids;
        public List<uint> rmvids;

        public s2c_equip_change()
        {
            msg_type_ = 50016;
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
            eqpids = new List<uint>();
            // The counts are 5 bits wide, so each list holds at most 31 ids. For example, a count
            // of 3 consumes 5 + 3 × 32 = 101 bits.
            cnt = buff.read_uint(5);
            for (i = 0; i < cnt; ++i)
            {
                eqpids.Add(buff.read_uint(32));
            }
            // rmvids can only be read after every eqpids entry is consumed, so a wrong first count
            // corrupts the second list.
            rmvids = new List<uint>();
            cnt = buff.read_uint(5);
            for (i = 0; i < cnt; ++i)
            {
                rmvids.Add(buff.read_uint(32));
            }
            return this;
        }
    }
}
