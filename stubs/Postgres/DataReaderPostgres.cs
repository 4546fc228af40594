// Stand-in for the maker's framework Norroto.West (not to be had): a reader over Npgsql's reader.
using System;
using Npgsql;

namespace Norroto.West.Postgres
{
    public class DataReaderPostgres : IDisposable
    {
        private readonly NpgsqlDataReader _reader;

        public DataReaderPostgres(NpgsqlDataReader reader)
        {
            _reader = reader;
        }

        public bool HasRows
        {
            get { return _reader.HasRows; }
        }

        public bool Read()
        {
            return _reader.Read();
        }

        /// <summary>
        /// 列の値を文字列で返す。NULLは空文字
        /// </summary>
        public string get_ItemStr(string name)
        {
            object value = _reader[name];
            return value is DBNull ? "" : Convert.ToString(value);
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
