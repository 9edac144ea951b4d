/*
 * Decodes another unit's equipment change: a 12-bit iid, an optional added item and an optional
 * list of removed items. Both use the same layout: 16-bit tpid, 5-bit flvl, a display bit and an
 * optional avatar pair. add and rmv stay null when their flags are absent.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50070))]
	public class s2c_other_eqp_change : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50070;
		public uint iid;
		public EquipInfo add;
		public List<EquipInfo> rmv;
		public s2c_other_eqp_change()
		{
			this.msg_type_ = 50070u;
		}
		public override byte[] writebyte()
		{
			base.writebyte();
			return this.ms.OutByte();
		}
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			uint num = 0u;
			uint num2 = 0u;
			// iid is 12 bits, so 0 to 4095, and it is read without a presence flag.
			this.iid = buff.read_uint(12u);
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.add = new EquipInfo();
				this.add.tpid = buff.read_uint(16u);
				this.add.flvl = buff.read_uint(5u);
				this.add.exatt_show = buff.read_bool();
				// The avatar id and expiry are read together, 32 bits each, only when this flag is
				// set.
				if (buff.read_bits_available() > 1u && buff.read_bool())
				{
					this.add.avatar_id = buff.read_uint(32u);
					this.add.avatar_expire = buff.read_uint(32u);
				}
			}
			if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 2u)
			{
				// The 2-bit count allows at most 3 removed items. If fewer than 2 bits remain, rmv
				// stays null.
				num = buff.read_uint(2u);
				this.rmv = new List<EquipInfo>();
				num2 = 0u;
				while (num2 < num)
				{
					EquipInfo equipInfo = new EquipInfo();
					equipInfo.tpid = buff.read_uint(16u);
					equipInfo.flvl = buff.read_uint(5u);
					equipInfo.exatt_show = buff.read_bool();
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						equipInfo.avatar_id = buff.read_uint(32u);
						equipInfo.avatar_expire = buff.read_uint(32u);
					}
					this.rmv.Add(equipInfo);
					num2 += 1u;
				}
			}
			return this;
		}
	}
}
