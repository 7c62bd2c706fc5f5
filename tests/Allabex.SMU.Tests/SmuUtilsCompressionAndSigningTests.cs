/*
 * Covers gzip packing of text and XML, file MD5 digests and detached file signatures. It also
 * checks smaller helpers for size text, DataRow lookup, trimming and type defaults. File tests
 * write to a temp file and delete it in finally, together with the .sig file SignFile writes
 * beside it.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;
using Xunit;

namespace Allabex.SMU.Tests
{
    /// <summary>
    /// The SMU utilities' (020) compression, file digest and detached file signature, which no other test ran.
    /// </summary>
    public class SmuUtilsCompressionAndSigningTests
    {
        [Fact]
        public async Task PackedText_IsGzipAndUnpacksToTheSameText()
        {
            const string text = "Выписка из ЕГРН, запрос 42";

            var packed = await text.PackToArrayAsync();

            // 0x1f 0x8b are the gzip magic bytes, so the packed array starts as a gzip stream.
            Assert.Equal(new byte[] { 0x1f, 0x8b }, new[] { packed[0], packed[1] });
            Assert.Equal(text, await packed.UnpackToStringAsync());
        }

        [Fact]
        public void Md5OfAFile_IsItsUppercaseHexDigest()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "abc");

                // The MD5 of "abc" is a standard test vector; the helper must print it as
                // uppercase hex with no separators.
                Assert.Equal("900150983CD24FB0D6963F7D28E17F72", CryptographyExtension.GetMD5String(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SignFile_WritesADetachedSignatureOfTheFileBeside()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "Заявление 42");
                var certificate = TestCertificate.Create();

                var sigFile = CryptographyExtension.SignFile(file, certificate);

                Assert.Equal(file + ".sig", sigFile);
                // Passing true makes the CMS detached: the content comes from the file bytes given
                // here, so the check tests the file against its signature.
                var cms = new System.Security.Cryptography.Pkcs.SignedCms(new System.Security.Cryptography.Pkcs.ContentInfo(File.ReadAllBytes(file)), true);
                cms.Decode(File.ReadAllBytes(sigFile));
                // true verifies only the signature, not the certificate chain, so a self-made test
                // certificate passes.
                cms.CheckSignature(true);
                Assert.Equal(certificate.Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
                // One appended character changes the content, so the same signature must then
                // fail.
                File.AppendAllText(file, "!");
                var altered = new System.Security.Cryptography.Pkcs.SignedCms(new System.Security.Cryptography.Pkcs.ContentInfo(File.ReadAllBytes(file)), true);
                altered.Decode(File.ReadAllBytes(sigFile));
                Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => altered.CheckSignature(true));
            }
            finally
            {
                File.Delete(file);
                File.Delete(file + ".sig");
            }
        }

        [Fact]
        public void PackedXml_WithANewlineAfterTheDeclaration_UnpacksWithItsRoot()
        {
            var file = Path.GetTempFileName();
            try
            {
                byte[] packed;
                // The newline between the declaration and the root is the case under test; the
                // unpacked file must still hold the root element.
                using (var reader = System.Xml.XmlReader.Create(new StringReader("<?xml version=\"1.0\"?>\n<r><a>1</a></r>")))
                    packed = CompressUtils.PackXML(reader, Encoding.UTF8);

                packed.UnpackXML(file, Encoding.UTF8);

                Assert.Contains("<r><a>1</a></r>", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SizeOfExactlyOneKilobyte_IsShownInKilobytes()
        {
            // 1024 bytes is exactly one kilobyte, so the text uses the КБ unit with no fraction.
            Assert.Equal("1 КБ", InfoSizeUtils.GetSizeStr(1024));
        }

        [Fact]
        public void FindRowByMax_OnADateColumn_GivesTheLatestRowOfThisYear()
        {
            var table = new DataTable();
            table.Columns.Add("d", typeof(DateTime));
            table.Rows.Add(DateTime.Today.AddDays(-1));
            var latest = table.Rows.Add(DateTime.Today);
            // This row a year ahead holds the largest date, yet today's row is expected, so only
            // dates of the current year count.
            table.Rows.Add(DateTime.Today.AddYears(1));

            Assert.Same(latest, table.FindRowByMax("d"));
        }

        [Fact]
        public void Trims_LeavesANullStringCellNull()
        {
            var table = new DataTable();
            table.Columns.Add("a");
            table.Columns.Add("b");
            var row = table.Rows.Add(" x ", DBNull.Value);

            // Trims strips the spaces from string cells and leaves the DBNull cell null.
            row.Trims();

            Assert.Equal("x", row["a"]);
            Assert.True(row.IsNull("b"));
        }

        [Fact]
        public void DefaultValueOfDateTime_IsItsDefault()
        {
            Assert.Equal(default(DateTime), TypeUtils.GetDefaultValue<DateTime>());
        }
    }
}
