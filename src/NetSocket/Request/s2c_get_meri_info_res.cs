/*
 * Defines message type 50079, which has no fields, so readbyte and writebyte only defer to
 * Protocol_base.
 */
namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50079))]
	public class s2c_get_meri_info_res : Protocol_base
	{
		/// <summary>
		/// The attribute, this constant and the constructor's msg_type_ must all hold 50079.
		/// </summary>
		public const ushort t_msg_type = (ushort)50079;
		public s2c_get_meri_info_res()
		{
			this.msg_type_ = 50079u;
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
