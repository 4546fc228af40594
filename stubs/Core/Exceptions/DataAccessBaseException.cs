// Stand-in for the maker's framework Norroto.West (not to be had): a failed statement with its SQL.
using System;

namespace Norroto.West.Core.Exceptions
{
    public class DataAccessBaseException : Exception
    {
        private readonly string _sql;

        public DataAccessBaseException(string message, string sql, Exception innerException)
            : base(message, innerException)
        {
            _sql = sql;
        }

        /// <summary>
        /// 実行したSQL文
        /// </summary>
        public string ExportSqlString()
        {
            return _sql;
        }
    }
}
