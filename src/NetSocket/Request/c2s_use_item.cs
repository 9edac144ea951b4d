/*
 * Sends a use-item request. writebyte packs the item id and count under sub-id 78, then writes a
 * type header with the packed length plus 4 and the body. readbyte just returns the instance.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 使用物品
    [MessagePortalAttribute(20078)]
    public class c2s_use_item : Protocol_base
    {
        public const UInt16 t_msg_type = 20078;
        public uint id;
        public uint cnt;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_use_item()
            : base()
        {
            msg_type_ = 20078;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // The shared dictionary must be emptied before the keys are re-added on a later call.
            dict.Clear();
            dict.Add("id", id);
            dict.Add("cnt", cnt);
            // 78 is 20078 minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(78, dict);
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
