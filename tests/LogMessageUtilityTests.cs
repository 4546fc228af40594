/*
 * Checks LogMessageUtility: with display off, messages are only appended to the log file, in call
 * order and tagged by level; Processing formats progress; GetBaseExceptionInfo lists an exception
 * chain under an optional heading.
 */
using System;
using System.IO;
using System.Linq;

using Xunit;

using Norroto.West.Core.Exceptions;

using Norroto.ImpMasterBat.Smartcat.Utility;

public class LogMessageUtilityTests
{
    [Fact]
    public void MessagesWithoutDisplayAreOnlyLogged()
    {
        // The log file keeps lines from earlier runs, so a fresh GUID picks out only this run's
        // lines.
        string id = Guid.NewGuid().ToString();
        // The false argument turns display off, so nothing waits for a user.
        LogMessageUtility.ErrorMessage("error " + id, false);
        LogMessageUtility.WarnMessage("warn " + id, false);
        LogMessageUtility.InfoMessage("info " + id, false);

        string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImpMasterBat.log"))
            .Where(l => l.Contains(id)).ToArray();
        // Exactly three lines carry the id, in call order, each ending with its level tag and text
        // after the timestamp.
        Assert.Equal(3, lines.Length);
        Assert.EndsWith("[ERROR] error " + id, lines[0]);
        Assert.EndsWith("[WARN] warn " + id, lines[1]);
        Assert.EndsWith("[INFO] info " + id, lines[2]);
    }

    [Fact]
    public void ProcessingShowsNowOfMax()
    {
        Assert.Equal("3 / 10 処理中です", LogMessageUtility.Processing(3, 10));
    }

    [Fact]
    public void ExceptionInfoHasEachExceptionOnceOuterFirst()
    {
        // Each exception is really thrown, so the chain outer, middle, innermost has stack traces.
        Exception caught = null;
        try
        {
            try
            {
                try
                {
                    throw new InvalidOperationException("innermost");
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("middle", ex);
                }
            }
            catch (Exception ex)
            {
                throw new DataAccessBaseException("outer", "Select 1", ex);
            }
        }
        catch (Exception ex)
        {
            caught = ex;
        }

        // The heading comes before a fixed title; each message and the SQL appear once, outermost
        // first, and the stack trace names this method.
        string info = LogMessageUtility.GetBaseExceptionInfo(caught, "head");
        Assert.StartsWith("head[ システム定義のエラーメッセージ ]", info);
        foreach (string part in new[] { "head", "outer", "Select 1", "middle", "innermost" })
        {
            // Splitting on a part gives one more piece than it has occurrences: "a head b" split
            // on "head" gives 2 pieces, so 1 occurrence.
            Assert.Equal(1, info.Split(new[] { part }, StringSplitOptions.None).Length - 1);
        }
        Assert.True(info.IndexOf("outer") < info.IndexOf("Select 1"));
        Assert.True(info.IndexOf("Select 1") < info.IndexOf("middle"));
        Assert.True(info.IndexOf("middle") < info.IndexOf("innermost"));
        Assert.Contains("ExceptionInfoHasEachExceptionOnceOuterFirst", info);
    }

    [Fact]
    public void ExceptionInfoOfNeverThrownExceptionHasItsMessages()
    {
        // Exceptions never thrown have no stack trace, yet both messages must still appear.
        string info = LogMessageUtility.GetBaseExceptionInfo(new ApplicationException("outer", new InvalidOperationException("inner")));
        Assert.Contains("outer", info);
        Assert.Contains("inner", info);
    }
}
