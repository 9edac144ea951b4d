/*
 * Serializes message 20016 carrying cid and the bool approved under command 16, behind a 4-byte
 * type header.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 队长处理入队申请
    [MessagePortalAttribute(20016)]
    public class c2s_cofirm_join_team_req : Protocol_base
    {
        public const UInt16 t_msg_type = 20016;
        public uint cid;
        public bool approved;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_cofirm_join_team_req()
            : base()
        {
            msg_type_ = 20016;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("cid", cid);
            dict.Add("approved", approved);
            // The body holds the command byte, the dictionary tag, a 16-bit count of 2, and then
            // each key with its tagged value.
            byte[] _tmp = Package.ins.pack_type_package(16, dict);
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
