/*
 * Serializes message 20102 with a single uint, id, under command 102 inside a type-header frame.
 * readbyte leaves the instance unchanged.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 商会购买一件寄售的物品
    [MessagePortalAttribute(20102)]
    public class c2s_buy_auc_itm : Protocol_base
    {
        public const UInt16 t_msg_type = 20102;
        public uint id;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_buy_auc_itm()
            : base()
        {
            msg_type_ = 20102;
        }
        public override byte[] writebyte()
        {
            // The return value is ignored. The call only swaps in a fresh MsgStream, so earlier
            // output is not sent again.
            base.writebyte();
            dict.Clear();
            dict.Add("id", id);
            byte[] _tmp = Package.ins.pack_type_package(102, dict);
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
