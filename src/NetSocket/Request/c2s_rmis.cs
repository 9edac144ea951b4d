/*
 * Sends a daily ring-task operation. writebyte packs four uint fields under sub-id 74: tp, rmis,
 * misid and qual. It then writes a type header with the packed length plus 4 and the body.
 * readbyte only returns the instance.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 日常环任务操作（tp 1 接取, 2 刷新品质）
    [MessagePortalAttribute(20074)]
    public class c2s_rmis : Protocol_base
    {
        public const UInt16 t_msg_type = 20074;
        public uint tp;
        public uint rmis;
        public uint misid;
        public uint qual;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_rmis()
            : base()
        {
            msg_type_ = 20074;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // All four fields are packed whatever tp is, so any field a given tp does not use goes
            // out with its current value, zero if never set.
            dict.Add("tp", tp);
            dict.Add("rmis", rmis);
            dict.Add("misid", misid);
            dict.Add("qual", qual);
            // 74 is 20074 minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(74, dict);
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
