/*
 * Round-trips values through the XML serializers. It uses an object dictionary through a file,
 * typed dictionaries and an XDocument through a stream, and a string through a gzip stream that
 * cannot seek. It also reads an old type name mapped to Spoofed through TypeSpooferForArrayList.
 */
using System.Xml.Linq;
using Allabex.Utilities.Serialization;
using Xunit;

public class Spoofed { public int X { get; set; } }

public class SerializationTests
{
    [Fact]
    public void XmlStreamSerializer_round_trips_an_object_dictionary_through_a_file()
    {
        var dict = new SerializableDictionary<string> { ["n"] = 5, ["s"] = "x" };
        string path = Path.GetTempFileName();
        try
        {
            new XmlStreamSerializer().Serialize(path, dict);
            var back = (SerializableDictionary<string>)new XmlStreamSerializer().Deserialize(path);
            // Values keep their types, so 5 comes back as an int and not as text.
            Assert.Equal(5, back["n"]);
            Assert.Equal("x", back["s"]);
        }
        finally { File.Delete(path); }
    }

    [Fact]
    public void Typed_serializers_round_trip_dictionaries_and_xdocuments()
    {
        var dict = new SerializableDictionary<int, string> { [1] = "a" };
        var stream = new MemoryStream();
        new XmlStreamSerializer<SerializableDictionary<int, string>>().Serialize(stream, dict);
        // The stream is read straight after writing with no rewind here, so the round trip depends
        // on how the serializer handles the position.
        Assert.Equal("a", new XmlStreamSerializer<SerializableDictionary<int, string>>().Deserialize(stream)[1]);

        var strings = new SerializableDictionary { ["k"] = " v " };
        // The spaces around the value survive the string round trip.
        Assert.Equal(" v ", strings.XmlSerializeToString().XmlDeserialize<SerializableDictionary>()["k"]);

        stream = new MemoryStream();
        new XmlStreamSerializer().Serialize(stream, XDocument.Parse("<r a='1'/>"));
        Assert.Equal("1", ((XDocument)new XmlStreamSerializer().Deserialize(stream)).Root.Attribute("a").Value);
    }

    [Fact]
    public void XmlSerializeToStream_leaves_the_callers_stream_open()
    {
        var stream = new MemoryStream();
        new Spoofed { X = 3 }.XmlSerializeToStream(stream);
        // The stream is still open after serializing, and it reads back with no rewind here.
        Assert.Equal(3, stream.XmlDeserialize<Spoofed>().X);
    }

    [Fact]
    public void XmlStreamSerializer_writes_to_a_stream_that_cannot_seek()
    {
        var stream = new MemoryStream();
        using (var zip = new System.IO.Compression.GZipStream(stream, System.IO.Compression.CompressionMode.Compress, true))
            new XmlStreamSerializer().Serialize(zip, "x");
        // The gzip stream was disposed first, so its data is complete. Only the MemoryStream under
        // it is rewound.
        stream.Position = 0;
        Assert.Equal("x", new XmlStreamSerializer().Deserialize(new System.IO.Compression.GZipStream(stream, System.IO.Compression.CompressionMode.Decompress)));
    }

    [Fact]
    public void SerializableObject_reads_an_old_type_name_through_the_spoofer()
    {
        // The mapping is added before reading. The XML names the old type and assembly, and its
        // Point element is read into Spoofed.
        TypeSpooferForArrayList.AddMapping("Old.Ns.Point, OldAsm", typeof(Spoofed));
        string xml = "<SerializableObject><type>Old.Ns.Point, OldAsm</type><value><Point><X>3</X></Point></value></SerializableObject>";
        Assert.Equal(3, ((Spoofed)xml.XmlDeserialize<SerializableObject>().EnclosedObject).X);
    }
}
