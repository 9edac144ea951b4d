/*
 * Collects outgoing bytes in a growing memory stream, and OutByte returns a copy of everything
 * written so far. Integers are written high byte first, so WriteBytes((ushort)0x1234) writes 0x12
 * then 0x34. Text is written as raw UTF-8 bytes with no length prefix.
 */
using System.IO;
using System.Text;

namespace NetSocket
{
    // 发送缓冲：按网络字节序（高位在前）写入
    public class MsgStream
    {
        private MemoryStream stream = new MemoryStream();

        public void WriteBytes(byte[] data)
        {
            stream.Write(data, 0, data.Length);
        }

        public void WriteBytes(ushort value)
        {
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }

        public void WriteBytes(uint value)
        {
            stream.WriteByte((byte)(value >> 24));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }

        public void WriteBytesText(string text)
        {
            // Null text writes nothing.
            WriteBytes(Encoding.UTF8.GetBytes(text ?? string.Empty));
        }

        public byte[] OutByte()
        {
            return stream.ToArray();
        }
    }
}
