using System.Collections.Generic;

namespace NetSocket.Request
{
    // 邮件列表（个人或全服）
    [MessagePortalAttribute(50152)]
    public class s2c_get_mail_list : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50152;

        public uint glbmail;
        public List<NetSocket.Request.mails> mails;

        public s2c_get_mail_list()
        {
            msg_type_ = 50152;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_uint(glbmail, 8);
            bita.write_uint(mails == null ? 0u : (uint)mails.Count, 16);
            if (mails != null)
                foreach (NetSocket.Request.mails e in mails)
                    e.write(bita);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 152;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            glbmail = buff.read_uint(8);
            mails = new List<NetSocket.Request.mails>();
            cnt = buff.read_uint(16);
            for (i = 0; i < cnt; ++i)
            {
                NetSocket.Request.mails e = new NetSocket.Request.mails();
                e.read(buff);
                mails.Add(e);
            }
            return this;
        }
    }
}
