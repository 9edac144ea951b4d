/*
 * Serializes message 20079. writebyte stores tp and actid in the cleared dict, packs them under
 * code 79 and writes a length header and the package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 运营活动数据（tp 0 首次激活时间, 1 刷新活动）
    [MessagePortalAttribute(20079)]
    public class c2s_get_ract : Protocol_base
    {
        public const UInt16 t_msg_type = 20079;
        public uint tp;
        public uint actid;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_ract()
            : base()
        {
            msg_type_ = 20079;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("tp", tp);
            // actid is added whatever tp holds, so both keys are present in every package.
            dict.Add("actid", actid);
            byte[] _tmp = Package.ins.pack_type_package(79, dict);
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
