/*
 * Serializes message 20070 with misid as a uint and the flags auto and usebyb as bool bytes, all
 * under command 70 in a type-header frame.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 提交任务
    [MessagePortalAttribute(20070)]
    public class c2s_comit_mis : Protocol_base
    {
        public const UInt16 t_msg_type = 20070;
        public uint misid;
        public bool auto;
        public bool usebyb;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_comit_mis()
            : base()
        {
            msg_type_ = 20070;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("misid", misid);
            dict.Add("auto", auto);
            dict.Add("usebyb", usebyb);
            byte[] _tmp = Package.ins.pack_type_package(70, dict);
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            // The order matters: the header written first carries the length of the whole frame,
            // the header included.
            ms.WriteBytes(_tmp);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }
}
