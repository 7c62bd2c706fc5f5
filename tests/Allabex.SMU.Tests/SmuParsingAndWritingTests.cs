/*
 * Checks reading and writing of SMEV 2 and SMEV 3 message parts, plus address parsing, PostgreSQL
 * script generation, report tables and signature checks, on small inline inputs. Most tests load
 * XML through the Xml helper and pass it to a reading constructor with a version string: V for
 * SMEV 3, Smev2 for SMEV 2. They then compare fields or the XML that GetXml writes back. Only the
 * temp-table test needs a database, made by SmuDb and dropped on dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Allabex.SMU.DomainObjects;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Data.Smev.Platform;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Exception;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.DomainObjects.Utils;
using Allabex.SMU.Smev;
using Allabex.SMU.Smev.Exceptions;
using Allabex.SMU.WS.SMEV3;
using Xunit;
using Smev2Body = Allabex.SMU.DomainObjects.Data.Smev.Platform.Body;

namespace Allabex.SMU.Tests
{
    // Parsing, writing and checking in 017 and 019 on ordinary input.
    public class SmuParsingAndWritingTests
    {
        private const string V = "1.1";
        private const string Smev2 = "rev120315";

        /// <summary>
        /// LoadXml throws XmlException on malformed text, so a bad literal fails the test before
        /// the code under test runs.
        /// </summary>
        private static XmlDocument Xml(string xml)
        {
            var document = new XmlDocument();
            document.LoadXml(xml);
            return document;
        }

        [Fact]
        public void AddressResult_ReadsRegionAfterCommaSpaceAndKeepsDotsInNames()
        {
            // The region segment ends in a short suffix and the street segment starts with a
            // street-type prefix. The expected values drop both but keep the dot inside the street
            // name. The input also has an empty segment between two commas.
            var address = new AddressResult("Россия, 420000, Татарстан Респ, р-н Лаишевский, г. Казань, , ул. им. Ленина, 5");

            Assert.Equal("Татарстан", address.Region);
            Assert.Equal("16", address.RegionOktmo);
            Assert.Equal("им. Ленина", address.Street);
        }

        [Fact]
        public void PgSQLScriptGen_WritesBooleansAndRowIdsOfATableWithoutLink()
        {
            var table = new DataTable("t");
            table.Columns.Add("row_id", typeof(Guid));
            table.Columns.Add("flag", typeof(bool));
            var id = Guid.NewGuid();
            table.Rows.Add(id, true);

            // The script is expected to quote the Guid in single quotes and write the bool as the
            // bare literal true, joined by a comma with no space.
            Assert.Contains($"select '{id}',true", new PgSQLScriptGen().TempTableScript(table));
        }

        [Fact]
        public void PgSQLScriptGen_TempTableMadeWithoutATransactionCanBeMadeAgainAndRead()
        {
            using (var db = new SmuDb())
            using (var client = new KsDbClient(db.Settings))
            {
                var table = new DataTable("t");
                table.Columns.Add("n", typeof(int));
                table.Rows.Add(5);

                // A second call with the same table and no open transaction must not fail. The
                // table is named tmp_ plus the DataTable name. The query must then see one row,
                // sum 5, not 10.
                client.CreateTempTable(table);
                client.CreateTempTable(table);

                Assert.Equal(5, Convert.ToInt32(client.ExecuteScalarText("select sum(n) from tmp_t")));
            }
        }

        [Fact]
        public void CommentsBeforeElementsAreSkipped()
        {
            // Comments sit right before the method element inside Body and before the first child
            // of AppData and MessagePrimaryContent. The expected results are the first real
            // elements.
            var envelope = Xml($"<S:Envelope xmlns:S='{Namespaces.SoapNameSpace}'><S:Header/><S:Body><!-- c --><m:Ask xmlns:m='urn:x'>" +
                $"<AppData xmlns='{Namespaces.SmevNameSpace(Smev2)}'><!-- d --><a><b>1</b></a></AppData></m:Ask></S:Body></S:Envelope>");
            var content = Xml($"<MessagePrimaryContent xmlns='{Namespaces.Smev3BasicNameSpace(V)}'><!-- e --><q:Ask xmlns:q='urn:x'/></MessagePrimaryContent>");

            Assert.Equal("Ask", new Smev2Body(envelope, Smev2).MethodName);
            // The single Data entry is the inner b element, not the a wrapper. It is written with
            // the SMEV 2 namespace it inherits from AppData as an explicit xmlns.
            Assert.Equal("<b xmlns=\"" + Namespaces.SmevNameSpace(Smev2) + "\">1</b>", Assert.Single(new SmevAppData(envelope, Smev2).Data));
            Assert.Contains("q:Ask", Assert.Single(new MessagePrimaryContent(content, V).Data));
        }

        [Fact]
        public void Smev2HeaderAndService_AreWrittenBackInTheirOwnNamespace()
        {
            var ns = Namespaces.SmevNameSpace(Smev2);
            var document = Xml($"<Message xmlns='{ns}'><Header><NodeId>n</NodeId></Header><Service><Mnemonic>m</Mnemonic><Version>1</Version></Service></Message>");

            // Both checks look at a child element of the written XML, so they catch children
            // written in the empty namespace under a correct parent.
            Assert.Equal(ns, new SmevHeader(document, Smev2).GetXml().GetElementsByTagName("NodeId")[0].NamespaceURI);
            Assert.Equal(ns, new SmevService(document.DocumentElement, Smev2).GetXml().GetElementsByTagName("Mnemonic")[0].NamespaceURI);
        }

        [Fact]
        public void AsyncProcessingStatus_ReadsBackTheOriginalMessageIdItWrites()
        {
            var id = Guid.NewGuid();

            var read = new AsyncProcessingStatus(new AsyncProcessingStatus { Version = V, OriginalMessageId = id }.GetXml(), V);

            Assert.Equal(id, read.OriginalMessageId);
        }

        [Fact]
        public void SendRequestRequest_XmlRoundTripKeepsPrimaryContentAndNamespace()
        {
            var request = new SendRequestRequest
            {
                Version = V,
                SenderProvidedRequestData = new SenderProvidedRequestData
                {
                    Version = V, MessageID = Guid.NewGuid(), ID = "SIGNED_BY_CONSUMER",
                    MessagePrimaryContent = new MessagePrimaryContent { Version = V, Data = new List<string> { "<q:Ask xmlns:q=\"urn:x\">1</q:Ask>" } }
                }
            };

            var read = new SendRequestRequest(request.GetXml(), V);

            // The cast is needed because the property's declared type is not
            // SenderProvidedRequestData.
            var content = Assert.IsType<MessagePrimaryContent>(((SenderProvidedRequestData)read.SenderProvidedRequestData).MessagePrimaryContent);
            Assert.Contains(">1</q:Ask>", Assert.Single(content.Data));
            // Writing the read-back object again must put the root in the SMEV 3 namespace for V,
            // so a second round trip starts from the same namespace.
            Assert.Equal(Namespaces.Smev3NameSpace(V), read.GetXml().DocumentElement.NamespaceURI);
        }

        [Fact]
        public void SendRequestRequest_XmlRoundTripKeepsAttachments()
        {
            var request = new SendRequestRequest
            {
                Version = V,
                AttachmentContentList = new AttachmentContentList { Version = V, AttachmentContents = new List<AttachmentContent> { new AttachmentContent { Version = V, Id = "a1", Content = "AQID" } } }
            };

            var read = new SendRequestRequest(request.GetXml(), V);

            // The attachments sit beside SenderProvidedRequestData on the request, so this request
            // carries no request data at all.
            Assert.Equal("a1", Assert.Single(Assert.IsType<AttachmentContentList>(read.AttachmentContentList).AttachmentContents).Id);
        }

        [Fact]
        public void Response_XmlRoundTripKeepsItsId()
        {
            var response = new Response { Version = V, OriginalMessageId = Guid.NewGuid(), Id = "SIGNED_BY_SMEV" };

            Assert.Equal("SIGNED_BY_SMEV", new Response(response.GetXml(), V).Id);
        }

        [Fact]
        public void HtmlReportUtils_XMLDataKeepsTheTableWhenAHeaderHasNoColumn()
        {
            var source = new DataTable();
            source.Columns.Add("a");
            source.Columns.Add("g");
            source.Rows.Add("1", "2");

            // Header b names a column the source lacks. The result is still expected to have two
            // columns and to keep g's value "2".
            var table = HtmlReportUtils.XMLData(source, new List<HtmlReportUtils.XmlColumnHeader>
            {
                new HtmlReportUtils.XmlColumnHeader("a", "A"),
                new HtmlReportUtils.XmlColumnHeader("b", "B")
            });

            Assert.Equal(2, table.Columns.Count);
            Assert.Equal("2", table.Rows[0]["g"]);
        }

        [Fact]
        public void UnsignedDocumentsFailTheSignatureChecks()
        {
            // Both get a document with an element that has an Id but no signature. SmevSign takes
            // an XmlDocument and throws SignatureCheckException; Smev3Sign takes a string and
            // throws CheckDigitalSignatureException.
            Assert.Throws<SignatureCheckException>(() => SmevSign.CheckSignatures(Xml("<root><data Id=\"d\"/></root>"), false));
            Assert.Throws<CheckDigitalSignatureException>(() => Smev3Sign.CheckSignatures("<root><data Id=\"d\"/></root>", false));
        }
    }
}
