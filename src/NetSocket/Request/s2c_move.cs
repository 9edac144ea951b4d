/*
 * Decodes a sprite's move target: a 16-bit instance id, then 32-bit x and y endpoint values, read
 * in that order after the base part.
 */
namespace NetSocket.Request
{
    // 精灵移动：终点（坐标×100）
    [MessagePortalAttribute(50009)]
    public class s2c_move : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50009;

        public uint iid;
        public uint to_x;
        public uint to_y;

        public s2c_move()
        {
            msg_type_ = 50009;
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
            // x is read before y, so swapping these reads would mirror the destination.
            to_x = buff.read_uint(32);
            to_y = buff.read_uint(32);
            return this;
        }
    }
}
