/*
 * Decodes a pick-up reply as two fixed fields, a 16-bit result and then a 16-bit id. Both are
 * always read, with no presence flag or length check.
 */
namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50077))]
	public class s2c_pick_dpitem_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50077;
		public int res;
		public uint id;
		public s2c_pick_dpitem_res()
		{
			this.msg_type_ = 50077u;
		}
		public override byte[] writebyte()
		{
			base.writebyte();
			return this.ms.OutByte();
		}
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			this.res = buff.read_int(16u);
			this.id = buff.read_uint(16u);
			return this;
		}
	}
}
