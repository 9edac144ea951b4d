/*
 * Builds message 20014. writebyte adds five fields covering the target team, the dungeon
 * selection, the cost type and a buy flag. It packs them under code 14 and writes the length
 * header and bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 申请加入队伍
    [MessagePortalAttribute(20014)]
    public class c2s_join_team_req : Protocol_base
    {
        public const UInt16 t_msg_type = 20014;
        public uint team_id;
        public uint ltpid;
        public uint ldiff;
        public uint cost_tp;
        public bool buy_enter_lvl;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_join_team_req()
            : base()
        {
            msg_type_ = 20014;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("team_id", team_id);
            dict.Add("ltpid", ltpid);
            dict.Add("ldiff", ldiff);
            dict.Add("cost_tp", cost_tp);
            // buy_enter_lvl is the only bool among the five. Every key is added on every call, so
            // unused fields travel as their defaults, 0 or false.
            dict.Add("buy_enter_lvl", buy_enter_lvl);
            byte[] _tmp = Package.ins.pack_type_package(14, dict);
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
