/*
 * Decodes the bag list and the worn equipment list, both as EquipInfo records that each parse
 * themselves through EquipInfo.read, then maxi. The wire order is fixed: a 10-bit item count and
 * its items, a 5-bit equipment count and its entries, then 8 bits for maxi.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 背包与身上装备
    [MessagePortalAttribute(50065)]
    public class s2c_get_items_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50065;

        public List<EquipInfo> itm;
        public List<EquipInfo> eqp;
        public uint maxi;

        public s2c_get_items_res()
        {
            msg_type_ = 50065;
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
            // Each list is recreated on every read, so reusing an instance replaces its contents
            // rather than appending.
            itm = new List<EquipInfo>();
            cnt = buff.read_uint(10);
            for (i = 0; i < cnt; ++i)
            {
                EquipInfo e = new EquipInfo();
                e.read(buff);
                itm.Add(e);
            }
            eqp = new List<EquipInfo>();
            // 5 bits cap equipment entries at 31, against 1023 for the bag list above.
            cnt = buff.read_uint(5);
            for (i = 0; i < cnt; ++i)
            {
                EquipInfo e = new EquipInfo();
                e.read(buff);
                eqp.Add(e);
            }
            maxi = buff.read_uint(8);
            return this;
        }
    }
}
