/*
 * Decodes the delete-item reply: a 16-bit result code, followed by a 32-bit id only when that code
 * is 1.
 */
namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50071))]
	public class s2c_delete_item_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50071;
		public int res;
		public uint id;
		public s2c_delete_item_res()
		{
			this.msg_type_ = 50071u;
		}
		public override byte[] writebyte()
		{
			base.writebyte();
			return this.ms.OutByte();
		}
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			// With fewer than 16 bits left, nothing is read and res and id stay 0.
			if (buff.read_bits_available() >= 16u)
			{
				this.res = buff.read_int(16u);
				if (this.res == 1)
				{
					this.id = buff.read_uint(32u);
				}
			}
			return this;
		}
	}
}
