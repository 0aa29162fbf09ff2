/*
 * Detects another running copy by counting processes with the current process's name; that count
 * includes the current process itself, so more than one means another copy is running.
 */
using System.Diagnostics;

namespace Dorbebex.Tools
{
    /// <summary>
    /// アプリケーション構築支援
    /// </summary>
    public class Program
    {
        /// <summary>
        /// 以前のインスタンスが存在しているか否か
        /// </summary>
        /// <returns></returns>
        public static bool PrevInstance()
        {
            string procName = Process.GetCurrentProcess().ProcessName;
            if (Process.GetProcessesByName(procName).Length > 1)
                return true;
            else
                return false;
        }
    }
}
