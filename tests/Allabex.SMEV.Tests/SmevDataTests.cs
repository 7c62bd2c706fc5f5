/*
 * Deserialises generated SMEV data classes from XML elements: a StoveHeating response round trip
 * validated against its embedded schema, an EGRN statement with state, parameters and an
 * attachment choice, and a pension answer's payment list.
 */
using System.Xml;
using System.Xml.Schema;
using Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.PFR.PensionsOnDate;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2;
using Allabex.SMEV.XML.Serialization;

namespace Allabex.SMEV.Tests;

public class SmevDataTests
{
    [Fact]
    public void StoveHeatingResponse_RoundTripsThroughItsEmbeddedSchema()
    {
        var response = new StoveHeating_v1_0_1.StoveHeatingResponseType { RequestID = "r1", OKTMO = "45000000", ISC = "isc" };
        // Serialises the object to an XmlElement that the next read parses back.
        var element = response.ToXmlElement();

        Assert.StartsWith("res://Allabex.SMEV.XML.Data.XML.Smev3/Resources/XSD/", StoveHeating_v1_0_1.XSD);
        // The XSD list makes the read validate against the embedded schema before building the
        // object.
        var read = element.DeserializeFromXmlElement<StoveHeating_v1_0_1.StoveHeatingResponseType>(null, new[] { StoveHeating_v1_0_1.XSD });
        Assert.Equal(("r1", "45000000", "isc"), (read.RequestID, read.OKTMO, read.ISC));

        var other = new XmlDocument();
        // A root element other than the type's own, here StoveHeatingAnswer, makes the read throw
        // InvalidOperationException.
        other.LoadXml($"<StoveHeatingAnswer xmlns=\"{StoveHeating_v1_0_1.NAMESPACE}\"/>");
        Assert.Throws<InvalidOperationException>(() =>
            other.DocumentElement.DeserializeFromXmlElement<StoveHeating_v1_0_1.StoveHeatingResponseType>(null, new[] { StoveHeating_v1_0_1.XSD }));
    }

    [Fact]
    public void EgrnStatementResponse_ReadsStateParametersAndAttachments()
    {
        var doc = new XmlDocument();
        // The IsMTOMAttachmentContent element inside Attachment selects the AttachmentTransferType
        // value checked below.
        doc.LoadXml($"<Response xmlns=\"{EgrnStatement_v1_2_2.NAMESPACE}\"><requestNumber>Other-1</requestNumber>" +
                    "<State><code>3</code><name>done</name></State><StateParameter><Key>k</Key><Value>v</Value></StateParameter>" +
                    "<Attachment><IsMTOMAttachmentContent>true</IsMTOMAttachmentContent><ResultFile><IsUnstructuredFormat>false</IsUnstructuredFormat>" +
                    "<IsZippedPacket>true</IsZippedPacket><fileName>extract.zip</fileName></ResultFile></Attachment></Response>");

        var read = doc.DocumentElement.DeserializeFromXmlElement<EgrnStatement_v1_2_2.responseType>();
        Assert.Equal(("Other-1", "3", "k", "v"), (read.RequestNumber, read.State.Code, read.StateParameter[0].Key, read.StateParameter[0].Value));
        Assert.Equal(EgrnStatement_v1_2_2.AttachmentTransferType.IsMTOMAttachmentContent, read.Attachment.AttachmentTransferType);
        // ResultFile is a sequence, holding one file here.
        Assert.Equal("extract.zip", read.Attachment.ResultFile.Single().FileName);
    }

    /// <summary>
    /// The pension answer's payments are a list under Payments (the class named it both an element
    /// and an array, so no serializer of the answer could be made).
    /// </summary>
    [Fact]
    public void PensionsOnDateResponse_ReadsItsPayments()
    {
        var doc = new XmlDocument();
        // The payments are in the "c" namespace inside Payments, which is in the answer's own
        // namespace.
        doc.LoadXml("<PensionsOnDateResponse xmlns=\"http://kvs.pfr.com/pensions-on-date/1.0.1\" xmlns:c=\"http://kvs.pfr.com/benefits-common/1.0.0\">" +
                    "<TotalPaymentsSum>300.5</TotalPaymentsSum><NumberOfPayments>2</NumberOfPayments><Payments>" +
                    "<c:Payment><c:Type>P1</c:Type><c:Sum>100</c:Sum></c:Payment><c:Payment><c:Type>P2</c:Type><c:Sum>200.5</c:Sum></c:Payment></Payments></PensionsOnDateResponse>");

        var read = doc.DocumentElement.DeserializeFromXmlElement<PensionsOnDate_v1_0_1.PensionsOnDateResponse>(null, new[] { PensionsOnDate_v1_0_1.XSD });

        // Sums are read as decimals, so 200.5 keeps its fraction.
        Assert.Equal(new[] { ("P1", 100m), ("P2", 200.5m) }, read.Payments.Select(p => (p.Type, p.Sum)));
    }
}
