/*
 * Runs Program, MyPostgresManager, PgEntityManagerPub and SharedInformation against a real
 * PostgreSQL database, using the config file's settings with only the database name replaced.
 * xUnit builds a new instance for each test, and the constructor truncates all nine log and master
 * tables, so every test starts from empty tables whatever earlier tests left. Tests that need
 * import history call InsertLogs and then add master rows themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Npgsql;
using Xunit;

using Norroto.West.Core.Exceptions;

using Norroto.ImpMasterBat.Smartcat;
using Norroto.ImpMasterBat.Smartcat.DataAccess;
using Norroto.ImpMasterBat.Smartcat.Entity;
using Norroto.ImpMasterBat.Smartcat.Errors;
using Norroto.ImpMasterBat.Smartcat.Manager.DatabaseEntityManagerBase;
using Norroto.ImpMasterBat.Smartcat.MyApplication;
using Norroto.West.Core.MyApplication;

// Runs against the database of SmartCat.Config.xml with the name smartcat_test (see README).
public class DatabaseTests : IDisposable
{
    // The test host's BaseDirectory has no trailing separator, so GetAppConfigFilePath does not fit here.
    private static readonly string ConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmartCat.Config.xml");

    private readonly SharedInformation _sInfo = new SharedInformation();
    private readonly PgEntityManagerPub _manager;

    public DatabaseTests()
    {
        Program.ReadConfig(_sInfo, ConfigPath);
        _sInfo.DbName = "smartcat_test";
        _sInfo.MyPostgres = new MyPostgresManager(_sInfo);
        _manager = new PgEntityManagerPub(_sInfo);
        // Without this, rows left by an earlier test would change the counts and newest rows
        // asserted below.
        _manager.ExecuteSql("Truncate L_SIWAKE_IMP, L_EIGYO_MST_IMP, L_SIWAKE_EXP_IMP, M_SIWAKE_YUBIN, M_SIWAKE_SV_LEVEL,"
            + " M_SIWAKE_JIS5, M_SIWAKE_MTRX, M_EIGYOSHO, M_SIWAKE_YUBIN_EXP");
    }

    public void Dispose()
    {
        _manager.Dispose();
    }

    private void InsertLogs()
    {
        // Rows hold date and time strings, counts and, in L_SIWAKE_IMP, a CREATE_DATE. There the
        // second row is newest, and the third has the same date, an earlier time, counts of 9 and
        // a null CREATE_DATE. The newest L_EIGYO_MST_IMP row is inserted first and the newest
        // L_SIWAKE_EXP_IMP row last, so insertion order cannot decide which row wins.
        _manager.ExecuteSql("Insert Into L_SIWAKE_IMP Values ('20261201', '090000', 1, 2, 3, 4, '2026-12-01 09:30:00'),"
            + " ('20261210', '080000', 5, 6, 7, 8, '2026-12-10 08:30:00'), ('20261210', '070000', 9, 9, 9, 9, null)");
        _manager.ExecuteSql("Insert Into L_EIGYO_MST_IMP Values ('20261111', '101010', 11), ('20261001', '101010', 10)");
        _manager.ExecuteSql("Insert Into L_SIWAKE_EXP_IMP Values ('20261001', '000000', 20), ('20261002', '000000', 21)");
    }

    [Fact]
    public void ExecuteSqlRunsTheStatementAndAFailureCarriesItsSql()
    {
        _manager.ExecuteSql("Insert Into L_SIWAKE_EXP_IMP Values ('20261002', '000000', 21)");
        // The row comes back as its date and time joined by a space, then its count, all as
        // strings.
        Assert.Equal(new List<string> { "20261002 000000", "21" }, _manager.ReadSiwakeExpLogEntitys(-1));

        // The failure keeps the SQL text and the original NpgsqlException as InnerException.
        var ex = Assert.Throws<DataAccessBaseException>(() => _manager.ExecuteSql("Select * From NO_SUCH_TABLE"));
        Assert.Equal("Select * From NO_SUCH_TABLE", ex.ExportSqlString());
        Assert.IsAssignableFrom<NpgsqlException>(ex.InnerException);
    }

    [Fact]
    public void ReadLogsGiveTheNewestRowWithinTheLimitAndNullWhenEmpty()
    {
        Assert.Null(_manager.ReadSiwakeLogEntitys(-1));
        Assert.Null(_manager.ReadEigyoLogEntitys(-1));
        Assert.Null(_manager.ReadSiwakeExpLogEntitys(-1));
        InsertLogs();

        // On the same date the later time wins, so the row with 5 to 8 beats the row of 9s.
        var newestSiwake = new List<string> { "20261210 080000", "5", "6", "7", "8" };
        Assert.Equal(newestSiwake, _manager.ReadSiwakeLogEntitys(-1));
        Assert.Equal(newestSiwake, _manager.ReadSiwakeLogEntitys(1));
        // -1, 1 and 2 all give the newest row here, while 0 gives null even though rows exist.
        Assert.Null(_manager.ReadSiwakeLogEntitys(0));
        Assert.Equal(new List<string> { "20261111 101010", "11" }, _manager.ReadEigyoLogEntitys(2));
        Assert.Null(_manager.ReadEigyoLogEntitys(0));
        Assert.Equal(new List<string> { "20261002 000000", "21" }, _manager.ReadSiwakeExpLogEntitys(-1));
        Assert.Null(_manager.ReadSiwakeExpLogEntitys(0));
    }

    [Fact]
    public void SummariesCountTheMastersAndTakeTheNewestDates()
    {
        InsertLogs();
        _manager.ExecuteSql("Insert Into M_SIWAKE_YUBIN Values ('1000001', '2026-12-11 10:00:00'), ('1000002', null)");
        _manager.ExecuteSql("Insert Into M_SIWAKE_SV_LEVEL Values ('1000001'), ('1000002'), ('1000003')");
        _manager.ExecuteSql("Insert Into M_SIWAKE_MTRX Values ('M1')");
        _manager.ExecuteSql("Insert Into M_EIGYOSHO Values ('E1', '2026-11-01 10:00:00'), ('E2', '2026-11-02 10:00:00')");
        _manager.ExecuteSql("Insert Into M_SIWAKE_YUBIN_EXP Values ('1000001', '2026-10-10 10:10:00')");

        SiwakeTorikomi siwake = _manager.GetMSiwakeCountEntitys();
        Assert.True(siwake.CreateDate);
        Assert.Equal("20261210 080000", siwake.TorikomiDate);
        // AcceptDate is the newest log row's CREATE_DATE rendered by DateTime.ToString in the
        // current culture, so the expected text is built the same way.
        Assert.Equal(new DateTime(2026, 12, 10, 8, 30, 0).ToString(), siwake.AcceptDate);
        // Counts are the rows in M_SIWAKE_YUBIN, M_SIWAKE_SV_LEVEL, M_SIWAKE_JIS5 and
        // M_SIWAKE_MTRX; the YUBIN row with a null date still counts, and the log's 5 to 8 are not
        // used.
        Assert.Equal(new decimal[] { 2, 3, 0, 1 }, new[] { siwake.KensuSwk, siwake.KensuSvl, siwake.KensuJis, siwake.KensuMtrx });

        MstTorikomi eigyo = _manager.GetMEigyoshoEntitys();
        Assert.Equal("20261111 101010", eigyo.TorikomiDate);
        // The accept date is the later of the two M_EIGYOSHO dates, and the count of 2 is its rows
        // rather than the log's 11.
        Assert.Equal(new DateTime(2026, 11, 2, 10, 0, 0).ToString(), eigyo.AcceptDate);
        Assert.Equal(2, eigyo.Kensu);

        MstTorikomi exp = _manager.GetMSiwakeExpEntitys();
        Assert.Equal("20261002 000000", exp.TorikomiDate);
        Assert.Equal(new DateTime(2026, 10, 10, 10, 10, 0).ToString(), exp.AcceptDate);
        // Likewise the single M_SIWAKE_YUBIN_EXP row gives 1, not the log's 21.
        Assert.Equal(1, exp.Kensu);
    }

    [Fact]
    public void WithoutCreateDateTheAcceptDateComesFromTheSortingMaster()
    {
        InsertLogs();
        _manager.ExecuteSql("Insert Into M_SIWAKE_YUBIN Values ('1000001', '2026-12-11 10:00:00')");
        // Without CREATE_DATE the flag turns false and AcceptDate comes from the M_SIWAKE_YUBIN
        // date instead.
        _manager.ExecuteSql("Alter Table L_SIWAKE_IMP Drop Column CREATE_DATE");
        try
        {
            SiwakeTorikomi siwake = _manager.GetMSiwakeCountEntitys();
            Assert.False(siwake.CreateDate);
            Assert.Equal("20261210 080000", siwake.TorikomiDate);
            Assert.Equal(new DateTime(2026, 12, 11, 10, 0, 0).ToString(), siwake.AcceptDate);
        }
        finally
        {
            // Puts the column back even when an assertion fails, since truncating in the
            // constructor would not restore a dropped column.
            _manager.ExecuteSql("Alter Table L_SIWAKE_IMP Add Column CREATE_DATE TIMESTAMP");
        }
    }

    [Fact]
    public void StartReadsTheConfigAndSummarisesTheImport()
    {
        InsertLogs();
        _manager.ExecuteSql("Insert Into M_EIGYOSHO Values ('E1', '2026-11-01 10:00:00')");
        var sInfo = new SharedInformation();
        Program.ReadConfig(sInfo, ConfigPath);
        Assert.True(sInfo.IsPostgres);
        sInfo.DbName = "smartcat_test";
        sInfo.MyPostgres = new MyPostgresManager(sInfo);

        string summary = Program.GetSummary(sInfo);
        Assert.Contains("取込日時: 20261210 080000", summary);
        // No M_SIWAKE_YUBIN rows are inserted here, so the count is 0 although the log row says 5.
        Assert.Contains("郵便番号別: 0 件", summary);
        Assert.Contains("取込日時: 20261111 101010", summary);
        // "件数:" appears only in MstSummary sections, and M_EIGYOSHO is the only master given a row
        // here.
        Assert.Contains("件数: 1 件", summary);
        Assert.Contains("取込日時: 20261002 000000", summary);
    }

    [Fact]
    public void DbTypeAndStartModeAndTheBaseClassViews()
    {
        // The base class's MyDatabase and MyDatabaseSecond return the very objects set as
        // MyPostgres and MyOracle.
        Assert.Same(_sInfo.MyPostgres, ((SharedInformationBase)_sInfo).MyDatabase);
        _sInfo.MyOracle = new MyOracleManager();
        Assert.Same(_sInfo.MyOracle, ((SharedInformationBase)_sInfo).MyDatabaseSecond);
        _sInfo.MyExHandler = new ExceptionHandlerEx();
        Assert.Same(_sInfo.MyExHandler, ((SharedInformationBase)_sInfo).MyExHandler);

        Assert.True(_sInfo.IsPostgres && !_sInfo.IsOracle);
        // DbType "2" selects Oracle and an empty value selects neither, while the config's value
        // selected PostgreSQL above.
        _sInfo.DbType = "2";
        Assert.True(_sInfo.IsOracle && !_sInfo.IsPostgres);
        _sInfo.DbType = "";
        Assert.False(_sInfo.IsOracle || _sInfo.IsPostgres);

        // The test host's name ends in neither "sp.exe" nor "ex.exe".
        Assert.False(_sInfo.IsSpMode || _sInfo.IsExSps);
    }
}
