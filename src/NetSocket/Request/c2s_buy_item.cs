/*
 * Serializes message 20083 with five uint fields (npcid, tpid, cnt, tp and idx) as a typed
 * dictionary under command 83. Each field costs its key string plus a 5-byte tagged uint.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 商店购买
    [MessagePortalAttribute(20083)]
    public class c2s_buy_item : Protocol_base
    {
        public const UInt16 t_msg_type = 20083;
        public uint npcid;
        public uint tpid;
        public uint cnt;
        public uint tp;
        public uint idx;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_buy_item()
            : base()
        {
            msg_type_ = 20083;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // Fields are read at call time, so set them all before calling writebyte. Any field
            // left unset goes out as 0.
            dict.Add("npcid", npcid);
            dict.Add("tpid", tpid);
            dict.Add("cnt", cnt);
            dict.Add("tp", tp);
            dict.Add("idx", idx);
            byte[] _tmp = Package.ins.pack_type_package(83, dict);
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
