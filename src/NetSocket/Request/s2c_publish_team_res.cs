namespace NetSocket.Request
{
    // 发布队伍的结果
    [MessagePortalAttribute(50128)]
    public class s2c_publish_team_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50128;

        public int res;

        public s2c_publish_team_res()
        {
            msg_type_ = 50128;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_int(res, 16);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 128;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            res = buff.read_int(16);
            return this;
        }
    }
}
