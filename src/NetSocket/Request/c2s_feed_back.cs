/*
 * Serializes message 20088, whose only field is a list of questions. Each question is flattened to
 * a dictionary of id and choice, and the whole is packed under command 88.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 提交问答答案
    [MessagePortalAttribute(20088)]
    public class c2s_feed_back : Protocol_base
    {
        public const UInt16 t_msg_type = 20088;
        public List<LuaInterface.msg_ques> ques;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_feed_back()
            : base()
        {
            msg_type_ = 20088;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // A null ques sends an empty dictionary with no ques key. An empty list sends the key
            // with a count of 0.
            if (ques != null)
            {
                List<object> _ques = new List<object>();
                foreach (var e in ques)
                    _ques.Add(new Dictionary<string, object> { { "id", e.id }, { "choice", e.choice } });
                dict.Add("ques", _ques);
            }
            byte[] _tmp = Package.ins.pack_type_package(88, dict);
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
