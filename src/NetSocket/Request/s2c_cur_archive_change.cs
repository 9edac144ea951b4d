namespace NetSocket.Request
{
    // 玩家当前展示的成就改变
    [MessagePortalAttribute(50034)]
    public class s2c_cur_archive_change : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50034;

        public uint cid;
        public uint id;
        public bool on;

        public s2c_cur_archive_change()
        {
            msg_type_ = 50034;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(cid, 32);
            bita.write_uint(id, 16);
            bita.write_bool(on);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 34;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            cid = buff.read_uint(32);
            id = buff.read_uint(16);
            on = buff.read_bool();
            return this;
        }
    }
}
