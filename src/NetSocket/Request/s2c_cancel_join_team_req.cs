/*
 * Decodes the notice that a team join request was withdrawn. readbyte reads a single 32-bit cid
 * after the base header.
 */
namespace NetSocket.Request
{
    // 入队申请已取消(申请人取消或队长拒绝)：从申请列表去掉
    [MessagePortalAttribute(50122)]
    public class s2c_cancel_join_team_req : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50122;

        public uint cid;

        public s2c_cancel_join_team_req()
        {
            msg_type_ = 50122;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            // cid is the only payload, so nothing follows it in the buffer.
            cid = buff.read_uint(32);
            return this;
        }
    }
}
