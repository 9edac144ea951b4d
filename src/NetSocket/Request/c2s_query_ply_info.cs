/*
 * Builds a player-info query. writebyte boxes cid, the signed tp and the two bool flags into the
 * reused dictionary, and packs them under sub-id 99. It then emits a type header with the packed
 * length plus 4, followed by the body. readbyte reads nothing.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 查询玩家详细信息
    [MessagePortalAttribute(20099)]
    public class c2s_query_ply_info : Protocol_base
    {
        public const UInt16 t_msg_type = 20099;
        public uint cid;
        public int tp;
        public bool bslvl;
        public bool needdb;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_query_ply_info()
            : base()
        {
            msg_type_ = 20099;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("cid", cid);
            // tp is the only signed field here, so it is boxed as an int rather than a uint before
            // packing.
            dict.Add("tp", tp);
            dict.Add("bslvl", bslvl);
            dict.Add("needdb", needdb);
            // 99 is the message type 20099 minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(99, dict);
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
