/*
 * Decodes the forge result. A 16-bit res always comes first, then a presence flag and a 5-bit tp
 * that selects one of fourteen layouts. Most layouts start with a 32-bit id and then fill the
 * shared succ and failed objects behind their own flags. Layouts 4, 8 and 10 write other fields
 * instead, and layouts 8, 12 and 13 have no leading id. Fields a layout does not use keep their
 * defaults, so a reader must check tp before reading anything. Every read moves the buffer
 * position, so adding or reordering a read shifts every field after it.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50072))]
	public class s2c_eqp_forge_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50072;
		public int res;
		public int tp;
		public uint id;
		public msg_eqp_forge_succ succ;
		public msg_eqp_forge_failed failed;
		public msg_eqp_forge_batch batch;
		public uint fpt;
		public bool bnd;
		public bool succ_8;
		public msg_eqp_forge_eqp old_eqp;
		public msg_eqp_forge_eqp new_eqp;
		public msg_eqp_forge_addition_att addition_att;
		public s2c_eqp_forge_res()
		{
			this.msg_type_ = 50072u;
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
			// res is read without the length check that guards the other fields.
			this.res = buff.read_int(16u);
			// tp is read only when the flag is set and at least 5 bits remain. Its 5 bits allow 0
			// to 31, but only 1 to 14 are decoded. Any other value leaves every later field at its
			// default.
			if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 5u)
			{
				this.tp = buff.read_int(5u);
				// Layout 1 carries forge levels. flvl is 5 bits (0 to 31) in the succ, failed and
				// batch blocks.
				if (this.tp == 1)
				{
					this.id = buff.read_uint(32u);
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.succ = new msg_eqp_forge_succ();
						this.succ.flvl = (int)buff.read_uint(5u);
						this.succ.bnd = buff.read_bool();
						this.succ.clr_expire = buff.read_bool();
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.failed = new msg_eqp_forge_failed();
						this.failed.flvl = (int)buff.read_uint(5u);
						this.failed.bnd = buff.read_bool();
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.batch = new msg_eqp_forge_batch();
						this.batch.flvl = (int)buff.read_uint(5u);
						this.batch.bnd = buff.read_bool();
						this.batch.clr_expire = buff.read_bool();
						// The cost block exists only inside batch. frgcnt is 12 bits (0 to 4095),
						// and gold and the two lists each have their own flag.
						if (buff.read_bits_available() > 1u && buff.read_bool())
						{
							this.batch.cost = new msg_eqp_forge_cost();
							this.batch.cost.frgcnt = buff.read_uint(12u);
							if (buff.read_bits_available() > 1u && buff.read_bool())
							{
								this.batch.cost.gold = buff.read_uint(32u);
							}
							if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 6u)
							{
								// The 6-bit count allows up to 63 entries. Each entry is a 32-bit
								// id and a 16-bit count.
								num2 = buff.read_uint(6u);
								this.batch.cost.modcnts = new List<msg_cost_itms>();
								num = 0u;
								while (num < num2)
								{
									msg_cost_itms msg_cost_itms = new msg_cost_itms();
									msg_cost_itms.id = buff.read_uint(32u);
									msg_cost_itms.cnt = buff.read_uint(16u);
									this.batch.cost.modcnts.Add(msg_cost_itms);
									num += 1u;
								}
							}
							if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 7u)
							{
								// The 7-bit count allows up to 127 removed ids of 32 bits each.
								num2 = buff.read_uint(7u);
								this.batch.cost.rmvids = new List<uint>();
								num = 0u;
								while (num < num2)
								{
									this.batch.cost.rmvids.Add(buff.read_uint(32u));
									num += 1u;
								}
							}
						}
					}
				}
				else if (this.tp == 2)
				{
					// Layout 2 carries a 22-bit fp value (0 to 4194303) plus a bind flag in each
					// block.
					this.id = buff.read_uint(32u);
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.succ = new msg_eqp_forge_succ();
						this.succ.fp = (int)buff.read_uint(22u);
						this.succ.bnd = buff.read_bool();
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.failed = new msg_eqp_forge_succ();
						this.failed.fp = (int)buff.read_uint(22u);
						this.failed.bnd = buff.read_bool();
					}
				}
				else if (this.tp == 3)
				{
					// Layout 3 carries a 30-bit fpt. Its maximum, 1073741823, still fits in int
					// after the cast.
					this.id = buff.read_uint(32u);
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.succ = new msg_eqp_forge_succ();
						this.succ.fpt = (int)buff.read_uint(30u);
						this.succ.bnd = buff.read_bool();
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.failed = new msg_eqp_forge_succ();
						this.failed.fpt = (int)buff.read_uint(30u);
						this.failed.bnd = buff.read_bool();
					}
				}
				else if (this.tp == 4)
				{
					// Layout 4 has no presence flags: id, fpt and bnd are always read in that
					// order.
					this.id = buff.read_uint(32u);
					this.fpt = buff.read_uint(30u);
					this.bnd = buff.read_bool();
				}
				else if (this.tp == 5)
				{
					// In layout 5, succ holds a 24-bit flag and bnd, while failed holds only bnd.
					this.id = buff.read_uint(32u);
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.succ = new msg_eqp_forge_succ();
						this.succ.flag = (int)buff.read_uint(24u);
						this.succ.bnd = buff.read_bool();
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.failed = new msg_eqp_forge_succ();
						this.failed.bnd = buff.read_bool();
					}
				}
				else if (this.tp == 6)
				{
					// Layout 6 is like layout 5, but succ carries a 22-bit exatt instead of flag.
					this.id = buff.read_uint(32u);
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.succ = new msg_eqp_forge_succ();
						this.succ.exatt = (int)buff.read_uint(22u);
						this.succ.bnd = buff.read_bool();
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.failed = new msg_eqp_forge_succ();
						this.failed.bnd = buff.read_bool();
					}
				}
				else if (this.tp == 7)
				{
					// In layout 7, succ holds only the 24-bit flag and no bind bit.
					this.id = buff.read_uint(32u);
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.succ = new msg_eqp_forge_succ();
						this.succ.flag = (int)buff.read_uint(24u);
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.failed = new msg_eqp_forge_succ();
						this.failed.bnd = buff.read_bool();
					}
				}
				else if (this.tp == 8)
				{
					// Layout 8 has no id. It reads a success bit first, then optional old and new
					// equipment, each with a 32-bit id and a 5-bit level.
					this.succ_8 = buff.read_bool();
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.old_eqp = new msg_eqp_forge_eqp();
						this.old_eqp.id = buff.read_uint(32u);
						this.old_eqp.flvl = buff.read_uint(5u);
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.new_eqp = new msg_eqp_forge_eqp();
						this.new_eqp.id = buff.read_uint(32u);
						this.new_eqp.flvl = buff.read_uint(5u);
					}
				}
				else if (this.tp == 9)
				{
					// In layout 9, both succ and failed carry an addition attribute made of a
					// 32-bit id and a 32-bit level.
					this.id = buff.read_uint(32u);
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.succ = new msg_eqp_forge_succ();
						this.succ.addition_att = new msg_eqp_forge_addition_att();
						this.succ.addition_att.att_id = buff.read_uint(32u);
						this.succ.addition_att.att_lvl = buff.read_uint(32u);
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.failed = new msg_eqp_forge_succ();
						this.failed.addition_att = new msg_eqp_forge_addition_att();
						this.failed.addition_att.att_id = buff.read_uint(32u);
						this.failed.addition_att.att_lvl = buff.read_uint(32u);
					}
				}
				else if (this.tp == 10)
				{
					// Layout 10 always reads the attribute into the top-level addition_att, not
					// into succ.
					this.id = buff.read_uint(32u);
					this.addition_att = new msg_eqp_forge_addition_att();
					this.addition_att.att_id = buff.read_uint(32u);
					this.addition_att.att_lvl = buff.read_uint(32u);
				}
				else if (this.tp == 11)
				{
					this.id = buff.read_uint(32u);
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.succ = new msg_eqp_forge_succ();
						// A 32-bit read cast to int comes out negative for values of 2^31 or more.
						// For example, 0x80000000 becomes -2147483648.
						this.succ.id = (int)buff.read_uint(32u);
						this.succ.tpid = (int)buff.read_uint(16u);
						this.succ.bnd = buff.read_bool();
						this.succ.idx = (int)buff.read_uint(3u);
						this.succ.is_active = buff.read_bool();
					}
				}
				else if (this.tp == 12)
				{
					// Layout 12 has no id. succ holds an id and a 5-bit t_lvl.
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.succ = new msg_eqp_forge_succ();
						this.succ.id = (int)buff.read_uint(32u);
						this.succ.t_lvl = (int)buff.read_uint(5u);
					}
				}
				else if (this.tp == 13)
				{
					// In layout 13, succ holds three 32-bit values read in order: id, avatar_id
					// and avatar_expire.
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.succ = new msg_eqp_forge_succ();
						this.succ.id = (int)buff.read_uint(32u);
						this.succ.avatar_id = (int)buff.read_uint(32u);
						this.succ.avatar_expire = (int)buff.read_uint(32u);
					}
				}
				else if (this.tp == 14)
				{
					// In layout 14, both succ and failed carry a 5-bit fh (0 to 31).
					this.id = buff.read_uint(32u);
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.succ = new msg_eqp_forge_succ();
						this.succ.fh = (int)buff.read_uint(5u);
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.failed = new msg_eqp_forge_failed();
						this.failed.fh = (int)buff.read_uint(5u);
					}
				}
			}
			return this;
		}
	}
}
