/*
 * Emits message 20045 with no fields. writebyte packs an empty dict under code 45 and writes the
 * header and the package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 获取在线/离线时间
    [MessagePortalAttribute(20045)]
    public class c2s_get_ol_tm : Protocol_base
    {
        public const UInt16 t_msg_type = 20045;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_ol_tm()
            : base()
        {
            msg_type_ = 20045;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // Code 45 is 20045 minus 20000. The dict stays empty because nothing is added after
            // Clear.
            byte[] _tmp = Package.ins.pack_type_package(45, dict);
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
