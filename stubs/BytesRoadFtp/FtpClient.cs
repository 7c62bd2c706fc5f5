// Stands in for BytesRoad.Net.Ftp.FtpClient, the FTP client of the outside BytesRoad library (not on
// NuGet). The "server" at host:port is a local folder: the one named by the environment variable
// BYTESROAD_FTP_ROOT (it then serves every host), else <temp>/bytesroad-ftp/<host>_<port>; a missing
// folder is a refused connection. When the folder holds a file ".ftpusers" (lines "user:password"), only
// those logins are let in (reply 530 otherwise); without it every login is let in. Each call sends the
// FTP commands the real client sends and raises CommandSent / ResponseReceived for them, and reads the
// PASV reply back after the handlers ran (a handler may rewrite it). Error replies (4xx, 5xx) throw
// FtpErrorException.
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace BytesRoad.Net.Ftp
{
    public class FtpClient : IDisposable
    {
        public const string RootVariable = "BYTESROAD_FTP_ROOT";
        public const string UsersFile = ".ftpusers";

        private static readonly Encoding ReplyEncoding = Encoding.UTF8;
        private readonly object _sync = new object();
        private string _root;
        private string _currentDirectory = "/";
        private bool _loggedIn;

        public bool PassiveMode { get; set; }

        public FtpDataType DataType { get; set; }

        public FtpProxyInfo ProxyInfo { get; set; }

        public event CommandSentEventHandler CommandSent;

        public event ResponseReceivedEventHandler ResponseReceived;

        /// <summary>
        /// The folder the client is connected to; null when not connected.
        /// </summary>
        public string RootFolder => _root;

        public static string GetRootFolder(string server, int port)
        {
            var root = Environment.GetEnvironmentVariable(RootVariable);
            return string.IsNullOrWhiteSpace(root)
                ? Path.Combine(Path.GetTempPath(), "bytesroad-ftp", server + "_" + port)
                : root;
        }

        #region Synchronous calls

        /// <summary>
        /// Every timeout argument is dropped in this stub, so no call is cut short, unlike the real
        /// client, whose calls give up when their timeout runs out.
        /// </summary>
        public void Connect(int timeout, string server, int port) => Connect(server, port);

        public void Disconnect(int timeout) => Disconnect();

        public void Login(int timeout, string user, string password) => Login(user, password);

        public void CreateDirectory(int timeout, string path) => CreateDirectory(path);

        public void ChangeDirectory(int timeout, string path) => ChangeDirectory(path);

        public void PutFile(int timeout, string path, string localFile)
        {
            using (var source = File.OpenRead(localFile))
            {
                PutFile(path, source, 0, source.Length);
            }
        }

        public void GetFile(int timeout, string localFile, string path)
        {
            using (var target = File.Create(localFile))
            {
                GetFile(target, path, 0, long.MaxValue);
            }
        }

        #endregion

        #region Begin/End

        /// <summary>
        /// The Begin/End pairs ignore their timeout too. Each one runs the call on a thread-pool
        /// task and hands that task back as the IAsyncResult. The End method then rethrows the
        /// call's exception, much as the library's End methods do.
        /// </summary>
        public IAsyncResult BeginConnect(int timeout, string server, int port, AsyncCallback callback, object state)
            => Begin(() => Connect(server, port), callback, state);

        public void EndConnect(IAsyncResult ar) => End(ar);

        public IAsyncResult BeginDisconnect(int timeout, AsyncCallback callback, object state)
            => Begin(Disconnect, callback, state);

        public void EndDisconnect(IAsyncResult ar) => End(ar);

        public IAsyncResult BeginLogin(int timeout, string user, string password, string account, AsyncCallback callback, object state)
            => Begin(() => Login(user, password), callback, state);

        public void EndLogin(IAsyncResult ar) => End(ar);

        public IAsyncResult BeginCreateDirectory(int timeout, string path, AsyncCallback callback, object state)
            => Begin(() => CreateDirectory(path), callback, state);

        public void EndCreateDirectory(IAsyncResult ar) => End(ar);

        public IAsyncResult BeginChangeDirectory(int timeout, string path, AsyncCallback callback, object state)
            => Begin(() => ChangeDirectory(path), callback, state);

        public void EndChangeDirectory(IAsyncResult ar) => End(ar);

        public IAsyncResult BeginGetDirectoryList(int timeout, string path, AsyncCallback callback, object state)
            => Begin(() => GetDirectoryList(path), callback, state);

        public FtpItem[] EndGetDirectoryList(IAsyncResult ar) => ((Task<FtpItem[]>)ar).GetAwaiter().GetResult();

        public IAsyncResult BeginPutFile(int timeout, string path, Stream userStream, long offset, long length, AsyncCallback callback, object state)
            => Begin(() => PutFile(path, userStream, offset, length), callback, state);

        public void EndPutFile(IAsyncResult ar) => End(ar);

        public IAsyncResult BeginGetFile(int timeout, Stream userStream, string path, long offset, long length, AsyncCallback callback, object state)
            => Begin(() => GetFile(userStream, path, offset, length), callback, state);

        public void EndGetFile(IAsyncResult ar) => End(ar);

        private static IAsyncResult Begin(Action action, AsyncCallback callback, object state)
            => Begin(() => { action(); return true; }, callback, state);

        private static Task<T> Begin<T>(Func<T> func, AsyncCallback callback, object state)
        {
            var source = new TaskCompletionSource<T>(state);
            Task.Run(() =>
            {
                try
                {
                    source.SetResult(func());
                }
                catch (Exception ex)
                {
                    source.SetException(ex);
                }
                callback?.Invoke(source.Task);
            });
            return source.Task;
        }

        private static void End(IAsyncResult ar) => ((Task)ar).GetAwaiter().GetResult();

        #endregion

        #region Commands

        private void Connect(string server, int port)
        {
            var root = GetRootFolder(server, port);
            if (!Directory.Exists(root))
                throw new SocketException((int)SocketError.ConnectionRefused);
            lock (_sync)
            {
                _root = root;
                _currentDirectory = "/";
                _loggedIn = false;
            }
            Reply("220 FTP stand-in ready.");
        }

        private void Disconnect()
        {
            if (_root == null) return;
            Send("QUIT");
            Reply("221 Goodbye.");
            _root = null;
            _loggedIn = false;
        }

        private void Login(string user, string password)
        {
            CheckConnected();
            Send("USER", user);
            Reply("331 Password required.");
            Send("PASS", password);
            if (!LoginAllowed(user, password))
                Reply("530 Not logged in.");
            _loggedIn = true;
            Reply("230 Logged in.");
        }

        private void CreateDirectory(string path)
        {
            var folder = ToLocalPath(CheckLoggedIn(path));
            Send("MKD", path);
            if (Directory.Exists(folder) || File.Exists(folder))
                Reply($"550 \"{path}\": file exists.");
            Directory.CreateDirectory(folder);
            Reply($"257 \"{path}\" created.");
        }

        private void ChangeDirectory(string path)
        {
            var ftpPath = CombineFtpPath(CheckLoggedIn(path));
            Send("CWD", path);
            if (!Directory.Exists(ToLocalPath(path)))
                Reply($"550 \"{path}\": no such directory.");
            _currentDirectory = ftpPath;
            Reply("250 Directory changed.");
        }

        private FtpItem[] GetDirectoryList(string path)
        {
            var folder = ToLocalPath(CheckLoggedIn(path ?? "."));
            // When PassiveMode is off, Passive sends nothing at all. An FTP client in active mode
            // would send PORT here before opening the transfer.
            Passive();
            Send("LIST", path);
            if (!Directory.Exists(folder))
                Reply($"550 \"{path}\": no such directory.");
            Reply("150 Opening data connection.");
            // The entries come straight from the local folder rather than from a LIST reply read
            // over a data connection. The users file is left out of them.
            var items = new DirectoryInfo(folder).GetFileSystemInfos()
                .Where(info => info.Name != UsersFile)
                .Select(info => info is FileInfo file
                    ? new FtpItem(file.Name, FtpItemType.File, file.Length, file.LastWriteTime)
                    : new FtpItem(info.Name, FtpItemType.Directory, 0, info.LastWriteTime))
                .ToArray();
            Reply("226 Transfer complete.");
            return items;
        }

        private void PutFile(string path, Stream userStream, long offset, long length)
        {
            var file = ToLocalPath(CheckLoggedIn(path));
            Send("TYPE", "I");
            Reply("200 Type set to I.");
            Passive();
            Send("STOR", path);
            if (!Directory.Exists(Path.GetDirectoryName(file)))
                Reply($"553 \"{path}\": no such directory.");
            Reply("150 Opening data connection.");
            userStream.Position = offset;
            using (var target = File.Create(file))
            {
                CopyBytes(userStream, target, length);
            }
            Reply("226 Transfer complete.");
        }

        private void GetFile(Stream userStream, string path, long offset, long length)
        {
            var file = ToLocalPath(CheckLoggedIn(path));
            Send("TYPE", "I");
            Reply("200 Type set to I.");
            Passive();
            if (offset > 0)
            {
                Send("REST", offset.ToString());
                Reply($"350 Restarting at {offset}.");
            }
            Send("RETR", path);
            if (!File.Exists(file))
                Reply($"550 \"{path}\": no such file.");
            Reply("150 Opening data connection.");
            using (var source = File.OpenRead(file))
            {
                source.Position = Math.Min(offset, source.Length);
                CopyBytes(source, userStream, length);
            }
            Reply("226 Transfer complete.");
        }

        /// <summary>
        /// PASV: the server announces the data address of its host (127.0.0.1 for the local folder); the
        /// client takes the address from the reply as the handlers left it.
        /// </summary>
        private void Passive()
        {
            if (!PassiveMode) return;
            Send("PASV");
            // The port is picked at random, and no data connection is ever opened to it. The reply
            // is only checked to still hold six comma-separated numbers, while the real client
            // would connect to the address in it.
            var port = new Random().Next(1024, 65535);
            var reply = Reply($"227 Entering Passive Mode (127,0,0,1,{port / 256},{port % 256}).");
            if (!Regex.IsMatch(reply.RawString, @"^227.*\d{1,3} *, *\d{1,3} *, *\d{1,3} *, *\d{1,3} *, *\d{1,3} *, *\d{1,3}"))
                throw new FtpErrorException(reply);
        }

        #endregion

        #region Helpers

        private void Send(string command, string argument = null)
        {
            CommandSent?.Invoke(this, new CommandSentEventArgs(command));
        }

        private FtpResponse Reply(string rawString)
        {
            var response = new FtpResponse(rawString, ReplyEncoding);
            ResponseReceived?.Invoke(this, new ResponseReceivedEventArgs(response));
            if (response.Code >= 400)
                throw new FtpErrorException(response);
            return response;
        }

        private void CheckConnected()
        {
            if (_root == null)
                throw new InvalidOperationException("Not connected.");
        }

        private string CheckLoggedIn(string path)
        {
            CheckConnected();
            if (!_loggedIn)
                Reply("530 Please login with USER and PASS.");
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException(nameof(path));
            return path;
        }

        private bool LoginAllowed(string user, string password)
        {
            var usersFile = Path.Combine(_root, UsersFile);
            if (!File.Exists(usersFile)) return true;
            return File.ReadAllLines(usersFile)
                .Select(line => line.Split(new[] { ':' }, 2))
                .Any(pair => pair.Length == 2 && pair[0] == user && pair[1] == password);
        }

        private string CombineFtpPath(string path)
        {
            var combined = path.StartsWith("/") ? path : _currentDirectory.TrimEnd('/') + "/" + path;
            var parts = new List<string>();
            foreach (var part in combined.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (part == ".") continue;
                if (part == "..")
                {
                    if (parts.Count > 0) parts.RemoveAt(parts.Count - 1);
                    continue;
                }
                parts.Add(part);
            }
            return "/" + string.Join("/", parts);
        }

        private string ToLocalPath(string path)
        {
            var ftpPath = CombineFtpPath(path);
            if (Path.GetFileName(ftpPath) == UsersFile)
                Reply($"550 \"{path}\": permission denied.");
            return Path.Combine(_root, ftpPath.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }

        private static void CopyBytes(Stream source, Stream target, long length)
        {
            var buffer = new byte[81920];
            while (length > 0)
            {
                var read = source.Read(buffer, 0, (int)Math.Min(buffer.Length, length));
                if (read == 0) break;
                target.Write(buffer, 0, read);
                length -= read;
            }
        }

        #endregion

        public void Dispose()
        {
            _root = null;
            _loggedIn = false;
        }
    }
}
