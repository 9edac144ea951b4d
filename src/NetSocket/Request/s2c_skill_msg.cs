/*
 * Defines message type 50084, which has no body, so readbyte and writebyte only call the
 * Protocol_base implementations.
 */
namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50084))]
	public class s2c_skill_msg : Protocol_base
	{
		/// <summary>
		/// The attribute, this constant and msg_type_ all use 50084 and must stay equal.
		/// </summary>
		public const ushort t_msg_type = (ushort)50084;
		public s2c_skill_msg()
		{
			this.msg_type_ = 50084u;
		}
		public override byte[] writebyte()
		{
			base.writebyte();
			return this.ms.OutByte();
		}
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			return this;
		}
	}
}
