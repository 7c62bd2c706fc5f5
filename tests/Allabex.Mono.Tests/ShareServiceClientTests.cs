using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Allabex.ShareService.Client;
using Xunit;

namespace Allabex.Mono.Tests
{
    public class ShareServiceClientTests : IDisposable
    {
        readonly ShareStub _stub = new ShareStub();
        readonly ShareServiceClient _client;

        public ShareServiceClientTests()
        {
            _client = new ShareServiceClient(_stub.Url);
        }

        public void Dispose() => _stub.Dispose();

        string Disk(string path) => Path.Combine(_stub.Root, "docs", path);

        [Fact]
        public void Shares_are_named_used_and_released()
        {
            Assert.Equal(new[] { "docs" }, _client.GetShareNames());

            var denied = Assert.Throws<HttpException>(() => _client.UseShare("docs", "u", "wrong"));
            Assert.Contains("(403)", denied.Message);
            Assert.Contains("Wrong login or password", denied.Message);
            Assert.Null(_client.CurrentShare);

            _client.UseShare("docs", "u", "p");
            Assert.Equal("docs", _client.CurrentShare);
            Assert.False(_client.File.Exists("none.txt"));

            _client.UnuseShare();
            Assert.Null(_client.CurrentShare);
            Assert.Contains("(401)", Assert.Throws<HttpException>(() => _client.File.Exists("none.txt")).Message);

            // No HTTP response at all: the message starts with the status and its text.
            var down = new ShareServiceClient("http://127.0.0.1:" + ShareStub.FreePort());
            Assert.StartsWith("ConnectFailure - The remote service point could not be contacted",
                Assert.Throws<HttpException>(() => down.GetShareNames()).Message);
        }

        [Fact]
        public void Files_are_written_read_and_moved()
        {
            _client.UseShare("docs", "u", "p");
            var f = _client.File;
            var cp1251 = Encoding.GetEncoding(1251);

            f.WriteAllText("w.txt", "Привет", cp1251);
            Assert.Equal(cp1251.GetBytes("Привет"), File.ReadAllBytes(Disk("w.txt")));
            Assert.Equal("Привет", f.ReadAllText("w.txt", cp1251));

            f.WriteAllLines("l.txt", new[] { "one", "two" }, Encoding.ASCII);
            f.AppendAllLines("l.txt", new[] { "three" }, Encoding.ASCII);
            f.AppendAllText("l.txt", "four", Encoding.ASCII);
            Assert.Equal(new[] { "one", "two", "three", "four" }, f.ReadAllLines("l.txt", Encoding.ASCII));

            var bytes = Enumerable.Range(0, 10).Select(i => (byte)i).ToArray();
            f.WriteAllBytes("b.bin", bytes);
            Assert.Equal(new byte[] { 2, 3, 4 }, f.ReadBytes("b.bin", 2, 3));
            Assert.Equal(new byte[] { 8, 9 }, f.ReadBytes("b.bin", 8, null));

            f.Copy("b.bin", "c.bin");
            Assert.Contains("(409)", Assert.Throws<HttpException>(() => f.Copy("b.bin", "c.bin")).Message);
            f.Move("c.bin", "d.bin");
            f.Replace("d.bin", "w.txt", "w.bak");
            Assert.Equal(bytes, f.ReadAllBytes("w.txt"));
            Assert.Equal(cp1251.GetBytes("Привет"), File.ReadAllBytes(Disk("w.bak")));
            f.Delete("w.bak");
            Assert.False(f.Exists("d.bin") || f.Exists("w.bak"));
            Assert.Contains("(404)", Assert.Throws<HttpException>(() => f.GetAttributes("d.bin")).Message);
        }

        [Fact]
        public void File_info_times_and_encryption()
        {
            _client.UseShare("docs", "u", "p");
            var f = _client.File;
            f.WriteAllBytes("b.bin", Encoding.ASCII.GetBytes("payload"));

            var info = f.FileInfo("b.bin", true);
            Assert.Equal(7, info.Length);
            Assert.Equal("b.bin", info.FullName);
            Assert.Equal(string.Concat(MD5.Create().ComputeHash(Encoding.ASCII.GetBytes("payload")).Select(b => b.ToString("x2"))), info.Checksum);
            Assert.InRange(f.GetLastWriteTime("b.bin"), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));

            f.Encrypt("b.bin");
            Assert.True(f.GetAttributes("b.bin").HasFlag(FileAttributes.Encrypted));
            Assert.DoesNotContain("payload", File.ReadAllText(Disk("b.bin")));
            f.Decrypt("b.bin");
            Assert.False(f.GetAttributes("b.bin").HasFlag(FileAttributes.Encrypted));
            Assert.Equal("payload", File.ReadAllText(Disk("b.bin")));
        }

        [Fact]
        public void Directories_are_created_listed_moved_and_deleted()
        {
            _client.UseShare("docs", "u", "p");
            var d = _client.Directory;

            Assert.Equal("sub/deep", d.CreateDirectory("sub/deep").FullName);
            _client.File.WriteAllText("sub/deep/x.txt", "x", Encoding.UTF8);

            Assert.Equal(new[] { "sub/deep/x.txt" }, d.GetFiles("", "*.txt", SearchOption.AllDirectories));
            Assert.Empty(d.GetFiles("", "*.txt", SearchOption.TopDirectoryOnly));
            Assert.Equal(new[] { "sub/deep" }, d.GetDirectories("sub", "*", SearchOption.TopDirectoryOnly));
            Assert.Equal("deep", d.GetDirectoryInfos("", "d*", SearchOption.AllDirectories).Single().Name);
            Assert.NotNull(d.GetFileInfos("sub", "*", SearchOption.AllDirectories, true).Single().Checksum);

            var info = d.DirectoryInfo("sub");
            d.Move("sub", "moved");
            info.Refresh();
            Assert.False(info.Exists);
            Assert.True(d.Exists("moved/deep"));

            Assert.Contains("(409)", Assert.Throws<HttpException>(() => d.Delete("moved")).Message);
            d.Delete("moved", true);
            Assert.False(d.Exists("moved"));
        }

        [Fact]
        public void Streams_upload_and_download()
        {
            _client.UseShare("docs", "u", "p");
            var data = Encoding.UTF8.GetBytes("line one\nline two");

            using (var w = _client.File.OpenWrite("s.txt"))
                w.Write(data, 0, data.Length);

            using (var r = _client.File.OpenRead("s.txt"))
            {
                Assert.Equal(data.Length, r.Length);
                var copy = new MemoryStream();
                r.CopyTo(copy);
                Assert.Equal(data, copy.ToArray());
                Assert.Equal(data.Length, r.Position);
                Assert.Throws<NotImplementedException>(() => r.Write(data, 0, 1));
            }

            using (var text = _client.File.OpenText("s.txt", Encoding.UTF8))
            {
                Assert.Equal("line one", text.ReadLine());
                Assert.Equal("text/plain", ((RemoteStreamReader)text).ContentType);
            }
        }

        [Fact]
        public void BeginRequest_builds_the_address_and_applies_the_settings()
        {
            var client = new ShareServiceClient("http://127.0.0.1:1/svc/");
            client.ConnectionParams.Timeout = 5;
            var query = new System.Collections.Specialized.NameValueCollection { { "path", "a b/c" } };

            using (var http = client.BeginRequest("File", "OpenRead", query, out var address))
            {
                Assert.Equal("http://127.0.0.1:1/svc/api/File/OpenRead?path=a+b%2fc", address.AbsoluteUri);
                http.AddRequestRange(5, 9);
                var request = http.Request(address);
                Assert.Equal(5000, request.Timeout);
                Assert.Equal("bytes=5-9", request.Headers["Range"]);
            }
        }
    }
}
