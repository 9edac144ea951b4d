/*
 * Decodes the result of buying a consignment item: a 16-bit res read with read_int, followed by
 * the 32-bit consignment id.
 */
namespace NetSocket.Request
{
	// 商会购买结果: res 1 成功, 否则是错误码; id 寄售编号
	[MessagePortalAttribute((ushort)((ushort)50202))]
	public class s2c_buy_auc_itm_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50202;
		public int res;
		public uint id;
		public s2c_buy_auc_itm_res()
		{
			this.msg_type_ = 50202u;
		}
		public override byte[] writebyte()
		{
			base.writebyte();
			return this.ms.OutByte();
		}
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			// The fields are positional, so res must be read before id or both values come out
			// misaligned.
			this.res = buff.read_int(16u);
			this.id = buff.read_uint(32u);
			return this;
		}
	}
}
