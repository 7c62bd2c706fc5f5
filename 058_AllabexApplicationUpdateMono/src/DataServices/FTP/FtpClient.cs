/*
 * Reads the FTP server named by ConnectionParams.Address through FtpWebRequest. It can list a
 * directory's names, list its entries with kind, size and time, or download a file into memory.
 * Each call makes its own request through GetResponseStream, which takes the credentials from the
 * address's user info and the timeout and proxy choice from the connection parameters. The caller
 * disposes the returned stream and the response. Detailed listing lines are matched first against
 * the Unix ls pattern and then the IIS DOS pattern, and lines matching neither are skipped.
 * Dispose does nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Allabex.WCF.Common;

namespace Allabex.ApplicationUpdate.Mono.DataServices.FTP
{
    /// <summary>
    /// FTP access (FtpWebRequest) to the server of the connection parameters: directory listings
    /// and file downloads. User name and password come from the address.
    /// </summary>
    public class FtpClient : IDisposable
    {
        // "drwxr-xr-x 1 owner group 4096 Jan 01 12:00 name" (Unix) or "01-01-20 12:00PM <DIR> name" (IIS).
        private static readonly Regex UnixLine = new Regex(@"^(?<type>[-dl])\S*\s+\d+\s+\S+\s+\S+\s+(?<size>\d+)\s+(?<date>\w{3}\s+\d{1,2}\s+(\d{1,2}:\d{2}|\d{4}))\s+(?<name>.+)$");
        /// <summary>
        /// The size group is either the literal &lt;DIR&gt; or a byte count. Dates have a two- or
        /// four-digit year and a 12-hour time with AM or PM.
        /// </summary>
        private static readonly Regex WindowsLine = new Regex(@"^(?<date>\d{2}-\d{2}-\d{2,4}\s+\d{1,2}:\d{2}[AP]M)\s+(?<size><DIR>|\d+)\s+(?<name>.+)$");

        public FtpClient(ConnectionParams connectionParams)
        {
            ConnectionParams = connectionParams;
        }

        public ConnectionParams ConnectionParams { get; private set; }

        /// <summary>
        /// The names in a directory.
        /// </summary>
        public List<string> ListDirectory(string path)
        {
            var result = new List<string>();
            // The response comes back through the out parameter so that the second using disposes
            // it along with the reader. Listings are decoded as UTF-8.
            using (var reader = new StreamReader(GetResponseStream(path, WebRequestMethods.Ftp.ListDirectory, out FtpWebResponse response), Encoding.UTF8))
            using (response)
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Empty lines are skipped. A server that returns paths keeps only the text
                    // after the last '/', so "dir/a.txt" becomes "a.txt".
                    if (line.Length > 0)
                        result.Add(line.Substring(line.LastIndexOf('/') + 1));
                }
            }
            return result;
        }

        /// <summary>
        /// The entries of a directory with their kind, size and time.
        /// </summary>
        public FTPDirectory ListDirectoryDetail(string path)
        {
            var result = new FTPDirectory();
            // Trailing slashes are dropped so that "/App/1.0/" and "/App/1.0" both build
            // "/App/1.0/bin" for an entry named bin.
            string dir = path.TrimEnd('/');
            using (var reader = new StreamReader(GetResponseStream(path, WebRequestMethods.Ftp.ListDirectoryDetails, out FtpWebResponse response), Encoding.UTF8))
            using (response)
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Match unix = UnixLine.Match(line);
                    if (unix.Success)
                    {
                        string name = unix.Groups["name"].Value;
                        // The '.' and '..' self and parent entries are not returned.
                        if (name == "." || name == "..")
                            continue;
                        DateTime time;
                        // Runs of spaces are collapsed, so "Jan  1 12:00" becomes "Jan 1 12:00" to
                        // fit the single-space formats. A recent entry shows a time and an older
                        // one shows a year, hence both kinds of format. A date that parses by
                        // neither becomes DateTime.MinValue.
                        string date = Regex.Replace(unix.Groups["date"].Value, @"\s+", " ");
                        if (!DateTime.TryParseExact(date, new[] { "MMM d HH:mm", "MMM d yyyy", "MMM dd HH:mm", "MMM dd yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                            time = DateTime.MinValue;
                        // Only type "d" is a directory. Plain files ("-") and links ("l") both
                        // count as files.
                        result.Add(new FTPFileInfo(dir + "/" + name,
                            unix.Groups["type"].Value == "d" ? DirectoryEntryType.Directory : DirectoryEntryType.File,
                            long.Parse(unix.Groups["size"].Value), time));
                        continue;
                    }
                    Match windows = WindowsLine.Match(line);
                    if (windows.Success)
                    {
                        DateTime time;
                        if (!DateTime.TryParseExact(Regex.Replace(windows.Groups["date"].Value, @"\s+", " "), new[] { "MM-dd-yy hh:mmtt", "MM-dd-yyyy hh:mmtt" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                            time = DateTime.MinValue;
                        // A <DIR> entry has no size in the line, so it gets 0.
                        bool isDir = windows.Groups["size"].Value == "<DIR>";
                        result.Add(new FTPFileInfo(dir + "/" + windows.Groups["name"].Value,
                            isDir ? DirectoryEntryType.Directory : DirectoryEntryType.File,
                            isDir ? 0 : long.Parse(windows.Groups["size"].Value), time));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The content of a file.
        /// </summary>
        public byte[] DownloadData(string path)
        {
            using (Stream stream = GetResponseStream(path, WebRequestMethods.Ftp.DownloadFile, out FtpWebResponse response))
            using (response)
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        private Stream GetResponseStream(string path, string method, out FtpWebResponse response)
        {
            // The path argument replaces the address's path. User name and password are cleared
            // from the URI because they are passed as credentials below.
            var builder = new UriBuilder(ConnectionParams.Address.Uri) { Path = path, UserName = string.Empty, Password = string.Empty };
            var request = (FtpWebRequest)WebRequest.Create(builder.Uri);
            request.Method = method;
            // The timeout is in seconds and FtpWebRequest wants milliseconds, so 30 becomes 30000.
            request.Timeout = ConnectionParams.Timeout * 1000;
            request.UseBinary = true;
            // The user name and password are stored escaped in the URI and are unescaped here, so
            // "a%40b" becomes "a@b". A missing password is sent as empty.
            if (!string.IsNullOrEmpty(ConnectionParams.Address.UserName))
                request.Credentials = new NetworkCredential(Uri.UnescapeDataString(ConnectionParams.Address.UserName), Uri.UnescapeDataString(ConnectionParams.Address.Password ?? string.Empty));
            // A null Proxy makes the request connect directly instead of through the default
            // system proxy.
            if (!ConnectionParams.UseProxy)
                request.Proxy = null;
            response = (FtpWebResponse)request.GetResponse();
            return response.GetResponseStream();
        }

        public void Dispose()
        {
        }
    }
}
