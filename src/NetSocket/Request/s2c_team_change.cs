namespace NetSocket.Request
{
    // 玩家的队伍改变
    [MessagePortalAttribute(50136)]
    public class s2c_team_change : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50136;

        public uint cid;
        public uint teamid;

        public s2c_team_change()
        {
            msg_type_ = 50136;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(cid, 32);
            bita.write_uint(teamid, 32);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 136;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            cid = buff.read_uint(32);
            teamid = buff.read_uint(32);
            return this;
        }
    }
}
