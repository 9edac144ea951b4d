/*
 * Decodes the result of a warehouse transfer: a signed 16-bit res, a 32-bit item id and a 2-bit
 * tp.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 仓库存取结果
    [MessagePortalAttribute(50033)]
    public class s2c_trans_repo_itm_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50033;

        public int res;
        public uint id;
        public uint tp;

        public s2c_trans_repo_itm_res()
        {
            msg_type_ = 50033;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            res = buff.read_int(16);
            id = buff.read_uint(32);
            // tp is 2 bits wide, so it can only be 0 to 3.
            tp = buff.read_uint(2);
            return this;
        }
    }
}
