/*
 * Serializes a miscellaneous player request for sending. writebyte copies the six public uint
 * fields into a name-keyed dictionary that the instance reuses, and packs it with
 * Package.ins.pack_type_package under sub-id 37. It then writes a type header whose length is the
 * packed size plus 4, followed by the packed bytes. readbyte reads nothing and returns the
 * instance, so the class is only used for sending.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 玩家杂项消息（tp/subtp 区分）
    [MessagePortalAttribute(20037)]
    public class c2s_ply_msg : Protocol_base
    {
        public const UInt16 t_msg_type = 20037;
        public uint tp;
        public uint subtp;
        public uint id;
        public uint self_level_iid;
        public uint add_time_id;
        public uint buy_cnt;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_ply_msg()
            : base()
        {
            msg_type_ = 20037;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // Clearing first lets writebyte run more than once on the same instance; without it
            // Dictionary.Add would throw on the repeated keys.
            dict.Clear();
            dict.Add("tp", tp);
            dict.Add("subtp", subtp);
            dict.Add("id", id);
            dict.Add("self_level_iid", self_level_iid);
            dict.Add("add_time_id", add_time_id);
            dict.Add("buy_cnt", buy_cnt);
            // 37 is the message type 20037 minus 20000. For example, a 20-byte packed body gives a
            // header length of 24.
            byte[] _tmp = Package.ins.pack_type_package(37, dict);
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
