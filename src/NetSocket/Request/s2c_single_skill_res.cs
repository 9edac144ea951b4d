/*
 * Decodes a single-target skill result. It reads three 16-bit ids, then two optional blocks,
 * movement first and states second. Each block is preceded by a presence bit and parsed by its own
 * read method.
 */
namespace NetSocket.Request
{
    // 单体技能结果：施放者、目标、技能、位移与附加状态
    [MessagePortalAttribute(50022)]
    public class s2c_single_skill_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50022;

        public uint frm_iid;
        public uint to_iid;
        public uint sid;
        public msg_fmv fmv;
        public msg_state_par states;

        public s2c_single_skill_res()
        {
            msg_type_ = 50022;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            frm_iid = buff.read_uint(16);
            to_iid = buff.read_uint(16);
            sid = buff.read_uint(16);
            // The movement flag and its block must be consumed before the state flag is read. When
            // a flag is clear, its field stays null.
            if (buff.read_bool())
            {
                fmv = new msg_fmv();
                fmv.read(buff);
            }
            if (buff.read_bool())
            {
                states = new msg_state_par();
                states.read(buff);
            }
            return this;
        }
    }
}
