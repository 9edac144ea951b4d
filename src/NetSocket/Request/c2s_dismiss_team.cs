/*
 * Serializes message 20025, which has no fields. An empty dictionary is packed under command 25
 * behind a type header.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 解散队伍
    [MessagePortalAttribute(20025)]
    public class c2s_dismiss_team : Protocol_base
    {
        public const UInt16 t_msg_type = 20025;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_dismiss_team()
            : base()
        {
            msg_type_ = 20025;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // The cleared dict still packs as tag 7 with a zero 16-bit count. The body is
            // therefore 4 bytes and the header length is 8.
            byte[] _tmp = Package.ins.pack_type_package(25, dict);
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
