/*
 * Serializes message 20033 with one uint field, misid, as a typed dictionary under command 33
 * behind a type header. Nothing is decoded on receipt.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 接受任务
    [MessagePortalAttribute(20033)]
    public class c2s_accept_mis : Protocol_base
    {
        public const UInt16 t_msg_type = 20033;
        public uint misid;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_accept_mis()
            : base()
        {
            msg_type_ = 20033;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("misid", misid);
            byte[] _tmp = Package.ins.pack_type_package(33, dict);
            // The +4 counts the header itself. For example, a 16-byte body gives length 20 and
            // header 0x80000014.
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
