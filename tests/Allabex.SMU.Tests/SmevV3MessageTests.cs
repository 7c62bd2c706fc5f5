/*
 * Round-trips SMEV 3 message objects through XML. Each test builds a message or loads hand-written
 * XML, writes it with GetXml and reads it back with the constructor that takes an XmlDocument and
 * a version. It then checks the fields that survive. The shared version string V also sets the
 * namespace of the hand-written XML.
 */
using System;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class SmevV3MessageTests
    {
        /// <summary>
        /// Goes to the object initializers and to every reading constructor, and builds the
        /// namespace in the last two tests, so changing it moves both sides together.
        /// </summary>
        private const string V = "1.1";

        [Fact]
        public void SendRequestRequest_XmlRoundTripKeepsRequestDataAndSkipsUnsignedSignature()
        {
            var id = Guid.NewGuid();
            var request = new SendRequestRequest
            {
                Version = V,
                SenderProvidedRequestData = new SenderProvidedRequestData { Version = V, MessageID = id, ID = "SIGNED_BY_CONSUMER", TestMessage = true },
                CallerInformationSystemSignature = new Signature { Version = V, TagName = "CallerInformationSystemSignature", SignId = "SIGNED_BY_CONSUMER" }
            };

            var read = new SendRequestRequest(request.GetXml(), V);

            var data = Assert.IsType<SenderProvidedRequestData>(read.SenderProvidedRequestData);
            Assert.Equal(id, data.MessageID);
            Assert.Equal("SIGNED_BY_CONSUMER", data.ID);
            Assert.True(data.TestMessage);
            // The signature carries no signed content, so the read-back request is expected to
            // have none; only the request data survives the round trip.
            Assert.Null(read.CallerInformationSystemSignature);
        }

        [Fact]
        public void GetInteractionStatusRequest_WritesOneMessageReferenceThatReadsBack()
        {
            var reference = Guid.NewGuid();

            var xml = new GetInteractionStatusRequest { Version = V, MessageReference = reference, Id = "REF" }.GetXml();

            // The "*" wildcard counts the element in any namespace, so a second copy written under
            // another namespace would also break this check.
            Assert.Single(xml.GetElementsByTagName("MessageReference", "*"));
            Assert.Equal(reference, new GetInteractionStatusRequest(xml, V).MessageReference);
        }

        [Fact]
        public void AckRequest_WritesBackTheTargetMessageItReads()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<AckRequest xmlns=\"" + Namespaces.Smev3NameSpace(V) + "\"><AckTargetMessage Id=\"SIGNED_BY_CALLER\" accepted=\"false\">m1</AckTargetMessage></AckRequest>");

            var target = new AckRequest(doc, V).GetXml().GetElementsByTagName("AckTargetMessage", Namespaces.Smev3NameSpace(V))[0];

            Assert.Equal("m1", target.InnerText);
            Assert.Equal("false", target.Attributes["accepted"].Value);
        }

        [Fact]
        public void GetInteractionStatusResponse_RejectsUnknownStatus()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<GetInteractionStatusResponse xmlns=\"" + Namespaces.Smev3NameSpace(V) + "\" Status=\"lost\" StatusChangeTimestamp=\"2020-01-01T00:00:00\"/>");

            // Assert.Throws needs exactly Exception, not a derived type, so a Status value outside
            // the known set must raise the base type.
            Assert.Throws<Exception>(() => new GetInteractionStatusResponse(doc, V));
        }
    }
}
