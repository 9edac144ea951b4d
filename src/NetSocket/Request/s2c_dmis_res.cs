/*
 * Parses a server message into id, cnt and four lists that are read in a fixed order from the same
 * bit buffer: acp_ids, prog, fin_ids and got_awd. The base part is read first. Each list is
 * preceded by its own count. writebyte adds no body.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 活跃任务：已接、进度、完成与领奖
    [MessagePortalAttribute(50109)]
    public class s2c_dmis_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50109;

        public uint id;
        public uint cnt;
        public List<uint> acp_ids;
        public List<LuaInterface.prog> prog;
        public List<uint> fin_ids;
        public List<uint> got_awd;

        public s2c_dmis_res()
        {
            msg_type_ = 50109;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            // The local cnt hides the field, so the field is set through this.cnt.
            uint cnt, i;
            id = buff.read_uint(16);
            this.cnt = buff.read_uint(16);
            acp_ids = new List<uint>();
            // List counts are 8 bits wide, so each list holds at most 255 entries.
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
                acp_ids.Add(buff.read_uint(16));
            prog = new List<LuaInterface.prog>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                LuaInterface.prog e = new LuaInterface.prog();
                // Each prog reads its own bits from buff, so the next list's count starts where it
                // stops.
                e.read(buff);
                prog.Add(e);
            }
            fin_ids = new List<uint>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
                fin_ids.Add(buff.read_uint(16));
            got_awd = new List<uint>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
                got_awd.Add(buff.read_uint(16));
            return this;
        }
    }
}
