/*
 * Serializes message 20029 with six uint fields and the bool buy_enter_lvl as one typed dictionary
 * under command 29, behind a type header.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 进入副本
    [MessagePortalAttribute(20029)]
    public class c2s_enter_lvl : Protocol_base
    {
        public const UInt16 t_msg_type = 20029;
        public uint tp;
        public uint npcid;
        public uint llid;
        public uint diff_lvl;
        public uint cost_tp;
        public bool buy_enter_lvl;
        public uint goto_map;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_enter_lvl()
            : base()
        {
            msg_type_ = 20029;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // Clearing is required because dict persists across calls and Add rejects a key that
            // already exists.
            dict.Clear();
            dict.Add("tp", tp);
            dict.Add("npcid", npcid);
            dict.Add("llid", llid);
            dict.Add("diff_lvl", diff_lvl);
            dict.Add("cost_tp", cost_tp);
            dict.Add("buy_enter_lvl", buy_enter_lvl);
            dict.Add("goto_map", goto_map);
            // Each uint adds a 5-byte tagged value and the bool a 2-byte one, plus each key
            // string, so the body size also depends on the key names.
            byte[] _tmp = Package.ins.pack_type_package(29, dict);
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
