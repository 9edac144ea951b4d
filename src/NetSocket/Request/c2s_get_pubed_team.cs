/*
 * Builds message 20024. writebyte adds the two index bounds and nearteam to the cleared dict,
 * packs them under code 24 and writes the header and bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 获取已发布的队伍列表
    [MessagePortalAttribute(20024)]
    public class c2s_get_pubed_team : Protocol_base
    {
        public const UInt16 t_msg_type = 20024;
        public uint idx_begim;
        public uint idx_end;
        public uint nearteam;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_pubed_team()
            : base()
        {
            msg_type_ = 20024;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // The key string "idx_begim" is spelled like the field. Renaming the field would not
            // change the key, because the literal is what gets packed.
            dict.Add("idx_begim", idx_begim);
            dict.Add("idx_end", idx_end);
            // nearteam is sent on every call, whatever the index values; no ordering between
            // idx_begim and idx_end is checked.
            dict.Add("nearteam", nearteam);
            byte[] _tmp = Package.ins.pack_type_package(24, dict);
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
