namespace NetSocket.Request
{
    // VIP 信息
    [MessagePortalAttribute(50046)]
    public class s2c_get_vip_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50046;

        public vip_info info;

        public s2c_get_vip_res()
        {
            msg_type_ = 50046;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_bool(info != null);
            if (info != null)
                info.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 46;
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
                info = new vip_info();
                info.read(buff);
            }
            return this;
        }
    }
}
