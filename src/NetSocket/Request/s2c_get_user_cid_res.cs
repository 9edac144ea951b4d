/*
 * cid is read first as 32 bits, then name through read_str; this order must match the sender, or
 * the string read starts in the middle of a field.
 */
namespace NetSocket.Request
{
    // 按名字查询玩家的结果: 名字与 cid (没有这个玩家时 cid 为 0)
    [MessagePortalAttribute(50251)]
    public class s2c_get_user_cid_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50251;

        public uint cid;
        public string name;

        public s2c_get_user_cid_res()
        {
            msg_type_ = 50251;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            cid = buff.read_uint(32);
            name = buff.read_str();
            return this;
        }
    }
}
