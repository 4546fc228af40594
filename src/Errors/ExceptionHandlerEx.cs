namespace Norroto.ImpMasterBat.Smartcat.Errors
{
    /// <summary>
    /// 例外処理クラス
    /// </summary>
    public class ExceptionHandlerEx
    {
    }
}
