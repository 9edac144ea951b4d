/*
 * Sends message 20048 with no parameters. writebyte packs the empty dict under code 48 and writes
 * the header, carrying the packed length plus 4, and then the bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 获取世界 BOSS 信息
    [MessagePortalAttribute(20048)]
    public class c2s_get_worldboss_info : Protocol_base
    {
        public const UInt16 t_msg_type = 20048;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_worldboss_info()
            : base()
        {
            msg_type_ = 20048;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // No keys are added after Clear, so only an empty package follows the header.
            byte[] _tmp = Package.ins.pack_type_package(48, dict);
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
