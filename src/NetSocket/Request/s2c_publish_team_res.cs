/*
 * Decodes the result of publishing a team: one signed 16-bit res after the base part, so negative
 * result codes keep their sign.
 */
namespace NetSocket.Request
{
    // 发布队伍的结果
    [MessagePortalAttribute(50128)]
    public class s2c_publish_team_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50128;

        public int res;

        public s2c_publish_team_res()
        {
            msg_type_ = 50128;
        }

        /// <summary>
        /// Adds nothing beyond the base fields already written into ms.
        /// </summary>
        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            res = buff.read_int(16);
            return this;
        }
    }
}
