/*
 * Decodes a chat message: an 8-bit channel tp, a 32-bit cid, then name and msg as two strings.
 */
namespace NetSocket.Request
{
    // 聊天消息：频道与内容
    [MessagePortalAttribute(50160)]
    public class s2c_chat_msg : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50160;

        public uint tp;
        public uint cid;
        public string name;
        public string msg;

        public s2c_chat_msg()
        {
            msg_type_ = 50160;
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
            cid = buff.read_uint(32);
            // Both strings come from read_str in sequence, so name must be consumed first for msg
            // to begin at the right bit.
            name = buff.read_str();
            msg = buff.read_str();
            return this;
        }
    }
}
