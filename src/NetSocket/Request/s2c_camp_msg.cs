/*
 * Decodes message 50096, per-camp player counts. After the base part, an 8-bit tp is read; only tp
 * 1 has a body.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
	// 同阵营信息服务器返回
	[MessagePortalAttribute(50096)]
	public class s2c_camp_msg : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50096;
		
		public uint tp;
		public List<msg_camp_plcnts> camp_plcnts;
		
		public s2c_camp_msg()
		{
			msg_type_ = 50096;
		}
		
		public override byte[] writebyte()
		{
			base.writebyte();
			
			return ms.OutByte();
		}
		
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			
			if (buff.read_bits_available() >= 8)
			{
				tp = buff.read_uint(8);
				
				if (tp == 1)
				{
					// A 4-bit count allows up to 15 entries of 4-bit camp plus 24-bit plcnt, 28
					// bits each. Other tp values, or too few bits, leave camp_plcnts as it was.
					if (buff.read_bits_available() >= 4)
					{
                        camp_plcnts = new List<msg_camp_plcnts>();

                        uint cnt = buff.read_uint(4);

                        for (uint i = 0; i < cnt; ++i)
						{
							msg_camp_plcnts info = new msg_camp_plcnts();

							info.camp = buff.read_uint(4);
							info.plcnt = buff.read_uint(24);

							camp_plcnts.Add(info);
						}
					}
				}
			}

			return this;
		}
	}
}
