/*
 * Decodes message 50093 as a 2-bit tp followed by a 32-bit end_tm, both read with no availability
 * check; writebyte adds nothing.
 */
namespace NetSocket.Request
{
	// 回复加速信息
	[MessagePortalAttribute(50093)]
	public class s2c_tm_acc_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50093;
		
		public uint tp;
		public uint end_tm;

        public s2c_tm_acc_res()
		{
			msg_type_ = 50093;
		}
		
		public override byte[] writebyte()
		{
			base.writebyte();
			
			return ms.OutByte();
		}
		
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			
			tp = buff.read_uint(2);
			end_tm = buff.read_uint(32);
			
			return this;
		}
	}
}
