/*
 * Serializes message 20034 with one uint, area_id, packed under command 34 behind a type header.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 采集区域物品
    [MessagePortalAttribute(20034)]
    public class c2s_collect_area_itm : Protocol_base
    {
        public const UInt16 t_msg_type = 20034;
        public uint area_id;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_collect_area_itm()
            : base()
        {
            msg_type_ = 20034;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("area_id", area_id);
            // pack_type_package returns a fresh array sized to the packed content, so its Length
            // is the body length used below.
            byte[] _tmp = Package.ins.pack_type_package(34, dict);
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
