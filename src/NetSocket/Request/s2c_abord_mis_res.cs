/*
 * Receives the result of abandoning a mission. readbyte lets the base class consume its part
 * first, then reads a 32-bit mission id. writebyte adds nothing beyond what the base writes.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 放弃任务结果
    [MessagePortalAttribute(50115)]
    public class s2c_abord_mis_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50115;

        public uint misid;

        public s2c_abord_mis_res()
        {
            msg_type_ = 50115;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            misid = buff.read_uint(32);
            return this;
        }
    }
}
