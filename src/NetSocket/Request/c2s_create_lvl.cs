/*
 * Serializes message 20028 with npcid, ltpid, diff_lvl and cost_tp under command 28, behind a type
 * header.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 在 NPC 处创建副本
    [MessagePortalAttribute(20028)]
    public class c2s_create_lvl : Protocol_base
    {
        public const UInt16 t_msg_type = 20028;
        public uint npcid;
        public uint ltpid;
        public uint diff_lvl;
        public int cost_tp;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_create_lvl()
            : base()
        {
            msg_type_ = 20028;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("npcid", npcid);
            dict.Add("ltpid", ltpid);
            dict.Add("diff_lvl", diff_lvl);
            // cost_tp is an int here, so it goes out with tag 1 (signed) rather than tag 2. A
            // value of -1 decodes as int -1.
            dict.Add("cost_tp", cost_tp);
            byte[] _tmp = Package.ins.pack_type_package(28, dict);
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
