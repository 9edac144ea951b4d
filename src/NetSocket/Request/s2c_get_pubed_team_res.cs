/*
 * Decodes ltpid, total_cnt and idx_begin as 16-bit values, then an 8-bit count of team_info
 * records, each read by team_info.read. The list count is read separately from total_cnt and
 * idx_begin, and the decoder never checks it against them, so list length and total_cnt can
 * differ.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 已发布的队伍列表
    [MessagePortalAttribute(50131)]
    public class s2c_get_pubed_team_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50131;

        public uint ltpid;
        public uint total_cnt;
        public uint idx_begin;
        public List<team_info> teaminfo;

        public s2c_get_pubed_team_res()
        {
            msg_type_ = 50131;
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
            ltpid = buff.read_uint(16);
            total_cnt = buff.read_uint(16);
            idx_begin = buff.read_uint(16);
            teaminfo = new List<team_info>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                team_info e = new team_info();
                e.read(buff);
                teaminfo.Add(e);
            }
            return this;
        }
    }
}
