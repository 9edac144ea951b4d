/*
 * Serializes message 20044 with three uint fields (tp, signday and fetch_scnt) under command 44
 * behind a type header. All three are sent on every call, whatever tp holds.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 奖励操作（tp 区分）
    [MessagePortalAttribute(20044)]
    public class c2s_get_award : Protocol_base
    {
        public const UInt16 t_msg_type = 20044;
        public uint tp;
        public uint signday;
        public uint fetch_scnt;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_award()
            : base()
        {
            msg_type_ = 20044;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("tp", tp);
            dict.Add("signday", signday);
            dict.Add("fetch_scnt", fetch_scnt);
            // Fields that were never set still go out, as uint 0 with tag 2.
            byte[] _tmp = Package.ins.pack_type_package(44, dict);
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
