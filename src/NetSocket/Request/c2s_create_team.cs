/*
 * Serializes message 20013 with six uint fields and two bool flags as one typed dictionary under
 * command 13, behind a type header. Every field is sent, whatever tp holds.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 创建队伍及队伍相关操作（tp 区分）
    [MessagePortalAttribute(20013)]
    public class c2s_create_team : Protocol_base
    {
        public const UInt16 t_msg_type = 20013;
        public uint tp;
        public uint cid;
        public uint sid;
        public uint ltpid;
        public uint ldiff;
        public uint cost_tp;
        public bool buy_enter_lvl;
        public bool back;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_create_team()
            : base()
        {
            msg_type_ = 20013;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("tp", tp);
            dict.Add("cid", cid);
            dict.Add("sid", sid);
            dict.Add("ltpid", ltpid);
            dict.Add("ldiff", ldiff);
            // Here cost_tp is a uint, so it packs with tag 2, unlike the int cost_tp of message
            // 20028.
            dict.Add("cost_tp", cost_tp);
            // Each bool takes two bytes on the wire: tag 5 and the value byte.
            dict.Add("buy_enter_lvl", buy_enter_lvl);
            dict.Add("back", back);
            byte[] _tmp = Package.ins.pack_type_package(13, dict);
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
