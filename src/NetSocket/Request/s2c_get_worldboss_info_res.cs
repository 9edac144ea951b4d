/*
 * Decodes a list of boss_spawn records behind an 8-bit count, so at most 255 bosses. Each record
 * parses itself with boss_spawn.read, and the list is recreated on each read so old entries never
 * carry over.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 世界 BOSS 信息
    [MessagePortalAttribute(50017)]
    public class s2c_get_worldboss_info_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50017;

        public List<boss_spawn> bosses;

        public s2c_get_worldboss_info_res()
        {
            msg_type_ = 50017;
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
            bosses = new List<boss_spawn>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                boss_spawn e = new boss_spawn();
                e.read(buff);
                bosses.Add(e);
            }
            return this;
        }
    }
}
