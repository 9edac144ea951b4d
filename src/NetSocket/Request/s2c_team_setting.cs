/*
 * Decodes the team settings: one bit for dir_join, followed by a 32-bit ltpid.
 */
namespace NetSocket.Request
{
    // 队伍设置：直接入队、队伍目标(副本)
    [MessagePortalAttribute(50119)]
    public class s2c_team_setting : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50119;

        public bool dir_join;
        public uint ltpid;

        public s2c_team_setting()
        {
            msg_type_ = 50119;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            // The bool takes a single bit, so ltpid starts right after it; reversing the two reads
            // would misplace both.
            dir_join = buff.read_bool();
            ltpid = buff.read_uint(32);
            return this;
        }
    }
}
