/*
 * Serializes message 20015 carrying team_id under command 15, behind a type header whose length
 * includes its own 4 bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 取消入队申请
    [MessagePortalAttribute(20015)]
    public class c2s_cancel_join_team_req : Protocol_base
    {
        public const UInt16 t_msg_type = 20015;
        public uint team_id;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_cancel_join_team_req()
            : base()
        {
            msg_type_ = 20015;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("team_id", team_id);
            byte[] _tmp = Package.ins.pack_type_package(15, dict);
            // Flag 0 leaves bit 30 clear, so the header is 0x80000000 plus the total length.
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
