/*
 * Sends a warehouse store or retrieve request. writebyte packs id, npcid, tp and idx under sub-id
 * 76, then writes a type header with the packed length plus 4 and the body. readbyte only returns
 * the instance.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 仓库存取（tp 1 存入, 0 取回）
    [MessagePortalAttribute(20076)]
    public class c2s_trans_repo_itm : Protocol_base
    {
        public const UInt16 t_msg_type = 20076;
        public uint id;
        public uint npcid;
        public uint tp;
        public uint idx;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_trans_repo_itm()
            : base()
        {
            msg_type_ = 20076;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // All four keys go out on every call, so idx and npcid are sent even when the
            // operation does not need them.
            dict.Clear();
            dict.Add("id", id);
            dict.Add("npcid", npcid);
            dict.Add("tp", tp);
            dict.Add("idx", idx);
            // 76 is 20076 minus 20000.
            byte[] _tmp = Package.ins.pack_type_package(76, dict);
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
