// Stand-in for the maker's framework Norroto.West (not to be had): how a statement is executed.
namespace Norroto.West.Core.EnumType
{
    public enum DbExecuteMode
    {
        /// <summary>
        /// AddBindInfoで渡されたバインド値をパラメータとして使う
        /// </summary>
        BindMode,
        /// <summary>
        /// バインド値を使わない
        /// </summary>
        NoBindMode
    }
}
