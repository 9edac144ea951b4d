/*
 * Small disk and memory helpers: two file writers that create a missing parent directory first and
 * log failures instead of throwing, and a garbage collection call driven by bit flags.
 */
using System;
using System.IO;
using System.Runtime;
using Mogo.Util;

/// <summary>
/// 杂项工具：写本地文件、垃圾回收。
/// </summary>
public class UtilityTools
{
    /// <summary>写入整个文件（目录不存在时创建），成功返回 true。</summary>
    public static bool WriteFileToDisk(string path, byte[] bytes)
    {
        try
        {
            // GetDirectoryName gives null or empty for a bare file name or a root path, and the
            // check then skips directory creation.
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(path, bytes);
            return true;
        }
        catch (Exception ex)
        {
            LoggerHelper.Except(ex, "WriteFileToDisk " + path);
            return false;
        }
    }

    /// <summary>在文件末尾追加文本（目录不存在时创建）。</summary>
    public static void AppendTextToDisk(string path, string text)
    {
        try
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // AppendAllText creates the file when it is absent; errors are only logged, so the
            // caller gets no sign of a failed write.
            File.AppendAllText(path, text);
        }
        catch (Exception ex)
        {
            LoggerHelper.Except(ex, "AppendTextToDisk " + path);
        }
    }

    /// <summary>
    /// 垃圾回收，mode 为标记位（见 GCMode / CleanMode）：
    /// 1 回收一次，2 等待终结器后再回收，4 同时整理大对象堆。
    /// </summary>
    public static void GarbageCollect(int mode = GCMode.Bylevel)
    {
        if ((mode & 4) != 0)
        {
            // CompactOnce takes effect at the next blocking full collection, which the GC.Collect
            // below forces; mode 6, for example, sets compaction, collects, waits for finalizers
            // and collects again.
            GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
        }
        if ((mode & 1) != 0 || (mode & 4) != 0)
        {
            GC.Collect();
        }
        if ((mode & 2) != 0)
        {
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
