/*
 * Decodes tid and leader as 32-bit values, then an 8-bit count of team_teammate records read one
 * after another by team_teammate.read, so plys holds at most 255 entries.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 入队时: 自己队伍的id, 队长, 全部队员
    [MessagePortalAttribute(50133)]
    public class s2c_join_team_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50133;

        public uint tid;
        public uint leader;
        public List<team_teammate> plys;

        public s2c_join_team_res()
        {
            msg_type_ = 50133;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            tid = buff.read_uint(32);
            leader = buff.read_uint(32);
            plys = new List<team_teammate>();
            // plys is rebuilt on every read, and nothing here checks whether leader appears among
            // its entries.
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                team_teammate e = new team_teammate();
                e.read(buff);
                plys.Add(e);
            }
            return this;
        }
    }
}
