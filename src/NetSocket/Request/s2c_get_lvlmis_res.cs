/*
 * Decodes a list of nested mislineC entries behind an 8-bit count, so up to 255 of them. Each
 * entry's read takes 8 bits for lineid and 16 for lmisid. One entry therefore costs 24 bits, and
 * three entries cost 72 bits after the count.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 副本任务线
    [MessagePortalAttribute(50117)]
    public class s2c_get_lvlmis_res : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50117;

        public List<s2c_get_lvlmis_res.mislineC> misline;

        public s2c_get_lvlmis_res()
        {
            msg_type_ = 50117;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            uint cnt, i;
            misline = new List<s2c_get_lvlmis_res.mislineC>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                s2c_get_lvlmis_res.mislineC e = new s2c_get_lvlmis_res.mislineC();
                e.read(buff);
                misline.Add(e);
            }
            return this;
        }

    // 一条副本任务线
    public class mislineC
    {
        /// <summary>
        /// By their bit widths, lineid ranges 0–255 and lmisid ranges 0–65535.
        /// </summary>
        public uint lineid;
        public uint lmisid;

        public void read(BitsArray buff)
        {
            lineid = buff.read_uint(8);
            lmisid = buff.read_uint(16);
        }
    }
    }
}
