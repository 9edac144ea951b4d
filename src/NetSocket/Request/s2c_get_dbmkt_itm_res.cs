/*
 * Decodes message 50094, a list of shop items followed by optional extras. readbyte reads a 6-bit
 * item count (up to 63), then for each item a 16-bit tpid and cntleft and five optional groups,
 * each with its own flag. ybmkt and mktitmbuy are nested inside the count check, so nothing after
 * the items is read if the count itself could not be.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
	// 返回绑定商店物品
	[MessagePortalAttribute(50094)]
	public class s2c_get_dbmkt_itm_res : Protocol_base
	{
		public const ushort t_msg_type = (ushort)50094;
		
		public List<ShopItmsInfo> itms;
		public ybmktC ybmkt;
		public List<mktitmbuyC> mktitmbuy;
		
		public s2c_get_dbmkt_itm_res()
		{
			msg_type_ = 50094;
		}
		
		public override byte[] writebyte()
		{
			base.writebyte();
			
			return ms.OutByte();
		}
		
		public override Iclient_requst readbyte(BitsArray buff)
		{
			base.readbyte(buff);
			
			uint cnt = 0, i = 0;

			if (buff.read_bits_available() >= 6)
			{
				cnt = buff.read_uint(6);
				itms = new List<ShopItmsInfo>();
				
				for (i = 0; i < cnt; ++i)
				{
					ShopItmsInfo data_new = new ShopItmsInfo ();
					
					data_new.tpid = buff.read_uint (16);
					data_new.cntleft = buff.read_uint (16);
					
					// These paired time groups are 32 + 24, 17 + 17 and 32 + 24 bits wide. An item
					// missing a group keeps that group's fields as ShopItmsInfo was constructed.
					if (buff.read_bits_available () > 1 && buff.read_bool ())
					{
						data_new.stm = buff.read_uint (32);
						data_new.estm = buff.read_uint (24);
					}
					
					if (buff.read_bits_available () > 1 && buff.read_bool ())
					{
						data_new.dstm = buff.read_uint (17);
						data_new.destm = buff.read_uint (17);
					}
					
					if (buff.read_bits_available () > 1 && buff.read_bool ())
					{
						data_new.sl_stm = buff.read_uint (32);
						data_new.sl_estm = buff.read_uint (24);
					}

					if (buff.read_bits_available () > 1 && buff.read_bool ())
					{
						data_new.yb = buff.read_uint (32);
					}

					if (buff.read_bits_available () > 1 && buff.read_bool ())
					{
						data_new.pcnt = buff.read_uint (4);
					}
					
					itms.Add (data_new);
				}
				
				if (buff.read_bits_available () > 1 && buff.read_bool ())
				{
					ybmkt = new ybmktC ();

					// 7 bits, so discnt ranges from 0 to 127.
					ybmkt.discnt = buff.read_uint (7);
				}
				
				if (buff.read_bits_available () > 1 && buff.read_bool ())
				{
					// Up to 15 entries of 16-bit tpid plus 4-bit cnt.
					if (buff.read_bits_available () >= 4)
					{
						mktitmbuy = new List<mktitmbuyC>();
						cnt = buff.read_uint(4);
						
						for (i = 0; i < cnt; ++i)
						{
							mktitmbuyC mktitmbuy_new = new mktitmbuyC();

							mktitmbuy_new.tpid = buff.read_uint(16);
							mktitmbuy_new.cnt = buff.read_uint(4);

							mktitmbuy.Add(mktitmbuy_new);
						}
					}
				}
			}

			return this;
		}

		/// <summary>
		/// One purchased-count entry within mktitmbuy.
		/// </summary>
		public class mktitmbuyC
		{
			public uint tpid;
			public uint cnt;
		}
	}
}
