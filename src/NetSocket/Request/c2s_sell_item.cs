/*
 * Sends a sell-item request. writebyte packs the item id under sub-id 38, then writes a type
 * header with the packed length plus 4 and the body. readbyte just returns the instance.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 出售道具
    [MessagePortalAttribute(20038)]
    public class c2s_sell_item : Protocol_base
    {
        public const UInt16 t_msg_type = 20038;
        public uint id;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_sell_item()
            : base()
        {
            msg_type_ = 20038;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // Clearing the shared dictionary lets the same request object be sent more than once.
            dict.Clear();
            dict.Add("id", id);
            // 38 is 20038 minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(38, dict);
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
