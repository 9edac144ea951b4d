/*
 * Keeps a list of one-argument handlers per event name: AddListener and RemoveListener combine
 * delegates in a static table, and Broadcast invokes whatever is stored for the name.
 */
using System;
using System.Collections.Generic;

namespace Welrovo.Game
{
    /// <summary>
    /// 带一个参数的消息分发：按事件名登记监听，广播时依次调用。
    /// </summary>
    public class Messenger<T>
    {
        /// <summary>
        /// Static inside a generic class, so Messenger&lt;int&gt; and Messenger&lt;string&gt; keep
        /// separate tables even for the same event name.
        /// </summary>
        private static readonly Dictionary<string, Action<T>> eventTable = new Dictionary<string, Action<T>>();

        public static void AddListener(string eventType, Action<T> handler)
        {
            Action<T> current;
            eventTable.TryGetValue(eventType, out current);
            // A missing key leaves current null, and null + handler is just handler; adding the
            // same handler twice makes it run twice per broadcast.
            eventTable[eventType] = current + handler;
        }

        public static void RemoveListener(string eventType, Action<T> handler)
        {
            Action<T> current;
            if (!eventTable.TryGetValue(eventType, out current))
            {
                return;
            }
            current -= handler;
            if (current == null)
            {
                eventTable.Remove(eventType);
            }
            else
            {
                eventTable[eventType] = current;
            }
        }

        public static void Broadcast(string eventType, T arg)
        {
            Action<T> current;
            if (eventTable.TryGetValue(eventType, out current) && current != null)
            {
                current(arg);
            }
        }
    }
}
