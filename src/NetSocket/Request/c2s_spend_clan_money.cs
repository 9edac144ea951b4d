/*
 * Sends a request to spend clan funds. writebyte packs tartp under sub-id 32, then writes a type
 * header with the packed length plus 4 and the body. readbyte reads nothing.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 花费帮派资金
    [MessagePortalAttribute(20032)]
    public class c2s_spend_clan_money : Protocol_base
    {
        public const UInt16 t_msg_type = 20032;
        public uint tartp;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_spend_clan_money()
            : base()
        {
            msg_type_ = 20032;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // The dictionary is reused, so it is emptied before tartp is added again.
            dict.Clear();
            dict.Add("tartp", tartp);
            // 32 is 20032 minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(32, dict);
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
