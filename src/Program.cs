/*
 * Reads the database settings from the XML config file, stops unless the type is PostgreSQL, opens
 * the connection into SharedInformation and logs a summary of the master import status. GetSummary
 * reads three status records through PgEntityManagerPub and joins them into titled sections, and
 * MstSummary formats the two records of the same shape. Every exception on the way is caught in
 * Main and logged, so the process ends normally.
 */
using System;
using System.Xml.Linq;

using Norroto.ImpMasterBat.Smartcat.DataAccess;
using Norroto.ImpMasterBat.Smartcat.Entity;
using Norroto.ImpMasterBat.Smartcat.Manager.DatabaseEntityManagerBase;
using Norroto.ImpMasterBat.Smartcat.MyApplication;
using Norroto.ImpMasterBat.Smartcat.Utility;

namespace Norroto.ImpMasterBat.Smartcat
{
    /// <summary>
    /// マスタ一括取込み状況を表示する
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            SharedInformation sInfo = new SharedInformation();
            try
            {
                ReadConfig(sInfo, sInfo.GetAppConfigFilePath());
                // An empty DbType, like any other value that is not PostgreSQL, ends the run here
                // after logging, before any connection is tried.
                if (!sInfo.IsPostgres)
                {
                    LogMessageUtility.ErrorMessage("ＤＢ種別 " + sInfo.DbType + " には対応していません");
                    return;
                }
                sInfo.MyPostgres = new MyPostgresManager(sInfo);
                LogMessageUtility.InfoMessage(GetSummary(sInfo));
            }
            catch (Exception ex)
            {
                // GetBaseExceptionInfo lists the whole chain of inner exceptions, outermost first,
                // as its tests show.
                LogMessageUtility.ErrorMessage(LogMessageUtility.GetBaseExceptionInfo(ex));
            }
        }

        /// <summary>
        /// 設定ファイルのＤＢ設定を読み込む
        /// </summary>
        internal static void ReadConfig(SharedInformation sInfo, string path)
        {
            // Load throws on a missing file or bad XML, but an absent element casts to null
            // instead of throwing, so a missing DbPort only fails later in int.Parse.
            XElement config = XDocument.Load(path).Root;
            sInfo.DbType = (string)config.Element("DbType");
            sInfo.DbAddress = (string)config.Element("DbAddress");
            sInfo.DbPort = (string)config.Element("DbPort");
            sInfo.DbName = (string)config.Element("DbName");
            sInfo.DbUserName = (string)config.Element("DbUserName");
            sInfo.DbPassWord = (string)config.Element("DbPassWord");
            // The tests show a PathUserSetting value replacing the default data root, with its
            // trailing backslashes dropped.
            sInfo.PathUserSetting = (string)config.Element("PathUserSetting");
        }

        /// <summary>
        /// 一括取込みサマリを作成する
        /// </summary>
        internal static string GetSummary(SharedInformation sInfo)
        {
            using (PgEntityManagerPub manager = new PgEntityManagerPub(sInfo))
            {
                SiwakeTorikomi siwake = manager.GetMSiwakeCountEntitys();
                MstTorikomi eigyo = manager.GetMEigyoshoEntitys();
                MstTorikomi siwakeExp = manager.GetMSiwakeExpEntitys();
                // MstSummary already ends with a newline, so the extra one after the first
                // MstSummary makes the blank line between the last two sections, and the whole
                // text ends with a single newline.
                return "[ 仕訳マスタ ]" + Environment.NewLine
                    + "取込日時: " + siwake.TorikomiDate + Environment.NewLine
                    + "検証日時: " + siwake.AcceptDate + Environment.NewLine
                    + "郵便番号別: " + siwake.KensuSwkToString + " 件" + Environment.NewLine
                    + "サービスレベル: " + siwake.KensuSvlToString + " 件" + Environment.NewLine
                    + "JISコード５桁: " + siwake.KensuJisToString + " 件" + Environment.NewLine
                    + "マトリックス: " + siwake.KensuMtrxToString + " 件" + Environment.NewLine
                    + Environment.NewLine
                    + "[ 営業所マスタ ]" + Environment.NewLine
                    + MstSummary(eigyo) + Environment.NewLine
                    + "[ 仕訳用郵便番号マスタ(EXP) ]" + Environment.NewLine
                    + MstSummary(siwakeExp);
            }
        }

        private static string MstSummary(MstTorikomi mst)
        {
            // decimal.ToString uses the current culture, so a count of 2 prints as "件数: 2 件".
            return "取込日時: " + mst.TorikomiDate + Environment.NewLine
                + "検証日時: " + mst.AcceptDate + Environment.NewLine
                + "件数: " + mst.KensuToString + " 件" + Environment.NewLine;
        }
    }
}
