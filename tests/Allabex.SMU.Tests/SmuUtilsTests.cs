/*
 * Exercises the utility library: DBF export from attributed classes and from a specification
 * table, and XSLT from files and from an xml-stylesheet instruction. It also covers CSV text,
 * stream packing, SQL date literals, the read-only flag and stream copying. Each test instance
 * gets its own temp folder, made in the constructor and deleted with its contents in Dispose.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using Allabex.SMU.Utils.DBF.Export;
using Allabex.SMU.Utils.DBF.Export.ExportAsAttributes.BasicFields;
using Allabex.SMU.Utils.Utils;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class SmuUtilsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so a new Guid here gives each test its own
        /// folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "smu-tests-" + Guid.NewGuid().ToString("N"));

        public SmuUtilsTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The attributes set each DBF column: NAME is 8 characters wide and AGE is 3 digits with
        /// no decimals. These widths drive the header and record sizes checked below.
        /// </summary>
        public class Person
        {
            [ExportAsCharacterColumn("NAME", 8, true)]
            public string Name { get; set; }

            [ExportAsNumericColumn("AGE", 3, 0)]
            public decimal Age { get; set; }
        }

        [Fact]
        public void DbfExport_WritesHeaderDescriptorsAndRecords()
        {
            var exporter = new DBFExporter<Person> { LastModifiedDate = new DateTime(2024, 5, 6) };
            exporter.Rows.Add(new Person { Name = "Ivanov Ivan", Age = 42 });
            var file = Path.Combine(_dir, "people.dbf");
            exporter.ExportToFile(file);

            var bytes = File.ReadAllBytes(file);
            Assert.Equal(3, bytes[0]);
            // The three date bytes are the last two digits of the year, the month and the day of
            // LastModifiedDate.
            Assert.Equal(new byte[] { 24, 5, 6 }, new[] { bytes[1], bytes[2], bytes[3] });
            // The record count is a 32-bit value at offset 4.
            Assert.Equal(1, BitConverter.ToInt32(bytes, 4));
            var headerSize = BitConverter.ToInt16(bytes, 8);
            // The header is 32 bytes of file header, one 32-byte descriptor per column (2 here)
            // and a one-byte terminator, the 0x0D checked at headerSize - 1.
            Assert.Equal(32 + 1 + 2 * 32, headerSize);
            // Each record is one flag byte plus the column widths: 1 + 8 + 3 = 12.
            Assert.Equal(1 + 8 + 3, BitConverter.ToInt16(bytes, 10));
            Assert.Equal("NAME", Encoding.ASCII.GetString(bytes, 32, 4));
            Assert.Equal((byte)'C', bytes[32 + 11]);
            // The type letter sits at offset 11 of each descriptor: C at byte 43 for NAME and N at
            // byte 75 for AGE.
            Assert.Equal((byte)'N', bytes[64 + 11]);
            Assert.Equal(0x0D, bytes[headerSize - 1]);
            // The record starts with a space flag, then the name cut to its first 8 characters,
            // then 42 right-aligned in 3 places.
            Assert.Equal(" Ivanov I 42", Encoding.ASCII.GetString(bytes, headerSize, 12));
            // The file ends with the 0x1A byte after the last record.
            Assert.Equal(0x1A, bytes[bytes.Length - 1]);
        }

        // 021's DBF export by a specification table: a numeric column's decimals are cut, not rounded
        // (0.9996 rounded to "1.000" and was written as "15.100").
        [Fact]
        public void DbfExportRows_CutsTheDecimalsOfANumericColumn()
        {
            var spec = new DataTable();
            foreach (var column in new[] { "col_code", "col_len", "col_scale", "truncate_val", "col_type" })
                spec.Columns.Add(column);
            // SUM is numeric, 8 characters wide with 3 decimals.
            spec.Rows.Add("SUM", "8", "3", "0", "N");
            var data = new DataTable();
            data.Columns.Add("SUM", typeof(decimal));
            var exporter = new DBFExporterDataRow(spec);
            exporter.Rows.Add(data.Rows.Add(15.9996m));
            exporter.Rows.Add(data.Rows.Add(-2.5m));
            var file = Path.Combine(_dir, "sum.dbf");

            exporter.ExportToFile(file);

            var bytes = File.ReadAllBytes(file);
            // Offset 32 + 1 + 32 skips the header, its one descriptor and the terminator. The 18
            // bytes are two 9-byte records of flag plus 8 characters: 15.9996 becomes "15.999" and
            // -2.5 becomes "-2.500", each right-aligned.
            Assert.Equal("   15.999   -2.500", Encoding.ASCII.GetString(bytes, 32 + 1 + 32, 18));
        }

        [Fact]
        public void ApplyXslt_TransformsFileWithStylesheetFile()
        {
            var xml = Path.Combine(_dir, "in.xml");
            var xsl = Path.Combine(_dir, "t.xsl");
            var result = Path.Combine(_dir, "out.xml");
            File.WriteAllText(xml, "<root><item>a</item><item>b</item></root>");
            File.WriteAllText(xsl, "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
                "<xsl:template match='/'><list count='{count(root/item)}'/></xsl:template></xsl:stylesheet>");

            // count(root/item) is 2, and the template writes it into the count attribute of list.
            XsltUtils.ApplyXslt(xml, result, xsl, new System.Xml.XmlUrlResolver());

            Assert.Contains("<list count=\"2\" />", File.ReadAllText(result));
        }

        [Fact]
        public void ApplyXmlStylesheetProcessingInstruction_ResolvesWebIncludesThroughDelegate()
        {
            var xml = Path.Combine(_dir, "pi.xml");
            var xsl = Path.Combine(_dir, "main.xsl");
            var result = Path.Combine(_dir, "pi-out.xml");
            File.WriteAllText(xsl, "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
                "<xsl:include href='http://127.0.0.1:9/part.xsl'/><xsl:template match='/'><r><xsl:call-template name='v'/></r></xsl:template></xsl:stylesheet>");
            // The document names main.xsl through an xml-stylesheet instruction, and main.xsl
            // includes a web stylesheet that only the delegate can supply.
            File.WriteAllText(xml, "<?xml-stylesheet type=\"text/xsl\" href=\"" + new Uri(xsl).AbsoluteUri + "\"?><root><v>7</v></root>");
            string asked = null;
            // Returns main.xsl from disk and answers every other address with a stylesheet that
            // defines template v, noting the address asked for.
            Allabex.SMU.Utils.GetContent getContent = uri =>
            {
                // The stylesheet the instruction names is read through the delegate as well.
                if (uri == new Uri(xsl).AbsoluteUri)
                    return File.ReadAllText(xsl);
                asked = uri;
                return "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
                       "<xsl:template name='v'><xsl:value-of select='root/v'/></xsl:template></xsl:stylesheet>";
            };

            // Template v outputs root/v, so the result is expected to hold 7 inside r.
            Assert.True(XsltUtils.ApplyXmlStylesheetProcessingInstruction(xml, result, getContent));

            Assert.Equal("http://127.0.0.1:9/part.xsl", asked);
            Assert.Contains("<r>7</r>", File.ReadAllText(result));
        }

        [Fact]
        public void ToCsvString_QuotesValuesAndDoublesQuotes()
        {
            var table = new DataTable();
            table.Columns.Add("a");
            table.Columns.Add("b");
            table.Rows.Add("He said \"hi\"", DBNull.Value);

            // Every value, header names included, is double-quoted, with inner quotes doubled and
            // DBNull as an empty quoted value. Fields are joined by semicolons, with a newline
            // after each row.
            Assert.Equal("\"a\";\"b\"" + Environment.NewLine + "\"He said \"\"hi\"\"\";\"\"" + Environment.NewLine, table.ToCsvString());
        }

        [Fact]
        public void PackUnpack_RoundTripsText()
        {
            // Pack hands the callback a stream to write into and returns the packed bytes, which
            // UnpackToString turns back into text.
            var packed = CompressUtils.Pack(stream =>
            {
                var data = Encoding.ASCII.GetBytes("packed text");
                stream.Write(data, 0, data.Length);
            });

            Assert.Equal("packed text", packed.UnpackToString());
        }

        [Fact]
        public void ToSqlValue_WritesDateAsStyle121Literal()
        {
            var date = new DateTime(2024, 1, 2, 3, 4, 5, 6);
            // Style 121 is the yyyy-mm-dd hh:mi:ss.mmm form. With true the quotes around the date
            // are doubled, as needed inside another quoted SQL string.
            Assert.Equal("convert(DATETIME,'2024-01-02 03:04:05.006',121)", date.ToSqlValue(false));
            Assert.Equal("convert(DATETIME,''2024-01-02 03:04:05.006'',121)", date.ToSqlValue(true));
        }

        [Fact]
        public void SetReadOnlyAttribute_SetsAndClearsFlag()
        {
            var file = Path.Combine(_dir, "ro.txt");
            File.WriteAllText(file, "x");

            PathUtils.SetReadOnlyAttribute(file, true);
            Assert.True((File.GetAttributes(file) & FileAttributes.ReadOnly) != 0);
            PathUtils.SetReadOnlyAttribute(file, false);
            Assert.True((File.GetAttributes(file) & FileAttributes.ReadOnly) == 0);
        }

        [Fact]
        public void CopyTo_CopiesWholeStreamThroughPooledBuffer()
        {
            var data = new byte[10000];
            new Random(1).NextBytes(data);
            var target = new MemoryStream();

            // 10000 bytes with a 4096-byte buffer take chunks of 4096, 4096 and 1808, so the short
            // last chunk must be copied too.
            StreamUtils.CopyTo(new MemoryStream(data), target, 4096);

            Assert.Equal(data, target.ToArray());
        }
    }
}
