/*
 * Decodes a remove-stone reply. A 16-bit result comes first, and only when it is 1 is it followed
 * by a 24-bit gold cost, the 32-bit stone and equipment ids and a success bit.
 */
namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50074))]
	public class s2c_remove_stone_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50074;
		/// <summary>
		/// A 16-bit read can never equal -9999999, so this value means fewer than 16 bits were
		/// available.
		/// </summary>
		public int res = -9999999;
		public uint gld_cost;
		public uint stnid;
		public uint eqpid;
		public bool succ;
		public s2c_remove_stone_res()
		{
			this.msg_type_ = 50074u;
		}
		public override byte[] writebyte()
		{
			base.writebyte();
			return this.ms.OutByte();
		}
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			if (buff.read_bits_available() >= 16u)
			{
				this.res = buff.read_int(16u);
				// For any result other than 1, the remaining fields stay at 0 and false.
				if (this.res == 1)
				{
					this.gld_cost = buff.read_uint(24u);
					this.stnid = buff.read_uint(32u);
					this.eqpid = buff.read_uint(32u);
					this.succ = buff.read_bool();
				}
			}
			return this;
		}
	}
}
