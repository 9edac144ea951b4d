/*
 * Declares message 50095, which carries no fields of its own: readbyte only lets the base class
 * consume its part, and writebyte returns only what the base wrote.
 */
namespace NetSocket.Request
{
	// 用于通知客户端显示通知类消息（服务器没有处理）
	[MessagePortalAttribute(50095)]
	public class s2c_itm_msg : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50095;
		
		public s2c_itm_msg()
		{
			msg_type_ = 50095;
		}
		
		public override byte[] writebyte()
		{
			base.writebyte();
			
			return ms.OutByte();
		}
		
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			
			return this;
		}
	}
}
