/*
 * Decodes a clan message whose meaning depends on tp. Every field is read for every tp: an 8-bit
 * tp, a 16-bit res, then a counted list of itmsC entries that each read themselves.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 帮派消息: tp 1 帮派升级被拒(res 错误码), tp 2 帮派商店今日已购买的数量
    [MessagePortalAttribute(50226)]
    public class s2c_clan_msg : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50226;

        public uint tp;
        public int res;
        public List<itmsC> shop_bought;

        public s2c_clan_msg()
        {
            msg_type_ = 50226;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            tp = buff.read_uint(8);
            res = buff.read_int(16);
            // shop_bought is allocated even when tp is not 2. Its count is 16 bits wide, unlike
            // the 8-bit counts in many neighbouring messages, so up to 65535 entries can arrive.
            shop_bought = new List<itmsC>();
            uint cnt = buff.read_uint(16);
            for (uint i = 0; i < cnt; ++i)
            {
                itmsC e = new itmsC();
                e.read(buff);
                shop_bought.Add(e);
            }
            return this;
        }
    }
}
