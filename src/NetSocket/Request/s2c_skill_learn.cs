/*
 * Decodes message 50086 as seven independent optional fields, each preceded by its own presence
 * bit. An absent field keeps its prior value.
 */
namespace NetSocket.Request
{
	// 学习\换书技能
	[MessagePortalAttribute(50086)]
	public class s2c_skill_learn : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50086;
		
		public uint skid;
		public uint sklvl;
		public uint spt;
		public uint bkid;
		public uint bk_lvl;
		public uint delete_skid;
		public uint edu_id;
		
		public s2c_skill_learn()
		{
			msg_type_ = 50086;
		}
		
		public override byte[] writebyte()
		{
			base.writebyte();
			
			return ms.OutByte();
		}
		
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			
			// Example: sending only skid and edu_id takes 1 + 12 bits, then five clear flag bits,
			// then 1 + 12 bits, 31 bits in all.
			if (buff.read_bits_available() > 1 && buff.read_bool())
			{
				skid = buff.read_uint(12);
			}
			
			if (buff.read_bits_available() > 1 && buff.read_bool())
			{
				sklvl = buff.read_uint(8);
			}
			
			if (buff.read_bits_available() > 1 && buff.read_bool())
			{
				spt = buff.read_uint(12);
			}
			
			if (buff.read_bits_available() > 1 && buff.read_bool())
			{
				bkid = buff.read_uint(12);
			}
			
			if (buff.read_bits_available() > 1 && buff.read_bool())
			{
				bk_lvl = buff.read_uint(8);
			}
			
			if (buff.read_bits_available() > 1 && buff.read_bool())
			{
				delete_skid = buff.read_uint(12);
			}
			
			if (buff.read_bits_available() > 1 && buff.read_bool())
			{
				edu_id = buff.read_uint(12);
			}
			
			return this;
		}
	}
}
