/*
 * Decodes an optional msg_data_lst as a presence bit, then, only when the bit is set, the record
 * parsed by its own read. With the bit clear, data_lst stays null on a fresh instance and nothing
 * more is consumed.
 */
namespace NetSocket.Request
{
    // 可找回的资源
    [MessagePortalAttribute(50047)]
    public class s2c_get_undo_exp_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50047;

        public LuaInterface.msg_data_lst data_lst;

        public s2c_get_undo_exp_res()
        {
            msg_type_ = 50047;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            if (buff.read_bool())
            {
                data_lst = new LuaInterface.msg_data_lst();
                data_lst.read(buff);
            }
            return this;
        }
    }
}
