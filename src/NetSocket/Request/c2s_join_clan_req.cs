/*
 * Serializes message 20056. writebyte places clanid in the cleared dict, packs it under code 56
 * and writes the header and the package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 申请加入帮派
    [MessagePortalAttribute(20056)]
    public class c2s_join_clan_req : Protocol_base
    {
        public const UInt16 t_msg_type = 20056;
        public uint clanid;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_join_clan_req()
            : base()
        {
            msg_type_ = 20056;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // clanid goes out as given; no check is made that it is nonzero.
            dict.Add("clanid", clanid);
            byte[] _tmp = Package.ins.pack_type_package(56, dict);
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
