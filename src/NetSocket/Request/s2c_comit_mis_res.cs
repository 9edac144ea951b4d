/*
 * Decodes the result of submitting a mission: a 16-bit res read with read_int, and the 32-bit
 * misid it refers to.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 提交任务结果
    [MessagePortalAttribute(50111)]
    public class s2c_comit_mis_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50111;

        public int res;
        public uint misid;

        public s2c_comit_mis_res()
        {
            msg_type_ = 50111;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            // The fields are positional, so res must precede misid.
            res = buff.read_int(16);
            misid = buff.read_uint(32);
            return this;
        }
    }
}
