/*
 * Decodes, in order: tp (8 bits), a signed 16-bit res, a 24-bit id via read_int, two 32-bit cids,
 * then a 16-bit count of msg_marry_dlglog records, each read by its own read method.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 婚姻操作的结果（tp 同 c2s_marry）：配偶与互动记录；有人求婚时：来自谁（cid）与戒指 id
    [MessagePortalAttribute(50167)]
    public class s2c_marry_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50167;

        public uint tp;
        public int res;
        public int id;
        public uint cid;
        public uint mate_cid;
        public List<msg_marry_dlglog> logs;

        public s2c_marry_res()
        {
            msg_type_ = 50167;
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
            res = buff.read_int(16);
            // id is read with read_int over 24 bits, not 32, so the sender must encode it in that
            // width or every later field shifts.
            id = buff.read_int(24);
            cid = buff.read_uint(32);
            mate_cid = buff.read_uint(32);
            logs = new List<msg_marry_dlglog>();
            // A 16-bit count allows up to 65535 log entries.
            uint cnt = buff.read_uint(16);
            for (uint i = 0; i < cnt; ++i)
            {
                msg_marry_dlglog e = new msg_marry_dlglog();
                e.read(buff);
                logs.Add(e);
            }
            return this;
        }
    }
}
