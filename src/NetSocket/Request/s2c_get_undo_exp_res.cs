namespace NetSocket.Request
{
    // 可找回的资源
    [MessagePortalAttribute(50047)]
    public class s2c_get_undo_exp_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50047;

        public LuaInterface.msg_data_lst data_lst;

        public s2c_get_undo_exp_res()
        {
            msg_type_ = 50047;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_bool(data_lst != null);
            if (data_lst != null)
                data_lst.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 47;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            if (buff.read_bool())
            {
                data_lst = new LuaInterface.msg_data_lst();
                data_lst.read(buff);
            }
            return this;
        }
    }
}
