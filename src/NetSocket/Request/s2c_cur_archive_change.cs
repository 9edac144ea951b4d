/*
 * Decodes a change to a player's displayed achievement: a 32-bit cid, a 16-bit id and an on flag
 * read as one bit. That is 49 bits after the header.
 */
namespace NetSocket.Request
{
    // 玩家当前展示的成就改变
    [MessagePortalAttribute(50034)]
    public class s2c_cur_archive_change : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50034;

        public uint cid;
        public uint id;
        public bool on;

        public s2c_cur_archive_change()
        {
            msg_type_ = 50034;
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
            id = buff.read_uint(16);
            on = buff.read_bool();
            return this;
        }
    }
}
