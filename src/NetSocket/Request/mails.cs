/*
 * Decodes one mail entry from a bit stream in a fixed order. The order is id, a one-byte type, a
 * one-byte global flag, the title and body strings, the sender id, a flag byte, the time and an
 * 8-bit item count. A bool follows that tells whether an attachment block comes next. The nested
 * itmC reads that block: two 32-bit amounts, then two lists, msg_itm and msg_eqp entries, each
 * preceded by an 8-bit count.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 邮件列表中的一封邮件
    public class mails
    {
        public uint id;
        public uint tp;
        public uint glbmail;
        public string title;
        public string msg;
        public uint frmcid;
        public uint flag;
        public uint tm;
        public uint itms_cnt;
        public mails.itmC itm;

        public void read(BitsArray buff)
        {
            id = buff.read_uint(32);
            tp = buff.read_uint(8);
            glbmail = buff.read_uint(8);
            title = buff.read_str();
            msg = buff.read_str();
            frmcid = buff.read_uint(32);
            flag = buff.read_uint(8);
            tm = buff.read_uint(32);
            itms_cnt = buff.read_uint(8);
            // When the flag is false, itm is not assigned. It stays null on a new object, but
            // keeps a previous attachment if read runs again on the same instance.
            if (buff.read_bool())
            {
                itm = new mails.itmC();
                itm.read(buff);
            }
        }

        // 邮件附件
        public class itmC
        {
            public uint bndyb;
            public uint gld;
            public List<msg_itm> itm;
            public List<msg_eqp> eqp;

            public void read(BitsArray buff)
            {
                uint cnt, i;
                bndyb = buff.read_uint(32);
                gld = buff.read_uint(32);
                itm = new List<msg_itm>();
                // An 8-bit count limits each list to 255 entries. A count of 0 leaves an empty
                // list rather than null.
                cnt = buff.read_uint(8);
                for (i = 0; i < cnt; ++i)
                {
                    msg_itm e = new msg_itm();
                    e.read(buff);
                    itm.Add(e);
                }
                // Both lists are rebuilt on every read, so earlier contents are discarded.
                eqp = new List<msg_eqp>();
                cnt = buff.read_uint(8);
                for (i = 0; i < cnt; ++i)
                {
                    msg_eqp e = new msg_eqp();
                    e.read(buff);
                    eqp.Add(e);
                }
            }
        }
    }
}
