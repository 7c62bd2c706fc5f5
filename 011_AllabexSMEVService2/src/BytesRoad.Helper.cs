/*
 * Turns the FTP client's Begin/End callback calls into awaitable tasks, and can rewrite the text
 * held by an FtpResponse by reaching its private fields by reflection. Each async wrapper hands
 * the client's Begin and End methods to Task.Factory.FromAsync, so an error raised by the End call
 * surfaces at the await. The overloads funnel down: byte arrays become a MemoryStream and local
 * paths become a FileStream, each wrapped around the stream-based call. SetResponse reads the
 * response's encoding, clears the internal byte vector in its raw data and refills it with the new
 * bytes. ReplaceGroup rewrites only the captured parts of a named regex group.
 */
using BytesRoad.Net.Ftp;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Allabex.SMEV.Service2
{
    public static class BytesRoadHelper
    {
        /// <summary>
        /// The lambda captures the arguments, so FromAsync needs no state object.
        /// ConfigureAwait(false) keeps the continuation off the caller's synchronization context.
        /// </summary>
        public static async Task ConnectAsync(this FtpClient client, int timeout, string server, int port)
        {
            await Task.Factory.FromAsync(
                (callback, o) => client.BeginConnect(timeout, server, port, callback, o),
                client.EndConnect, null)
                .ConfigureAwait(false);
        }

        public static async Task DisconnectAsync(this FtpClient client, int timeout)
        {
            await Task.Factory.FromAsync(
                (callback, o) => client.BeginDisconnect(timeout, callback, o),
                client.EndDisconnect, null)
                .ConfigureAwait(false);
        }

        public static async Task LoginAsync(this FtpClient client, int timeout, string username, string password)
        {
            // Passes a null account, for servers that ask only for user name and password.
            await LoginAsync(client, timeout, username, password, null);
        }

        public static async Task LoginAsync(this FtpClient client, int timeout, string username, string password, string account)
        {
            await Task.Factory.FromAsync(
                (callback, o) => client.BeginLogin(timeout, username, password, account, callback, o),
                client.EndLogin, null)
                .ConfigureAwait(false);
        }

        public static async Task CreateDirectoryAsync(this FtpClient client, int timeout, string path)
        {
            await Task.Factory.FromAsync(
                (callback, o) => client.BeginCreateDirectory(timeout, path, callback, o),
                client.EndCreateDirectory, null)
                .ConfigureAwait(false);
        }

        public static async Task ChangeDirectoryAsync(this FtpClient client, int timeout, string path)
        {
            await Task.Factory.FromAsync(
                (callback, o) => client.BeginChangeDirectory(timeout, path, callback, o),
                client.EndChangeDirectory, null)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// A null path is passed to the client unchanged.
        /// </summary>
        public static async Task<FtpItem[]> GetDirectoryListAsync(this FtpClient client, int timeout, string path = null)
        {
            return await Task.Factory.FromAsync(
                (callback, o) => client.BeginGetDirectoryList(timeout, path, callback, o),
                client.EndGetDirectoryList, null)
                .ConfigureAwait(false);
        }

        public static async Task PutFileAsync(this FtpClient client, int timeout, string path, byte[] data)
        {
            await PutFileAsync(client, timeout, path, data, 0, data.Length);
        }

        public static async Task PutFileAsync(this FtpClient client, int timeout, string path, byte[] data, long offset, long length)
        {
            // Clamps only the length to the array size. The offset is passed through as given.
            if (length > data.Length)
                length = data.Length;
            // The stream stays open until the awaited upload finishes, and is then disposed.
            using (var userStream = new MemoryStream(data))
            {
                await PutFileAsync(client, timeout, path, userStream, offset, length);
            }
        }

        public static async Task PutFileAsync(this FtpClient client, int timeout, string path, Stream userStream, long offset, long length)
        {
            await Task.Factory.FromAsync(
                (callback, o) => client.BeginPutFile(timeout, path, userStream, offset, length, callback, o),
                client.EndPutFile, null)
                .ConfigureAwait(false);
        }

        public static async Task GetFileAsync(this FtpClient client, int timeout, string destPath, string path)
        {
            // Starts at offset 0 and passes long.MaxValue as the length, the widest range the
            // parameter can hold.
            await GetFileAsync(client, timeout, destPath, path, 0, long.MaxValue);
        }

        public static async Task GetFileAsync(this FtpClient client, int timeout, string destPath, string path, long offset, long length)
        {
            // File.Create creates destPath or truncates an existing file before any data arrives.
            await using (var userStream = File.Create(destPath))
            {
                try
                {
                    await GetFileAsync(client, timeout, userStream, path, offset, length);
                }
                finally
                {
                    // Closes the file even when the download throws, before the await using block
                    // disposes it.
                    userStream.Close();
                }
            }
        }

        public static async Task GetFileAsync(this FtpClient client, int timeout, Stream userStream, string path, long offset, long length)
        {
            await Task.Factory.FromAsync(
                (callback, o) => client.BeginGetFile(timeout, userStream, path, offset, length, callback, o),
                client.EndGetFile, null)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Replaces the bytes stored in the response with responseString. It relies on the private
        /// _encoding and _rawData fields and on the library's internal ByteVector type, and throws
        /// if any of them cannot be found.
        /// </summary>
        public static void SetResponse(this FtpResponse ftpResponse, string responseString)
        {
            var encoding = ftpResponse.GetEncoding();
            var url = encoding.GetBytes(responseString);
            var rawData = ftpResponse.GetRawData();
            var ftpByteVector = new FtpByteVector(rawData);
            // Clear runs before Add, so the new text replaces the old bytes instead of being
            // appended to them.
            ftpByteVector.Clear();
            ftpByteVector.Add(url);
        }

        /// <summary>
        /// Wraps an instance of the library's non-public ByteVector type and calls its Clear and
        /// Add through cached MethodInfo objects.
        /// </summary>
        class FtpByteVector
        {
            /// <summary>
            /// Each lookup runs once, on first use. Lazy in its default mode caches a thrown
            /// exception, so a missing method fails the same way on every later call.
            /// </summary>
            private static readonly Lazy<MethodInfo> AddMethod = new Lazy<MethodInfo>(() => GetMethod("Add", new[] { typeof(Byte[]) }));
            private static readonly Lazy<MethodInfo> ClearMethod = new Lazy<MethodInfo>(() => GetMethod("Clear", null));

            private readonly object _instance;

            public FtpByteVector(object instance)
            {
                if (instance == null)
                    throw new ArgumentNullException("instance");
                _instance = instance;
            }

            public void Add(byte[] data)
            {
                AddMethod.Value.Invoke(_instance, new object[] { data });
            }

            public void Clear()
            {
                ClearMethod.Value.Invoke(_instance, null);
            }

            private static MethodInfo GetMethod(string methodName, Type[] paramTypes = null)
            {
                // A null list of parameter types selects the overload that takes no parameters.
                paramTypes = paramTypes ?? Type.EmptyTypes;
                var type = GetByteVectorType();
                // Only non-public methods match these binding flags, so a public Add or Clear
                // would not be found and would raise MissingMethodException.
                var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic, null, paramTypes, null);
                if (method != null)
                    return method;
                throw new MissingMethodException(type.FullName, methodName);
            }

            private static Type GetByteVectorType()
            {
                var assembly = typeof(FtpClient).Assembly;
                // The arguments make the lookup throw when the type is missing and ignore case in
                // the type name.
                var byteVectorType = assembly.GetType("BytesRoad.Net.Ftp.ByteVector", true, true);
                return byteVectorType;
            }

        }

        /// <summary>
        /// These fields are resolved on first use of GetRawData or GetEncoding. A missing field
        /// throws MissingFieldException, and Lazy rethrows it on every later call.
        /// </summary>
        private static readonly Lazy<FieldInfo> RawDataField = new Lazy<FieldInfo>(GetRawDataField);
        private static readonly Lazy<FieldInfo> EncodingField = new Lazy<FieldInfo>(GetEncodingField);

        private static object GetRawData(this FtpResponse ftpResponse)
        {
            var data = RawDataField.Value.GetValue(ftpResponse);
            return data;
        }

        private static FieldInfo GetRawDataField()
        {
            var field = typeof(FtpResponse).GetField("_rawData", BindingFlags.NonPublic | BindingFlags.Instance);
            if (field != null)
                return field;
            throw new MissingFieldException();
        }

        private static Encoding GetEncoding(this FtpResponse ftpResponse)
        {
            var data = EncodingField.Value.GetValue(ftpResponse);
            return (Encoding)data;
        }

        private static FieldInfo GetEncodingField()
        {
            var field = typeof(FtpResponse).GetField("_encoding", BindingFlags.NonPublic | BindingFlags.Instance);
            if (field != null)
                return field;
            throw new MissingFieldException();
        }

        /// <summary>
        /// Replaces every capture of groupName inside each match with value and keeps the rest of
        /// the match text. For example, with input "a=12;b=34", the pattern \w=(?&lt;v&gt;\d+),
        /// group v and value X, the result is "a=X;b=X". A match in which the group captured
        /// nothing is returned unchanged.
        /// </summary>
        public static string ReplaceGroup(this Regex regex, string input, string groupName, string value)
        {
            return regex.Replace(input, match =>
            {
                var group = match.Groups[groupName];
                var builder = new StringBuilder();
                int prevIx = 0;
                // prevIx is an offset into match.Value that marks where the previous capture
                // ended.
                foreach (Capture capture in group.Captures.Cast<Capture>())
                {
                    // In the "b=34" match at index 5, the capture "34" sits at index 7 with length
                    // 2, so its end in match coordinates is 7+2-5=4.
                    int nextInputIx = capture.Index + capture.Length - match.Index;
                    // This is the length of the text between the previous capture and this one:
                    // 7-5-0=2, which copies "b=".
                    int prevInputIx = (capture.Index - match.Index) - prevIx;
                    builder.Append(match.Value.Substring(prevIx, prevInputIx));
                    builder.Append(value);
                    prevIx = nextInputIx;
                }
                // Copies whatever follows the last capture. This is the whole match when the group
                // has no captures.
                builder.Append(match.Value.Substring(prevIx));
                return builder.ToString();
            });
        }
    }
}
