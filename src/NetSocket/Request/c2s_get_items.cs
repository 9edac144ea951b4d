/*
 * Serializes message 20030. writebyte clears the dict, adds the sold value and packs it under code
 * 73's sibling code 30, then writes header and package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 获取背包道具（sold=1 取回购列表）
    [MessagePortalAttribute(20030)]
    public class c2s_get_items : Protocol_base
    {
        public const UInt16 t_msg_type = 20030;
        public uint sold;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_items()
            : base()
        {
            msg_type_ = 20030;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // sold is passed through as a uint with no validation; values other than those named
            // in the class comment are sent as given.
            dict.Add("sold", sold);
            byte[] _tmp = Package.ins.pack_type_package(30, dict);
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
