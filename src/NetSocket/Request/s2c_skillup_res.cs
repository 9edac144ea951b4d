/*
 * Decodes message 50088 in two flagged groups. The first carries skid and sklvl (12 + 8 bits) with
 * an optional nested book pair.
 */
namespace NetSocket.Request
{
	// 技能升级 回复
	[MessagePortalAttribute(50088)]
	public class s2c_skillup_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50088;
		
		public uint skid;
		public uint sklvl;
		public uint bkid;
		public uint bk_lvl;
		public uint tp;
		
		public s2c_skillup_res()
		{
			msg_type_ = 50088;
		}
		
		public override byte[] writebyte()
		{
			base.writebyte();
			
			return ms.OutByte();
		}
		
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			
			if (buff.read_bits_available() > 1 && buff.read_bool())
			{
				skid = buff.read_uint(12);
				sklvl = buff.read_uint(8);
				
				if (buff.read_bits_available() > 1 && buff.read_bool())
				{
					bkid = buff.read_uint(12);
					bk_lvl = buff.read_uint(8);
				}
			}
			
			// The second group reads a 4-bit tp when 4 bits remain. tp 1 reads bkid and bk_lvl
			// again, overwriting any values from the first group.
			if (buff.read_bits_available() > 1 && buff.read_bool())
			{
                if (buff.read_bits_available() >= 4)
                {
                    tp = buff.read_uint(4);

                    if (tp == 1)
                    {
                        bkid = buff.read_uint(12);
                        bk_lvl = buff.read_uint(8);
                    }
                }
			}
			
			return this;
		}
	}
}
