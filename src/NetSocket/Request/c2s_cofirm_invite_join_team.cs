/*
 * Serializes message 20020 carrying cid and the bool cofirmed under command 20, behind a type
 * header. readbyte returns the instance untouched.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 回应入队邀请
    [MessagePortalAttribute(20020)]
    public class c2s_cofirm_invite_join_team : Protocol_base
    {
        public const UInt16 t_msg_type = 20020;
        public uint cid;
        public bool cofirmed;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_cofirm_invite_join_team()
            : base()
        {
            msg_type_ = 20020;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("cid", cid);
            // cofirmed packs as tag 5 with one byte, and the decoder treats any nonzero byte as
            // true.
            dict.Add("cofirmed", cofirmed);
            byte[] _tmp = Package.ins.pack_type_package(20, dict);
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
