/*
 * Decodes a removal from one of the buddy lists: a 32-bit cid followed by an 8-bit type, read
 * after the base part.
 */
namespace NetSocket.Request
{
    // 从好友/仇人/黑名单里移除了一个玩家
    [MessagePortalAttribute(50171)]
    public class s2c_rmv_buddy_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50171;

        public uint cid;
        public uint type;

        public s2c_rmv_buddy_res()
        {
            msg_type_ = 50171;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            cid = buff.read_uint(32);
            // type is 8 bits wide, so its values range from 0 to 255; which list a value names is
            // not decided here.
            type = buff.read_uint(8);
            return this;
        }
    }
}
