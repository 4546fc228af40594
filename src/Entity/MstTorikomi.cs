namespace Norroto.ImpMasterBat.Smartcat.Entity
{
    /// <summary>
    /// マスタ一括取込み状況
    /// </summary>
    public class MstTorikomi
    {
        /// <summary>
        /// 件数
        /// </summary>
        public decimal Kensu { get; set; }

        public string KensuToString
        {
            get { return Kensu.ToString(); }
            set { Kensu = decimal.Parse(value); }
        }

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
