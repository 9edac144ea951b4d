/*
 * Sends a team-publish request. writebyte packs the three uint fields and the teaminfo string
 * under sub-id 21, then writes a type header carrying the packed length plus 4 and the body
 * itself. readbyte only returns the instance.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 发布队伍
    [MessagePortalAttribute(20021)]
    public class c2s_publish_team : Protocol_base
    {
        public const UInt16 t_msg_type = 20021;
        public uint pub;
        public uint ltpid;
        public uint ldiff;
        public string teaminfo;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_publish_team()
            : base()
        {
            msg_type_ = 20021;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // The dictionary is shared across calls, so it must be emptied before the keys are
            // added again.
            dict.Clear();
            dict.Add("pub", pub);
            dict.Add("ltpid", ltpid);
            dict.Add("ldiff", ldiff);
            dict.Add("teaminfo", teaminfo);
            // 21 follows the same rule as the other dictionary-packed requests: message type 20021
            // minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(21, dict);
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
