/*
 * Decodes a signed 16-bit res and, only when res equals 1, a 32-bit recipe. For any other res no
 * more bits are read, and recipe keeps its prior value, which is 0 on a new instance.
 */
namespace NetSocket.Request
{
    // 按配方合成物品的结果: res 1 成功, recipe 合成用的配方
    [MessagePortalAttribute(50103)]
    public class s2c_itm_merge_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50103;

        public int res;
        public uint recipe;

        public s2c_itm_merge_res()
        {
            msg_type_ = 50103;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            res = buff.read_int(16);
            if (res == 1)
            {
                recipe = buff.read_uint(32);
            }
            return this;
        }
    }
}
