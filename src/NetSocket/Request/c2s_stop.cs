/*
 * Builds a stop-movement packet by packing bits rather than going through the dictionary packer.
 * x, y and tm take 32 bits each and face takes 3 bits, 99 bits in all. A one-byte prefix goes
 * before these bits, and the whole body sits behind an RPC header whose length is the body size
 * plus 2. No readbyte override is present here.
 */
using System;
using System.IO;

namespace NetSocket.Request
{
    /// <summary>
    /// 描 述：<c2s_stop> 停止移动：位置（坐标×100）、朝向、时间（毫秒）
    /// </summary>
    [MessagePortalAttribute(60005)]
    public class c2s_stop : Protocol_base
    {
        public const UInt16 t_msg_type = 60005;
        public UInt32 x;
        public UInt32 y;
        public UInt32 face;
        public UInt32 tm;

        public c2s_stop()
            : base()
        {
            msg_type_ = 60005;
        }
        public override byte[] writebyte()
        {
            base.writebyte();

            BitsArray bita = new BitsArray();
            bita.write_uint(x, 32u);
            bita.write_uint(y, 32u);
            // Only 3 bits are reserved for face, so only values 0 to 7 fit.
            bita.write_uint(face, 3u);
            bita.write_uint(tm, 32u);

            // GetBytes(5) returns four bytes and only the first is written, which is 5 on
            // little-endian hosts. pkglen is later reused to hold the whole body.
            MemoryStream outmiss = new MemoryStream(); byte[] pkglen = BitConverter.GetBytes(5);
            outmiss.Write(pkglen, 0, 1);
            outmiss.Write(bita.byte_ary, 0, (int)bita.get_byte_size()); pkglen = outmiss.ToArray();
            // The length covers the prefix byte, the packed bits and 2 more.
            ms.WriteBytes((ushort)make_rpc_pkg_header((uint)(pkglen.Length + 2), 0));
            ms.WriteBytes(pkglen);
            return ms.OutByte();
        }
    }
}
