/*
 * Decodes consignment entries behind a 10-bit count (at most 1023) and fills each auc_itm inline
 * rather than through a read method. Each entry holds a 32-bit id, a 16-bit tpid, a 10-bit cnt and
 * a 32-bit yb, which is 90 bits per entry.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
	// 商会寄售列表
	[MessagePortalAttribute((ushort)((ushort)50203))]
	public class s2c_get_ply_auc_list_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50203;
		public List<auc_itm> itms;
		public s2c_get_ply_auc_list_res()
		{
			this.msg_type_ = 50203u;
		}
		public override byte[] writebyte()
		{
			base.writebyte();
			return this.ms.OutByte();
		}
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			this.itms = new List<auc_itm>();
			uint num = buff.read_uint(10u);
			for (uint i = 0u; i < num; i += 1u)
			{
				auc_itm auc = new auc_itm();
				auc.id = buff.read_uint(32u);
				auc.tpid = buff.read_uint(16u);
				auc.cnt = buff.read_uint(10u);
				auc.yb = buff.read_uint(32u);
				this.itms.Add(auc);
			}
			return this;
		}
	}
}
