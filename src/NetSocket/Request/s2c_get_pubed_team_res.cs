using System.Collections.Generic;

namespace NetSocket.Request
{
    // 已发布的队伍列表
    [MessagePortalAttribute(50131)]
    public class s2c_get_pubed_team_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50131;

        public uint ltpid;
        public uint total_cnt;
        public uint idx_begin;
        public List<team_info> teaminfo;

        public s2c_get_pubed_team_res()
        {
            msg_type_ = 50131;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(ltpid, 16);
            bita.write_uint(total_cnt, 16);
            bita.write_uint(idx_begin, 16);
            bita.write_uint(teaminfo == null ? 0u : (uint)teaminfo.Count, 8);
            if (teaminfo != null)
                foreach (team_info e in teaminfo)
                    e.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 131;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            ltpid = buff.read_uint(16);
            total_cnt = buff.read_uint(16);
            idx_begin = buff.read_uint(16);
            teaminfo = new List<team_info>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                team_info e = new team_info();
                e.read(buff);
                teaminfo.Add(e);
            }
            return this;
        }
    }
}
