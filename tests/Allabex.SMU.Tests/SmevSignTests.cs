using System.Xml;
using Allabex.SMU.Smev;
using Allabex.SMU.Smev.Exceptions;
using Xunit;

namespace Allabex.SMU.Tests
{
    // SMEV 3 XML-DSig of the old SMU client: a detached signature over the referenced element,
    // checked again and refused once the element changes.
    public class SmevSignTests
    {
        [Fact]
        public void SignatureOverReferencedElementChecksAndFailsAfterChange()
        {
            using (var certificate = TestCertificate.Create())
            {
                var document = new XmlDocument();
                document.LoadXml("<root><data Id=\"d\"><v>1</v></data></root>");

                var signature = SmevSign.ComputeSmev3Signature(document, certificate, false, "d");
                document.DocumentElement.AppendChild(document.ImportNode(signature, true));

                SmevSign.CheckSignatures(document, false);
                document.GetElementsByTagName("v")[0].InnerText = "2";
                Assert.Throws<SignatureCheckException>(() => SmevSign.CheckSignatures(document, false));
            }
        }
    }
}
