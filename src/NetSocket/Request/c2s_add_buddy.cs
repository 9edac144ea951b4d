/*
 * Serializes message 20009 carrying cid and type as two uint entries under command 9, behind a
 * type header with flag 0.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 添加好友/仇人/黑名单
    [MessagePortalAttribute(20009)]
    public class c2s_add_buddy : Protocol_base
    {
        public const UInt16 t_msg_type = 20009;
        public uint cid;
        public uint type;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_add_buddy()
            : base()
        {
            msg_type_ = 20009;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("cid", cid);
            dict.Add("type", type);
            // Both fields pack with tag 2 (uint). The command byte 9 equals msg_type_ minus 20000,
            // as in the other requests here.
            byte[] _tmp = Package.ins.pack_type_package(9, dict);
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
