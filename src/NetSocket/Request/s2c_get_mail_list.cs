/*
 * Decodes an 8-bit glbmail flag, then a list of mails records behind a 16-bit count, so up to
 * 65535 entries. Each record is parsed by mails.read. The flag comes first on the wire, so
 * swapping these reads would misalign every record.
 */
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
