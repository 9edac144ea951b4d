/*
 * Decodes message 50092 as four fixed fields with no flags or availability checks: skid and spt at
 * 12 bits, gld_cost at 24, and a one-bit succ, 49 bits in all.
 */
namespace NetSocket.Request
{
	// 自动提升技能成功回复
	[MessagePortalAttribute(50092)]
	public class s2c_skil_sptup_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50092;
		
		public uint skid;
		public uint spt;
		public uint gld_cost;
		public bool succ;
		
		public s2c_skil_sptup_res()
		{
			msg_type_ = 50092;
		}
		
		public override byte[] writebyte()
		{
			base.writebyte();
			
			return ms.OutByte();
		}
		
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			
			skid = buff.read_uint(12);
			spt = buff.read_uint(12);
			gld_cost = buff.read_uint(24);
			succ = buff.read_bool();
			
			return this;
		}
	}
}
