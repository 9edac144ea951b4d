/*
 * Sends a fieldless faction-transfer request. writebyte packs an empty dictionary under sub-id 82
 * and prefixes the type header, whose length is the packed size plus 4. readbyte reads nothing.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 转阵营
    [MessagePortalAttribute(20082)]
    public class c2s_transfer : Protocol_base
    {
        public const UInt16 t_msg_type = 20082;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_transfer()
            : base()
        {
            msg_type_ = 20082;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // The dictionary is always empty here, so the body is whatever pack_type_package emits
            // for sub-id 82 alone.
            byte[] _tmp = Package.ins.pack_type_package(82, dict);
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
