/*
 * Sends a room operation in a single message shape. writebyte packs six uint fields, the passwdkey
 * string and the ready flag under sub-id 27. It then writes a type header with the packed length
 * plus 4 and the body. readbyte reads nothing.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 房间操作（tp 区分：1 列表 2 信息 3 创建 4 限制 5 加入 6 离开 7 准备）
    [MessagePortalAttribute(20027)]
    public class c2s_room_operate : Protocol_base
    {
        public const UInt16 t_msg_type = 20027;
        public uint tp;
        public uint room;
        public uint par;
        public uint cid;
        public uint rid;
        public uint bpt;
        public string passwdkey;
        public bool ready;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_room_operate()
            : base()
        {
            msg_type_ = 20027;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // All eight keys are added on every call, whatever tp is. Fields the chosen tp ignores
            // are sent with their current values: 0 or false by default, and null for passwdkey if
            // it was never assigned.
            dict.Clear();
            dict.Add("tp", tp);
            dict.Add("room", room);
            dict.Add("par", par);
            dict.Add("cid", cid);
            dict.Add("rid", rid);
            dict.Add("bpt", bpt);
            dict.Add("passwdkey", passwdkey);
            dict.Add("ready", ready);
            // 27 is 20027 minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(27, dict);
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
