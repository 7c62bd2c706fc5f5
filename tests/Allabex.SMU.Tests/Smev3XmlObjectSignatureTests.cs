using System.Xml;
using System.Xml.Serialization;
using Allabex.SMU.Smev;
using Xunit;

namespace Allabex.SMU.Tests
{
    // 019's SMEV 3 signature of an SMU XML object (136's Xml base and Serializer): the object is written
    // with its namespace prefixes and signed detached, and the signature checks beside the written object.
    public class Smev3XmlObjectSignatureTests
    {
        [XmlRoot("Request", Namespace = "urn:smu-test")]
        public class TestRequest : Allabex.SMU.XML.XML.Xml
        {
            public TestRequest() { Namespaces.Add("t", "urn:smu-test"); }
            [XmlAttribute("Id")] public string Id { get; set; }
            [XmlElement("Value")] public string Value { get; set; }
        }

        [Fact]
        public void Smev3SignatureOfAnXmlObjectChecksBesideTheWrittenObject()
        {
            using (var certificate = TestCertificate.Create())
            {
                var request = new TestRequest { Id = "r1", Value = "42" };
                var signature = SmevSign.ComputeSmev3Signature(request, certificate, false, "r1");

                var document = new XmlDocument();
                document.LoadXml("<envelope/>");
                var written = Allabex.SMU.XML.Serialization.Serializer.SerializeToXmlElement(request, request.Namespaces);
                Assert.Equal("t:Request", written.Name);
                document.DocumentElement.AppendChild(document.ImportNode(written, true));
                document.DocumentElement.AppendChild(document.ImportNode(signature, true));
                SmevSign.CheckSignatures(document.OuterXml, false);
            }
        }
    }
}
