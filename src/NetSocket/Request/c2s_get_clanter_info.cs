/*
 * Serializes message 20063. writebyte packs the single clteid value under code 63 and writes a
 * length header and then the package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 获取领地信息（clteid 0 为全部）
    [MessagePortalAttribute(20063)]
    public class c2s_get_clanter_info : Protocol_base
    {
        public const UInt16 t_msg_type = 20063;
        public uint clteid;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_clanter_info()
            : base()
        {
            msg_type_ = 20063;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // clteid is added as a uint, whatever value it holds, 0 included; no range check is
            // made here.
            dict.Add("clteid", clteid);
            byte[] _tmp = Package.ins.pack_type_package(63, dict);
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
