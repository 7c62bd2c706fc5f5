extern alias upload;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using System.Text;
using Allabex.WCF.Common;
using upload::Allabex.WCF.UploadService;
using upload::Allabex.WCF.UploadService.Common;
using upload::Allabex.WCF.UploadService.Configuration;
using Xunit;
using UploadServiceClient = upload::Allabex.WCF.UploadService.Client.UploadService;

namespace Allabex.UpdateService.Mono.Tests
{
    /// <summary>
    /// The WCF upload service (040) storing in a folder, opened by its server shell on the App.config
    /// endpoint and called through ExecuteMethod by its own forwarding client.
    /// </summary>
    public partial class WcfUploadServiceTests : IDisposable
    {
        /// <summary>
        /// Static, so every instance of this class uses the same folder name; it is created again
        /// by each constructor and deleted by each Dispose.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "us040-" + Guid.NewGuid().ToString("N"));

        public WcfUploadServiceTests()
        {
            Directory.CreateDirectory(Root);
            // Settings must be initialised before UploadsDir can be set on Current, and both must
            // be in place before a server starts.
            UploadServiceSettings.Initialize(Allabex.WCF.Common.Configuration.ConfigurationSettingsBase.GetExeConfiguration(Path.Combine(Root, "service.config")));
            // Stored uploads go under Root, so deleting Root in Dispose removes them too.
            UploadServiceSettings.Current.UploadsDir = Path.Combine(Root, "Uploads");
        }

        public void Dispose()
        {
            // Recursive delete removes the uploads and the config written under Root.
            Directory.Delete(Root, true);
            // the service's temp folder is always under the program's folder
            var uploads = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ServerConstants.DefaultUploadsDirName);
            if (Directory.Exists(uploads))
                Directory.Delete(uploads, true);
        }

        [Fact]
        public void Server_UploadsAndDownloadsFilesOverHttp()
        {
            var content = Encoding.UTF8.GetBytes("hello");
            var source = Path.Combine(Root, "a.txt");
            File.WriteAllBytes(source, content);
            var info = new TransferFileInfo(source, true) { FileName = "a.txt" };

            var server = new UploadServiceServer();
            server.Start();
            try
            {
                using (var client = new UploadServiceClient(new ConnectionParams("http://127.0.0.1:8340/UploadService")) { Credentials = new CredentialInfo { UserName = "user" } })
                {
                    // The single part covers bytes 0 to 4 of "hello", inclusive, and is final.
                    var part = new FilePartContent { FileName = "a.txt", BeginByte = 0, EndByte = content.Length - 1, Content = content, IsFinal = true };
                    var link = client.UploadFileContent(info, part, false).ToString();
                    Assert.True(client.FileExist(link));
                    // The checksum carried by the local info must equal the one the server reports
                    // for the stored copy, so the stored bytes match what was sent.
                    Assert.Equal(info.Checksum, client.GetFileInfo(link).Checksum);
                    // The range 0 to Length-1 is inclusive, so the whole five bytes come back.
                    Assert.Equal("hello", Encoding.UTF8.GetString(client.DownloadFileContent(link, 0, content.Length - 1, false).Content));

                    // a second upload of the same file is refused unless it rewrites
                    var error = Assert.Throws<Exception>(() => client.UploadFileContent(info, part, false));
                    // The refusal message says the file already exists on the server.
                    Assert.Contains("уже существует на сервере", error.Message);

                    client.DeleteFile(link);
                    Assert.False(client.FileExist(link));
                }
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// A method parameter of a type that no method of the service takes is refused, not built.
        /// </summary>
        [Fact]
        public void Server_RefusesAParameterOfATypeItsMethodsDoNotTake()
        {
            var server = new UploadServiceServer();
            server.Start();
            // A raw channel is used instead of the forwarding client, so the test can build the
            // serialized parameters of ExecuteMethod itself.
            var factory = new ChannelFactory<IUploadService>(new BasicHttpBinding(), "http://127.0.0.1:8340/UploadService");
            try
            {
                byte[] methodParams;
                using (var ms = new MemoryStream())
                {
                    // Parameters are a BinaryFormatter-serialized object array: credentials first,
                    // then the method's arguments. Here the argument is a Note, which no service
                    // method takes.
                    new BinaryFormatter().Serialize(ms, new object[] { new CredentialInfo { UserName = "user" }, new Note { Text = "a.txt" } });
                    methodParams = ms.ToArray();
                }
                // The reply is itself a serialized object; for a refused call it is an exception
                // whose message says the type is not accepted by the service.
                var reply = factory.CreateChannel().ExecuteMethod("FileExist", methodParams);
                using (var ms = new MemoryStream(reply))
                    Assert.Contains("не принимается сервисом", ((Exception)new BinaryFormatter().Deserialize(ms)).Message);
            }
            finally
            {
                // Abort closes the factory without a graceful exchange, before the server is
                // stopped.
                factory.Abort();
                server.Stop();
            }
        }

        /// <summary>
        /// Serializable so BinaryFormatter can write it into the parameter array.
        /// </summary>
        [Serializable]
        public class Note
        {
            public string Text;
        }
    }
}
