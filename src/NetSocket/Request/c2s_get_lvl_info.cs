/*
 * Emits message 20061 with no parameters. The empty dict is packed under code 61, and the header
 * carries the packed length plus 4, ahead of the bytes.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 获取各副本的进入次数
    [MessagePortalAttribute(20061)]
    public class c2s_get_lvl_info : Protocol_base
    {
        public const UInt16 t_msg_type = 20061;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_lvl_info()
            : base()
        {
            msg_type_ = 20061;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            // Code 61 matches type 20061 minus 20000; changing one without the other would
            // mislabel the package.
            byte[] _tmp = Package.ins.pack_type_package(61, dict);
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
