/*
 * Tests the SMEV request sender and the application adapter against a PostgreSQL database from
 * SmuDb; the sending case also uses a separate exchange server process. StartExchange reserves a
 * free loopback port, launches the Smev3ServerStub assembly with dotnet on that port and polls
 * until it answers. The sending test then writes that address and the generated certificate's
 * serial number into the SMEV settings, so AdapterAdapter finds both. It imports the certificate
 * into the Mono LocalMachine Personal store, and its finally block kills the process and removes
 * the store entry, the key container and the log folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Allabex.Core.Data;
using Allabex.Core.Logging;
using Allabex.SMU.DomainObjects.Adapters.Edit.Smev;
using Allabex.SMU.DomainObjects.Adapters.List.Smev;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3;
using Allabex.SMU.DomainObjects.Data.Smev.v3;
using Allabex.SMU.DomainObjects.Exceptions;
using Allabex.SMU.DomainObjects.Utils;
using Npgsql;
using Xunit;

namespace Allabex.SMU.Tests
{
    // The SMEV request sender (AdapterAdapter) and the application records (ComeAdapter). The sender
    // runs against the SMEV 3 exchange stand-in (stubs/Smev3Server, started with dotnet): the address
    // comes from the SMEV 3 settings in the database, the system certificate from the LocalMachine
    // store by the serial number in the settings.
    public class SmevAdapterTests
    {
        [Fact]
        public void SendRequest_SignsAndSendsSmev3RequestAndVersionIsReadFromTheExchange()
        {
            // Each run gets its own log folder, so no run reads or deletes another run's logs;
            // Loggers.LogDirectory is process-wide and is put back in finally.
            var logs = Path.Combine(Path.GetTempPath(), "smu-adapter-" + Guid.NewGuid().ToString("N"));
            var previous = Loggers.LogDirectory;
            var certificate = TestCertificate.Create();
            // Mono keeps a store certificate's private key beside it only when imported through Mono.Security.
            var store = Mono.Security.X509.X509StoreManager.LocalMachine.Personal;
            // The Mono certificate carries the generated certificate's RSA private key, so the
            // import below also writes that key into the machine key store; finally deletes that
            // key again.
            var stored = new Mono.Security.X509.X509Certificate(certificate.RawData) { RSA = (System.Security.Cryptography.RSA)certificate.PrivateKey };
            using (var db = new SmuDb())
            using (var exchange = StartExchange(out var url))
            {
                try
                {
                    store.Import(stored);
                    Loggers.LogDirectory = logs;
                    // Both values go into the NASTR_SMEV group with dbo.set_val: the serial number
                    // by which the system certificate is looked up in the store, and the exchange
                    // address used in Smev3Mode.TestEnv.
                    db.Run(db.Settings.DataBase, "select dbo.set_val('NASTR_SMEV', 'NASTR_IS_CERTIFICATE', @sn); select dbo.set_val('NASTR_SMEV', 'NASTR_SMEV3_TEST_SRV_ADR', @url)",
                        new NpgsqlParameter("sn", certificate.SerialNumber), new NpgsqlParameter("url", url));
                    var message = SmevRequestHelper.PrepareSendRequestMessage("1.2", "<q:Ask xmlns:q=\"urn:test\">1</q:Ask>", null, null, Smev3Mode.TestEnv);
                    // Mono's SignedXml takes no extra safe transforms from the GOST provider's setup, so
                    // the system signature here goes without the SMEV transform.
                    ((SendRequestRequest)((Body)message.Body).SendRequestRequest).CallerInformationSystemSignature.UseSmevTransform = false;

                    // The arguments are positional: link 0, the "SMEV3" kind and the prepared
                    // message; the result text carries the exchange's answer, which is checked for
                    // a queued SendRequestResponse.
                    var answer = AdapterAdapter.Instanse.SendRequest(new CommandArguments(db.Settings) { Arguments = new object[] { 0, "SMEV3", message } });

                    Assert.Contains("SendRequestResponse", answer.Result);
                    Assert.Contains("requestIsQueued", answer.Result);
                    // GetSmev3Verson takes only the mode and asks the exchange at the configured
                    // test address, so this also proves the address setting was used.
                    Assert.Equal("3.1.2", AdapterAdapter.Instanse.GetSmev3Verson(new CommandArguments(db.Settings) { Arguments = new object[] { Smev3Mode.TestEnv } }).Result);
                }
                finally
                {
                    // The process is killed first, so it does not outlive a failed assertion; the
                    // steps after it undo the process-wide state.
                    exchange.Kill();
                    Loggers.LogDirectory = previous;
                    store.Remove(stored);
                    // An RSACryptoServiceProvider opened on the machine container named by the hex
                    // of the certificate hash, with PersistKeyInCsp false, deletes that key when
                    // Clear is called.
                    var key = new System.Security.Cryptography.CspParameters { KeyContainerName = Mono.Security.Cryptography.CryptoConvert.ToHex(stored.Hash), Flags = System.Security.Cryptography.CspProviderFlags.UseMachineKeyStore };
                    new System.Security.Cryptography.RSACryptoServiceProvider(key) { PersistKeyInCsp = false }.Clear();
                    if (Directory.Exists(logs)) Directory.Delete(logs, true);
                }
            }
        }

        [Fact]
        public void SendRequest_WithoutSystemCertificateStopsBeforeSending()
        {
            using (var db = new SmuDb())
            {
                var message = SmevRequestHelper.PrepareSendRequestMessage("1.2", "<q:Ask xmlns:q=\"urn:test\">1</q:Ask>", null, null, Smev3Mode.TestEnv);

                // This test writes no certificate serial number, so the store lookup finds nothing
                // and SendRequest throws CertificateException with the NotFound kind instead of
                // returning an answer.
                var error = Assert.Throws<CertificateException>(() => AdapterAdapter.Instanse.SendRequest(new CommandArguments(db.Settings) { Arguments = new object[] { 0, "SMEV3", message } }));

                Assert.Equal(CertificateError.NotFound, error.Error);
            }
        }

        [Fact]
        public void ComeAdapter_RefusesANewApplicationLinkBeforeAnyDatabaseWork()
        {
            // Default ConnectionSettings name no database, so both calls must fail on the
            // arguments alone; link 0 is passed as the application link.
            var arguments = new CommandArguments(new Allabex.DbClient.ConnectionSettings()) { Arguments = new object[] { 0, "COME_RESULT", "reject", "text" } };

            // SaveComeWithoutTable reports the failure in its result's Exception, while RejectCome
            // throws; Assert.Throws<Exception> requires exactly System.Exception, not a subclass.
            Assert.NotNull(ComeAdapter.Instanse.SaveComeWithoutTable(arguments).Exception);
            Assert.Throws<Exception>(() => ComeAdapter.Instanse.RejectCome(arguments));
        }

        /// <summary>
        /// Starts the exchange server process and returns it once it answers. url receives the full
        /// /smev3 endpoint, and ftpRoot, when given, is passed on as --FtpRoot.
        /// </summary>
        internal static Process StartExchange(out string url, string ftpRoot = null)
        {
            // Port 0 lets the operating system pick a free port; the listener is stopped at once,
            // so the child process can bind that same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/smev3";
            listener.Stop();
            // The assembly path climbs five folders from the test output directory, so the stub
            // must be built in Debug beside the tests first.
            var dll = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/Smev3Server/bin/Debug/net10.0/Smev3ServerStub.dll"));
            var process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --Urls={url.Substring(0, url.Length - 6)} --Version=1.2" + (ftpRoot == null ? "" : $" --FtpRoot=\"{ftpRoot}\"")) { UseShellExecute = false });
            // Up to 150 tries 200 ms apart, about 30 seconds in all. WebClient raises WebException
            // for an error status as well as for a refused connection, so only a successful GET
            // ends the wait.
            for (var i = 0; i < 150; i++)
            {
                try
                {
                    using (var client = new WebClient()) client.DownloadString(url);
                    return process;
                }
                catch (WebException)
                {
                    Thread.Sleep(200);
                }
            }
            // On timeout the process is killed before the exception, so it does not keep running
            // after the test.
            process.Kill();
            throw new TimeoutException("The SMEV 3 exchange stand-in did not start.");
        }
    }
}
