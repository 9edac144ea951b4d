/*
 * Receives the result of accepting a mission. After the base class reads its part, readbyte takes
 * a signed 16-bit result code and then a 32-bit mission id, in that order. writebyte emits only
 * what the base writes.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 接受任务结果
    [MessagePortalAttribute(50110)]
    public class s2c_accept_mis_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50110;

        public int res;
        public uint misid;

        public s2c_accept_mis_res()
        {
            msg_type_ = 50110;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            // The result code is read as signed, so negative values from the stream keep their
            // sign.
            res = buff.read_int(16);
            misid = buff.read_uint(32);
            return this;
        }
    }
}
