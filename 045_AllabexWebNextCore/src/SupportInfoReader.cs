/*
 * Reads an optional support text file from the application's startup folder and returns its
 * trimmed contents. The path is fixed when the reader is constructed.
 */
using Allabex.Core;
using Allabex.Json.Utils.Extensions;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core
{
    public class SupportInfoReader
    {
        string _filePath;
        private string _fileName = "supportInfo.txt";

        public SupportInfoReader()
        {
            _filePath = Path.Combine(ApplicationContext.Current.StartupPath, _fileName);
        }
        /// <summary>
        /// Returns null rather than throwing when the file is missing, empty or unreadable. Any
        /// exception, cancellation included, also ends in null.
        /// </summary>
        public async Task<string> ReadFile(CancellationToken cancellationToken)
        {
            try
            {
                var hasFile = File.Exists(_filePath);
                if (!hasFile)
                    return null;

                var content = await File.ReadAllTextAsync(_filePath, Encoding.UTF8, cancellationToken);

                if (content.IsNullOrEmpty())
                {
                    return null;
                }

                return content.Trim();
            }
            catch
            {
                return null;
            }
        }
    }
}
