/*
 * Builds message 20046. writebyte stores tp in the cleared dict, packs it under code 46 and writes
 * the length header and the package bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 领取离线时间奖励
    [MessagePortalAttribute(20046)]
    public class c2s_get_olawd : Protocol_base
    {
        public const UInt16 t_msg_type = 20046;
        public uint tp;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_olawd()
            : base()
        {
            msg_type_ = 20046;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // tp is forwarded unchanged as a uint; no check limits which values are allowed.
            dict.Add("tp", tp);
            byte[] _tmp = Package.ins.pack_type_package(46, dict);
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
