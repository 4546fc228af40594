namespace Norroto.ImpMasterBat.Smartcat.DataAccess
{
    /// <summary>
    /// Oracle用データベース操作クラス（このプログラムではOracleに接続しない）
    /// </summary>
    public class MyOracleManager
    {
    }
}
