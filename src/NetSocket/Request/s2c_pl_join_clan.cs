/*
 * Decodes a clan-join notice: the base part followed by one 32-bit unsigned cid, which is the only
 * field filled.
 */
namespace NetSocket.Request
{
    // 玩家加入帮派
    [MessagePortalAttribute(50212)]
    public class s2c_pl_join_clan : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50212;

        public uint cid;

        public s2c_pl_join_clan()
        {
            msg_type_ = 50212;
        }

        /// <summary>
        /// Writes nothing of its own; the result is ms after the base fields.
        /// </summary>
        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            cid = buff.read_uint(32);
            return this;
        }
    }
}
