/*
 * Parses the reply to a room operation. After the base part, the scalar fields are read in
 * declared order, as 8, 16 or 32 bits or as bools. A count-prefixed list of team_rooms follows,
 * then a count-prefixed list of 32-bit plys. writebyte adds no body.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 房间操作的结果（tp 同请求）
    [MessagePortalAttribute(50135)]
    public class s2c_room_operate_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50135;

        public uint tp;
        public uint room;
        public uint rid;
        public uint owner;
        public uint cid;
        public uint cnt;
        public bool ready;
        public bool passwd;
        public uint bpt;
        public List<team_rooms> rooms;
        public List<uint> plys;

        public s2c_room_operate_res()
        {
            msg_type_ = 50135;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            // The local cnt is the list-length counter. The field cnt is read separately, through
            // this.cnt, as an 8-bit value.
            uint cnt, i;
            tp = buff.read_uint(8);
            room = buff.read_uint(16);
            rid = buff.read_uint(32);
            owner = buff.read_uint(32);
            cid = buff.read_uint(32);
            this.cnt = buff.read_uint(8);
            ready = buff.read_bool();
            passwd = buff.read_bool();
            bpt = buff.read_uint(32);
            rooms = new List<team_rooms>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                team_rooms e = new team_rooms();
                // Each team_rooms reads its own fields from buff, so the plys count starts right
                // after the last one.
                e.read(buff);
                rooms.Add(e);
            }
            plys = new List<uint>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
                plys.Add(buff.read_uint(32));
            return this;
        }
    }
}
