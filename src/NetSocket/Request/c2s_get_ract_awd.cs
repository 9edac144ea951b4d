/*
 * Builds message 20080. writebyte packs tp, actid, awdid and optm under code 80 and writes a
 * header announcing the packed length plus 4, then the bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 领取运营活动奖励（tp 1 领奖活动, 2 排行, 3 元宝排行）
    [MessagePortalAttribute(20080)]
    public class c2s_get_ract_awd : Protocol_base
    {
        public const UInt16 t_msg_type = 20080;
        public uint tp;
        public uint actid;
        public uint awdid;
        public uint optm;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_ract_awd()
            : base()
        {
            msg_type_ = 20080;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("tp", tp);
            dict.Add("actid", actid);
            dict.Add("awdid", awdid);
            // All four keys are sent on every call regardless of tp; fields a given tp may not use
            // still go out, as 0 if unset.
            dict.Add("optm", optm);
            byte[] _tmp = Package.ins.pack_type_package(80, dict);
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
