/*
 * Decodes a clan-leave notice with the same layout as the join message: the base part, then a
 * single 32-bit cid.
 */
namespace NetSocket.Request
{
    // 玩家离开帮派
    [MessagePortalAttribute(50214)]
    public class s2c_pl_leave_clan : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50214;

        public uint cid;

        public s2c_pl_leave_clan()
        {
            msg_type_ = 50214;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        /// <summary>
        /// Reads exactly 32 bits after the base part; any bits left in the buffer are not read.
        /// </summary>
        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            cid = buff.read_uint(32);
            return this;
        }
    }
}
