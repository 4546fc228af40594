// Stand-in for the maker's framework Norroto.West (not to be had): builds SQL text and its binds.
using System;
using System.Collections.Generic;
using System.Text;

namespace Norroto.West.Core.DataAccess
{
    public class SqlBuilder
    {
        private readonly StringBuilder _sql = new StringBuilder();
        private readonly Dictionary<string, object> _binds = new Dictionary<string, object>();

        /// <summary>
        /// バインド名と値
        /// </summary>
        public IDictionary<string, object> Binds
        {
            get { return _binds; }
        }

        public void Clear()
        {
            _sql.Clear();
            _binds.Clear();
        }

        public void AddSqlLine(string sql)
        {
            _sql.AppendLine(sql);
        }

        /// <summary>
        /// sqlの後にバインド名を付けた行を追加する。skipIfNullがTrueで値がNothingの場合は行を追加しない
        /// </summary>
        public void AddSqlBind(string sql, string bindName, object value, bool skipIfNull)
        {
            if (value == null && skipIfNull) return;
            AddSqlLine(sql + bindName);
            _binds[bindName] = value ?? DBNull.Value;
        }

        public string ToSql()
        {
            return _sql.ToString();
        }
    }
}
