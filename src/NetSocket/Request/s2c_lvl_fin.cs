/*
 * Decodes real_win through read_bool, then a 32-bit close_tm. The flag precedes the time on the
 * wire, so reordering these reads would corrupt both values.
 */
namespace NetSocket.Request
{
    // 副本结束：是否胜利与关闭时间
    [MessagePortalAttribute(50245)]
    public class s2c_lvl_fin : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50245;

        public bool real_win;
        public uint close_tm;

        public s2c_lvl_fin()
        {
            msg_type_ = 50245;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            real_win = buff.read_bool();
            close_tm = buff.read_uint(32);
            return this;
        }
    }
}
