/*
 * Appends one line per message, stamped with the local time and a level tag, to the log file. Each
 * call opens, writes and closes the file, so there is nothing to dispose.
 */
using System;
using System.IO;

namespace Norroto.ImpMasterBat.Smartcat.Logger
{
    /// <summary>
    /// ログ出力クラス。exeと同じフォルダのImpMasterBat.logに追記する
    /// </summary>
    public class LogWriterUtility
    {
        public static void LogError(string msg)
        {
            Write("ERROR", msg);
        }

        public static void LogWarn(string msg)
        {
            Write("WARN", msg);
        }

        public static void LogInfo(string msg)
        {
            Write("INFO", msg);
        }

        private static void Write(string level, string msg)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImpMasterBat.log");
            // The "/" in the format is replaced by the current culture's date separator.
            File.AppendAllText(path, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " [" + level + "] " + msg + Environment.NewLine);
        }
    }
}
