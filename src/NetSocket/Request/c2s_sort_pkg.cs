/*
 * Sends a sort request for a bag or warehouse. writebyte packs tp under sub-id 77, then writes a
 * type header carrying the packed length plus 4 and the body. readbyte only returns the instance.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 整理背包/仓库
    [MessagePortalAttribute(20077)]
    public class c2s_sort_pkg : Protocol_base
    {
        public const UInt16 t_msg_type = 20077;
        public uint tp;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_sort_pkg()
            : base()
        {
            msg_type_ = 20077;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // Clearing before Add is needed because the same dictionary object serves every call.
            dict.Clear();
            dict.Add("tp", tp);
            // 77 is 20077 minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(77, dict);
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
