/*
 * Serializes message 20081. writebyte places tp and par in the cleared dict, packs them under code
 * 81 and writes a length header and the package.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 投资（tp 1 周卡投资, 2 领周卡, 3 等级投资, 4 领等级投资, 5 棋盘）
    [MessagePortalAttribute(20081)]
    public class c2s_invest : Protocol_base
    {
        public const UInt16 t_msg_type = 20081;
        public uint tp;
        public uint par;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_invest()
            : base()
        {
            msg_type_ = 20081;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Clear();
            dict.Add("tp", tp);
            // par is sent for every tp as a plain uint; how it is read depends on tp and is not
            // checked here.
            dict.Add("par", par);
            byte[] _tmp = Package.ins.pack_type_package(81, dict);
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
