/*
 * Sends message 20096 with no parameters. writebyte clears the dict and packs it empty under code
 * 96, then writes the header and the packed bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 取帮派列表
    [MessagePortalAttribute(20096)]
    public class c2s_get_clan_list : Protocol_base
    {
        public const UInt16 t_msg_type = 20096;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_clan_list()
            : base()
        {
            msg_type_ = 20096;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // With no Add calls the package carries zero keys, but the header still announces its
            // packed length plus 4.
            byte[] _tmp = Package.ins.pack_type_package(96, dict);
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
