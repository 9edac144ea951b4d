/*
 * Contract for messages: writebyte yields outgoing bytes, and readbyte fills a message from a bit
 * stream.
 */
namespace NetSocket.Request
{
    // 一条消息：发出时写成帧，收到时从位流读出
    public interface Iclient_requst
    {
        byte[] writebyte();
        Iclient_requst readbyte(BitsArray buff);
    }
}
