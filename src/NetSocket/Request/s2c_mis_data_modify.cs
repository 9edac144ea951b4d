/*
 * Decodes a mission id and two lists of msg_mis_prog entries, km then colm, each behind a 4-bit
 * count and parsed by msg_mis_prog.read. The colm count sits right after the last km entry, so
 * every km entry must consume exactly its own bits.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 任务进度（km 杀怪, colm 采集）
    [MessagePortalAttribute(50113)]
    public class s2c_mis_data_modify : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50113;

        public uint misid;
        public List<msg_mis_prog> km;
        public List<msg_mis_prog> colm;

        public s2c_mis_data_modify()
        {
            msg_type_ = 50113;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            misid = buff.read_uint(32);
            km = new List<msg_mis_prog>();
            // A 4-bit count caps each list at 15 entries.
            cnt = buff.read_uint(4);
            for (i = 0; i < cnt; ++i)
            {
                msg_mis_prog e = new msg_mis_prog();
                e.read(buff);
                km.Add(e);
            }
            colm = new List<msg_mis_prog>();
            cnt = buff.read_uint(4);
            for (i = 0; i < cnt; ++i)
            {
                msg_mis_prog e = new msg_mis_prog();
                e.read(buff);
                colm.Add(e);
            }
            return this;
        }
    }
}
