/*
 * Sends team settings. writebyte packs the two bool flags under sub-id 26, then writes a type
 * header with the packed length plus 4 and the body. readbyte reads nothing.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 队伍设置：直接入队、队员邀请
    [MessagePortalAttribute(20026)]
    public class c2s_team_setting : Protocol_base
    {
        public const UInt16 t_msg_type = 20026;
        public bool dir_join;
        public bool memb_inv;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_team_setting()
            : base()
        {
            msg_type_ = 20026;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // Clearing first keeps repeated sends on the same instance from throwing when the two
            // keys are added again.
            dict.Clear();
            dict.Add("dir_join", dir_join);
            dict.Add("memb_inv", memb_inv);
            // 26 is 20026 minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(26, dict);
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
