/*
 * Decodes the result of equipping an item: a 16-bit res read with read_int, then the 32-bit item
 * id, in that order.
 */
namespace NetSocket.Request
{
    // 穿上装备的结果: res 为 1 成功, 否则是错误码
    [MessagePortalAttribute(50069)]
    public class s2c_change_eqp_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50069;

        public int res;
        public uint id;

        public s2c_change_eqp_res()
        {
            msg_type_ = 50069;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            // The fields carry no tags and are read by position, so reading id first would shift
            // both values.
            res = buff.read_int(16);
            id = buff.read_uint(32);
            return this;
        }
    }
}
