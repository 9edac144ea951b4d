/*
 * Defines message type 50083, which has no body, so decoding and encoding are left to
 * Protocol_base.
 */
namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50083))]
	public class s2c_acupup_res : Protocol_base
	{
		/// <summary>
		/// The attribute, this constant and msg_type_ all use 50083 and must change together.
		/// </summary>
		public const ushort t_msg_type = (ushort)50083;
		public s2c_acupup_res()
		{
			this.msg_type_ = 50083u;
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
