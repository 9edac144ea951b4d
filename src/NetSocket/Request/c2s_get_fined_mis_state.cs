/*
 * Sends message 20073 with an empty payload. writebyte packs the cleared dict under code 73 and
 * writes the header and then the package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 已完成的任务和任务目标点
    [MessagePortalAttribute(20073)]
    public class c2s_get_fined_mis_state : Protocol_base
    {
        public const UInt16 t_msg_type = 20073;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_fined_mis_state()
            : base()
        {
            msg_type_ = 20073;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // The dict is packed without keys; only the header length, the packed size plus 4,
            // varies with what the packer emits.
            byte[] _tmp = Package.ins.pack_type_package(73, dict);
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
