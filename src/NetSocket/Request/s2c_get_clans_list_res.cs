/*
 * Decodes the clan list as a 16-bit count followed by that many clan_listC entries, each reading
 * its own fields from the buffer.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 帮派列表
    [MessagePortalAttribute(50220)]
    public class s2c_get_clans_list_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50220;

        public List<clan_listC> clans;

        public s2c_get_clans_list_res()
        {
            msg_type_ = 50220;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            // clans is always allocated, so a count of zero leaves it empty rather than null. The
            // 16-bit count allows up to 65535 entries.
            clans = new List<clan_listC>();
            uint cnt = buff.read_uint(16);
            for (uint i = 0; i < cnt; ++i)
            {
                clan_listC e = new clan_listC();
                e.read(buff);
                clans.Add(e);
            }
            return this;
        }
    }
}
