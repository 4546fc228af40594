// Stand-in for the maker's framework Norroto.West (not to be had): the base of SharedInformation.
namespace Norroto.West.Core.MyApplication
{
    /// <summary>
    /// システム共有データの基底クラス
    /// </summary>
    public abstract class SharedInformationBase
    {
        /// <summary>
        /// データベース操作クラス
        /// </summary>
        public object MyDatabase { get; set; }

        /// <summary>
        /// 第二データベース操作クラス
        /// </summary>
        public object MyDatabaseSecond { get; set; }

        /// <summary>
        /// 例外処理クラス
        /// </summary>
        public object MyExHandler { get; set; }

        /// <summary>
        /// 共有アプリケーションデータのルートフォルダのパス
        /// </summary>
        public abstract string GetAppDataRoot();

        /// <summary>
        /// ユーザー個別設定ファイル保存先ディレクトリ
        /// </summary>
        public abstract string GetUserSettingPath();
    }
}
