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
            BitsArray bita = new BitsArray();
            bita.write_uint(mapid, 16);
            bita.write_uint(iid, 16);
            bita.write_uint(x, 16);
            bita.write_uint(y, 16);
            bita.write_uint(gpid, 16);
            bita.write_uint(dpitms == null ? 0u : (uint)dpitms.Count, 8);
            if (dpitms != null)
            {
                foreach (s2c_item_droped d in dpitms)
                {
                    bita.write_uint(d.dpid, 10);
                    bita.write_uint(d.left_tm, 32);
                    bita.write_uint(d.x, 8);
                    bita.write_uint(d.y, 8);
                    bita.write_bool(d.eqp != null);
                    if (d.eqp != null)
                    {
                        bita.write_uint(d.eqp.id, 16);
                        bita.write_bool(true);
                        bita.write_uint(d.eqp.flvl, 5);
                        bita.write_bool(true);
                        bita.write_uint(d.eqp.flag, 24);
                        bita.write_bool(true);
                        bita.write_uint(d.eqp.veriex_cnt, 3);
                        bita.write_bool(d.eqp.exatt_show);
                        bita.write_bool(d.eqp.add_att);
                    }
                    bita.write_bool(d.itm != null);
                    if (d.itm != null)
                    {
                        bita.write_uint(d.itm.id, 16);
                        bita.write_bool(true);
                        bita.write_uint(d.itm.cnt, 4);
                    }
                    bita.write_bool(true);
                    bita.write_uint(d.gold, 16);
                }
            }
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 58;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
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
