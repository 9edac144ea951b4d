/*
 * Builds message 20086. writebyte places the id field into the cleared dict, packs it under code
 * 86 and writes the length header ahead of the bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 领取活跃度宝箱
    [MessagePortalAttribute(20086)]
    public class c2s_get_dmis_prize : Protocol_base
    {
        public const UInt16 t_msg_type = 20086;
        public uint id;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_dmis_prize()
            : base()
        {
            msg_type_ = 20086;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // id is sent exactly as set; its default of 0 goes out unchanged if the caller never
            // assigns it.
            dict.Add("id", id);
            byte[] _tmp = Package.ins.pack_type_package(86, dict);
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
