/*
 * Serializes message 20087 with gold, yb and an optional item list under command 87. Each itmsC is
 * flattened into a dictionary of tpid and cnt so that Package can pack it.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 帮派捐献
    [MessagePortalAttribute(20087)]
    public class c2s_clan_donate : Protocol_base
    {
        public const UInt16 t_msg_type = 20087;
        public uint gold;
        public uint yb;
        public List<itmsC> itms;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_clan_donate()
            : base()
        {
            msg_type_ = 20087;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("gold", gold);
            dict.Add("yb", yb);
            // When itms is null, the key is left out entirely. An empty list still writes the key,
            // with a zero count.
            if (itms != null)
            {
                List<object> _itms = new List<object>();
                foreach (var e in itms)
                    _itms.Add(new Dictionary<string, object> { { "tpid", e.tpid }, { "cnt", e.cnt } });
                dict.Add("itms", _itms);
            }
            byte[] _tmp = Package.ins.pack_type_package(87, dict);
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
