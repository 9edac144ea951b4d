/*
 * Defines message type 50081, which has no fields of its own, so readbyte and writebyte only defer
 * to Protocol_base.
 */
namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50081))]
	public class s2c_acup_activate : Protocol_base
	{
		/// <summary>
		/// The attribute, this constant and the constructor all carry 50081 and must stay equal.
		/// </summary>
		public const ushort t_msg_type = (ushort)50081;
		public s2c_acup_activate()
		{
			this.msg_type_ = 50081u;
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
