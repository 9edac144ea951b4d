namespace NetSocket.Request
{
    // 自己角色的属性: 血量, 经验, 等级, 远程仓库
    [MessagePortalAttribute(50053)]
    public class s2c_ply_info : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50053;

        public uint level;
        public int hp;
        public int max_hp;
        public long exp;
        public long max_exp;
        public bool prepo;

        public s2c_ply_info()
        {
            msg_type_ = 50053;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(level, 16);
            bita.write_int(hp, 32);
            bita.write_int(max_hp, 32);
            bita.write_uint((uint)exp, 32);
            bita.write_uint((uint)max_exp, 32);
            bita.write_bool(prepo);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 53;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            level = buff.read_uint(16);
            hp = buff.read_int(32);
            max_hp = buff.read_int(32);
            exp = buff.read_uint(32);
            max_exp = buff.read_uint(32);
            prepo = buff.read_bool();
            return this;
        }
    }
}
