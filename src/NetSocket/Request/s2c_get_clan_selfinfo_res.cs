/*
 * Decodes the player's own clan standing and today's donation record, each behind its own presence
 * bit.
 */
namespace NetSocket.Request
{
    // 自己在帮派中的信息与今日捐献
    [MessagePortalAttribute(50222)]
    public class s2c_get_clan_selfinfo_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50222;

        public Cross.self_clan_infoC info;
        public day_recordC day_record;

        public s2c_get_clan_selfinfo_res()
        {
            msg_type_ = 50222;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            // info is filled inline: five 32-bit values, then salary_got read as a single bit.
            if (buff.read_bool())
            {
                info = new Cross.self_clan_infoC();
                info.clanc = buff.read_uint(32);
                info.clang = buff.read_uint(32);
                info.clana = buff.read_uint(32);
                info.cur_clanagld = buff.read_uint(32);
                info.cur_clanayb = buff.read_uint(32);
                info.salary_got = buff.read_bool();
            }
            // day_record decodes itself and stays null when its bit is false, whether or not info
            // was present.
            if (buff.read_bool())
            {
                day_record = new day_recordC();
                day_record.read(buff);
            }
            return this;
        }
    }
}
