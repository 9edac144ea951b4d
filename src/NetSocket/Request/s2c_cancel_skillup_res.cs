/*
 * Decodes message 50089, whose body after the base part is one signed 16-bit res, read with no
 * availability check; writebyte adds nothing.
 */
namespace NetSocket.Request
{
	// 取消技能升级 回复
	[MessagePortalAttribute(50089)]
	public class s2c_cancel_skillup_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50089;
		
		public int res;
		
		public s2c_cancel_skillup_res()
		{
			msg_type_ = 50089;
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
			
			return this;
		}
	}
}
