/*
 * Builds message 20098. writebyte stores dpid in the cleared dict, packs it under code 98 and
 * writes the length header and the package bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 拾取地上的掉落
    [MessagePortalAttribute(20098)]
    public class c2s_pick_dpitem : Protocol_base
    {
        public const UInt16 t_msg_type = 20098;
        public uint dpid;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_pick_dpitem()
            : base()
        {
            msg_type_ = 20098;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // dpid is forwarded unchanged as a uint; readbyte below ignores any reply data and
            // returns this instance.
            dict.Add("dpid", dpid);
            byte[] _tmp = Package.ins.pack_type_package(98, dict);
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
