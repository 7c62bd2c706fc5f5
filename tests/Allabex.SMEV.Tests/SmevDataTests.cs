using System.Xml;
using System.Xml.Schema;
using Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_1;
using Allabex.SMEV.XML.Serialization;

namespace Allabex.SMEV.Tests;

public class SmevDataTests
{
    [Fact]
    public void StoveHeatingResponse_RoundTripsThroughItsEmbeddedSchema()
    {
        var response = new StoveHeating_v1_0_1.StoveHeatingResponseType { RequestID = "r1", OKTMO = "45000000", ISC = "isc" };
        var element = response.ToXmlElement();

        Assert.StartsWith("res://Allabex.SMEV.XML.Data.XML.Smev3/Resources/XSD/", StoveHeating_v1_0_1.XSD);
        var read = element.DeserializeFromXmlElement<StoveHeating_v1_0_1.StoveHeatingResponseType>(null, new[] { StoveHeating_v1_0_1.XSD });
        Assert.Equal(("r1", "45000000", "isc"), (read.RequestID, read.OKTMO, read.ISC));

        var other = new XmlDocument();
        other.LoadXml($"<StoveHeatingAnswer xmlns=\"{StoveHeating_v1_0_1.NAMESPACE}\"/>");
        Assert.Throws<InvalidOperationException>(() =>
            other.DocumentElement.DeserializeFromXmlElement<StoveHeating_v1_0_1.StoveHeatingResponseType>(null, new[] { StoveHeating_v1_0_1.XSD }));
    }
}
