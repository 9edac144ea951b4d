/*
 * Decodes level as 16 bits, exp and max_exp as unsigned 32-bit values, then hp and max_hp as
 * signed 32-bit values through read_int. This mix of signed and unsigned fields must match how the
 * sender encodes them.
 */
namespace NetSocket.Request
{
	// 升级: 新等级, 升级后剩下的经验和新等级需要的经验, 血量
	[MessagePortalAttribute((ushort)((ushort)50060))]
	public class s2c_lvl_up : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50060;
		public uint level;
		public uint exp;
		public uint max_exp;
		public int hp;
		public int max_hp;
		public s2c_lvl_up()
		{
			this.msg_type_ = 50060u;
		}
		public override byte[] writebyte()
		{
			base.writebyte();
			return this.ms.OutByte();
		}
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			this.level = buff.read_uint(16u);
			this.exp = buff.read_uint(32u);
			this.max_exp = buff.read_uint(32u);
			this.hp = buff.read_int(32u);
			this.max_hp = buff.read_int(32u);
			return this;
		}
	}
}
