/*
 * Serializes message 20055 with one uint, tp, packed under command 55 behind a type header.
 * readbyte decodes nothing.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 领取卡片活动奖励
    [MessagePortalAttribute(20055)]
    public class c2s_fetch_card_awd : Protocol_base
    {
        public const UInt16 t_msg_type = 20055;
        public uint tp;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_fetch_card_awd()
            : base()
        {
            msg_type_ = 20055;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("tp", tp);
            byte[] _tmp = Package.ins.pack_type_package(55, dict);
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            // make_type_pkg_header throws only for lengths above 0x3FFFFFFF, far beyond this
            // one-field body.
            ms.WriteBytes(_tmp);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }
}
