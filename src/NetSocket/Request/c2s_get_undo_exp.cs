/*
 * Serializes message 20047. writebyte adds tp, cost_tp and exp_tp to the cleared dict, packs them
 * under code 47 and writes the length header and the package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 经验找回（tp 0 查询，1 领取）
    [MessagePortalAttribute(20047)]
    public class c2s_get_undo_exp : Protocol_base
    {
        public const UInt16 t_msg_type = 20047;
        public uint tp;
        public uint cost_tp;
        public uint exp_tp;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_undo_exp()
            : base()
        {
            msg_type_ = 20047;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("tp", tp);
            // cost_tp and exp_tp are included even when tp selects a query, so every package
            // carries all three keys.
            dict.Add("cost_tp", cost_tp);
            dict.Add("exp_tp", exp_tp);
            byte[] _tmp = Package.ins.pack_type_package(47, dict);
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
