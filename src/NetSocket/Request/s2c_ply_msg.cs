/*
 * Decodes a miscellaneous player message. Only tp and subtp are always read. Each later field is
 * taken in a fixed order and keeps its default when skipped, so one class can carry every tp/subtp
 * variant.
 */
namespace NetSocket.Request
{
    // 玩家杂项消息：tp/subtp 区分（见 e_ply_msg_tp），其余字段按需出现（存在位 + 值）
    [MessagePortalAttribute(50255)]
    public class s2c_ply_msg : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50255;

        public uint tp;
        public uint subtp;
        public string name;
        /// <summary>
        /// num keeps -9999999 when the message has no num, which falls outside the 8-bit signed
        /// range of -128..127. A missing value can therefore be told apart from any value that was
        /// sent.
        /// </summary>
        public int num = -9999999;
        public uint mov_to_step;
        public uint next_throw_tm;
        public uint bndyb_buy_cnt;
        public uint richman_leftcnt;
        public uint cur_gate;
        public uint cur_step;
        public rich__man_data richman;

        public s2c_ply_msg()
        {
            msg_type_ = 50255;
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
            subtp = buff.read_uint(8);
            // A presence bit is read only when more than one bit remains. With one or zero bits
            // left nothing is consumed, and since the remaining count cannot change, every later
            // field is skipped too. For example, a body ending right after subtp leaves name null,
            // num at -9999999 and richman null.
            if (buff.read_bits_available() > 1 && buff.read_bool())
                name = buff.read_str();
            if (buff.read_bits_available() > 1 && buff.read_bool())
                num = buff.read_int(8);
            if (buff.read_bits_available() > 1 && buff.read_bool())
                mov_to_step = buff.read_uint(8);
            if (buff.read_bits_available() > 1 && buff.read_bool())
                next_throw_tm = buff.read_uint(32);
            if (buff.read_bits_available() > 1 && buff.read_bool())
                bndyb_buy_cnt = buff.read_uint(8);
            if (buff.read_bits_available() > 1 && buff.read_bool())
                richman_leftcnt = buff.read_uint(8);
            if (buff.read_bits_available() > 1 && buff.read_bool())
                cur_gate = buff.read_uint(8);
            if (buff.read_bits_available() > 1 && buff.read_bool())
                cur_step = buff.read_uint(8);
            if (buff.read_bits_available() > 1 && buff.read_bool())
            {
                richman = new rich__man_data();
                richman.read(buff);
            }
            return this;
        }
    }
}
