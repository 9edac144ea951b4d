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
            BitsArray bita = new BitsArray();
            bita.write_bool(info != null);
            if (info != null)
            {
                bita.write_uint(info.id, 32);
                bita.write_str(info.name);
                bita.write_uint(info.lvl, 32);
                bita.write_uint(info.clan_pt, 32);
                bita.write_uint(info.camp, 32);
                bita.write_uint(info.leader_cid, 32);
                bita.write_uint(info.gold, 32);
                bita.write_uint(info.mem_cnt, 32);
            }

            bita.write_uint(members == null ? 0u : (uint)members.Count, 16);
            if (members != null)
                foreach (uint e in members)
                    bita.write_uint(e, 32);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 219;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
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
            cnt = buff.read_uint(16);
            for (i = 0; i < cnt; ++i)
                members.Add(buff.read_uint(32));
            return this;
        }
    }
}
