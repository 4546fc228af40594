/*
 * Keeps one PostgreSQL connection, opened from the settings in SharedInformation, and runs SQL on
 * it either as plain text or with named parameters. AddBindInfo stores the binds of a SqlBuilder,
 * and each later BindMode call attaches them to its command until the next AddBindInfo replaces
 * them, while NoBindMode ignores them. Npgsql errors raised while executing come back as
 * DataAccessBaseException carrying the SQL text, and Dispose closes the connection.
 */
using System;
using System.Collections.Generic;

using Npgsql;

using Norroto.West.Core.DataAccess;
using Norroto.West.Core.EnumType;
using Norroto.West.Core.Exceptions;
using Norroto.West.Postgres;

using Norroto.ImpMasterBat.Smartcat.MyApplication;

namespace Norroto.ImpMasterBat.Smartcat.DataAccess
{
    /// <summary>
    /// PostgreSQL用データベース操作クラス
    /// </summary>
    public class MyPostgresManager : IDisposable
    {
        private NpgsqlConnection _connection;

        /// <summary>
        /// Starts empty, so a BindMode call made before any AddBindInfo runs with no parameters.
        /// </summary>
        private IDictionary<string, object> _binds = new Dictionary<string, object>();

        /// <summary>
        /// SharedInformationのＤＢ設定で接続する
        /// </summary>
        public MyPostgresManager(SharedInformation sInfo)
        {
            NpgsqlConnectionStringBuilder csb = new NpgsqlConnectionStringBuilder();
            csb.Host = sInfo.DbAddress;
            // int.Parse throws when DbPort is null or not a whole number, before any connection is
            // tried.
            csb.Port = int.Parse(sInfo.DbPort);
            csb.Database = sInfo.DbName;
            csb.Username = sInfo.DbUserName;
            csb.Password = sInfo.DbPassWord;
            _connection = new NpgsqlConnection(csb.ConnectionString);
            // Opened at once, so a bad host, port or password throws from the constructor rather
            // than from the first query.
            _connection.Open();
        }

        /// <summary>
        /// 次のBindModeの実行で使うバインド値を設定する
        /// </summary>
        public void AddBindInfo(SqlBuilder sqlBld)
        {
            // The copy takes the entries as they are now, so later changes to the builder do not
            // reach these binds, and they are not cleared after a run.
            _binds = new Dictionary<string, object>(sqlBld.Binds);
        }

        public int ExecuteNonQuery(string sql, DbExecuteMode mode)
        {
            using (NpgsqlCommand cmd = CreateCommand(sql, mode))
            {
                try
                {
                    return cmd.ExecuteNonQuery();
                }
                catch (NpgsqlException ex)
                {
                    throw new DataAccessBaseException(ex.Message, sql, ex);
                }
            }
        }

        public DataReaderPostgres ExecuteReader(string sql, DbExecuteMode mode)
        {
            NpgsqlCommand cmd = CreateCommand(sql, mode);
            try
            {
                // Npgsql allows one open reader per connection, so the caller must dispose the
                // returned reader before running another command here.
                return new DataReaderPostgres(cmd.ExecuteReader());
            }
            catch (NpgsqlException ex)
            {
                throw new DataAccessBaseException(ex.Message, sql, ex);
            }
        }

        private NpgsqlCommand CreateCommand(string sql, DbExecuteMode mode)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, _connection);
            if (mode == DbExecuteMode.BindMode)
            {
                foreach (KeyValuePair<string, object> bind in _binds)
                {
                    cmd.Parameters.AddWithValue(bind.Key, bind.Value);
                }
            }
            return cmd;
        }

        public void Dispose()
        {
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
        }
    }
}
