/*
 * Serializes message 20071 carrying misid. writebyte packs a one-entry dictionary under command 71
 * and puts a 4-byte type header in front of it. readbyte reads nothing and returns the same
 * instance.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 放弃任务
    [MessagePortalAttribute(20071)]
    public class c2s_abord_mis : Protocol_base
    {
        public const UInt16 t_msg_type = 20071;
        public uint misid;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_abord_mis()
            : base()
        {
            msg_type_ = 20071;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // dict is reused by each instance, so it is emptied first; otherwise a second Add of
            // "misid" would throw.
            dict.Clear();
            dict.Add("misid", misid);
            byte[] _tmp = Package.ins.pack_type_package(71, dict);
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
