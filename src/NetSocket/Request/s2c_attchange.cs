/*
 * Decodes a sprite attribute change: a 16-bit iid and, behind a presence bit, a msg_hpchange that
 * reads its own fields from the buffer.
 */
namespace NetSocket.Request
{
    // 精灵属性（血量）变化
    [MessagePortalAttribute(50026)]
    public class s2c_attchange : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50026;

        public uint iid;
        public msg_hpchange hpchange;

        public s2c_attchange()
        {
            msg_type_ = 50026;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            iid = buff.read_uint(16);
            // When the bit is false, hpchange is left null and no further bits are read.
            if (buff.read_bool())
            {
                hpchange = new msg_hpchange();
                hpchange.read(buff);
            }
            return this;
        }
    }
}
