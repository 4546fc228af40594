/*
 * Reads import-log and master-table status from PostgreSQL for summary output, and can run a plain
 * SQL statement. Each instance holds a SharedInformation and a MyPostgresManager set at
 * construction, and every query goes through MyDatabase. Each query is built with SqlBuilder,
 * registered with AddBindInfo, and then run with ExecuteReader in BindMode. The log readers rank a
 * log table newest first and return fields of its top row as strings. The status methods fill an
 * entity from the newest log row plus COUNT and MAX queries over master tables. Dispose nulls both
 * references, so any query method called afterwards throws NullReferenceException.
 */
using System;
using System.Collections.Generic;

using Microsoft.VisualBasic;

using Norroto.West.Core.DataAccess;
using Norroto.West.Core.EnumType;
using Norroto.West.Postgres;

using Norroto.ImpMasterBat.Smartcat.DataAccess;

using Norroto.ImpMasterBat.Smartcat.Entity;

namespace Norroto.ImpMasterBat.Smartcat.Manager.DatabaseEntityManagerBase
{
    /// <summary>
    /// Entityのリスト化メインクラス
    /// </summary>
    public class PgEntityManagerPub : IDisposable
    {
        #region 【使用共有変数】

        //--------------------------------------------------------------------------
        // Common variables and ready to use instances
        // 使用共有変数 ＆ 利用準備済みインスタンス
        //--------------------------------------------------------------------------
        /// <summary>
        ///システム共有データ操作用メソッド群ラッパークラスを外部から設定。
        /// <paramref name="sInfo"/>と_sharedInfo間でデータの受け渡しを行う
        /// </summary>
        Norroto.ImpMasterBat.Smartcat.MyApplication.SharedInformation _sharedInfo;

        /// <summary>
        /// データベース操作クラスへの参照を保持
        /// </summary>
        MyPostgresManager _myDatabase;

        /// <summary>
        /// Takes the database manager from sInfo.MyPostgres, so this instance and sInfo share one
        /// manager object, and Dispose here disposes that same object; a null sInfo throws
        /// NullReferenceException.
        /// </summary>
        public PgEntityManagerPub(Norroto.ImpMasterBat.Smartcat.MyApplication.SharedInformation sInfo)
        {
            this._sharedInfo = sInfo;
            this._myDatabase = sInfo.MyPostgres;
        }

        /// <summary>
        /// データベース操作クラスを外部から設定。
        /// <paramref name="sInfo"/>と引数の<paramref name="db"/>間でデータの受け渡しを行う
        /// </summary>
        /// <param name="db"></param>
        public PgEntityManagerPub(Norroto.ImpMasterBat.Smartcat.MyApplication.SharedInformation sInfo, MyPostgresManager db)
        {
            // The manager comes from db rather than from sInfo, so queries may run on a different
            // connection object than sInfo.MyPostgres.
            this._sharedInfo = sInfo;
            this._myDatabase = db;
        }

        /// <summary>
        ///システム共有データ操作用メソッド群ラッパークラスを返す。
        /// <paramref name="_sharedInfo"/>
        /// </summary>
        /// <value></value>
        public Norroto.ImpMasterBat.Smartcat.MyApplication.SharedInformation SharedInfo
        {
            get { return this._sharedInfo; }
        }

        /// <summary>
        ///データベース操作クラスを返す。
        /// <paramref name="_myDatabase"/>
        /// </summary>
        /// <value></value>
        public MyPostgresManager MyDatabase
        {
            get { return this._myDatabase; }
        }

        /// <summary>
        /// マネージャクラスが参照しているSharedInformationをNothingにする
        /// </summary>
        public void Dispose()
        {
            this._sharedInfo = null;

            // The null check lets Dispose be called more than once: later calls find _myDatabase
            // null and only clear _sharedInfo again.
            if (_myDatabase != null)
            {
                _myDatabase.Dispose();
                _myDatabase = null;
            }
        }

        #endregion 【使用共有変数】

        //--------------------------------------------------------------------------
        // Common method related to the stored procedure execution
        // ストアドプロシージャ実行に関する共通メソッド
        //--------------------------------------------------------------------------
        #region 【ストアドプロシージャ実行に関する共通メソッド】

        /// <summary>
        /// SQL文を実行するのみ。
        /// </summary>
        public void ExecuteSql(string sql)
        {
            // Unlike the readers below, this does not call AddBindInfo first and runs the text in
            // NoBindMode, so any parameters must already be written into sql.
            this.MyDatabase.ExecuteNonQuery(sql, DbExecuteMode.NoBindMode);

        }

        #endregion // 【ストアドプロシージャ実行に関する共通メソッド】

        //--------------------------------------------------------------------------
        // General-purpose method
        // 汎用メソッド
        //--------------------------------------------------------------------------
        #region 【汎用メソッド】

        /// <summary>
        /// マスタ一括取込ログNo1Entityリストを取得
        /// </summary>
        public List<string> ReadSiwakeLogEntitys(decimal limit)
        {
            // A limit of -1 is mapped to null and reaches AddSqlBind as null; every other value,
            // including 0 or other negatives, is bound as given to :P_ROW_NO.
            decimal? nullableLimit = null;
            if (limit != -1)
            {
                nullableLimit = limit;
            }

            SqlBuilder sqlBld = new SqlBuilder();
            var list = new List<string>();


            sqlBld.AddSqlLine("Select SBQ.*");
            sqlBld.AddSqlLine("  From");
            sqlBld.AddSqlLine("(" );
            sqlBld.AddSqlLine("Select SWI.*");
            // ROW_NO 1 is the row with the latest TORIKOMI_DATE, and TORIKOMI_TIME breaks ties on
            // the same date; with limit 3 the query returns ROW_NO 1 to 3, newest first.
            sqlBld.AddSqlLine("      ,Row_Number() Over (Order By TORIKOMI_DATE Desc, TORIKOMI_TIME Desc) As ROW_NO");
            sqlBld.AddSqlLine("  From L_SIWAKE_IMP SWI");
            sqlBld.AddSqlLine(") SBQ");
            // Because the filter starts with a constant-true Where, the And line can be added or
            // left out without changing the rest of the statement.
            sqlBld.AddSqlLine(" Where 1 = 1");
            sqlBld.AddSqlBind("   And SBQ.ROW_NO <= ",":P_ROW_NO", nullableLimit, true);
            sqlBld.AddSqlLine(" Order By");
            sqlBld.AddSqlLine("       SBQ.ROW_NO");

            // The bind info is registered before ExecuteReader so that BindMode receives the
            // :P_ROW_NO value held in sqlBld.
            MyDatabase.AddBindInfo(sqlBld);
            DataReaderPostgres drRecords = MyDatabase.ExecuteReader(sqlBld.ToSql(),DbExecuteMode.BindMode);
            using (drRecords)
            {
                // An empty log table yields null, not an empty list, so callers must test for null
                // before indexing.
                if (!drRecords.HasRows)
                {
                    return null;
                }

                // Only the first row, ROW_NO 1, is read; a limit above 1 changes how many rows the
                // query returns but not what this method returns.
                drRecords.Read();
                string logString;
                // Element 0 joins date and time with one space: if TORIKOMI_DATE reads D and
                // TORIKOMI_TIME reads T, the entry is "D T". The list then holds five entries in
                // fixed order: date-time, then the SWK, SVL, JIS and MTRX counts.
                logString = drRecords.get_ItemStr("TORIKOMI_DATE") + " " + drRecords.get_ItemStr("TORIKOMI_TIME");
                list.Add(logString);

                logString = drRecords.get_ItemStr("TORIKOMI_KENSU_SWK");
                list.Add(logString);

                logString = drRecords.get_ItemStr("TORIKOMI_KENSU_SVL");
                list.Add(logString);

                logString = drRecords.get_ItemStr("TORIKOMI_KENSU_JIS");
                list.Add(logString);

                logString = drRecords.get_ItemStr("TORIKOMI_KENSU_MTRX");
                list.Add(logString);

            }
            return list;
        }
            /// <summary>
            /// サービスマスタログNo1
            /// </summary>
            public List<string> ReadEigyoLogEntitys(decimal limit)
            {
                // Same -1 rule and newest-first ranking as ReadSiwakeLogEntitys, but applied to
                // L_EIGYO_MST_IMP.
                decimal? nullableLimit = null;
                if (limit != -1)
                {
                    nullableLimit = limit;
                }

                SqlBuilder sqlBld = new SqlBuilder();
                var list = new List<string>();


                sqlBld.AddSqlLine("Select SBQ.*");
                sqlBld.AddSqlLine("  From");
                sqlBld.AddSqlLine("(");
                sqlBld.AddSqlLine("Select SWI.*");
                sqlBld.AddSqlLine("      ,Row_Number() Over (Order By TORIKOMI_DATE Desc, TORIKOMI_TIME Desc) As ROW_NO");
                sqlBld.AddSqlLine("  From L_EIGYO_MST_IMP SWI");
                sqlBld.AddSqlLine(") SBQ");
                sqlBld.AddSqlLine(" Where 1 = 1");
                sqlBld.AddSqlBind("   And SBQ.ROW_NO <= ", ":P_ROW_NO", nullableLimit, true);
                sqlBld.AddSqlLine(" Order By");
                sqlBld.AddSqlLine("       SBQ.ROW_NO");

                MyDatabase.AddBindInfo(sqlBld);
                DataReaderPostgres drRecords = MyDatabase.ExecuteReader(sqlBld.ToSql(), DbExecuteMode.BindMode);
                using (drRecords)
                {
                    if (!drRecords.HasRows)
                    {
                        return null;
                    }

                    drRecords.Read();
                    string logString;
                    // The result has two entries, the import date-time and
                    // TORIKOMI_KENSU_EIGYOSHO, or is null when the log is empty.
                    logString = drRecords.get_ItemStr("TORIKOMI_DATE") + " " + drRecords.get_ItemStr("TORIKOMI_TIME");
                    list.Add(logString);

                    logString = drRecords.get_ItemStr("TORIKOMI_KENSU_EIGYOSHO");
                    list.Add(logString);

                }
                return list;
            }


        /// <summary>
        /// マスタ一括取込ログNo2Entityリストを取得
        /// </summary>
        public List<string> ReadSiwakeExpLogEntitys(decimal limit)
        {
            // Same -1 rule and newest-first ranking, but applied to L_SIWAKE_EXP_IMP.
            decimal? nullableLimit = null;
            if (limit != -1)
            {
                nullableLimit = limit;
            }

            SqlBuilder sqlBld = new SqlBuilder();
            var list = new List<string>();


            sqlBld.AddSqlLine("Select SBQ.*");
            sqlBld.AddSqlLine("  From");
            sqlBld.AddSqlLine("(");
            sqlBld.AddSqlLine("Select SWI.*");
            sqlBld.AddSqlLine("      ,Row_Number() Over (Order By TORIKOMI_DATE Desc, TORIKOMI_TIME Desc) As ROW_NO");
            sqlBld.AddSqlLine("  From L_SIWAKE_EXP_IMP SWI");
            sqlBld.AddSqlLine(") SBQ");
            sqlBld.AddSqlLine(" Where 1 = 1");
            sqlBld.AddSqlBind("   And SBQ.ROW_NO <= ", ":P_ROW_NO", nullableLimit, true);
            sqlBld.AddSqlLine(" Order By");
            sqlBld.AddSqlLine("       SBQ.ROW_NO");

            MyDatabase.AddBindInfo(sqlBld);
            DataReaderPostgres drRecords = MyDatabase.ExecuteReader(sqlBld.ToSql(), DbExecuteMode.BindMode);
            using (drRecords)
            {
                if (!drRecords.HasRows)
                {
                    return null;
                }

                drRecords.Read();
                string logString;
                // The result has two entries, the import date-time and TORIKOMI_KENSU_EXP, or is
                // null when the log is empty.
                logString = drRecords.get_ItemStr("TORIKOMI_DATE") + " " + drRecords.get_ItemStr("TORIKOMI_TIME");
                list.Add(logString);

                logString = drRecords.get_ItemStr("TORIKOMI_KENSU_EXP");
                list.Add(logString);

            }
            return list;
        }


        /// <summary>
        /// 一括取込みサマリタイトルシート用各テーブル状況取得
        /// </summary>
        public SiwakeTorikomi GetMSiwakeCountEntitys()
        {
            SqlBuilder sqlBld = new SqlBuilder();
            SiwakeTorikomi mSiwaEnt = new SiwakeTorikomi();
            // The counts start at 0 and keep that value unless a later query assigns the matching
            // ...ToString property.
            mSiwaEnt.KensuSwk  = 0;
            mSiwaEnt.KensuSvl  = 0;
            mSiwaEnt.KensuJis  = 0;
            mSiwaEnt.KensuMtrx = 0;

            // CreateDate records whether L_SIWAKE_IMP has a CREATE_DATE column; the next query
            // decides its value.
            mSiwaEnt.CreateDate = false;

            //判別用情報_スキーマ名取得
            sqlBld.Clear();
            sqlBld.AddSqlLine("Select isc.table_catalog");
            sqlBld.AddSqlLine("     , isc.table_name");
            sqlBld.AddSqlLine("     , isc.column_name");
            sqlBld.AddSqlLine("  From information_schema.columns isc");
            // The database name is written into a string literal, so each single quote is doubled;
            // both sides are upper-cased to make the match case-insensitive.
            sqlBld.AddSqlLine(" Where upper(isc.table_catalog) = '" + Strings.UCase(SharedInfo.DbName).Replace("'", "''") + "'");
            sqlBld.AddSqlLine("   And upper(isc.table_name)    = 'L_SIWAKE_IMP'");
            sqlBld.AddSqlLine("   And upper(isc.column_name)   = 'CREATE_DATE'");
            
            MyDatabase.AddBindInfo(sqlBld);
            DataReaderPostgres drRecord = MyDatabase.ExecuteReader(sqlBld.ToSql(), DbExecuteMode.BindMode);
            using (drRecord)
            {
                // Any matching row marks the column as present. This flag decides whether
                // CREATE_DATE is selected below and where AcceptDate comes from.
                if (drRecord.HasRows)
                {
                    mSiwaEnt.CreateDate = true;
                }
            }

            //一括取込みNo1　取込日時 && 検証日時 取得
            sqlBld.Clear();
            sqlBld.AddSqlLine("Select SWI.TORIKOMI_DATE");
            sqlBld.AddSqlLine("     , SWI.TORIKOMI_TIME");
            // CREATE_DATE is selected only when the catalog check found it, because naming a
            // missing column would make the query fail.
            if (mSiwaEnt.CreateDate)
            {
                sqlBld.AddSqlLine("     , SWI.CREATE_DATE");
            }
            sqlBld.AddSqlLine("  From L_SIWAKE_IMP SWI");
            sqlBld.AddSqlLine("  Order By SWI.TORIKOMI_DATE Desc, SWI.TORIKOMI_TIME Desc");
            
            MyDatabase.AddBindInfo(sqlBld);
            DataReaderPostgres drRecords = MyDatabase.ExecuteReader(sqlBld.ToSql(), DbExecuteMode.BindMode);
            using (drRecords)
            {
                // With an empty log, TorikomiDate is left unset, and so is AcceptDate when
                // CreateDate is true.
                if (drRecords.HasRows)
                {
                    drRecords.Read();
                    mSiwaEnt.TorikomiDate = drRecords.get_ItemStr("TORIKOMI_DATE") + " " + drRecords.get_ItemStr("TORIKOMI_TIME");
                    if (mSiwaEnt.CreateDate)
                    {
                        // When CREATE_DATE exists, AcceptDate comes from the newest log row, and
                        // the MAX(ACCEPT_DATE) read below is skipped.
                        mSiwaEnt.AcceptDate = drRecords.get_ItemStr("CREATE_DATE");
                    }
                }
            }


            //郵便番号別検索処理数と検証日時取得
            sqlBld.Clear();
            // An aggregate query without Group By returns exactly one row, even for an empty
            // table, with COUNT 0 and MAX null.
            sqlBld.AddSqlLine("Select COUNT(*) AS MSY_COUNT");
            sqlBld.AddSqlLine("     , MAX(MSY.ACCEPT_DATE) AS MSY_ACP_DATE");
            sqlBld.AddSqlLine("  From M_SIWAKE_YUBIN MSY");

            MyDatabase.AddBindInfo(sqlBld);
            DataReaderPostgres drRecord2 = MyDatabase.ExecuteReader(sqlBld.ToSql(), DbExecuteMode.BindMode);
            using (drRecord2)
            {
                if (drRecord2.HasRows)
                {
                    drRecord2.Read();
                    // Only tables without the CREATE_DATE column take AcceptDate from the latest
                    // ACCEPT_DATE in M_SIWAKE_YUBIN.
                    if (!mSiwaEnt.CreateDate)
                    {
                        mSiwaEnt.AcceptDate = drRecord2.get_ItemStr("MSY_ACP_DATE");
                    }
                    mSiwaEnt.KensuSwkToString = drRecord2.get_ItemStr("MSY_COUNT");
                }
            }

            //郵便番号別サービスレベル処理数取得
            sqlBld.Clear();
            // Each of the three remaining counts reads one aggregate row and stores it through its
            // ...ToString property.
            sqlBld.AddSqlLine("Select COUNT(MSS.*) AS MSS_COUNT");
            sqlBld.AddSqlLine("  From M_SIWAKE_SV_LEVEL MSS");
            MyDatabase.AddBindInfo(sqlBld);
            DataReaderPostgres drRecord3 = MyDatabase.ExecuteReader(sqlBld.ToSql(), DbExecuteMode.BindMode);
            using (drRecord3)
            {
                if (drRecord3.HasRows)
                {
                    drRecord3.Read();
                    mSiwaEnt.KensuSvlToString = drRecord3.get_ItemStr("MSS_COUNT");
                }
            }

            //仕訳用JISコード５桁処理数取得
            sqlBld.Clear();
            sqlBld.AddSqlLine("Select COUNT(MSJ.*) AS MSJ_COUNT");
            sqlBld.AddSqlLine("  From M_SIWAKE_JIS5 MSJ");
            MyDatabase.AddBindInfo(sqlBld);
            DataReaderPostgres drRecord4 = MyDatabase.ExecuteReader(sqlBld.ToSql(), DbExecuteMode.BindMode);
            using (drRecord4)
            {
                if (drRecord4.HasRows)
                {
                    drRecord4.Read();
                    mSiwaEnt.KensuJisToString = drRecord4.get_ItemStr("MSJ_COUNT");
                }
            }
            //仕訳用マトリックス処理数取得
            sqlBld.Clear();
            sqlBld.AddSqlLine("Select COUNT(MSM.*) AS MSM_COUNT");
            sqlBld.AddSqlLine("  From M_SIWAKE_MTRX MSM");
            MyDatabase.AddBindInfo(sqlBld);
            DataReaderPostgres drRecord5 = MyDatabase.ExecuteReader(sqlBld.ToSql(), DbExecuteMode.BindMode);
            using (drRecord5)
            {
                if (drRecord5.HasRows)
                {
                    drRecord5.Read();
                    mSiwaEnt.KensuMtrxToString = drRecord5.get_ItemStr("MSM_COUNT");
                }
            }


            // The entity returns whatever the steps above filled in; each field a step did not
            // reach keeps its initial value.
            return mSiwaEnt;
        }


        /// <summary>
        /// 一括取込みサマリタイトルシート用各テーブル状況取得
        /// </summary>
        public MstTorikomi GetMEigyoshoEntitys()
        {
            // Builds the status from the newest L_EIGYO_MST_IMP row, plus the row count and latest
            // ACCEPT_DATE of M_EIGYOSHO.
            SqlBuilder sqlBld = new SqlBuilder();
            MstTorikomi mEigyoEnt = new MstTorikomi();
            mEigyoEnt.Kensu = 0;

            //一括取込みNo1　取込日時 && 検証日時 取得
            sqlBld.Clear();
            // All columns are selected, but only TORIKOMI_DATE and TORIKOMI_TIME of the first,
            // newest row are used.
            sqlBld.AddSqlLine("Select EMI.*");
            sqlBld.AddSqlLine("  From L_EIGYO_MST_IMP EMI");
            sqlBld.AddSqlLine("  Order By EMI.TORIKOMI_DATE Desc, EMI.TORIKOMI_TIME Desc");
            MyDatabase.AddBindInfo(sqlBld);
            DataReaderPostgres drRecords = MyDatabase.ExecuteReader(sqlBld.ToSql(), DbExecuteMode.BindMode);
            using (drRecords)
            {
                if (drRecords.HasRows)
                {
                    drRecords.Read();
                    mEigyoEnt.TorikomiDate = drRecords.get_ItemStr("TORIKOMI_DATE") + " " + drRecords.get_ItemStr("TORIKOMI_TIME");
                }
            }

            //取込み用搬送定義マスタ処理数とACCEPT_DATE取得
            sqlBld.Clear();
            sqlBld.AddSqlLine("Select COUNT(MES.*) AS  MES_COUNT");
            // The alias MSY_ACP_DATE is the name read back below, so renaming it requires changing
            // both places.
            sqlBld.AddSqlLine("     , MAX(MES.ACCEPT_DATE) AS MSY_ACP_DATE");
            sqlBld.AddSqlLine("  From M_EIGYOSHO    MES");
            MyDatabase.AddBindInfo(sqlBld);
            DataReaderPostgres drRecord2 = MyDatabase.ExecuteReader(sqlBld.ToSql(), DbExecuteMode.BindMode);
            using (drRecord2)
            {
                if (drRecord2.HasRows)
                {
                    drRecord2.Read();
                    mEigyoEnt.AcceptDate = drRecord2.get_ItemStr("MSY_ACP_DATE");
                    mEigyoEnt.KensuToString = drRecord2.get_ItemStr("MES_COUNT");
                }
            }

            return mEigyoEnt;
        }

        /// <summary>
        /// 　業務_仕訳用郵便番号Mステータス取得
        /// </summary>
        public MstTorikomi GetMSiwakeExpEntitys()
        {
            // Builds the status from the newest L_SIWAKE_EXP_IMP row, plus the row count and
            // latest date of M_SIWAKE_YUBIN_EXP.
            SqlBuilder sqlBld = new SqlBuilder();
            MstTorikomi mSiwaEnt = new MstTorikomi();
            mSiwaEnt.Kensu = 0;

            //一括取込みNo1　取込日時 && 検証日時 取得
            sqlBld.Clear();
            sqlBld.AddSqlLine("Select SWI.*");
            sqlBld.AddSqlLine("  From L_SIWAKE_EXP_IMP SWI");
            sqlBld.AddSqlLine("  Order By TORIKOMI_DATE Desc, TORIKOMI_TIME Desc");
            MyDatabase.AddBindInfo(sqlBld);
            DataReaderPostgres drRecords = MyDatabase.ExecuteReader(sqlBld.ToSql(), DbExecuteMode.BindMode);
            using (drRecords)
            {
                if (drRecords.HasRows)
                {
                    drRecords.Read();
                    mSiwaEnt.TorikomiDate = drRecords.get_ItemStr("TORIKOMI_DATE") + " " + drRecords.get_ItemStr("TORIKOMI_TIME");
                }
            }

            //取込み用郵便番号別仕訳用郵便番号Ｍ処理数とACCEPT_DATE取得
            sqlBld.Clear();
            sqlBld.AddSqlLine("Select COUNT(MSY.*) AS  MSY_COUNT");
            // Here AcceptDate is filled from the maximum CREATE_DATE, not from an ACCEPT_DATE
            // column as in GetMEigyoshoEntitys.
            sqlBld.AddSqlLine("     , MAX(MSY.CREATE_DATE) AS MSY_NEW_DATE");
            sqlBld.AddSqlLine("  From M_SIWAKE_YUBIN_EXP MSY");
            MyDatabase.AddBindInfo(sqlBld);
            DataReaderPostgres drRecord2 = MyDatabase.ExecuteReader(sqlBld.ToSql(), DbExecuteMode.BindMode);
            using (drRecord2)
            {
                if (drRecord2.HasRows)
                {
                    drRecord2.Read();
                    mSiwaEnt.AcceptDate = drRecord2.get_ItemStr("MSY_NEW_DATE");
                    mSiwaEnt.KensuToString = drRecord2.get_ItemStr("MSY_COUNT");
                }
            }

            // When the log is empty, TorikomiDate is left unset; AcceptDate and the count are
            // always assigned from the single aggregate row.
            return mSiwaEnt;
        }
        #endregion // 【汎用メソッド】
    }

}
