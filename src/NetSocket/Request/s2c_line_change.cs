/*
 * Decodes a single 32-bit gpid after the base part and returns the same instance, so the caller
 * reads the new value from the returned object's gpid field.
 */
namespace NetSocket.Request
{
    // 换线：所在地图的新线路（gpid）
    [MessagePortalAttribute(50004)]
    public class s2c_line_change : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50004;

        public uint gpid;

        public s2c_line_change()
        {
            msg_type_ = 50004;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            gpid = buff.read_uint(32);
            return this;
        }
    }
}
