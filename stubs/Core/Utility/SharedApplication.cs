// Stand-in for the maker's framework Norroto.West (not to be had): application folder helpers.
using System;

namespace Norroto.West.Core.Utility
{
    public static class SharedApplication
    {
        /// <summary>
        /// ローカルアプリケーションデータフォルダのパス
        /// </summary>
        public static string GetSpFolderLocalApplicationData()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        }
    }
}
