/*
 * Tests the SMEV sync service: reading its configuration section, one SMEV 2 job pass over
 * PostgreSQL, one SMEV 3 answer pass against the exchange process, the queue statistics check, and
 * TimerAction. The pass tests change process-wide state before starting a job: the log directory,
 * ApplicationContext.Current, the adapter registered for TEST_COME, the timers, environment
 * variables and the Mono store. Their finally blocks dispose the timers and remove the logs, the
 * process and the store entries. RecordingAdapter is registered as the adapter for the TEST_COME
 * rows and records, in order, each call the jobs make into it.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using Allabex.Core;
using Allabex.Core.Logging;
using Allabex.Smev.Sync.Service;
using Allabex.Smev.Sync.Service.V3;
using Allabex.SMU.DomainObjects.Data.Smev.v3;
using Npgsql;
using Allabex.SMU.DomainControllers.Smev.Smev2;
using Allabex.Smev.Sync.Service.Configuration;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class SmevSyncServiceTests
    {
        [Fact]
        public void ServiceSettings_ReadsSmev3EntriesWithDefaults()
        {
            var file = Path.Combine(Path.GetTempPath(), "smevsync-" + Guid.NewGuid().ToString("N") + ".config");
            // The file declares the ServiceSettings section by its assembly-qualified type and
            // holds one Smev3Settings entry. No mtom attribute and no Smev2Settings are written,
            // so the asserts show the defaults: MtomEnabled is true and Smev2 is empty.
            File.WriteAllText(file,
                "<configuration><configSections><section name='ServiceSettings' type='" + typeof(ServiceSettings).AssemblyQualifiedName + "'/></configSections>" +
                "<ServiceSettings><Smev3Settings><add dbConnectionStringName='main' enabled='true' consumerEnabled='true' consumerInterval='30'" +
                " providerEnabled='false' providerInterval='0' testEnv='true' prodEnv='false' processingEnabled='false' processingInterval='0'/></Smev3Settings></ServiceSettings></configuration>");
            try
            {
                // The mapped configuration reads this file instead of the test host's own config.
                var config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = file }, ConfigurationUserLevel.None);
                var settings = (ServiceSettings)config.GetSection(ServiceSettings.SectionName);

                var smev3 = settings.Smev3.Single();
                Assert.Equal("main", smev3.DbConnectionStringName);
                Assert.True(smev3.ConsumerEnabled);
                Assert.Equal(30, smev3.ConsumerInterval);
                Assert.True(smev3.MtomEnabled);
                Assert.Empty(settings.Smev2);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // The service loop, one pass: SmevSyncThreads starts the SMEV 2 job (appSettings Smev2), which
        // reads the waiting applications from PostgreSQL and hands them to the adapter of their kind.
        [Fact]
        public void ServiceLoop_OnePassReadsBackAndSendsTheWaitingApplications()
        {
            var logs = Path.Combine(Path.GetTempPath(), "smevsync-" + Guid.NewGuid().ToString("N"));
            var previous = Loggers.LogDirectory;
            var adapter = new RecordingAdapter();
            using (var db = new SmuDb())
            {
                try
                {
                    // Rows get links 1 to 3 in insert order. The job should call SendRequest for
                    // link 1 and GetResult for link 2, and should leave link 3, whose state is
                    // final, alone.
                    db.Run(db.Settings.DataBase, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "smev_sync.sql")) +
                        "; insert into dbo.come (entity_id, status) values ('TEST_COME', 'Отправка'), ('TEST_COME', 'В обработке'), ('TEST_COME', 'Исполнено')");
                    Loggers.LogDirectory = logs;
                    // The job's database work runs on ApplicationContext.Current, so it is pointed
                    // at the test database before the job starts.
                    ApplicationContext.Current = new DesktopApplicationContext { ConnectionSettings = db.Settings };
                    SmevSync.InitLogger();
                    // The adapter is registered under the rows' entity_id, which routes these
                    // applications to RecordingAdapter.
                    Smev2AdapterManager.RegisterSmev2Adapter("TEST_COME", adapter);

                    // With a 60 000 ms interval, only the first pass, started at once by
                    // BeginInvokeAll, falls within the 30 s waits below.
                    SmevSyncThreads.Init(60000);
                    SmevSyncThreads.BeginInvokeAll();

                    // Calls starts at 2, so Wait returns after both expected calls. The timers
                    // becoming enabled again marks the pass as finished, and the log line checked
                    // below is written by then.
                    Assert.True(adapter.Calls.Wait(30000));
                    Assert.True(SpinWait.SpinUntil(() => TimerActionManager.Timers.Values.All(timer => timer.Enabled), 30000));
                    // The order is exact: GetResult for link 2 comes before SendRequest for link
                    // 1.
                    Assert.Equal(new[] { "result 2", "send 1" }, adapter.Links.ToArray());
                    Assert.Contains(Directory.GetFiles(logs, "*", SearchOption.AllDirectories), file => File.ReadAllText(file).Contains("Задача \"Обработка заявок СМЭВ 2\" выполнена."));
                }
                finally
                {
                    SmevSyncThreads.DisposeAll();
                    NLog.LogManager.Shutdown();
                    Loggers.LogDirectory = previous;
                    if (Directory.Exists(logs)) Directory.Delete(logs, true);
                }
            }
        }

        // The SMEV 3 job, one pass against the exchange stand-in: it takes the answer to the service's
        // request from the queue of its node, finds the application by the request it answers (it looked it up by the
        // answer's own id), hands it to the adapter of the application's kind (a rejection
        // rejects the application: it was dropped, 017 gives it as Reject, the job took Error) and
        // acknowledges it, so the queue is empty afterwards.
        [Theory]
        [InlineData("<MessagePrimaryContent xmlns='urn://x-artefacts-smev-gov-ru/services/message-exchange/types/basic/1.2'><q:Reply xmlns:q='urn:test'>42</q:Reply></MessagePrimaryContent>" +
            "<RefAttachmentHeaderList xmlns='urn://x-artefacts-smev-gov-ru/services/message-exchange/types/basic/1.2'><RefAttachmentHeader><uuid>" + FileUuid + "</uuid></RefAttachmentHeader></RefAttachmentHeaderList>", "answer 1", null)]
        [InlineData("<RequestRejected><RejectionReasonCode>NO_DATA</RejectionReasonCode><RejectionReasonDescription>Нет данных</RejectionReasonDescription></RequestRejected>", null, "Отклонена")]
        public void GetResponseFromQueue_TakesTheAnswerHandsItToTheAdapterAndAcknowledgesIt(string content, string call, string state)
        {
            // The attachment file sits in a folder named by FileUuid under a temp root.
            // RootVariable points the FTP client at that root, and the same root is handed to the
            // exchange process.
            var ftp = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(ftp, FileUuid));
            File.WriteAllText(Path.Combine(ftp, FileUuid, "a.txt"), "data");
            Environment.SetEnvironmentVariable(BytesRoad.Net.Ftp.FtpClient.RootVariable, ftp);
            var logs = Path.Combine(Path.GetTempPath(), "smevsync-" + Guid.NewGuid().ToString("N"));
            var previous = Loggers.LogDirectory;
            var certificate = TestCertificate.Create();
            var store = Mono.Security.X509.X509StoreManager.LocalMachine.Personal;
            var stored = new Mono.Security.X509.X509Certificate(certificate.RawData) { RSA = (System.Security.Cryptography.RSA)certificate.PrivateKey };
            var adapter = new RecordingAdapter();
            // The request id is stored as the application's message_id with hyphens, while the
            // answer's To carries it in "N" form without them, so the job has to match the two
            // forms of one id.
            var request = Guid.NewGuid();
            var answer = Guid.NewGuid().ToString();
            using (var db = new SmuDb())
            using (var exchange = SmevAdapterTests.StartExchange(out var url, ftp))
            {
                try
                {
                    store.Import(stored);
                    // the SMEV transform as the GOST provider's setup registers it (known and safe to check)
                    System.Security.Cryptography.Xml.XmlDsigSmevTransform.AddAlgorithm();
                    // SignedXml keeps its list of safe transform methods in a non-public static
                    // property. The list is shared by the whole process, so the SMEV transform is
                    // added only if it is missing; without it a signature using that transform is
                    // not checked.
                    var safe = (System.Collections.Generic.IList<string>)typeof(System.Security.Cryptography.Xml.SignedXml)
                        .GetProperty("DefaultSafeTransformMethods", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                    if (!safe.Contains(System.Security.Cryptography.Xml.XmlDsigSmevTransform.ALGORITHM)) safe.Add(System.Security.Cryptography.Xml.XmlDsigSmevTransform.ALGORITHM);
                    Loggers.LogDirectory = logs;
                    // Sets the certificate serial number and the test exchange and FTP addresses,
                    // inserts one application waiting with message_id = request (link 1), and
                    // inserts the r_type row the rejection case expects to find linked.
                    db.Run(db.Settings.DataBase, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "smev_sync.sql")) +
                        "; select dbo.set_val('NASTR_SMEV', 'NASTR_IS_CERTIFICATE', @sn); select dbo.set_val('NASTR_SMEV', 'NASTR_SMEV3_TEST_SRV_ADR', @url); select dbo.set_val('NASTR_SMEV', 'NASTR_SMEV3_TEST_FTP_ADR', 'ftp://127.0.0.1:21');" +
                        " insert into dbo.come (entity_id, status, message_id) values ('TEST_COME', 'В обработке', @request); insert into dbo.r_type (name) values ('Отклонена')",
                        new NpgsqlParameter("sn", certificate.SerialNumber), new NpgsqlParameter("url", url), new NpgsqlParameter("request", request.ToString()));
                    ApplicationContext.Current = new DesktopApplicationContext { ConnectionSettings = db.Settings };
                    SmevSync.InitLogger();
                    Smev2AdapterManager.RegisterSmev2Adapter("TEST_COME", adapter);
                    // the service's request (signed by its certificate, from node N1) and the provider's answer
                    var signature = "<CallerInformationSystemSignature><ds:Signature xmlns:ds='http://www.w3.org/2000/09/xmldsig#'><ds:KeyInfo><ds:X509Data><ds:X509Certificate>" +
                        Convert.ToBase64String(certificate.RawData) + "</ds:X509Certificate></ds:X509Data></ds:KeyInfo></ds:Signature></CallerInformationSystemSignature>";
                    // Posting the request from node N1, with the certificate in its signature
                    // block, makes the exchange queue the later answer to it for N1, the node the
                    // job polls.
                    Post(url, "<SendRequestRequest xmlns='urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.2'><SenderProvidedRequestData><MessageID>" + request +
                        "</MessageID><NodeID>N1</NodeID><MessagePrimaryContent xmlns='urn://x-artefacts-smev-gov-ru/services/message-exchange/types/basic/1.2'><q:Ask xmlns:q='urn:test'>1</q:Ask></MessagePrimaryContent></SenderProvidedRequestData>" + signature + "</SendRequestRequest>");
                    Post(url, "<SendResponseRequest xmlns='urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.2'><SenderProvidedResponseData><MessageID>" + answer + "</MessageID><To>" + request.ToString("N") +
                        "</To>" + content + "</SenderProvidedResponseData></SendResponseRequest>");

                    // One pass for node N1 in test mode runs on the test thread, so all of its
                    // effects are in place when Process returns.
                    new GetResponseFromQueue(Smev3Mode.Test, "N1").Process();

                    // The answer case expects exactly one answer call, for link 1, carrying the
                    // reply content; the rejection case expects no adapter call at all.
                    Assert.Equal(call == null ? new string[0] : new[] { call }, adapter.Links.ToArray());
                    if (call != null) Assert.Contains("42", adapter.Response);
                    // the answer's file (FSAttachmentsList) is fetched from the file storage into the images store
                    Assert.Equal(call == null ? null : "a.txt", db.Run(db.Settings.DataBase, "select name from dbo.images_files"));
                    // The rejection case expects application 1's state row to point at the
                    // inserted r_type; the answer case expects no state row, so the query returns
                    // null.
                    Assert.Equal(state, db.Run(db.Settings.DataBase, "select t.name from dbo.r_state s join dbo.r_type t on t.link = s.req_typ where s.come = 1"));
                    var log = string.Concat(Directory.GetFiles(logs, "*", SearchOption.AllDirectories).Select(File.ReadAllText));
                    Assert.Contains("AckResponse", log);
                    Assert.DoesNotContain("Fault", log);
                    // acknowledged: the stand-in refuses a second Ack (a SOAP fault, HTTP 500)
                    Assert.Throws<System.Net.WebException>(() => Post(url, "<AckRequest xmlns='urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.2'><AckTargetMessage Id='A' accepted='true'>" + answer + "</AckTargetMessage>" + signature + "</AckRequest>"));
                }
                finally
                {
                    exchange.Kill();
                    NLog.LogManager.Shutdown();
                    Loggers.LogDirectory = previous;
                    Environment.SetEnvironmentVariable(BytesRoad.Net.Ftp.FtpClient.RootVariable, null);
                    Directory.Delete(ftp, true);
                    store.Remove(stored);
                    // Deletes the machine key that the store import wrote, found by the hex of the
                    // certificate hash.
                    var key = new System.Security.Cryptography.CspParameters { KeyContainerName = Mono.Security.Cryptography.CryptoConvert.ToHex(stored.Hash), Flags = System.Security.Cryptography.CspProviderFlags.UseMachineKeyStore };
                    new System.Security.Cryptography.RSACryptoServiceProvider(key) { PersistKeyInCsp = false }.Clear();
                    if (Directory.Exists(logs)) Directory.Delete(logs, true);
                }
            }
        }

        /// <summary>
        /// Used both as the attachment's folder under the FTP root and as the uuid in the answer's
        /// RefAttachmentHeader, which ties the two together.
        /// </summary>
        private const string FileUuid = "5d3b2e1c-0000-4000-8000-000000000001";

        // The queue statistics are asked only when no answers or statuses are known to wait.
        [Fact]
        public void CheckIncomingQueue_AsksNothingWhileAnswersWait()
        {
            // ResponsesInQueue is a static field shared with the service; a count of 2 marks
            // answers as waiting, and finally sets it back to 0 for later tests.
            Interlocked.Exchange(ref SmevSync3.ResponsesInQueue, 2);
            try
            {
                var check = new ProbeCheck();
                check.Process();
                Assert.DoesNotContain("GetIncomingQueueStatistics", check.Text);
                Assert.DoesNotContain("Ошибка", check.Text);
            }
            finally
            {
                Interlocked.Exchange(ref SmevSync3.ResponsesInQueue, 0);
            }
        }

        /// <summary>
        /// Subclass that exposes the LogSb text one Process call wrote, so the test can see which
        /// requests were made.
        /// </summary>
        private sealed class ProbeCheck : CheckIncomingQueue
        {
            public ProbeCheck() : base(Smev3Mode.Test) { }

            public string Text => LogSb.ToString();
        }

        /// <summary>
        /// Wraps body in a SOAP 1.1 envelope and posts it; WebClient throws WebException on an HTTP
        /// error status, which the second-Ack check relies on.
        /// </summary>
        private static string Post(string url, string body)
        {
            using (var client = new System.Net.WebClient())
            {
                client.Headers[System.Net.HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                return client.UploadString(url, "<s:Envelope xmlns:s='http://schemas.xmlsoap.org/soap/envelope/'><s:Body>" + body + "</s:Body></s:Envelope>");
            }
        }

        /// <summary>
        /// ISmev2Adapter that records each call as its kind plus the link in a concurrent queue,
        /// because the jobs call it from timer threads; SendRequest and GetResult return "OK".
        /// </summary>
        private sealed class RecordingAdapter : ISmev2Adapter
        {
            /// <summary>
            /// Set for the two calls of the SMEV 2 pass; a Signal after the count reaches zero
            /// throws InvalidOperationException inside the job.
            /// </summary>
            public readonly CountdownEvent Calls = new CountdownEvent(2);
            public readonly System.Collections.Concurrent.ConcurrentQueue<string> Links = new System.Collections.Concurrent.ConcurrentQueue<string>();

            public string SendRequest(object macroSequence, int link) => Record("send " + link);

            public string GetResult(object macroSequence, int link) => Record("result " + link);

            public string Response;

            /// <summary>
            /// Keeps the last answer text, so the test can check the reply content reached the
            /// adapter.
            /// </summary>
            public void Smev3ResponseResponseProcessing(object macroSequence, int link, string messageId, string response)
            {
                Response = response;
                Record("answer " + link);
            }

            private string Record(string call)
            {
                Links.Enqueue(call);
                Calls.Signal();
                return "OK";
            }
        }

        [Fact]
        public void TimerAction_RunsNowThenAgainAfterInterval()
        {
            var runs = 0;
            using (var both = new CountdownEvent(2))
            using (var timer = new TimerAction(50, () => { Interlocked.Increment(ref runs); if (!both.IsSet) both.Signal(); }))
            {
                timer.BeginInvoke();
                Assert.True(both.Wait(30000));
                Assert.True(SpinWait.SpinUntil(() => timer.Enabled, 30000)); // the pass disables the timer while it runs
            }
            // runs may exceed 2, because the timer keeps firing until it is disposed at the end of
            // the using block.
            Assert.True(runs >= 2);
        }
    }
}
