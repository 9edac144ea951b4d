/*
 * Builds the client request for message 20011. writebyte resets the reused dict and stores the
 * type field under the key "type". It packs the dict under code 11 and writes a length header
 * followed by the packed bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 请求好友列表
    [MessagePortalAttribute(20011)]
    public class c2s_get_buddy : Protocol_base
    {
        public const UInt16 t_msg_type = 20011;
        public uint type;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_buddy()
            : base()
        {
            msg_type_ = 20011;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // dict lives across calls and Dictionary.Add throws on an existing key, so without
            // this Clear a second writebyte on the same object would fail.
            dict.Clear();
            dict.Add("type", type);
            byte[] _tmp = Package.ins.pack_type_package(11, dict);
            // The length handed to the header is the packed size plus 4; a 10-byte package is
            // announced as 14, and the second argument is 0.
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
