/*
 * Sends the choice of the achievement to show. writebyte packs the uint id and the bool on under
 * sub-id 52, then writes a type header with the packed length plus 4 and the body. readbyte reads
 * nothing.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 设置当前展示的成就
    [MessagePortalAttribute(20052)]
    public class c2s_set_cur_archive : Protocol_base
    {
        public const UInt16 t_msg_type = 20052;
        public uint id;
        public bool on;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_set_cur_archive()
            : base()
        {
            msg_type_ = 20052;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // The dictionary persists between calls, so clearing it prevents duplicate-key
            // failures on repeat sends.
            dict.Clear();
            dict.Add("id", id);
            dict.Add("on", on);
            // 52 is 20052 minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(52, dict);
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
