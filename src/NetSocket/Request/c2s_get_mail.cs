/*
 * Builds message 20041. writebyte stores id and glbmail in the cleared dict, packs them under code
 * 41 and writes a length header and then the packed bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 读取邮件
    [MessagePortalAttribute(20041)]
    public class c2s_get_mail : Protocol_base
    {
        public const UInt16 t_msg_type = 20041;
        public uint id;
        public uint glbmail;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_mail()
            : base()
        {
            msg_type_ = 20041;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("id", id);
            // glbmail is a uint sent alongside id on every call; nothing here ties its value to
            // id.
            dict.Add("glbmail", glbmail);
            byte[] _tmp = Package.ins.pack_type_package(41, dict);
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
