/*
 * Drives SessionLogger end to end in a temporary store. One request record and one error are
 * logged, and Save writes and archives the session. The test then finds the archive on disk and
 * inspects its entries.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Allabex.Core.Logging;
using Allabex.SMU.DomainObjects.WS;
using Xunit;

namespace Allabex.SMU.Tests
{
    // The per-session exchange log: records and exchanged files are written into a folder per
    // session under year/month/day/hour, which is then archived beside it and removed.
    public class SessionLoggerTests
    {
        /// <summary>
        /// Minimal ILogger handed to Save; it collects every message as a line of text.
        /// </summary>
        private class ListLogger : ILogger
        {
            public readonly StringBuilder Text = new StringBuilder();
            public void Info(string message) => Text.AppendLine(message);
            public void Error(string message) => Text.AppendLine(message);
            public void Error(string message, Exception exception) => Text.AppendLine(message + " " + exception);
            public void InfoFormat(string format, params object[] args) => Text.AppendLine(string.Format(format, args));
        }

        [Fact]
        public void SaveWritesTheSessionAndArchivesIt()
        {
            // The store folder is unique to this run, so runs never share files; finally removes
            // it whatever the outcome.
            var store = Path.Combine(Path.GetTempPath(), "smu-session-" + Guid.NewGuid().ToString("N"));
            try
            {
                var log = new SessionLogger(store);
                log.Request("Отправляемый запрос", "<a>1</a>", Encoding.UTF8);
                log.Error("Ошибка");

                log.Save(new ListLogger(), true);

                // Single requires exactly one archive anywhere under the store. The archive's
                // folder must have no subfolders left once the session folder is removed.
                var archive = Directory.GetFiles(store, "*.7z", SearchOption.AllDirectories).Single();
                Assert.Empty(Directory.GetDirectories(Path.GetDirectoryName(archive)));
                // The archive name starts with the first record's time, down to the ten-millionth
                // of a second.
                Assert.StartsWith(log.Logs[0].DateTime.ToString("yyyy.MM.dd_HH.mm.ss.fffffff"), Path.GetFileName(archive));
                // The .7z file is opened as a zip. Its two entries are the main _Log.log and one
                // other entry.
                using (var zip = ZipFile.OpenRead(archive))
                {
                    Assert.Equal(2, zip.Entries.Count);
                    var main = zip.Entries.Single(e => e.Name.EndsWith("_Log.log"));
                    // The main log is read in code page 1251, the encoding its Cyrillic text is
                    // expected in.
                    using (var reader = new StreamReader(main.Open(), Encoding.GetEncoding(1251)))
                        Assert.Contains("Ошибка", reader.ReadToEnd());
                }
            }
            finally
            {
                if (Directory.Exists(store))
                    Directory.Delete(store, true);
            }
        }
    }
}
