/*
 * Decodes an inventory change as a long run of optional sections, each behind its own presence
 * flag. The sections are three slot-index lists, a set of currency and status values, one item's
 * expiry/bind/tpid, a list of added items, count and attribute updates, removed ids, and a closing
 * id/name pair. A section whose flag is absent leaves its field null or at its default, and
 * reading goes on with the next flag. Because the sections are positional, their order here must
 * match the incoming bits exactly.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50075))]
	public class s2c_item_change : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50075;
		/// <summary>
		/// A 1-bit read yields 0 or 1, so -9999999 means the flag was not present.
		/// </summary>
		public int ybcharge = -9999999;
		public List<itmidx> pkgitmidx;
		public List<itmidx> repoitmidx;
		public List<itmidx> temprepoitmidx;
		public int gold;
		public int yb;
		public int ybpt;
		public int bndyb;
		public uint petpt;
		public int fhpt;
		public int clang;
		public uint tp;
		public uint flag;
		public uint id;
		public uint expire;
		public bool bnd;
		public uint tpid;
		public List<EquipInfo> add;
		public List<modcnts> modcnts;
		public List<modatts> modatts;
		public List<uint> rmvids;
		public uint kcid;
		public string knm;
		public s2c_item_change()
		{
			this.msg_type_ = 50075u;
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
			uint num3 = 0u;
			uint num4 = 0u;
			// The three index lists share one layout: a 10-bit count (up to 1023), then per entry
			// a 32-bit item id and a 10-bit slot index (0 to 1023).
			if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 10u)
			{
				this.pkgitmidx = new List<itmidx>();
				num = buff.read_uint(10u);
				num2 = 0u;
				while (num2 < num)
				{
					itmidx itmidx = new itmidx();
					itmidx.itemid = buff.read_int(32u);
					itmidx.itemidx = buff.read_int(10u);
					this.pkgitmidx.Add(itmidx);
					num2 += 1u;
				}
			}
			if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 10u)
			{
				this.repoitmidx = new List<itmidx>();
				num = buff.read_uint(10u);
				num2 = 0u;
				while (num2 < num)
				{
					itmidx itmidx2 = new itmidx();
					itmidx2.itemid = buff.read_int(32u);
					itmidx2.itemidx = buff.read_int(10u);
					this.repoitmidx.Add(itmidx2);
					num2 += 1u;
				}
			}
			if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 10u)
			{
				this.temprepoitmidx = new List<itmidx>();
				num = buff.read_uint(10u);
				num2 = 0u;
				while (num2 < num)
				{
					itmidx itmidx3 = new itmidx();
					itmidx3.itemid = buff.read_int(32u);
					itmidx3.itemidx = buff.read_int(10u);
					this.temprepoitmidx.Add(itmidx3);
					num2 += 1u;
				}
			}
			// Each currency value has its own flag, so an update can carry any subset of them. An
			// absent value keeps 0, which a reader cannot tell apart from a real 0.
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.gold = buff.read_int(32u);
			}
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.yb = buff.read_int(32u);
			}
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.ybpt = buff.read_int(32u);
			}
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.ybcharge = (int)buff.read_uint(1u);
			}
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.bndyb = buff.read_int(32u);
			}
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.petpt = buff.read_uint(32u);
			}
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.fhpt = buff.read_int(32u);
			}
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.clang = buff.read_int(16u);
			}
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				// tp is only 2 bits, giving 0 to 3.
				this.tp = buff.read_uint(2u);
			}
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.flag = buff.read_uint(24u);
			}
			// expire, bnd and tpid are read only when this id flag is set. Each of them has its
			// own nested flag.
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.id = buff.read_uint(32u);
				if (buff.read_bits_available() > 1u && buff.read_bool())
				{
					this.expire = buff.read_uint(32u);
				}
				if (buff.read_bits_available() > 1u && buff.read_bool())
				{
					this.bnd = buff.read_bool();
				}
				if (buff.read_bits_available() > 1u && buff.read_bool())
				{
					this.tpid = buff.read_uint(16u);
				}
			}
			// Added items use a 10-bit count. Each entry always has id, tpid and bnd, and every
			// later group is optional.
			if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 10u)
			{
				num = buff.read_uint(10u);
				this.add = new List<EquipInfo>();
				num2 = 0u;
				while (num2 < num)
				{
					EquipInfo equipInfo = new EquipInfo();
					equipInfo.id = buff.read_uint(32u);
					equipInfo.tpid = buff.read_uint(16u);
					equipInfo.bnd = buff.read_bool();
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						equipInfo.cnt = buff.read_uint(10u);
					}
					// The forge group reads five fixed fields totalling 5+30+22+22+24 = 103 bits
					// before the stones.
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						equipInfo.flvl = buff.read_uint(5u);
						equipInfo.fpt = buff.read_uint(30u);
						equipInfo.fp = buff.read_uint(22u);
						equipInfo.exatt = (int)buff.read_uint(22u);
						equipInfo.flag = buff.read_uint(24u);
						// The stone count is 3 bits, so at most 7 stones. Each stone takes 53
						// bits.
						if (buff.read_bits_available() >= 3u)
						{
							num4 = buff.read_uint(3u);
							equipInfo.stn = new List<StoneInfo>();
							num3 = 0u;
							while (num3 < num4)
							{
								StoneInfo stoneInfo = new StoneInfo();
								stoneInfo.id = buff.read_uint(32u);
								stoneInfo.tpid = buff.read_uint(16u);
								stoneInfo.bnd = buff.read_bool();
								stoneInfo.idx = buff.read_uint(3u);
								stoneInfo.is_active = (Cross.Variant)buff.read_bool();
								equipInfo.stn.Add(stoneInfo);
								num3 += 1u;
							}
						}
						if (buff.read_bits_available() > 1u && buff.read_bool())
						{
							equipInfo.veriex_cnt = buff.read_uint(3u);
						}
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						equipInfo.dura = buff.read_uint(16u);
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						equipInfo.expire = buff.read_uint(32u);
					}
					// This group creates wh, but the 24-bit bcnt and kcnt and the brk bit are
					// written to equipInfo itself.
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						equipInfo.wh = new Wh();
						equipInfo.bcnt = buff.read_uint(24u);
						equipInfo.kcnt = buff.read_uint(24u);
						equipInfo.brk = buff.read_bool();
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						equipInfo.addition_att = new AdditionAttInfo();
						equipInfo.addition_att.att_id = buff.read_uint(32u);
						equipInfo.addition_att.att_lvl = buff.read_uint(32u);
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						equipInfo.fh = buff.read_uint(5u);
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						equipInfo.t_lvl = buff.read_uint(5u);
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						equipInfo.avatar_id = buff.read_uint(32u);
						equipInfo.avatar_expire = buff.read_uint(32u);
					}
					this.add.Add(equipInfo);
					num2 += 1u;
				}
			}
			// Each count update is a 32-bit id and a 16-bit count (0 to 65535).
			if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 10u)
			{
				num = buff.read_uint(10u);
				this.modcnts = new List<modcnts>();
				num2 = 0u;
				while (num2 < num)
				{
					modcnts modcnts = new modcnts();
					modcnts.id = buff.read_uint(32u);
					modcnts.cnt = buff.read_uint(16u);
					this.modcnts.Add(modcnts);
					num2 += 1u;
				}
			}
			// Each attribute update is a 32-bit id, a 5-bit flvl and a 22-bit fp.
			if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 10u)
			{
				num = buff.read_uint(10u);
				this.modatts = new List<modatts>();
				num2 = 0u;
				while (num2 < num)
				{
					modatts modatts = new modatts();
					modatts.id = buff.read_uint(32u);
					modatts.flvl = buff.read_uint(5u);
					modatts.fp = buff.read_uint(22u);
					this.modatts.Add(modatts);
					num2 += 1u;
				}
			}
			if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 10u)
			{
				num = buff.read_uint(10u);
				this.rmvids = new List<uint>();
				num2 = 0u;
				while (num2 < num)
				{
					this.rmvids.Add(buff.read_uint(32u));
					num2 += 1u;
				}
			}
			// The last section is a 24-bit kcid followed by a string from read_str. Both stay
			// unset when the flag is absent.
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				this.kcid = buff.read_uint(24u);
				this.knm = buff.read_str();
			}
			return this;
		}
	}
}
