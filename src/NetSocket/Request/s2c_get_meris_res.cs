/*
 * Decodes message 50091. After the base part, a 2-bit tp is read: 1 carries a full body, 2 carries
 * only meript, and 0 or 3 read nothing more.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
	// 回复消除气血信息（有消除气血的物品）
	[MessagePortalAttribute(50091)]
	public class s2c_get_meris_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50091;
		
		public uint tp;
		public uint cid;
		public List<merisC> meris;
		public uint cdcnt;
		public uint fcdcnt;
		public List<uint> upcd;
		public uint meript;

		public s2c_get_meris_res()
		{
			msg_type_ = 50091;
		}
		
		public override byte[] writebyte()
		{
			base.writebyte();
			
			return ms.OutByte();
		}
		
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			
			uint cnt = 0, i = 0;

			if (buff.read_bits_available() >= 2)
			{
				tp = buff.read_uint(2);
				
				if (tp == 1)
				{
					if(buff.read_bits_available() > 1 && buff.read_bool())
					{
						cid = buff.read_uint(24);
					}
					
					// The meris list holds up to 15 4-bit ids. cdcnt (3 bits) and fcdcnt (16 bits)
					// follow with no check, then up to 7 32-bit upcd values and a final 24-bit
					// meript.
					if(buff.read_bits_available() >= 4)
					{
						cnt = buff.read_uint(4);
						meris = new List<merisC>();
						
						for (i = 0; i < cnt; ++i)
						{
							merisC meris_new = new merisC();

							meris_new.merrid = buff.read_uint(4);

							meris.Add(meris_new);
						}
					}
					
					cdcnt = buff.read_uint(3);
					fcdcnt = buff.read_uint(16);
					
					if (buff.read_bits_available() >= 3)
					{
						cnt = buff.read_uint(3);
						upcd = new List<uint>();

						for (i = 0; i < cnt; ++i)
						{
							upcd.Add(buff.read_uint(32));
						}
					}
					
					meript = buff.read_uint(24);
				}
				else if(tp == 2)
				{
					meript = buff.read_uint(24);
				}
			}
			
			return this;
		}

		public class merisC
		{
			public uint merrid;
		}
	}
}
