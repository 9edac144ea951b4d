/*
 * Serializes message 20031. writebyte packs auctp and cid under code 31, then writes a length
 * header followed by the package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 获取玩家的拍卖列表
    [MessagePortalAttribute(20031)]
    public class c2s_get_ply_auc_list : Protocol_base
    {
        public const UInt16 t_msg_type = 20031;
        public uint auctp;
        public int cid;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_ply_auc_list()
            : base()
        {
            msg_type_ = 20031;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("auctp", auctp);
            // cid is a signed int here, not a uint, so it is boxed as int. A negative value passes
            // into the dict unchanged.
            dict.Add("cid", cid);
            byte[] _tmp = Package.ins.pack_type_package(31, dict);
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
