/*
 * Sends message 20062, which carries no fields. writebyte packs an empty dict under code 62 and
 * writes the length header followed by the package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 获取副本积分榜
    [MessagePortalAttribute(20062)]
    public class c2s_get_lvl_pvpinfo_board : Protocol_base
    {
        public const UInt16 t_msg_type = 20062;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_lvl_pvpinfo_board()
            : base()
        {
            msg_type_ = 20062;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // The package has no keys. The header length still counts the packed bytes plus 4, so
            // a 2-byte package is announced as 6.
            byte[] _tmp = Package.ins.pack_type_package(62, dict);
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
