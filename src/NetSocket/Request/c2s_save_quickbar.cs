/*
 * Sends the quickbar layout. writebyte turns each msg_quickbar into its own dictionary holding
 * pos, linktp and id, and collects those dictionaries in a list under the key "quickbar". It packs
 * the result under sub-id 51 and prefixes the type header, whose length is the packed size plus 4.
 * readbyte reads nothing.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 保存快捷栏：quickbar 为 [{pos, linktp, id}, ...]
    [MessagePortalAttribute(20051)]
    public class c2s_save_quickbar : Protocol_base
    {
        public const UInt16 t_msg_type = 20051;
        public List<msg_quickbar> quickbar;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_save_quickbar()
            : base()
        {
            msg_type_ = 20051;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // A fresh list is built on each call, so entries from earlier sends never carry over.
            List<object> lst = new List<object>();
            // A null quickbar still produces the key, holding an empty list. For example, two
            // entries yield a list of two three-key dictionaries.
            if (quickbar != null)
            {
                foreach (msg_quickbar q in quickbar)
                {
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    d.Add("pos", q.pos);
                    d.Add("linktp", q.linktp);
                    d.Add("id", q.id);
                    lst.Add(d);
                }
            }
            dict.Add("quickbar", lst);
            // 51 is 20051 minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(51, dict);
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            ms.WriteBytes(_tmp);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }
}
