/*
 * Writes messages to the Unity console with a [DEBUG], [INFO], [WARNING], [ERROR] or [EXCEPT]
 * prefix. Every method but Except formats through withStack, which turns null into "null" and can
 * add the current stack trace. Errors add the stack by default; the other levels don't.
 */
using System;

namespace Mogo.Util
{
    /// <summary>
    /// 日志输出：按级别写到引擎控制台，可附带调用堆栈。
    /// </summary>
    public class LoggerHelper
    {
        private static string withStack(object message, bool isShowStack)
        {
            string text = message == null ? "null" : message.ToString();
            if (isShowStack)
            {
                // Environment.StackTrace is the call stack at this point, so it includes withStack
                // and the logging method.
                text += "\n" + Environment.StackTrace;
            }
            return text;
        }

        public static void Debug(object message, bool isShowStack = false)
        {
            UnityEngine.Debug.Log("[DEBUG] " + withStack(message, isShowStack));
        }

        public static void Info(object message, bool isShowStack = false)
        {
            UnityEngine.Debug.Log("[INFO] " + withStack(message, isShowStack));
        }

        public static void Warning(object message, bool isShowStack = false)
        {
            UnityEngine.Debug.LogWarning("[WARNING] " + withStack(message, isShowStack));
        }

        /// <summary>
        /// Unlike the other levels, errors include the stack trace unless the caller turns it off.
        /// </summary>
        public static void Error(object message, bool isShowStack = true)
        {
            UnityEngine.Debug.LogError("[ERROR] " + withStack(message, isShowStack));
        }

        public static void Except(Exception ex, object message = null)
        {
            // An optional message goes on its own line ahead of the exception text.
            string text = message == null ? string.Empty : message + "\n";
            UnityEngine.Debug.LogError("[EXCEPT] " + text + ex);
        }
    }
}
