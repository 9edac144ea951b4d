/*
 * Serializes message 20054 with a single string, code, under command 54 in a type-header frame.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 兑换道具卡
    [MessagePortalAttribute(20054)]
    public class c2s_fetch_itm_card : Protocol_base
    {
        public const UInt16 t_msg_type = 20054;
        public string code;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_fetch_itm_card()
            : base()
        {
            msg_type_ = 20054;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // code goes out as tag 6 followed by its string encoding. If code is null, it is sent
            // as tag 0 instead.
            dict.Add("code", code);
            byte[] _tmp = Package.ins.pack_type_package(54, dict);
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
