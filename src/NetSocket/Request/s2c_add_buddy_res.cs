/*
 * Decodes the server's reply to an add-buddy request from a bit buffer. After the base header it
 * reads an 8-bit type, then an optional single buddy behind a presence bit, then a counted list of
 * msg_buddy players.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 添加好友的结果（推荐好友时 plys 为推荐的玩家）
    [MessagePortalAttribute(50170)]
    public class s2c_add_buddy_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50170;

        public uint type;
        public msg_buddy buddy;
        public List<msg_buddy> plys;

        public s2c_add_buddy_res()
        {
            msg_type_ = 50170;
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
            type = buff.read_uint(8);
            // buddy stays null when the presence bit is false; nothing else is read for it.
            if (buff.read_bool())
            {
                buddy = new msg_buddy();
                buddy.read(buff);
            }
            // plys is always allocated, so a count of zero gives an empty list, not null.
            plys = new List<msg_buddy>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                msg_buddy e = new msg_buddy();
                e.read(buff);
                plys.Add(e);
            }
            return this;
        }
    }
}
