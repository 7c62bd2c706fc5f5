/*
 * Finds the log text for a reported error id in the daily log file. Callers set the date and id
 * with the chained WithDate and WithErrorId, then call TryFindErrorFromLog. That call validates
 * both values, reads the whole file for that day and finds the first line that contains the id. It
 * then gathers the lines after it, up to the next timestamped entry. Any failure along the way
 * ends in null.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Linq;

using Allabex.Core;

namespace Allabex.WebNext.Core
{
    public class ErrorLogFinder
    {
        private DateTime? _errorDate;
        private string _errorId;
        private string _logFilePath;

        public ErrorLogFinder WithDate(DateTime? date)
        {
            _errorDate = date;
            // Logs live in a "logs" folder of the startup directory: its path ends with a separator,
            // so its "parent" is the directory itself.
            var appRootDir = Directory.GetParent(ApplicationContext.Current.StartupPath)?.FullName ?? ApplicationContext.Current.StartupPath;

            // The file name comes from the date, e.g. log-yyyyMMdd.txt; a null date formats as
            // empty and gives "log-.txt", but validation then rejects the null date before any
            // file is read.
            var filePath = Path.Combine(
                appRootDir, 
                "logs", 
                $"log-{date:yyyyMMdd}.txt"
            );

            _logFilePath = Path.GetFullPath(filePath);
            return this;
        }

        public ErrorLogFinder WithErrorId(string errorId)
        {
            _errorId = errorId;
            return this;
        }

        /// <summary>
        /// Попытаться найти ошибку по имеющимся данным. Никогда не выбрасывает исключения. В случае неудачного поиска возвращает null.
        /// Возвращает текст ошибки из лог-файла.
        /// </summary>
        /// <returns></returns>
        public async Task<string> TryFindErrorFromLog()
        {
            // Validation errors, I/O errors and everything else are swallowed here, so a missing
            // file, an unknown id and an invalid id all look the same to the caller.
            try
            {
                return await FindErrorFromLog();
            }
            catch
            {
                // ignored
            }

            return null;
        }

        private async Task<string> FindErrorFromLog()
        {
            ValidateParameters();

            var logLines = await GetLogFileLines();
            if (logLines == null || logLines.Length == 0)
            {
                return null;
            }

            // Matches the header of a new entry: "yyyy-MM-dd HH:mm:ss.fff", one non-word character
            // such as + or - before an "hh:mm" offset, then a level of one to three word
            // characters in brackets.
            var logLineRegExp = new Regex(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3} \W{1}\d{2}:\d{2} \[\w{1,3}\].*$");
            // Escaping keeps the id literal; a match is non-empty only when the line contains the
            // id.
            var errorLineRegExp = new Regex("^.*" + Regex.Escape(_errorId) + ".*$");

            var startLine = logLines.ToList().FindIndex(line => errorLineRegExp.Match(line).Value != string.Empty);
            if (startLine == -1)
            {
                return null;
            }

            // The line that holds the id is not copied; the result is this heading followed by the
            // lines after it, such as a stack trace.
            var errorText = new StringBuilder("Error Id: " + _errorId + Environment.NewLine);

            for (var i = startLine + 1; i < logLines.Length; i++)
            {
                var line = logLines[i];
                // Collection stops at the next entry header; if one follows at once, only the
                // "Error Id" line is returned.
                if (logLineRegExp.Match(line).Value != string.Empty)
                {
                    break;
                }

                errorText.AppendLine(line);
            }

            return errorText.ToString();
        }

        private void ValidateParameters()
        {
            if (!_errorDate.HasValue || _errorId == null)
            {
                throw new Exception("error date and error id is required");
            }

            // A failed parse leaves Guid.Empty, so a string that is not a GUID is rejected by the
            // check below.
            Guid.TryParse(_errorId, out var error);
            if (error == Guid.Empty)
            {
                throw new Exception("error id is invalid");
            }
        }

        private async Task<string[]> GetLogFileLines()
        {
            if (!File.Exists(_logFilePath))
            {
                return null;
            }

            // FileShare.ReadWrite allows opening a file that another writer still holds open.
            await using var stream = File.Open(_logFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            using var streamReader = new StreamReader(stream);
            var text = await streamReader.ReadToEndAsync();
            var lines = text.Split(Environment.NewLine);

            return lines;
        }
    }
}
