/*
 * Marks the start of a map change. The message has no payload beyond the base header, so readbyte
 * only delegates to the base class and returns this.
 */
namespace NetSocket.Request
{
    // 服务器开始切换地图
    [MessagePortalAttribute(50057)]
    public class s2c_begin_change_map_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50057;

        public s2c_begin_change_map_res()
        {
            msg_type_ = 50057;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            return this;
        }
    }
}
