using System.Collections.Generic;

namespace NetSocket.Request
{
    // 世界 BOSS 信息
    [MessagePortalAttribute(50017)]
    public class s2c_get_worldboss_info_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50017;

        public List<boss_spawn> bosses;

        public s2c_get_worldboss_info_res()
        {
            msg_type_ = 50017;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(bosses == null ? 0u : (uint)bosses.Count, 8);
            if (bosses != null)
                foreach (boss_spawn e in bosses)
                    e.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 17;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            bosses = new List<boss_spawn>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                boss_spawn e = new boss_spawn();
                e.read(buff);
                bosses.Add(e);
            }
            return this;
        }
    }
}
