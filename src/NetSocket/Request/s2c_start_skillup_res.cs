/*
 * Decodes message 50087: a 16-bit res, read only if 16 bits remain. Only res 1 adds itid (32
 * bits), cnt (10 bits, up to 1023) and end_tm (32 bits).
 */
namespace NetSocket.Request
{
	// 开始技能升级 回复
	[MessagePortalAttribute(50087)]
	public class s2c_start_skillup_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50087;
		
		public uint res;
		public uint itid;
		public uint cnt;
		public uint end_tm;
		
		public s2c_start_skillup_res()
		{
			msg_type_ = 50087;
		}
		
		public override byte[] writebyte()
		{
			base.writebyte();
			
			return ms.OutByte();
		}
		
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			
			if(buff.read_bits_available() >= 16)
			{
				res = buff.read_uint(16);
				
				if(res == 1)
				{
					itid = buff.read_uint(32);
					cnt = buff.read_uint(10);
					end_tm = buff.read_uint(32);
				}
			}
			return this;
		}
	}
}
