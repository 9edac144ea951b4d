/*
 * Decodes message 50090. A signed 16-bit res, read only if 16 bits remain, picks the layout.
 */
namespace NetSocket.Request
{
	// 技能经验升级\约掉技能经验 回复
	[MessagePortalAttribute(50090)]
	public class s2c_skexp_up_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50090;
		
		public int res;
		
		public uint qexp_cost;
		public uint gld_cost;
		public uint exp_cost;
		
		public uint skid;
		public uint sklvl;
		public uint clang_cost;
		
		public uint skexp_cost;
		
		public s2c_skexp_up_res()
		{
			msg_type_ = 50090;
		}
		
		public override byte[] writebyte()
		{
			base.writebyte();
			
			return ms.OutByte();
		}
		
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			
			if (buff.read_bits_available () >= 16)
			{
				res = buff.read_int (16);
				
				// res 1 reads three costs (20 + 24 + 16 bits), res 2 reads skid, sklvl and
				// clang_cost (8 + 8 + 16 bits), and res 3 reads skexp_cost (20 bits). Any other
				// res, including zero or negative, leaves the other fields unchanged.
				if (res == 1)
				{
					qexp_cost = buff.read_uint (20);
					gld_cost = buff.read_uint (24);
					exp_cost = buff.read_uint (16);
				}
				else if (res == 2)
				{
					skid = buff.read_uint (8);
					sklvl = buff.read_uint (8);
					clang_cost = buff.read_uint (16);
				}
				else if(res == 3)
				{
					skexp_cost = buff.read_uint(20);
				}
			}
			
			return this;
		}
	}
}
