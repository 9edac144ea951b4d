/*
 * Builds message 20100. writebyte adds the recipe id and, when a cost list exists, a list of
 * id/cnt maps built from it. The dict is then packed under code 100 and written after a length
 * header.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 按配方合成物品: recipe 配方, cost_itms 消耗的背包物品(id, cnt)
    [MessagePortalAttribute(20100)]
    public class c2s_itm_merge : Protocol_base
    {
        public const UInt16 t_msg_type = 20100;
        public uint recipe;
        public List<Cross.msg_modcnts> cost_itms;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_itm_merge()
            : base()
        {
            msg_type_ = 20100;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("recipe", recipe);
            // A null cost_itms leaves the "cost_itms" key out of the package entirely. An empty
            // list still adds the key with an empty list.
            if (cost_itms != null)
            {
                // Each msg_modcnts entry becomes its own id/cnt map in list order. Two entries
                // produce a list of two maps, and duplicates are not merged.
                List<object> _cost = new List<object>();
                foreach (var e in cost_itms)
                    _cost.Add(new Dictionary<string, object> { { "id", e.id }, { "cnt", e.cnt } });
                dict.Add("cost_itms", _cost);
            }
            byte[] _tmp = Package.ins.pack_type_package(100, dict);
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
