/*
 * Serializes message 20084 with one uint, id, packed under command 84 behind a type header.
 * Nothing is parsed on receipt.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 穿上装备
    [MessagePortalAttribute(20084)]
    public class c2s_change_eqp : Protocol_base
    {
        public const UInt16 t_msg_type = 20084;
        public uint id;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_change_eqp()
            : base()
        {
            msg_type_ = 20084;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("id", id);
            byte[] _tmp = Package.ins.pack_type_package(84, dict);
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            ms.WriteBytes(_tmp);
            // OutByte is taken from the stream that was just filled, header first and body second.
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }
}
