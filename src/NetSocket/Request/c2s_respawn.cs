/*
 * Sends a respawn request. writebyte packs tp and useitm under sub-id 97, then writes a type
 * header with the packed length plus 4 and the body. readbyte reads nothing back.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 复活：tp 1原地复活(使用道具) 0回城复活
    [MessagePortalAttribute(20097)]
    public class c2s_respawn : Protocol_base
    {
        public const UInt16 t_msg_type = 20097;
        public uint tp;
        public uint useitm;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_respawn()
            : base()
        {
            msg_type_ = 20097;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // Emptying the reused dictionary keeps a second writebyte call from failing on keys
            // that are already present.
            dict.Clear();
            dict.Add("tp", tp);
            dict.Add("useitm", useitm);
            // 97 is 20097 minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(97, dict);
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
