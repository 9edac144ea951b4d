/*
 * Decodes the result of a clan donation. It reads a 16-bit res followed by four 32-bit values,
 * gold, yb, clang and clan_pt. Together these take 16 + 4 × 32 = 144 bits after the header.
 */
namespace NetSocket.Request
{
    // 帮派捐献的结果
    [MessagePortalAttribute(50215)]
    public class s2c_clan_donate_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50215;

        public int res;
        public uint gold;
        public uint yb;
        public uint clang;
        public uint clan_pt;

        public s2c_clan_donate_res()
        {
            msg_type_ = 50215;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            // Every field is read whatever res holds, so the four totals are decoded even for an
            // error code.
            res = buff.read_int(16);
            gold = buff.read_uint(32);
            yb = buff.read_uint(32);
            clang = buff.read_uint(32);
            clan_pt = buff.read_uint(32);
            return this;
        }
    }
}
