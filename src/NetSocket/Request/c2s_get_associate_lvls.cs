/*
 * Serializes message 20060 with tp as a uint and all as a bool, packed under command 60 behind a
 * type header.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 获取已创建的副本
    [MessagePortalAttribute(20060)]
    public class c2s_get_associate_lvls : Protocol_base
    {
        public const UInt16 t_msg_type = 20060;
        public uint tp;
        public bool all;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_associate_lvls()
            : base()
        {
            msg_type_ = 20060;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("tp", tp);
            dict.Add("all", all);
            // With flag 0, the 4-byte header is 0x80000000 ORed with the body length plus 4. For
            // example, a 20-byte body gives 0x80000018.
            byte[] _tmp = Package.ins.pack_type_package(60, dict);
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
