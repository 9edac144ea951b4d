/*
 * Decodes mod_exp and then exp, each an unsigned 32-bit value; reading them in the other order
 * would swap the two values.
 */
namespace NetSocket.Request
{
	// 经验改变: 本次得到的经验和当前经验
	[MessagePortalAttribute((ushort)((ushort)50061))]
	public class s2c_mod_exp : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50061;
		public uint mod_exp;
		public uint exp;
		public s2c_mod_exp()
		{
			this.msg_type_ = 50061u;
		}
		public override byte[] writebyte()
		{
			base.writebyte();
			return this.ms.OutByte();
		}
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			this.mod_exp = buff.read_uint(32u);
			this.exp = buff.read_uint(32u);
			return this;
		}
	}
}
