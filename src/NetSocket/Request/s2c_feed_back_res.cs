using System.Collections.Generic;

namespace NetSocket.Request
{
    // 问答数据
    [MessagePortalAttribute(50165)]
    public class s2c_feed_back_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50165;

        public LuaInterface.curr_feed_back curr;
        public List<uint> answers;
        public List<uint> awards;
        public uint award_flag;
        public uint endtm;

        public s2c_feed_back_res()
        {
            msg_type_ = 50165;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            BitsArray bita = new BitsArray();
            bita.write_bool(curr != null);
            if (curr != null)
                curr.write(bita);
            bita.write_uint(answers == null ? 0u : (uint)answers.Count, 6);
            if (answers != null)
                foreach (uint e in answers)
                    bita.write_uint(e, 1);
            bita.write_uint(awards == null ? 0u : (uint)awards.Count, 6);
            if (awards != null)
                foreach (uint e in awards)
                    bita.write_uint(e, 16);
            bita.write_uint(award_flag, 1);
            bita.write_uint(endtm, 32);
            byte[] body = new byte[bita.get_byte_size() + 1];
            body[0] = 165;
            System.Array.Copy(bita.byte_ary, 0, body, 1, body.Length - 1);
            ms.WriteBytes(make_rpc_pkg_header((uint)(body.Length + 2), 0));
            ms.WriteBytes(body);
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            if (buff.read_bool())
            {
                curr = new LuaInterface.curr_feed_back();
                curr.read(buff);
            }
            answers = new List<uint>();
            cnt = buff.read_uint(6);
            for (i = 0; i < cnt; ++i)
                answers.Add(buff.read_uint(1));
            awards = new List<uint>();
            cnt = buff.read_uint(6);
            for (i = 0; i < cnt; ++i)
                awards.Add(buff.read_uint(16));
            award_flag = buff.read_uint(1);
            endtm = buff.read_uint(32);
            return this;
        }
    }
}
