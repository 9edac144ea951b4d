/*
 * Decodes the outcome of a team operation: an 8-bit tp naming the operation, a single-bit success
 * flag res, then three 32-bit ids, tid, cid and sid.
 */
namespace NetSocket.Request
{
    // 创建队伍及队伍相关操作的结果（tp 同请求）
    [MessagePortalAttribute(50120)]
    public class s2c_create_team_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50120;

        public uint tp;
        public bool res;
        public uint tid;
        public uint cid;
        public uint sid;

        public s2c_create_team_res()
        {
            msg_type_ = 50120;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            tp = buff.read_uint(8);
            // res takes a single bit through read_bool, so tid starts one bit after tp ends. Every
            // later read depends on this width.
            res = buff.read_bool();
            tid = buff.read_uint(32);
            cid = buff.read_uint(32);
            sid = buff.read_uint(32);
            return this;
        }
    }
}
