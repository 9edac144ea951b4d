namespace NetSocket.Request
{
    // 帮派捐献的结果
    [MessagePortalAttribute(50215)]
    public class s2c_clan_donate_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50215;

        public int res;
        public uint gold;
        public uint yb;
        public uint clang;
        public uint clan_pt;

        public s2c_clan_donate_res()
        {
            msg_type_ = 50215;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_int(res, 16);
            bita.write_uint(gold, 32);
            bita.write_uint(yb, 32);
            bita.write_uint(clang, 32);
            bita.write_uint(clan_pt, 32);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 215;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            res = buff.read_int(16);
            gold = buff.read_uint(32);
            yb = buff.read_uint(32);
            clang = buff.read_uint(32);
            clan_pt = buff.read_uint(32);
            return this;
        }
    }
}
