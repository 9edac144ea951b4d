/*
 * Decodes an optional vip_info as one presence bit, then the record via vip_info.read only when
 * the bit is set. Otherwise info keeps its prior value, which is null for a new instance, so
 * callers must null-check it.
 */
namespace NetSocket.Request
{
    // VIP 信息
    [MessagePortalAttribute(50046)]
    public class s2c_get_vip_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50046;

        public vip_info info;

        public s2c_get_vip_res()
        {
            msg_type_ = 50046;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            if (buff.read_bool())
            {
                info = new vip_info();
                info.read(buff);
            }
            return this;
        }
    }
}
