/*
 * Builds message 20101. writebyte stores a name string and a needdb flag in a keyed dict, packs it
 * under code 101 and writes it behind a length header.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 按名字查询玩家(needdb: 也查不在线的)
    [MessagePortalAttribute(20101)]
    public class c2s_get_cid_by_name : Protocol_base
    {
        public const UInt16 t_msg_type = 20101;
        public string name;
        public bool needdb;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_cid_by_name()
            : base()
        {
            msg_type_ = 20101;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("name", name);
            // Both keys go in on every call, so the package always carries name and needdb. needdb
            // travels as a bool rather than as the uint most sibling requests use.
            dict.Add("needdb", needdb);
            byte[] _tmp = Package.ins.pack_type_package(101, dict);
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
