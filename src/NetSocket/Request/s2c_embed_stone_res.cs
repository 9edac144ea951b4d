/*
 * Decodes the reply to embedding stones. A 16-bit result comes first, and only a result of 1 is
 * followed by a body. The body is a 24-bit gold cost, a list of stone ids and an optional succ
 * block that describes the equipment's stones. The fields must be read in exactly this order,
 * because each read moves the buffer position.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
	[MessagePortalAttribute((ushort)((ushort)50073))]
	public class s2c_embed_stone_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50073;
		/// <summary>
		/// A 16-bit read can never produce -9999999, so this value shows that no result was read.
		/// </summary>
		public int res = -9999999;
		public uint gld_cost;
		public List<uint> stnids;
		public s2c_embed_stone_res.succ_c succ;
		public s2c_embed_stone_res()
		{
			this.msg_type_ = 50073u;
		}
		public override byte[] writebyte()
		{
			base.writebyte();
			return this.ms.OutByte();
		}
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			uint num = 0u;
			uint num2 = 0u;
			if (buff.read_bits_available() >= 16u)
			{
				this.res = buff.read_int(16u);
				if (this.res == 1)
				{
					// The gold cost is 24 bits wide, so it ranges from 0 to 16777215.
					this.gld_cost = buff.read_uint(24u);
					if (buff.read_bits_available() >= 3u)
					{
						// The 3-bit count allows at most 7 ids. If fewer than 3 bits remain,
						// stnids stays null.
						num2 = buff.read_uint(3u);
						this.stnids = new List<uint>();
						num = 0u;
						while (num < num2)
						{
							this.stnids.Add(buff.read_uint(32u));
							num += 1u;
						}
					}
					// A presence flag is read only while more than one bit remains. When the flag
					// is missing or false, succ stays null.
					if (buff.read_bits_available() > 1u && buff.read_bool())
					{
						this.succ = new s2c_embed_stone_res.succ_c();
						this.succ.eqpid = buff.read_uint(32u);
						if (buff.read_bits_available() >= 3u)
						{
							// Each stone entry takes 32+16+1+3+1 = 53 bits. The 3-bit idx gives
							// slots 0 to 7.
							num2 = buff.read_uint(3u);
							this.succ.stn = new List<msg_eqp_forge_stn>();
							num = 0u;
							while (num < num2)
							{
								msg_eqp_forge_stn msg_eqp_forge_stn = new msg_eqp_forge_stn();
								msg_eqp_forge_stn.id = buff.read_uint(32u);
								msg_eqp_forge_stn.tpid = buff.read_uint(16u);
								msg_eqp_forge_stn.bnd = buff.read_bool();
								msg_eqp_forge_stn.idx = buff.read_uint(3u);
								msg_eqp_forge_stn.is_active = buff.read_bool();
								this.succ.stn.Add(msg_eqp_forge_stn);
								num += 1u;
							}
						}
					}
				}
			}
			return this;
		}
		public class succ_c
		{
			public uint eqpid;
			public List<msg_eqp_forge_stn> stn;
			public succ_c()
			{
			}
		}
	}
}
