/*
 * Serializes message 20049. writebyte packs seven fields under code 49 and writes a header
 * carrying the packed length plus 4, then the package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 婚姻操作（tp 区分）
    [MessagePortalAttribute(20049)]
    public class c2s_marry : Protocol_base
    {
        public const UInt16 t_msg_type = 20049;
        public uint tp;
        public uint tpid;
        public uint cnt;
        public bool autobuy;
        public uint cid;
        public bool agree;
        public bool force;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_marry()
            : base()
        {
            msg_type_ = 20049;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // All seven keys are added on every call, whatever tp selects. Fields an operation
            // does not use are still sent, as 0 or false when unset, so callers need only set the
            // ones their tp needs.
            dict.Add("tp", tp);
            dict.Add("tpid", tpid);
            dict.Add("cnt", cnt);
            dict.Add("autobuy", autobuy);
            dict.Add("cid", cid);
            dict.Add("agree", agree);
            dict.Add("force", force);
            byte[] _tmp = Package.ins.pack_type_package(49, dict);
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
