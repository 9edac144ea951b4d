/*
 * Serializes message 20039 with tp and cid as uints, msg as a string and voice as a bool. All four
 * go in one typed dictionary under command 39 behind a type header.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 发送聊天消息
    [MessagePortalAttribute(20039)]
    public class c2s_chat_msg : Protocol_base
    {
        public const UInt16 t_msg_type = 20039;
        public uint tp;
        public string msg;
        public uint cid;
        public bool voice;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_chat_msg()
            : base()
        {
            msg_type_ = 20039;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("tp", tp);
            // A null msg packs as tag 0 rather than as an empty string, because pack_value tests
            // for null first.
            dict.Add("msg", msg);
            dict.Add("cid", cid);
            dict.Add("voice", voice);
            byte[] _tmp = Package.ins.pack_type_package(39, dict);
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
