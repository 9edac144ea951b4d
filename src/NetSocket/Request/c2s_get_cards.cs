/*
 * Serializes message 20053. writebyte puts tp into a cleared dict, packs it under code 53 and
 * prepends a header with the package length. readbyte does nothing with incoming data.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 获取卡片活动信息
    [MessagePortalAttribute(20053)]
    public class c2s_get_cards : Protocol_base
    {
        public const UInt16 t_msg_type = 20053;
        public uint tp;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_cards()
            : base()
        {
            msg_type_ = 20053;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("tp", tp);
            // Code 53 is this message's type 20053 minus 20000; each request file here follows the
            // same pairing.
            byte[] _tmp = Package.ins.pack_type_package(53, dict);
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            ms.WriteBytes(_tmp);
            return ms.OutByte();
        }
        /// <summary>
        /// buff is never read; the same request instance is handed back.
        /// </summary>
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }
}
