/*
 * Decodes a shop purchase result whose only payload after the base header is a 16-bit res read
 * with read_int.
 */
namespace NetSocket.Request
{
	// 商店购买结果: res 1 成功, 否则是错误码
	[MessagePortalAttribute((ushort)((ushort)50062))]
	public class s2c_buy_item_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50062;
		public int res;
		public s2c_buy_item_res()
		{
			this.msg_type_ = 50062u;
		}
		public override byte[] writebyte()
		{
			base.writebyte();
			return this.ms.OutByte();
		}
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			// The width here matches the res field of the consignment purchase result.
			this.res = buff.read_int(16u);
			return this;
		}
	}
}
