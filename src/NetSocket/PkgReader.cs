/*
 * Rebuilds frames from a decrypted byte stream that may arrive split at any point. Push appends
 * the new bytes to an internal buffer and cuts every complete frame off the front. It turns each
 * one into a Frame whose id is this direction's base plus the command byte, then moves any partial
 * frame to the buffer start for the next call. The two bases given to the constructor choose which
 * direction's ids the reader produces.
 */
using System;
using System.Collections.Generic;

namespace NetSocket
{
    // 帧格式（客户端与服务器两个方向相同，整条 TCP 字节流再经 Crypt 加密）：
    //   类型包帧：4 字节帧头（网络字节序）= 1 | flag(1 位) | 整帧长度(30 位，含帧头)，
    //            帧体 = 1 字节命令号 N + Package 编码的值。
    //   rpc 帧：  2 字节帧头（网络字节序）= 0 | flag(1 位) | 整帧长度(14 位，含帧头)，
    //            帧体 = 1 字节命令号 N + BitsArray 位流。
    //   帧头第一个字节的最高位区分两种帧；flag 目前恒为 0。
    // 消息编号：客户端发出的类型包 20000+N、rpc 60000+N；服务器发出的类型包 30000+N、rpc 50000+N
    // （与 rec_rpc_id_defien 一致）。收到的帧按编号找到带 MessagePortalAttribute 的类，用 readbyte 读出帧体。
    public class PkgReader
    {
        public const uint C2S_TYPE_BASE = 20000;
        public const uint C2S_RPC_BASE = 60000;
        public const uint S2C_TYPE_BASE = 30000;
        public const uint S2C_RPC_BASE = 50000;

        public class Frame
        {
            public uint id;
            public byte[] body;
        }

        private uint type_base;
        private uint rpc_base;
        private byte[] buf = new byte[4096];
        private int len;

        public PkgReader(uint type_base, uint rpc_base)
        {
            this.type_base = type_base;
            this.rpc_base = rpc_base;
        }

        // 放入收到（已解密）的字节，取出其中完整的帧
        public List<Frame> Push(byte[] data, int offset, int count)
        {
            if (len + count > buf.Length)
            {
                // The buffer at least doubles when full, so large frames cost few copies, and it
                // never shrinks.
                byte[] bigger = new byte[Math.Max(len + count, buf.Length * 2)];
                Array.Copy(buf, bigger, len);
                buf = bigger;
            }
            Array.Copy(data, offset, buf, len, count);
            len += count;

            List<Frame> frames = new List<Frame>();
            int pos = 0;
            while (len - pos >= 2)
            {
                // Two bytes are enough to tell the frame kind; a type frame then waits until all
                // four header bytes have arrived.
                bool type_pkg = (buf[pos] & 0x80) != 0;
                int head = type_pkg ? 4 : 2;
                if (len - pos < head)
                    break;
                // The mask 0x3F drops the kind bit and the flag bit. Example: the rpc header 0x00
                // 0x05 means a 5-byte frame, with the command byte at offset 2 and a 2-byte body.
                int total = type_pkg
                    ? (((buf[pos] & 0x3F) << 24) | (buf[pos + 1] << 16) | (buf[pos + 2] << 8) | buf[pos + 3])
                    : (((buf[pos] & 0x3F) << 8) | buf[pos + 1]);
                // A length below header plus command byte would never advance pos and would loop
                // forever, so it throws instead.
                if (total < head + 1)
                    throw new FormatException("frame length " + total + " too short");
                if (len - pos < total)
                    break;
                Frame f = new Frame();
                f.id = (type_pkg ? type_base : rpc_base) + buf[pos + head];
                f.body = new byte[total - head - 1];
                Array.Copy(buf, pos + head + 1, f.body, 0, f.body.Length);
                frames.Add(f);
                pos += total;
            }
            // Unconsumed bytes move to the front so the next Push can finish the partial frame.
            Array.Copy(buf, pos, buf, 0, len - pos);
            len -= pos;
            return frames;
        }
    }
}
