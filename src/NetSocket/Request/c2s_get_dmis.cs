/*
 * Emits message 20085, which has no fields. The cleared dict is packed empty under code 85 and
 * written behind the header built from its length.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 每日任务数据
    [MessagePortalAttribute(20085)]
    public class c2s_get_dmis : Protocol_base
    {
        public const UInt16 t_msg_type = 20085;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_dmis()
            : base()
        {
            msg_type_ = 20085;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // Code 85 is 20085 minus 20000. An empty dict still produces a package whose size
            // feeds the header.
            byte[] _tmp = Package.ins.pack_type_package(85, dict);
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
