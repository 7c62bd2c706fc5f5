using System.IO;
using System.Xml.Serialization;
using Allabex.Core.Collections;
using Xunit;

public class SelectedValuesDictionaryTests
{
    // The selected values the screens hand each other keep each value's own type through XML.
    [Fact]
    public void XmlRoundTripKeepsValueTypes()
    {
        var values = new SerializableDictionary<string> { { "LINK_FORM", 12 }, { "CODE", "0503" } };
        var serializer = new XmlSerializer(typeof(SerializableDictionary<string>));
        var writer = new StringWriter();
        serializer.Serialize(writer, values);

        var read = (SerializableDictionary<string>)serializer.Deserialize(new StringReader(writer.ToString()));

        Assert.Equal(12, read["LINK_FORM"]);
        Assert.Equal("0503", read["CODE"]);
    }
}
