/*
 * Builds message 20036. writebyte stores awdtp and lvl in the cleared dict, packs them under code
 * 36 and writes the header and the packed bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 获取 VIP 信息/奖励
    [MessagePortalAttribute(20036)]
    public class c2s_get_vip : Protocol_base
    {
        public const UInt16 t_msg_type = 20036;
        public uint awdtp;
        public uint lvl;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_vip()
            : base()
        {
            msg_type_ = 20036;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("awdtp", awdtp);
            // lvl is packed as a uint with no bounds check; both keys are present on each call.
            dict.Add("lvl", lvl);
            byte[] _tmp = Package.ins.pack_type_package(36, dict);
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
