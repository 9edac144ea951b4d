/*
 * Decodes the warehouse contents. It reads a 10-bit item count, then that many entries, each
 * parsed by EquipInfo.read, then an 8-bit maxi. maxi comes after the list, so it is read correctly
 * only if every entry consumes exactly its own bits.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 仓库物品
    [MessagePortalAttribute(50149)]
    public class s2c_repo_get_items_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50149;

        public List<EquipInfo> itm;
        public uint maxi;

        public s2c_repo_get_items_res()
        {
            msg_type_ = 50149;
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
            itm = new List<EquipInfo>();
            // A 10-bit count allows up to 1023 entries; zero gives an empty list.
            cnt = buff.read_uint(10);
            for (i = 0; i < cnt; ++i)
            {
                EquipInfo e = new EquipInfo();
                e.read(buff);
                itm.Add(e);
            }
            maxi = buff.read_uint(8);
            return this;
        }
    }
}
