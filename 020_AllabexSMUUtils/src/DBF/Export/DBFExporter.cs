/*
 * Writes a list of rows as a dBase table, either to a file or to a memory stream. Output goes in a
 * fixed order: the 32-byte file header from Header, then the field descriptors from ContentWriter,
 * a 0x0D terminator, one record per row led by a deletion flag, and a closing end-of-file byte.
 * Header, FileEncoding and ContentWriter are each built on first use and then cached. The default
 * header reads Rows and ContentWriter, so rows and any header or encoding override belong in place
 * before exporting.
 */
using Allabex.SMU.Utils.DBF.Export.Writers.ComplexWriters;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Allabex.SMU.Utils.DBF.Export
{
    public class DBFExporter<TExportSpecification>
    {
        /// <summary>
        /// Written before every record as the dBase deletion flag. A space marks the record as
        /// live, and this byte is the extra 1 in RecordSize.
        /// </summary>
        private readonly string NotDeletedMark = " ";

        public virtual List<TExportSpecification> Rows { get; } = new List<TExportSpecification>();

        protected virtual Writers.IWriter ContentWriter
        {
            get
            {
                _contentWriter = _contentWriter ?? new ContentWriter(typeof(TExportSpecification));
                return _contentWriter;
            }
        }

        public DBFHeader Header
        {
            get
            {
                // Built once on first read from the current Rows.Count and writer layout, then
                // reused until a new header is assigned.
                _header = _header ?? GetDefaultHeader();
                return _header;
            }
            set { _header = value; }
        }

        public Encoding FileEncoding
        {
            get
            {
                // Derived on first read from the header's language driver id and cached. Assigning
                // a Header afterwards does not change an encoding that was already read.
                _fileEncoding = _fileEncoding ?? Encoding.GetEncoding(GetCodePage(Header.LangId));
                return _fileEncoding;
            }
            set { _fileEncoding = value; }
        }

        public DateTime LastModifiedDate
        {
            get { return _lastModifiedDate; }
            set { _lastModifiedDate = value; }
        }

        private DateTime _lastModifiedDate = DateTime.Now;

        public Stream GetStream()
        {
            // The stream comes back positioned after its last written byte, so callers rewind it
            // before reading and must dispose it themselves.
            var rez = new MemoryStream();
            WriteToStream(rez);
            return rez;
        }

        public void ExportToFile(string fileName)
        {
            using (var rez = new FileStream(fileName, FileMode.Create))
            {
                WriteToStream(rez);

                rez.Flush();
                rez.Close();
            }
        }

        private Writers.ComplexWriters.ContentWriter _contentWriter;
        private DBFHeader _header;
        private Encoding _fileEncoding;

        /// <summary>
        /// Определяет номер кодовой страницы по номеру LanguageDriver'а
        /// </summary>
        /// <param name="langDriverId"></param>
        /// <returns></returns>
        private static int GetCodePage(int langDriverId)
        {
            // Maps by member name. An id that LanguageDriver does not define falls back to the
            // enum's default member. That member's name is then parsed as a LanguageDriverCodePage
            // member, and the _1251 member is used when no member has that name. The result is the
            // chosen member's numeric value.
            var langDriver = Enum.IsDefined(typeof(LanguageDriver), langDriverId)
                                 ? (LanguageDriver)langDriverId
                                 : default(LanguageDriver);

            LanguageDriverCodePage codePage;
            if (!(Enum.TryParse(Enum.GetName(typeof(LanguageDriver), langDriver), out codePage)))
            {
                codePage = LanguageDriverCodePage._1251;
            }

            return (int)codePage;
        }

        private void WriteToStream(Stream toStream)
        {
            WriteFileHeader(toStream);
            // Field descriptors start at offset 1 because byte 0 of each record holds the deletion
            // flag. A fresh NamingParameters starts name templates with no placeholders set.
            ContentWriter.WriteHeader(toStream, 1, new NamingParameters(), FileEncoding);
            WriteHeaderTerminator(toStream);
            WriteRows(toStream);
        }

        private void WriteRows(Stream toStream)
        {
            // With no rows, neither records nor the end-of-file byte are written, so the output
            // ends at the header terminator.
            if (Rows.Count == 0)
            {
                return;
            }

            var sw = new StreamWriter(toStream, FileEncoding);
            foreach (TExportSpecification row in Rows)
            {
                sw.Write(NotDeletedMark);
                ContentWriter.WriteValue(row, sw);
            }

            // 0x1A is the dBase end-of-file marker that closes the record area.
            sw.Write((char)26);
            sw.Flush();
        }

        private static void WriteHeaderTerminator(Stream rez)
        {
            rez.WriteByte(0x0D);
        }

        private void WriteFileHeader(Stream toStream)
        {
            // BinaryWriter writes multi-byte fields little-endian. The writes below follow
            // DBFHeader's field order and total 32 bytes.
            var bin = new BinaryWriter(toStream, FileEncoding);

            var header = Header;
            bin.Write(header.DBFVersion);
            bin.Write(header.Year);
            bin.Write(header.Month);
            bin.Write(header.Day);
            bin.Write(header.RecordCount);
            bin.Write(header.HeaderSize);
            bin.Write(header.RecordSize);
            bin.Write(header.Reserved1);
            bin.Write(header.Trans);
            bin.Write(header.Encrypt);
            bin.Write(header.Reserved2_1);
            bin.Write(header.Reserved2_2);
            bin.Write(header.Reserved2_3);
            bin.Write(header.MDX);
            bin.Write(header.LangId);
            bin.Write(header.Reserved3);
        }

        public DBFHeader GetDefaultHeader()
        {
            // RecordSize is the field widths plus 1 for the deletion flag. The year keeps only its
            // last two digits. LangId 0 is what GetCodePage receives when FileEncoding is not set.
            var rez = new DBFHeader
            {
                DBFVersion = 3,
                Day = (byte) LastModifiedDate.Day,
                Month = (byte) LastModifiedDate.Month,
                Year = (byte) (LastModifiedDate.Year%100),
                Encrypt = 0,
                HeaderSize = (short) GetHeaderSize(),
                LangId = (byte) 0,
                MDX = (byte) 0,
                RecordCount = Rows.Count,
                RecordSize = (short) (1 + ContentWriter.FieldTotalLength),
                Reserved1 = (short) 0,
                Trans = (byte) 0,
                Reserved2_1 = 0,
                Reserved2_2 = 0,
                Reserved2_3 = (byte) 0,
                Reserved3 = (byte) 0,
            };

            return rez;
        }

        private short GetHeaderSize()
        {
            // 33 bytes cover the 32-byte file header plus the 0x0D terminator, and each field adds
            // a 32-byte descriptor. For example, 4 fields give 33 + 4 × 32 = 161.
            const short fileHeaderSize = 32 + 1;
            const short columnHeaderSize = 32;
            short rez = (short) (fileHeaderSize + columnHeaderSize*ContentWriter.FieldCount);
            return rez;
        }

        /// <summary>
        /// Values in the order they are written to the file header. The trailing numbers are byte
        /// widths.
        /// </summary>
        public class DBFHeader
        {
            public byte DBFVersion; //1
            public byte Year; //1
            public byte Month; //1
            public byte Day; //1
            public Int32 RecordCount; //4
            public Int16 HeaderSize; //2
            public Int16 RecordSize; //2
            public Int16 Reserved1; //2 - всегда нули
            public byte Trans; //1
            public byte Encrypt; //1
            public Int64 Reserved2_1; //8
            public Int16 Reserved2_2; //2
            public Int16 Reserved2_3; //2
            public byte MDX; //1
            public byte LangId; //1
            public Int16 Reserved3; //2
        }
    }
}
