/*
 * Decodes where a sprite stopped: a 16-bit iid, then 32-bit x and y, the same layout as s2c_move.
 */
namespace NetSocket.Request
{
    // 精灵停止：位置（坐标×100）
    [MessagePortalAttribute(50010)]
    public class s2c_stop : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50010;

        public uint iid;
        public uint x;
        public uint y;

        public s2c_stop()
        {
            msg_type_ = 50010;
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
            // Under the stated scale, a stored value of 1250 stands for 12.5.
            x = buff.read_uint(32);
            y = buff.read_uint(32);
            return this;
        }
    }
}
