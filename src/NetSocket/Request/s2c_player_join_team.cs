namespace NetSocket.Request
{
    // 有玩家加入队伍
    [MessagePortalAttribute(50134)]
    public class s2c_player_join_team : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50134;

        public uint cid;
        public string name;
        public uint carr;
        public uint sex;
        public uint camp;
        public uint level;
        public uint vip;
        public uint combpt;

        public s2c_player_join_team()
        {
            msg_type_ = 50134;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(cid, 32);
            bita.write_str(name);
            bita.write_uint(carr, 8);
            bita.write_uint(sex, 8);
            bita.write_uint(camp, 8);
            bita.write_uint(level, 16);
            bita.write_uint(vip, 8);
            bita.write_uint(combpt, 32);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 134;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            cid = buff.read_uint(32);
            name = buff.read_str();
            carr = buff.read_uint(8);
            sex = buff.read_uint(8);
            camp = buff.read_uint(8);
            level = buff.read_uint(16);
            vip = buff.read_uint(8);
            combpt = buff.read_uint(32);
            return this;
        }
    }
}
