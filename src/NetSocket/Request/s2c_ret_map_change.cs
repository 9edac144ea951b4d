/*
 * Decodes a map change. It reads five 16-bit fields, then an 8-bit count of dropped items, each
 * decoded by s2c_item_droped.readbyte from the same buffer. Those nested reads continue at the
 * current position, so their layout must match the bits that follow exactly.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 进入/切换地图：地图 id、自己的 iid、落点（地图坐标）、线路 gpid 与地图上的掉落物
    [MessagePortalAttribute(50058)]
    public class s2c_ret_map_change : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50058;

        public uint mapid;
        public uint iid;
        public uint x;
        public uint y;
        public uint gpid;
        public List<s2c_item_droped> dpitms;

        public s2c_ret_map_change()
        {
            msg_type_ = 50058;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            mapid = buff.read_uint(16);
            iid = buff.read_uint(16);
            x = buff.read_uint(16);
            y = buff.read_uint(16);
            gpid = buff.read_uint(16);
            uint cnt = buff.read_uint(8);
            // dpitms is created only when the count is nonzero; with no drops it stays null rather
            // than empty.
            if (cnt > 0)
            {
                dpitms = new List<s2c_item_droped>();
                for (uint i = 0; i < cnt; ++i)
                {
                    s2c_item_droped d = new s2c_item_droped();
                    d.readbyte(buff);
                    dpitms.Add(d);
                }
            }
            return this;
        }
    }
}
