/*
 * Serializes message 20035, which has no payload fields. An empty dictionary goes out under
 * command 35 behind a type header.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 换地图准备完成
    [MessagePortalAttribute(20035)]
    public class c2s_end_change_map : Protocol_base
    {
        public const UInt16 t_msg_type = 20035;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_end_change_map()
            : base()
        {
            msg_type_ = 20035;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // The body is command 35, tag 7 and a zero count, 4 bytes in all. The header therefore
            // carries 8, which is 0x80000008.
            byte[] _tmp = Package.ins.pack_type_package(35, dict);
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
