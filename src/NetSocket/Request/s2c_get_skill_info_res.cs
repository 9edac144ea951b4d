/*
 * Decodes skill information as one skill list, an optional skillup entry and three more lists. The
 * first list is skills and the others are equipment bonuses, stone bonuses and books. Each section
 * starts with its own presence flag and is read in fixed order. A section whose flag is missing or
 * false leaves its field null, and the reads after it carry on from the same position.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50085))]
	public class s2c_get_skill_info_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50085;
		public List<skillsInfo> skills;
		public skillInfoup skillup;
		public List<eqp_add_skill_lvl> eqp_add_skill_lvl;
		public List<stone_add_skill_lvl> stone_add_skill_lvl;
		public List<skillbooks> books;
		public s2c_get_skill_info_res()
		{
			this.msg_type_ = 50085u;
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
			// A list is read only if its flag is set and at least 8 bits remain for the count, so
			// one list holds at most 255 entries.
			if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 8u)
			{
				num = buff.read_uint(8u);
				this.skills = new List<skillsInfo>();
				num2 = 0u;
				while (num2 < num)
				{
					skillsInfo skillsInfo = new skillsInfo();
					// Each skill has a fixed 32 bits (12-bit skid, 8-bit sklvl, 12-bit spt),
					// followed by two optional groups. Each group has its own flag, so one entry
					// takes between 32 and 65 bits.
					skillsInfo.skid = buff.read_uint(12u);
					skillsInfo.sklvl = buff.read_uint(8u);
					skillsInfo.spt = buff.read_uint(12u);
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						skillsInfo.bkid = buff.read_uint(12u);
						skillsInfo.bk_lvl = buff.read_uint(8u);
					}
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						skillsInfo.edu_id = buff.read_uint(12u);
					}
					this.skills.Add(skillsInfo);
					num2 += 1u;
				}
			}
			if (buff.read_bits_available() > 1u && buff.read_bool())
			{
				// skillup has a 16-bit itpid and a 32-bit end_tm. It stays null when its flag is
				// absent.
				this.skillup = new skillInfoup();
				this.skillup.itpid = buff.read_uint(16u);
				this.skillup.end_tm = buff.read_uint(32u);
			}
			if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 8u)
			{
				num = buff.read_uint(8u);
				this.eqp_add_skill_lvl = new List<eqp_add_skill_lvl>();
				num2 = 0u;
				while (num2 < num)
				{
					eqp_add_skill_lvl eqp_add_skill_lvl = new eqp_add_skill_lvl();
					// Bonus levels are only 4 bits (0 to 15), unlike the 8-bit sklvl in the skills
					// list.
					eqp_add_skill_lvl.skid = buff.read_uint(12u);
					eqp_add_skill_lvl.sklvl = buff.read_uint(4u);
					this.eqp_add_skill_lvl.Add(eqp_add_skill_lvl);
					num2 += 1u;
				}
			}
			if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 8u)
			{
				num = buff.read_uint(8u);
				this.stone_add_skill_lvl = new List<stone_add_skill_lvl>();
				num2 = 0u;
				while (num2 < num)
				{
					stone_add_skill_lvl stone_add_skill_lvl = new stone_add_skill_lvl();
					// This list has the same 12+4 bit layout as eqp_add_skill_lvl but goes into
					// its own field.
					stone_add_skill_lvl.skid = buff.read_uint(12u);
					stone_add_skill_lvl.sklvl = buff.read_uint(4u);
					this.stone_add_skill_lvl.Add(stone_add_skill_lvl);
					num2 += 1u;
				}
			}
			if (buff.read_bits_available() > 1u && buff.read_bool() && buff.read_bits_available() >= 8u)
			{
				num = buff.read_uint(8u);
				this.books = new List<skillbooks>();
				num2 = 0u;
				while (num2 < num)
				{
					skillbooks skillbooks = new skillbooks();
					// Books use 12 bits for both bkid and bk_lvl. The level can reach 4095,
					// whereas bk_lvl inside a skill entry is only 8 bits.
					skillbooks.bkid = buff.read_uint(12u);
					skillbooks.bk_lvl = buff.read_uint(12u);
					this.books.Add(skillbooks);
					num2 += 1u;
				}
			}
			return this;
		}
	}
}
