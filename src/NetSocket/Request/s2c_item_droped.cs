/*
 * Decodes a dropped item on the ground. A fixed header gives the drop id, remaining time and
 * position, and then come an optional equipment block, an optional plain-item block and an
 * optional gold amount. Each optional block is read only when its flag is set, in this order.
 */
namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50076))]
	public class s2c_item_droped : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50076;
		public uint dpid;
		public uint left_tm;
		public uint x;
		public uint y;
		public EquipInfo eqp;
		public ItemInfo itm;
		public uint gold;
		public s2c_item_droped()
		{
			this.msg_type_ = 50076u;
		}
		public override byte[] writebyte()
		{
			base.writebyte();
			return this.ms.OutByte();
		}
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			// The header is read without presence flags or length checks: 10+32+8+8 = 58 bits. x
			// and y range from 0 to 255.
			this.dpid = buff.read_uint(10u);
			this.left_tm = buff.read_uint(32u);
			this.x = buff.read_uint(8u);
			this.y = buff.read_uint(8u);
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.eqp = new EquipInfo();
				// Here the equipment id is only 16 bits, unlike the 32-bit ids in the inventory
				// messages.
				this.eqp.id = buff.read_uint(16u);
				if (buff.read_bits_available() > 1u && buff.read_bool())
				{
					this.eqp.flvl = buff.read_uint(5u);
				}
				if (buff.read_bits_available() > 1u && buff.read_bool())
				{
					this.eqp.flag = buff.read_uint(24u);
				}
				if (buff.read_bits_available() > 1u && buff.read_bool())
				{
					this.eqp.veriex_cnt = buff.read_uint(3u);
				}
				// These two bits are always read after the three optional fields, whether or not
				// any of those were present.
				this.eqp.exatt_show = buff.read_bool();
				this.eqp.add_att = buff.read_bool();
			}
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.itm = new ItemInfo();
				this.itm.id = buff.read_uint(16u);
				if (buff.read_bits_available() > 1u && buff.read_bool())
				{
					// The count is 4 bits, so 0 to 15. Without its flag it stays 0.
					this.itm.cnt = buff.read_uint(4u);
				}
			}
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				// The gold amount is 16 bits, giving at most 65535.
				this.gold = buff.read_uint(16u);
			}
			return this;
		}
	}
}
