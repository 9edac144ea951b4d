/*
 * Packs values into a byte array bit by bit, most significant bit first. bit_size is the write
 * position and read_pos the read position, both sharing one buffer. A writer fills a fresh
 * instance, and get_byte_size reports the bytes used. A reader wraps a copy of received bytes and
 * must read fields back in the same order and widths they were written.
 */
using System;
using System.IO;
using System.Text;

namespace NetSocket.Request
{
    // 位流：按位紧凑写入/读出，高位在前。
    // 数值宽度 1..32 位；int 以补码写入并在读出时按宽度做符号扩展；
    // bool 占 1 位；字符串为 16 位字节数 + UTF-8 字节（每字节 8 位）。
    // 读取越过末尾时抛出 EndOfStreamException（不返回垃圾值），
    // 可选字段应先用 read_bits_available() 判断。
    public class BitsArray
    {
        public byte[] byte_ary;

        private uint bit_size;
        private uint read_pos;

        public BitsArray()
        {
            // Writing starts with 16 bytes, and write_uint grows the array as needed.
            byte_ary = new byte[16];
        }

        public BitsArray(byte[] data)
            : this(data, 0, data.Length)
        {
        }

        public BitsArray(byte[] data, int offset, int count)
        {
            byte_ary = new byte[count];
            Array.Copy(data, offset, byte_ary, 0, count);
            // Every received byte counts as written, so up to seven padding bits at the end remain
            // readable.
            bit_size = (uint)count * 8u;
        }

        public uint get_byte_size()
        {
            // Rounds up to whole bytes: 9 bits use 2 bytes.
            return (bit_size + 7u) / 8u;
        }

        public uint read_bits_available()
        {
            return bit_size - read_pos;
        }

        public void write_uint(uint value, uint bits)
        {
            check_width(bits);
            uint need = (bit_size + bits + 7u) / 8u;
            if (need > byte_ary.Length)
            {
                // Grows to at least twice the old capacity.
                byte[] bigger = new byte[Math.Max(need, (uint)byte_ary.Length * 2u)];
                Array.Copy(byte_ary, bigger, byte_ary.Length);
                byte_ary = bigger;
            }
            for (int i = (int)bits - 1; i >= 0; --i)
            {
                // Each bit is set or cleared explicitly, so earlier contents of the byte cannot
                // show through. Example: writing 5 in 3 bits stores 1, 0, 1 at the next three bit
                // positions.
                if (((value >> i) & 1u) != 0)
                    byte_ary[bit_size >> 3] |= (byte)(0x80 >> (int)(bit_size & 7u));
                else
                    byte_ary[bit_size >> 3] &= (byte)~(0x80 >> (int)(bit_size & 7u));
                ++bit_size;
            }
        }

        public void write_int(int value, uint bits)
        {
            // Only the low bits are kept: -1 written in 4 bits becomes 1111, and read_int(4) turns
            // it back into -1.
            write_uint((uint)value, bits);
        }

        public void write_bool(bool value)
        {
            write_uint(value ? 1u : 0u, 1u);
        }

        public void write_str(string value)
        {
            byte[] b = Encoding.UTF8.GetBytes(value ?? string.Empty);
            // The length prefix is 16 bits, so at most 65535 UTF-8 bytes fit. Null is written as
            // an empty string.
            if (b.Length > 0xFFFF)
                throw new ArgumentOutOfRangeException("value");
            write_uint((uint)b.Length, 16u);
            for (int i = 0; i < b.Length; ++i)
                write_uint(b[i], 8u);
        }

        public uint read_uint(uint bits)
        {
            check_width(bits);
            if (bits > read_bits_available())
                throw new EndOfStreamException("BitsArray: need " + bits + " bits, " + read_bits_available() + " left");
            uint value = 0;
            for (uint i = 0; i < bits; ++i)
            {
                // Takes bit read_pos counting from the top of its byte and shifts it into value
                // from the right.
                value = (value << 1) | (uint)((byte_ary[read_pos >> 3] >> (7 - (int)(read_pos & 7u))) & 1);
                ++read_pos;
            }
            return value;
        }

        public int read_int(uint bits)
        {
            uint value = read_uint(bits);
            // Sign extension: with 4 bits, 1110 (14) has its top bit set, so the upper 28 bits
            // become ones and the result is -2. At 32 bits the value is already full width, and C#
            // would treat a shift by 32 as a shift by 0.
            if (bits < 32u && (value & (1u << (int)(bits - 1u))) != 0)
                value |= ~0u << (int)bits;
            return (int)value;
        }

        public bool read_bool()
        {
            return read_uint(1u) != 0;
        }

        public string read_str()
        {
            uint len = read_uint(16u);
            // The length is checked against the remaining bits before allocating, so a corrupt
            // length throws instead of reading part of a string.
            if (len * 8u > read_bits_available())
                throw new EndOfStreamException("BitsArray: string of " + len + " bytes, " + read_bits_available() + " bits left");
            byte[] b = new byte[len];
            for (uint i = 0; i < len; ++i)
                b[i] = (byte)read_uint(8u);
            return Encoding.UTF8.GetString(b);
        }

        private static void check_width(uint bits)
        {
            if (bits < 1u || bits > 32u)
                throw new ArgumentOutOfRangeException("bits", "width must be 1..32");
        }
    }
}
