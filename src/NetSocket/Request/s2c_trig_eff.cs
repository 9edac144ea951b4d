/*
 * Decodes a triggered effect. It reads an 8-bit tp and a 32-bit iid, then four 32-bit values that
 * fill a newly created cross in the order cross_id, tm, to_x, to_y.
 */
using Cross;

namespace NetSocket.Request
{
    // 触发的效果：tp 1 角色(iid)走到跨越点，按 cross 跳跃或飞到落点（地图格子）
    [MessagePortalAttribute(50007)]
    public class s2c_trig_eff : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50007;

        public uint tp;
        public uint iid;
        public cross cross;

        public s2c_trig_eff()
        {
            msg_type_ = 50007;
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
            iid = buff.read_uint(32);
            cross = new cross();
            cross.cross_id = buff.read_uint(32);
            cross.tm = buff.read_uint(32);
            // The target coordinates are read unsigned and cast to int to fit the cross fields.
            cross.to_x = (int)buff.read_uint(32);
            cross.to_y = (int)buff.read_uint(32);
            return this;
        }
    }
}
