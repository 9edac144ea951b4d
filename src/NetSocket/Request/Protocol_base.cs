/*
 * Base for all messages. It holds the message type and an output stream, and it builds the two
 * header forms that go in front of frames.
 */
namespace NetSocket.Request
{
    // 所有消息的基类（帧格式见 NetSocket.PkgReader）
    public class Protocol_base : Iclient_requst
    {
        public uint msg_type_;
        public MsgStream ms = new MsgStream();

        public virtual byte[] writebyte()
        {
            // Replaces the stream so a repeated writebyte starts empty. Subclasses call this
            // first.
            ms = new MsgStream();
            return ms.OutByte();
        }

        public virtual Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }

        // 类型包帧头：4 字节，最高位 1，次高位 flag，低 30 位为整帧长度（含帧头）
        public uint make_type_pkg_header(uint len, uint flag)
        {
            if (len > 0x3FFFFFFFu)
                throw new System.ArgumentOutOfRangeException("len");
            // Example: len 20 with flag 1 gives 0xC0000014, and with flag 0 gives 0x80000014.
            return 0x80000000u | ((flag & 1u) << 30) | (len & 0x3FFFFFFFu);
        }

        // rpc 帧头：2 字节，最高位 0，次高位 flag，低 14 位为整帧长度（含帧头）
        public ushort make_rpc_pkg_header(uint len, uint flag)
        {
            if (len > 0x3FFFu)
                throw new System.ArgumentOutOfRangeException("len");
            // Example: len 20 with flag 1 gives 0x4014. The top bit stays 0, unlike in the type
            // header.
            return (ushort)(((flag & 1u) << 14) | (len & 0x3FFFu));
        }
    }
}
