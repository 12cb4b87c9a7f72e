/*
 * Checks that each HandleLog call appends one line to a log file named by its third argument, or
 * to "Log" when none is given, and that the line carries the level and ends with the message.
 */
using System;
using DRAVALIN.Diagnostics;
using Xunit;

namespace DRAVALIN.Device.Tests
{
    public class LogTests
    {
        [Fact]
        public void HandleLogAppendsALineToTheNamedFile()
        {
            // Counts are taken first so leftovers from earlier runs don't matter; each new line
            // sits at the old count's index.
            int named = TestXml.LogLines("LogTests").Length;
            int plain = TestXml.LogLines("Log").Length;

            UtLogHandler.Instance().HandleLog(LOG_TYPE.ERROR, new UtException("axis 2 lost"), "LogTests");
            UtLogHandler.Instance().HandleLog(LOG_TYPE.WARNING, new InvalidOperationException("no card"));

            string[] lines = TestXml.LogLines("LogTests");
            Assert.Equal(named + 1, lines.Length);
            Assert.Contains("ERROR", lines[named]);
            Assert.EndsWith("axis 2 lost", lines[named]);
            lines = TestXml.LogLines("Log");
            Assert.Equal(plain + 1, lines.Length);
            Assert.Contains("WARNING", lines[plain]);
            Assert.EndsWith("no card", lines[plain]);
        }
    }
}
