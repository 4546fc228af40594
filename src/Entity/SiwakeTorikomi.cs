/*
 * Holds the import status of the Siwake masters: four row counts as decimals, the import and
 * verification times as text, and a flag for the CREATE_DATE column. Each ...ToString property
 * shows its count as text and parses text back into the count.
 */
namespace Norroto.ImpMasterBat.Smartcat.Entity
{
    /// <summary>
    /// 仕訳マスタ一括取込み状況
    /// </summary>
    public class SiwakeTorikomi
    {
        /// <summary>
        /// 郵便番号別件数
        /// </summary>
        public decimal KensuSwk { get; set; }

        /// <summary>
        /// サービスレベル件数
        /// </summary>
        public decimal KensuSvl { get; set; }

        /// <summary>
        /// JISコード５桁件数
        /// </summary>
        public decimal KensuJis { get; set; }

        /// <summary>
        /// マトリックス件数
        /// </summary>
        public decimal KensuMtrx { get; set; }

        public string KensuSwkToString
        {
            get { return KensuSwk.ToString(); }
            // decimal.Parse uses the current culture and throws on text that is not a number, so
            // the setter fails on an empty string rather than giving 0.
            set { KensuSwk = decimal.Parse(value); }
        }

        public string KensuSvlToString
        {
            get { return KensuSvl.ToString(); }
            set { KensuSvl = decimal.Parse(value); }
        }

        public string KensuJisToString
        {
            get { return KensuJis.ToString(); }
            set { KensuJis = decimal.Parse(value); }
        }

        public string KensuMtrxToString
        {
            get { return KensuMtrx.ToString(); }
            set { KensuMtrx = decimal.Parse(value); }
        }

        /// <summary>
        /// L_SIWAKE_IMPにCREATE_DATE列があるか
        /// </summary>
        public bool CreateDate { get; set; }

        /// <summary>
        /// 取込日時
        /// </summary>
        public string TorikomiDate { get; set; }

        /// <summary>
        /// 検証日時
        /// </summary>
        public string AcceptDate { get; set; }
    }
}
