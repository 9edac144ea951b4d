/*
 * Serializes message 20057 with cid as a uint and approve as a bool byte, packed under command 57
 * behind a type header.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 审批入帮申请
    [MessagePortalAttribute(20057)]
    public class c2s_aprov_join_clan : Protocol_base
    {
        public const UInt16 t_msg_type = 20057;
        public uint cid;
        public bool approve;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_aprov_join_clan()
            : base()
        {
            msg_type_ = 20057;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("cid", cid);
            // A bool goes out as tag 5 plus one byte, 1 for true and 0 for false.
            dict.Add("approve", approve);
            byte[] _tmp = Package.ins.pack_type_package(57, dict);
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
