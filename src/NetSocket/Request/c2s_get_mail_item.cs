/*
 * Serializes message 20043. writebyte packs the id field under code 43 and writes the header
 * carrying the package length, then the package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 领取邮件附件
    [MessagePortalAttribute(20043)]
    public class c2s_get_mail_item : Protocol_base
    {
        public const UInt16 t_msg_type = 20043;
        public uint id;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_mail_item()
            : base()
        {
            msg_type_ = 20043;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // Only id is sent; it goes out unchecked, so 0 is transmitted if unset.
            dict.Add("id", id);
            byte[] _tmp = Package.ins.pack_type_package(43, dict);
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
