/*
 * Sends a fieldless request for warehouse contents. writebyte packs an empty dictionary under
 * sub-id 75 and writes the usual type header with the packed length plus 4. readbyte just returns
 * the instance.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 获取仓库物品
    [MessagePortalAttribute(20075)]
    public class c2s_repo_get_items : Protocol_base
    {
        public const UInt16 t_msg_type = 20075;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_repo_get_items()
            : base()
        {
            msg_type_ = 20075;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // The dictionary holds no keys, so the body contains only what pack_type_package
            // produces for sub-id 75 by itself.
            byte[] _tmp = Package.ins.pack_type_package(75, dict);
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
