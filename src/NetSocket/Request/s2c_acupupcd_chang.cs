/*
 * Defines message type 50082, which adds no fields, so readbyte and writebyte only call the
 * Protocol_base versions.
 */
namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50082))]
	public class s2c_acupupcd_chang : Protocol_base
	{
		/// <summary>
		/// Keep this value equal to the attribute and to msg_type_ in the constructor.
		/// </summary>
		public const ushort t_msg_type = (ushort)50082;
		public s2c_acupupcd_chang()
		{
			this.msg_type_ = 50082u;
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
