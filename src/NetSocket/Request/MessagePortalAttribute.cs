/*
 * Attribute that tags a message class with a numeric id. It is not inherited, so each subclass
 * needs its own.
 */
using System;

namespace NetSocket.Request
{
    // 消息编号：收到的帧按此编号找到它的类
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class MessagePortalAttribute : Attribute
    {
        public uint msg_id;

        public MessagePortalAttribute(uint id)
        {
            msg_id = id;
        }
    }
}
