using System.Text;

using Norroto.West.Core.Exceptions;
using Norroto.West.Core.Forms;

using Norroto.ImpMasterBat.Smartcat.Logger;



namespace Norroto.ImpMasterBat.Smartcat.Utility
{
    /// <summary>
    /// ログメッセージ共通クラス
    /// </summary>
    /// <remarks></remarks>
    public class LogMessageUtility
    {
        /// <summary>
        /// エラーメッセージをログ出力＆Box表示する
        /// </summary>
        /// <remarks></remarks>
        public static void ErrorMessage(string msg, bool display = true)
        {
            // The message is logged before the display check, so it is logged even when display is
            // false.
            LogWriterUtility.LogError(msg);

            if (!display) return;

            MessageBoxExBase.ShowError(msg);
        }

        /// <summary>
        /// 警告メッセージをログ出力＆Box表示する
        /// </summary>
        /// <remarks></remarks>
        public static void WarnMessage(string msg, bool display = true)
        {
            LogWriterUtility.LogWarn(msg);

            if (!display) return;

            MessageBoxExBase.ShowWarning(msg);
        }

        /// <summary>
        /// 情報メッセージをログ出力＆Box表示する
        /// </summary>
        /// <remarks></remarks>
        public static void InfoMessage(string msg, bool display = true)
        {
            LogWriterUtility.LogInfo(msg);

            if (!display) return;

            MessageBoxExBase.ShowInformation(msg);
        }

        /// <summary>
        /// 処理中メッセージを表示する
        /// </summary>
        /// <returns>メッセージ</returns>
        /// <remarks></remarks>
        public static string Processing(int now, int max)
        {
            // For example, 3 and 10 give "3 / 10 処理中です".
            return now + " / " + max + " 処理中です";
        }

        /// <summary>
        /// システム定義のエラーメッセージの表示向け情報を作成します
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public static string GetBaseExceptionInfo(System.Exception ex, string msg = "")
        {
            // Any msg passed in becomes the opening text of the result.
            StringBuilder sb = new StringBuilder(msg);

            sb.AppendLine("[ システム定義のエラーメッセージ ]");
            sb.AppendLine(ex.Message);
            sb.AppendLine();

            sb.AppendLine("[ トレース情報 ]");
            // The trace is split on CRLF only, and each frame is trimmed before it is added; an exception that was never thrown has none.
            string[] aryTraceLines = System.Text.RegularExpressions.Regex.Split(ex.StackTrace ?? string.Empty, "\r\n");
            for (int i = 0; i <= aryTraceLines.Length - 1; i++)
            {
                sb.AppendLine(aryTraceLines[i].Trim());
            }
            sb.AppendLine();

            // Data-access exceptions also add their SQL text to the result.
            if (ex is DataAccessBaseException daEx)
            {
                sb.AppendLine(daEx.ExportSqlString());
            }

            if (ex.InnerException != null)
            {
                sb.AppendLine("--------------------------------------------------------------------------------------");
                sb.AppendLine();
                sb.AppendLine();
                // Inner exceptions are handled by recursion, each block appended once after this one.
                sb.Append(GetBaseExceptionInfo(ex.InnerException));
            }
            return sb.ToString();
        }
    }
}
