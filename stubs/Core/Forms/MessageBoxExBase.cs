// Stand-in for the maker's framework Norroto.West (not to be had): message boxes over Windows Forms.
using System.Windows.Forms;

namespace Norroto.West.Core.Forms
{
    public class MessageBoxExBase
    {
        public static DialogResult ShowError(string msg)
        {
            return MessageBox.Show(msg, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowWarning(string msg)
        {
            return MessageBox.Show(msg, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static DialogResult ShowInformation(string msg)
        {
            return MessageBox.Show(msg, "情報", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
