/*
 * Builds message 20058. writebyte adds cid and the agree flag to the cleared dict, packs them
 * under code 58 and writes the header and the package bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 邀请入帮/同意邀请
    [MessagePortalAttribute(20058)]
    public class c2s_invite_add_clan : Protocol_base
    {
        public const UInt16 t_msg_type = 20058;
        public uint cid;
        public bool agree;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_invite_add_clan()
            : base()
        {
            msg_type_ = 20058;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("cid", cid);
            // agree is packed as a bool, and both keys are present on each call whether or not
            // agree matters for the action.
            dict.Add("agree", agree);
            byte[] _tmp = Package.ins.pack_type_package(58, dict);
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
