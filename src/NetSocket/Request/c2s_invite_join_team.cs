/*
 * Serializes message 20018. writebyte stores cid in the cleared dict, packs it under code 18 and
 * writes the length header and then the package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 邀请入队
    [MessagePortalAttribute(20018)]
    public class c2s_invite_join_team : Protocol_base
    {
        public const UInt16 t_msg_type = 20018;
        public uint cid;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_invite_join_team()
            : base()
        {
            msg_type_ = 20018;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // cid is a uint here; it is sent unchanged, 0 included if never assigned.
            dict.Add("cid", cid);
            byte[] _tmp = Package.ins.pack_type_package(18, dict);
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
