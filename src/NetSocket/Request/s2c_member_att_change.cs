/*
 * Decodes a 32-bit cid, a 16-bit level, then the online flag via read_bool, in that order. Every
 * read refreshes all three fields, so level and online always arrive together.
 */
namespace NetSocket.Request
{
    // 队员属性变化
    [MessagePortalAttribute(50138)]
    public class s2c_member_att_change : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50138;

        public uint cid;
        public uint level;
        public bool online;

        public s2c_member_att_change()
        {
            msg_type_ = 50138;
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
            level = buff.read_uint(16);
            online = buff.read_bool();
            return this;
        }
    }
}
