/*
 * Runs request-handling adapters against a fresh PostgreSQL database from SmuDb. The sending paths
 * also use a local HTTP endpoint from Serve that records every post. Each test seeds rows with raw
 * SQL through SmuDb.Run, calls adapter methods with CommandArguments built from that database's
 * settings, and checks the results and the stored columns. The transport tests chain calls in the
 * order a message passes through: save, then acknowledge or record a message id, then read or bind
 * the answer. The Link of each saved object feeds the later calls and SQL checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Allabex.Core.Logging;
using Allabex.SMU.DomainObjects.Adapters.Edit.Smev;
using Allabex.SMU.DomainObjects.Data.Smev.v3;
using Allabex.SMU.DomainObjects.Exceptions;
using System.Linq;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Adapters;
using Allabex.SMU.DomainObjects.Adapters.List.Smev;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.WS.SMEV3.Wrapper;
using Xunit;

namespace Allabex.SMU.Tests
{
    // 017's jobs no other test runs, on PostgreSQL (017/sql/smu.sql).
    public class SmuRequestJobsTests
    {
        /// <summary>
        /// Positional values go in the order each adapter method reads them, for example a come
        /// link and then a state name for SetComeState.
        /// </summary>
        private static CommandArguments Arguments(SmuDb db, params object[] values) =>
            new CommandArguments(db.Settings) { Arguments = values };

        [Fact]
        public void Comes_OnlyExtractRequestsInProcessingAreToSendAndAMessageFindsItsRequest()
        {
            using (var db = new SmuDb())
            {
                // come_dict gives comes 1 and 2 the first adapter type row and come 3 the second;
                // the state names are the ones the adapter calls below name.
                db.Run(db.Settings.DataBase, @"insert into dbo.r_type (name) values ('В обработке'), ('Отклонена');
insert into dbo.MsuAdapterType (code) values ('MSU_EXTRACT_SUBJECT'), ('OTHER');
insert into dbo.r_come_dict (come, come_dict) values (1, 1), (2, 1), (3, 2);");
                var adapter = ComeAdapter.Instanse;

                // Come 1 is restored, 2 is rejected and 3 is set into processing by name. Only 1
                // is expected in the send list, so being in processing is not enough and the
                // come's adapter type also counts.
                adapter.RestoreCome(Arguments(db, 1));
                adapter.RejectCome(Arguments(db, 2));
                adapter.SetComeState(Arguments(db, 3, "В обработке"));

                var links = adapter.GetSendComeLinks(Arguments(db)).Data.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0]));
                Assert.Equal(new[] { 1 }, links);
                Assert.Equal("Отклонена", db.Run(db.Settings.DataBase, "select t.name from dbo.r_state s join dbo.r_type t on t.link = s.req_typ where s.come = 2"));
                // An empty state name must be refused with ArgumentException.
                Assert.Throws<ArgumentException>(() => adapter.SetComeState(Arguments(db, 3, "")));

                // the request a SMEV message answers (012/sql/smev_sync.sql)
                db.Run(db.Settings.DataBase, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "smev_sync.sql")) +
                    "insert into dbo.come (entity_id, message_id) values ('MSU_EXTRACT_SUBJECT', 'm-1');");
                // Looks the come up by message_id and gives its link and adapter code. The m-2
                // lookup shows that no match yields null.
                var info = adapter.GetComeInfo(Arguments(db, "m-1"));
                Assert.Equal(1, info.Link);
                Assert.Equal("MSU_EXTRACT_SUBJECT", info.ObjCode);
                Assert.Null(adapter.GetComeInfo(Arguments(db, "m-2")));
            }
        }

        // A local SOAP endpoint answering every post; the posts' SOAPAction and body are kept.
        private static HttpListener Serve(List<string> posts, out string url)
        {
            // Binding port 0 makes the system pick a free port. The TCP listener is stopped at
            // once so that HttpListener can take that port in its prefix.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // HttpListener prefixes must end in a slash.
            url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/smev/";
            listener.Stop();
            var http = new HttpListener();
            http.Prefixes.Add(url);
            http.Start();
            // The loop runs on a pool thread while the listener is up. GetContext blocks until the
            // next request, so each post is recorded before its answer goes out.
            Task.Run(() =>
            {
                while (http.IsListening)
                {
                    var context = http.GetContext();
                    using (var reader = new StreamReader(context.Request.InputStream))
                        posts.Add(context.Request.Headers["SOAPAction"] + " " + reader.ReadToEnd());
                    // Every post gets the same fixed answer, whatever its body.
                    var answer = Encoding.UTF8.GetBytes("<Envelope><Body><Answer>ok</Answer></Body></Envelope>");
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            });
            return http;
        }

        [Fact]
        public void SendLastRequest_ResendsTheSavedRequestToTheAddressOfTheAdaptersSmev3Mode()
        {
            var posts = new List<string>();
            // LogDirectory is static, so it points at a unique temp folder here and is restored in
            // finally. Parallel tests are switched off for the assembly, so no other test sees the
            // change.
            var previous = Loggers.LogDirectory;
            Loggers.LogDirectory = Path.Combine(Path.GetTempPath(), "smu-request-" + Guid.NewGuid().ToString("N"));
            using (var db = new SmuDb())
            using (Serve(posts, out var url))
            {
                try
                {
                    // Points the SMEV 3 production address at the local endpoint and stores a last
                    // request for adapter 5 under REFERENCE_COME_LAST_REQUEST; adapter 6 gets
                    // none.
                    db.Run(db.Settings.DataBase, @"select dbo.set_val('NASTR_SMEV', 'NASTR_SMEV3_PROD_SRV_ADR', @url); select dbo.set_val('NASTR_SMEV', 'NASTR_SMEV3_PROD_FTP_LOGIN', 'ftp');
insert into dbo.sys_obj (code) values ('REFERENCE_COME_LAST_REQUEST');
insert into dbo.SmevVersion (version) values ('3.1'); insert into dbo.Smev3Mode (mode) values (3);
insert into dbo.r_adapter (link, smev_version, smev_3_mode) values (5, 1, 1);
insert into dbo.r_come_doc (link_up, object, name, value) values (5, dbo.obj_id('REFERENCE_COME_LAST_REQUEST'), 'Запрос', '<Envelope><Body><Ask/></Body></Envelope>');",
                        new Npgsql.NpgsqlParameter("url", url));

                    var nastr = AdapterAdapter.Instanse.GetSmev3Nastr(Arguments(db, Smev3Mode.Prod));
                    // Takes the adapter link, an adapter type code and the SOAP action; the posted
                    // record shows the action sent in quotes as the SOAPAction header.
                    var answer = AdapterAdapter.Instanse.SendLastRequest(Arguments(db, 5, "MSU_EXTRACT_SUBJECT", "SendRequest"));

                    Assert.Equal(url, nastr.ServiceAdr);
                    Assert.Equal("ftp", nastr.FtpLogin);
                    Assert.Contains("<Answer>ok</Answer>", answer.Result);
                    Assert.Equal("\"SendRequest\" <Envelope><Body><Ask/></Body></Envelope>", Assert.Single(posts));
                    // Adapter 6 has no saved request row, so resending for it throws
                    // LastRequestNotFoundException.
                    Assert.Throws<LastRequestNotFoundException>(() => AdapterAdapter.Instanse.SendLastRequest(Arguments(db, 6, "MSU_EXTRACT_SUBJECT", "SendRequest")));
                }
                finally
                {
                    if (Directory.Exists(Loggers.LogDirectory)) Directory.Delete(Loggers.LogDirectory, true);
                    Loggers.LogDirectory = previous;
                }
            }
        }

        [Fact]
        public void SmevClientRequest_UploadsTheAttachmentsIntoTheirFoldersAndPostsTheRequest()
        {
            var posts = new List<string>();
            // A unique host name keeps this run's upload folder and local file apart from other
            // runs.
            var host = "smev-" + Guid.NewGuid().ToString("N");
            // Uploads are expected in a temp folder named after the FTP host and port joined by an
            // underscore, with one subfolder per attachment UUID.
            var root = Path.Combine(Path.GetTempPath(), "bytesroad-ftp", host + "_2121");
            var local = Path.Combine(Path.GetTempPath(), host + ".xml");
            using (Serve(posts, out var url))
            {
                try
                {
                    Directory.CreateDirectory(root);
                    File.WriteAllText(local, "<a/>");
                    var client = new Allabex.SMU.Smev.SmevClient(new Allabex.SMU.Smev.SmevServer { Server = url },
                        new Allabex.SMU.Smev.SmevFtpServer { Server = "ftp://" + host + ":2121", Login = "u", Password = "p" });

                    var response = client.Request(new Allabex.SMU.Smev.SmevRequest
                    {
                        Request = "<Envelope><Body><Ask/></Body></Envelope>",
                        AttachmentFiles = new List<Allabex.SMU.Smev.AttachmentFile> { new Allabex.SMU.Smev.AttachmentFile { UUID = "uuid1", FileName = local } },
                        HttpHeaderParams = new System.Collections.Specialized.NameValueCollection { { "SOAPAction", "urn:Send" } }
                    });

                    // Exception must be null when both the upload and the post succeed.
                    Assert.Null(response.Exception);
                    Assert.Contains("<Answer>ok</Answer>", response.Response);
                    Assert.Equal("urn:Send <Envelope><Body><Ask/></Body></Envelope>", Assert.Single(posts));
                    // The file keeps its own name inside the folder named by its UUID: root, then
                    // uuid1, then the local file name.
                    Assert.Equal("<a/>", File.ReadAllText(Path.Combine(root, "uuid1", Path.GetFileName(local))));
                }
                finally
                {
                    if (Directory.Exists(root)) Directory.Delete(root, true);
                    File.Delete(local);
                }
            }
        }

        [Fact]
        public void EodImagesInfo_GivesNamesAndSizesOfTheRequestsAttachments()
        {
            using (var db = new SmuDb())
            {
                var guid = Guid.NewGuid();
                // Both images share one row_id. Written in bytea hex form, a.xml holds 2 bytes and
                // b.xml 3, so the expected total size is 2 + 3 = 5.
                db.Run(db.Settings.DataBase, "insert into dbo.msu_eod_images (name, eod_image, row_id) values ('a.xml', '\\x0102', @g), ('b.xml', '\\x010203', @g)",
                    new Npgsql.NpgsqlParameter("g", guid));

                var info = MsuEodImagesAdapter.Instanse.MsuEodImagesReadInfo(Arguments(db, guid));

                Assert.Equal(2, info.Count);
                Assert.Equal(5, info.TotalSize);
                // Names are sorted before comparing, so the adapter's row order does not matter.
                Assert.Equal(new[] { "a.xml", "b.xml" }, info.Items.Select(i => i.Name).OrderBy(n => n));
            }
        }

        [Fact]
        public void Smev3Transport_IncomingRequestIsAcknowledgedAndItsResponseWaitsToGoToReplyTo()
        {
            using (var db = new SmuDb())
            {
                var arguments = new CommandArguments(db.Settings);
                // ReplyTo is stored with the incoming request and comes back later as To on the
                // response to send.
                var request = new Smev3SaveInputRequest { EnvType = Smev3EnvType.Prod, MessageId = Guid.NewGuid(), ReplyTo = "reply-1", MessagePrimaryContent = "<q/>" };
                Smev3TransportAdapter.InputRequestSave(arguments, request);
                Smev3TransportAdapter.SetAck(arguments, new Smev3SetAck { Link = request.Link, Ack = true });
                // The info type is saved against the request link but expected on the output
                // response row saved after it, so it carries from request to response.
                Smev3TransportAdapter.InfoTypeSave(arguments, new Smev3SaveInfoType(request.Link, Smev3InfoType.EgrnStatement_v1_1_2));
                var response = new Smev3SaveOutputResponse { LinkInRequest = request.Link, ResponseType = Smev3ResponseType.Reject, RejectCode = "NO_DATA", RejectDescription = "Нет данных" };

                Smev3TransportAdapter.OutputResponseSave(arguments, response);

                Assert.Equal(true, db.Run(db.Settings.DataBase, $"select ack from dbo.r_smev3_in_request where link = {request.Link}"));
                Assert.Equal(Smev3InfoType.EgrnStatement_v1_1_2.ToString(),
                    db.Run(db.Settings.DataBase, $"select info_type from dbo.r_smev3_out_response where link = {response.Link}"));
                // The waiting response is found by environment: it comes back under Prod, while
                // the Test query below returns null.
                var toSend = Smev3TransportAdapter.GetResponseToSend(arguments, Smev3EnvType.Prod);
                Assert.Equal(response.Link, toSend.Link);
                Assert.Equal("reply-1", toSend.To);
                Assert.Equal(Smev3ResponseType.Reject, toSend.ResponseType);
                Assert.Equal("NO_DATA", toSend.RejectCode);
                Assert.Null(Smev3TransportAdapter.GetResponseToSend(arguments, Smev3EnvType.Test));
            }
        }

        [Fact]
        public void Smev3Transport_ResponseComingBeforeItsRequestsMessageIdIsBoundLater()
        {
            using (var db = new SmuDb())
            {
                var arguments = new CommandArguments(db.Settings);
                // The output request is saved before it has a message id, so the incoming response
                // below cannot be linked yet.
                var request = new Smev3SaveOutputRequest { EnvType = Smev3EnvType.Test };
                Smev3TransportAdapter.OutputRequestSave(arguments, request);
                var messageId = Guid.NewGuid();
                var response = new Smev3SaveInputResponse { EnvType = Smev3EnvType.Test, ResponseType = Smev3ResponseType.Response, MessageId = Guid.NewGuid(), OriginalMessageId = messageId };
                Smev3TransportAdapter.InputResponseSave(arguments, response);
                // No saved request has this OriginalMessageId yet, so LinkOutRequest stays null.
                Assert.Null(response.LinkOutRequest);
                // Records the id on the earlier request, which lets InputResponseBinding match the
                // waiting response's OriginalMessageId to it.
                Smev3TransportAdapter.MessageIdSave(arguments, new Smev3SaveMessageId { Link = request.Link, MessageId = messageId });

                Smev3TransportAdapter.InputResponseBinding(arguments, response.Link);

                Assert.Equal(request.Link, db.Run(db.Settings.DataBase, $"select link_out_request from dbo.r_smev3_in_response where link = {response.Link}"));
            }
        }
    }
}
