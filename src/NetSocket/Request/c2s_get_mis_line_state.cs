/*
 * Serializes message 20072. writebyte places line in the cleared dict, packs it under code 72 and
 * writes a header with the packed length and then the bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 各任务线的可接任务
    [MessagePortalAttribute(20072)]
    public class c2s_get_mis_line_state : Protocol_base
    {
        public const UInt16 t_msg_type = 20072;
        public uint line;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_mis_line_state()
            : base()
        {
            msg_type_ = 20072;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // line is stored under the key "line"; the literal key, not the field name, is what
            // enters the package.
            dict.Add("line", line);
            byte[] _tmp = Package.ins.pack_type_package(72, dict);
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
