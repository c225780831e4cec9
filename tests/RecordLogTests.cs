/*
 * Checks RecordLog through the files it leaves behind. Each Write puts a timestamp line directly
 * above its text in the day log, and WirteToken appends to token.txt. A GUID in each text lets a
 * test find its own entry among earlier lines.
 */
using System;
using System.IO;
using System.Linq;
using CommonLibrary;
using Xunit;

namespace CommonLibrary.Tests
{
    /// <summary>
    /// Sharing this collection with HttpHelperTests keeps xUnit from running the two classes in
    /// parallel while both use the same files.
    /// </summary>
    [Collection("Program folder")]
    public class RecordLogTests
    {
        // The files are read where the code puts them: it appends "log" (Write(string)), "\\log"
        // (Write(Exception)) or "\\token.txt" to BaseDirectory, which under the test host may lack
        // its trailing separator.
        private const string Timestamp = @"^\[\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\]$";

        internal static string[] DayLog(string folder)
        {
            // The file is named from today's local date as yyyyMMdd plus .log. A missing file
            // reads as no lines, so the lookups fail their asserts instead of throwing.
            string file = AppDomain.CurrentDomain.BaseDirectory + folder + "\\" + DateTime.Now.ToString("yyyyMMdd") + ".log";
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        [Fact]
        public void WriteAppendsATimestampLineAndTheMessage()
        {
            string message = "message " + Guid.NewGuid();
            RecordLog.Write(message);

            string[] lines = DayLog("log");
            int at = Array.IndexOf(lines, message);
            // The check is greater than zero, not zero or more, because a timestamp line must sit
            // above the message.
            Assert.True(at > 0, "the message is in the day log");
            Assert.Matches(Timestamp, lines[at - 1]);
        }

        [Fact]
        public void WriteExceptionKeepsTheFullExceptionText()
        {
            Exception thrown;
            try { throw new InvalidOperationException("broken " + Guid.NewGuid()); }
            catch (Exception ex) { thrown = ex; }
            RecordLog.Write(thrown);

            string[] lines = DayLog("\\log");
            // The exception text spans several lines, so it is split into lines, and the log must
            // hold them as one consecutive block.
            string[] expected = thrown.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            int at = Array.IndexOf(lines, expected[0]);
            Assert.True(at > 0, "the exception is in the day log");
            Assert.Matches(Timestamp, lines[at - 1]);
            Assert.True(expected.Length > 1, "the text holds the stack trace");
            Assert.Equal(expected, lines.Skip(at).Take(expected.Length));
        }

        [Fact]
        public void WirteTokenKeepsEarlierTokensInOrder()
        {
            string first = "token-" + Guid.NewGuid(), second = "token-" + Guid.NewGuid();
            RecordLog.WirteToken(first);
            RecordLog.WirteToken(second);

            string[] lines = File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + "\\token.txt");
            int at = Array.IndexOf(lines, first);
            Assert.True(at >= 0, "the first token is kept");
            // Each token takes one line, so the second token sits right after the first.
            Assert.Equal(second, lines[at + 1]);
        }
    }
}
