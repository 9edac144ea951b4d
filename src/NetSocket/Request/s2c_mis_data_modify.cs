using System.Collections.Generic;

namespace NetSocket.Request
{
    // 任务进度（km 杀怪, colm 采集）
    [MessagePortalAttribute(50113)]
    public class s2c_mis_data_modify : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50113;

        public uint misid;
        public List<msg_mis_prog> km;
        public List<msg_mis_prog> colm;

        public s2c_mis_data_modify()
        {
            msg_type_ = 50113;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(misid, 32);
            bita.write_uint(km == null ? 0u : (uint)km.Count, 4);
            if (km != null)
                foreach (msg_mis_prog e in km)
                    e.write(bita);
            bita.write_uint(colm == null ? 0u : (uint)colm.Count, 4);
            if (colm != null)
                foreach (msg_mis_prog e in colm)
                    e.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 113;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            misid = buff.read_uint(32);
            km = new List<msg_mis_prog>();
            cnt = buff.read_uint(4);
            for (i = 0; i < cnt; ++i)
            {
                msg_mis_prog e = new msg_mis_prog();
                e.read(buff);
                km.Add(e);
            }
            colm = new List<msg_mis_prog>();
            cnt = buff.read_uint(4);
            for (i = 0; i < cnt; ++i)
            {
                msg_mis_prog e = new msg_mis_prog();
                e.read(buff);
                colm.Add(e);
            }
            return this;
        }
    }
}
