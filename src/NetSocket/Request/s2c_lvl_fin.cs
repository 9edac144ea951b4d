namespace NetSocket.Request
{
    // 副本结束：是否胜利与关闭时间
    [MessagePortalAttribute(50245)]
    public class s2c_lvl_fin : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50245;

        public bool real_win;
        public uint close_tm;

        public s2c_lvl_fin()
        {
            msg_type_ = 50245;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_bool(real_win);
            bita.write_uint(close_tm, 32);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 245;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            real_win = buff.read_bool();
            close_tm = buff.read_uint(32);
            return this;
        }
    }
}
