/*
 * Decodes one mail as header fields in a fixed order, then an optional attachment. After the base
 * part it reads id, glbmail, title, msg, frmcid, frmnm, flag and tm. A presence bit follows, and
 * only a set bit makes it build an itmC and fill it through itmC.read.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 邮件内容
    [MessagePortalAttribute(50153)]
    public class s2c_get_mail : Protocol_base
    {
        public const ushort t_msg_type = (ushort)50153;

        public uint id;
        public uint glbmail;
        public string title;
        public string msg;
        public uint frmcid;
        public string frmnm;
        public uint flag;
        public uint tm;
        public s2c_get_mail.itmC itm;

        public s2c_get_mail()
        {
            msg_type_ = 50153;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            id = buff.read_uint(32);
            glbmail = buff.read_uint(8);
            title = buff.read_str();
            msg = buff.read_str();
            frmcid = buff.read_uint(32);
            frmnm = buff.read_str();
            flag = buff.read_uint(8);
            tm = buff.read_uint(32);
            // When the bit is false, itm keeps its prior value, which is null on a fresh instance,
            // so callers must check it before use.
            if (buff.read_bool())
            {
                itm = new s2c_get_mail.itmC();
                itm.read(buff);
            }
            return this;
        }

    // 附件中的一种道具
    public class itmCC
    {
        public uint id;
        public uint cnt;
    }

    // 附件中的一件装备
    public class eqpC
    {
        public uint id;
        public uint flvl;
    }

    // 邮件附件
    public class itmC
    {
        public uint bndyb;
        public uint gld;
        public List<itmCC> itm;
        public List<eqpC> eqp;

        /// <summary>
        /// Reads bndyb and gld as 32-bit values, then an 8-bit item count with a 16-bit id and a
        /// 16-bit cnt per item, then an 8-bit equipment count with a 16-bit id and an 8-bit flvl
        /// per entry. Each item costs 32 bits and each equipment entry 24.
        /// </summary>
        public void read(BitsArray buff)
        {
            uint cnt, i;
            bndyb = buff.read_uint(32);
            gld = buff.read_uint(32);
            itm = new List<itmCC>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                itmCC e = new itmCC();
                e.id = buff.read_uint(16);
                e.cnt = buff.read_uint(16);
                itm.Add(e);
            }
            eqp = new List<eqpC>();
            cnt = buff.read_uint(8);
            for (i = 0; i < cnt; ++i)
            {
                eqpC e = new eqpC();
                e.id = buff.read_uint(16);
                e.flvl = buff.read_uint(8);
                eqp.Add(e);
            }
        }
    }
    }
}
