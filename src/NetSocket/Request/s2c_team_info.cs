using System.Collections.Generic;

namespace NetSocket.Request
{
    // 自己队伍的数据: 队伍id, 队长, 全部队员 (入队时和换队长时)
    [MessagePortalAttribute(50137)]
    public class s2c_team_info : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50137;

        public uint tid;
        public uint leader;
        public List<team_teammate> plys;

        public s2c_team_info()
        {
            msg_type_ = 50137;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(tid, 32);
            bita.write_uint(leader, 32);
            bita.write_uint(plys == null ? 0u : (uint)plys.Count, 8);
            if (plys != null)
                foreach (team_teammate e in plys)
                    e.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 137;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            tid = buff.read_uint(32);
            leader = buff.read_uint(32);
            plys = new List<team_teammate>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                team_teammate e = new team_teammate();
                e.read(buff);
                plys.Add(e);
            }
            return this;
        }
    }
}
