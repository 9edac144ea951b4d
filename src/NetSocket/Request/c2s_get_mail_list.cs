/*
 * Builds message 20040. writebyte adds sidx, eidx and glbmail to the cleared dict, packs them
 * under code 40 and writes the length header and the package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 获取邮件列表
    [MessagePortalAttribute(20040)]
    public class c2s_get_mail_list : Protocol_base
    {
        public const UInt16 t_msg_type = 20040;
        public uint sidx;
        public uint eidx;
        public uint glbmail;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_mail_list()
            : base()
        {
            msg_type_ = 20040;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("sidx", sidx);
            // No ordering between sidx and eidx is enforced. An eidx below sidx, such as sidx 10
            // and eidx 5, is packed exactly as given.
            dict.Add("eidx", eidx);
            dict.Add("glbmail", glbmail);
            byte[] _tmp = Package.ins.pack_type_package(40, dict);
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            ms.WriteBytes(_tmp);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }
}
