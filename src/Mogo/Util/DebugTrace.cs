/*
 * Sends messages to the Unity console at a level picked by number, and fills %s placeholders in a
 * format string with arguments from left to right.
 */
using System.Text;

namespace Mogo.Util
{
    /// <summary>
    /// 调试输出与文本格式化：Printf 把格式串里的 %s 依次替换为参数。
    /// </summary>
    public class DebugTrace
    {
        public static void Log(object msg)
        {
            UnityEngine.Debug.Log(msg);
        }

        /// <summary>按级别输出：1 信息，2 警告，3 及以上错误。</summary>
        public static void add(int level, string msg)
        {
            // Levels 3 and up log as errors, 2 as a warning, and all others, 0 and negatives
            // included, as plain logs.
            if (level >= 3)
            {
                UnityEngine.Debug.LogError(msg);
            }
            else if (level == 2)
            {
                UnityEngine.Debug.LogWarning(msg);
            }
            else
            {
                UnityEngine.Debug.Log(msg);
            }
        }

        public static string Printf(string format, params string[] args)
        {
            // With no arguments the format comes back unchanged, %s markers and all.
            if (format == null || args == null || args.Length == 0)
            {
                return format;
            }
            StringBuilder sb = new StringBuilder();
            int start = 0;
            int argIdx = 0;
            while (argIdx < args.Length)
            {
                int pos = format.IndexOf("%s", start, System.StringComparison.Ordinal);
                if (pos < 0)
                {
                    break;
                }
                sb.Append(format, start, pos - start);
                sb.Append(args[argIdx]);
                argIdx++;
                // Resumes after the two characters of the %s just replaced.
                start = pos + 2;
            }
            sb.Append(format, start, format.Length - start);
            return sb.ToString();
        }
    }
}
