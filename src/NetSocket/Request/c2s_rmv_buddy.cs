/*
 * Sends a request to remove a buddy-list entry. writebyte packs the target cid and the list type
 * under sub-id 10, then writes the type header, which carries the packed length plus 4, and the
 * body. readbyte reads nothing.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 删除好友/仇人/黑名单
    [MessagePortalAttribute(20010)]
    public class c2s_rmv_buddy : Protocol_base
    {
        public const UInt16 t_msg_type = 20010;
        public uint cid;
        public uint type;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_rmv_buddy()
            : base()
        {
            msg_type_ = 20010;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // The dictionary field is reused between calls, so it is cleared before the two keys
            // are added again.
            dict.Clear();
            dict.Add("cid", cid);
            dict.Add("type", type);
            // 10 is 20010 minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(10, dict);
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
