namespace NetSocket.Request
{
    // 服务器开始切换地图
    [MessagePortalAttribute(50057)]
    public class s2c_begin_change_map_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50057;

        public s2c_begin_change_map_res()
        {
            msg_type_ = 50057;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 57;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            return this;
        }
    }
}
