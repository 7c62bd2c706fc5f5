/*
 * Compresses data into raw Deflate byte arrays and decompresses such arrays back into a file, a
 * string or a reader. Each packing method writes through a compressing DeflateStream over a
 * MemoryStream. It takes the buffer only after the deflate stream is disposed. The XML pair copies
 * node by node, and any XML declaration is replaced by one the writer produces. Every unpacking
 * method wraps the array in a MemoryStream under a decompressing DeflateStream, so output from any
 * Pack method can be read by any of them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Методы упаковки/распаковки для сжатия данных.
    /// </summary>
    public static class CompressUtils
    {

        /// <summary>
        /// Делегат, выполняющий запись информации в поток.
        /// </summary>
        /// <param name="writer">Поток, в который нужно записать информацию.</param>
        public delegate void WriteDelegate(Stream writer);

        /// <summary>
        /// Упаковка данных.
        /// </summary>
        /// <param name="writeDelegate">Делегат, выполняющий запись информации в поток.</param>
        /// <returns>Упакованные данные</returns>
        public static byte[] Pack(WriteDelegate writeDelegate)
        {
            // Checked early so that a null delegate fails with ArgumentNullException instead of a
            // NullReferenceException raised inside the open streams.
            if (writeDelegate == null)
                throw new ArgumentNullException("writeDelegate");
            using (var memoryStream = new MemoryStream())
            {
                using (var deflateStream = new DeflateStream(memoryStream, CompressionMode.Compress))
                {
                    // The delegate writes uncompressed bytes, which are compressed as they arrive.
                    // If it disposes the stream, the Flush that follows throws.
                    writeDelegate(deflateStream);
                    deflateStream.Flush();
                }
                // Read after the deflate stream is disposed, because disposal writes the final
                // compressed block. MemoryStream.ToArray still works on a stream that has been
                // closed.
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Упаковка файла Xml.
        /// </summary>
        /// <param name="file">Полный путь к файлу Xml.</param>
        /// <param name="encoding"></param>
        /// <returns>Упакованные данные</returns>
        public static byte[] PackXML(string file, Encoding encoding)
        {
            // Comments, whitespace-only nodes and processing instructions are skipped while
            // reading, so they never reach the packed output.
            XmlReaderSettings readerSettings = new XmlReaderSettings
            {
                IgnoreComments = true,
                IgnoreWhitespace = true,
                IgnoreProcessingInstructions = true
            };
            // This overload disposes the reader it creates, while the overload below leaves a
            // caller's reader open.
            using (var xmlReader = XmlReader.Create(file, readerSettings))
            {
                return PackXML(xmlReader, encoding);
            }
        }

        /// <summary>
        /// Упаковка данных Xml.
        /// </summary>
        /// <param name="xmlReader"></param>
        /// <param name="encoding"></param>
        /// <returns>Упакованные данные</returns>
        public static byte[] PackXML(XmlReader xmlReader, Encoding encoding)
        {
            using (var memoryStream = new MemoryStream())
            {
                using (var deflateStream = new DeflateStream(memoryStream, CompressionMode.Compress))
                {
                    // Auto conformance accepts a whole document or a fragment. The encoding sets
                    // the bytes fed to the deflate stream.
                    var xmlWriterSettings = new XmlWriterSettings { Encoding = encoding, ConformanceLevel = ConformanceLevel.Auto };
                    using (var xmlWriter = XmlWriter.Create(deflateStream, xmlWriterSettings))
                    {
                        // Positions the reader on its first node. WriteNode copies the current
                        // node with its subtree and moves the reader past it, so only the
                        // declaration branch needs its own Read.
                        xmlReader.Read();
                        while (!xmlReader.EOF)
                        {
                            // A source declaration is not copied. The writer emits its own
                            // declaration with standalone="yes", dropping the original's
                            // attributes.
                            if (xmlReader.NodeType == XmlNodeType.XmlDeclaration)
                            {
                                xmlWriter.WriteStartDocument(true);
                                xmlReader.Read();
                            }
                            else
                                xmlWriter.WriteNode(xmlReader, true);
                        }
                        xmlWriter.Flush();
                    }
                    deflateStream.Flush();
                }
                // As in Pack, the buffer is read only after the writer and the deflate stream are
                // disposed, so the last compressed block is included.
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Упаковка файла.
        /// </summary>
        /// <param name="file">Полный путь к файлу.</param>
        /// <returns>Упакованные данные</returns>
        public static byte[] Pack(string file)
        {
            using (var memoryStream = new MemoryStream())
            {
                using (var deflateStream = new DeflateStream(memoryStream, CompressionMode.Compress))
                {
                    // The file is opened read-only and copied whole. A missing file throws from
                    // the FileStream constructor before anything is compressed.
                    using (var fileStream = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {
                        fileStream.CopyTo(deflateStream);
                    }
                }
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Распаковка данных Xml.
        /// </summary>
        /// <param name="bytes">Упакованные данные.</param>
        /// <param name="file">Полный путь к файлу.</param>
        /// <param name="encoding"></param>
        public static void UnpackXML(this byte[] bytes, string file, Encoding encoding)
        {
            // Uses the same writer settings as PackXML, so the encoding argument also sets the
            // encoding of the output file.
            var xmlWriterSettings = new XmlWriterSettings { Encoding = encoding, ConformanceLevel = ConformanceLevel.Auto };
            using (var memoryStream = new MemoryStream(bytes))
            {
                using (var deflateStream = new DeflateStream(memoryStream, CompressionMode.Decompress))
                {
                    // Default reader settings keep every node the packed data holds. Nothing is
                    // filtered on this side.
                    using (var xmlReader = XmlReader.Create(deflateStream))
                    {
                        // Creating a writer from a path creates the file or overwrites an existing
                        // one.
                        using (var xmlWriter = XmlWriter.Create(file, xmlWriterSettings))
                        {
                            // Runs the same loop as PackXML: a declaration is rewritten as
                            // standalone, and every other node is copied with its subtree.
                            xmlReader.Read();
                            while (!xmlReader.EOF)
                            {
                                if (xmlReader.NodeType == XmlNodeType.XmlDeclaration)
                                {
                                    xmlWriter.WriteStartDocument(true);
                                    xmlReader.Read();
                                }
                                else
                                    xmlWriter.WriteNode(xmlReader, true);
                            }
                            xmlWriter.Flush();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Распаковка данных.
        /// </summary>
        /// <param name="bytes">Упакованные данные.</param>
        /// <param name="file">Полный путь к файлу.</param>
        public static void Unpack(this byte[] bytes, string file)
        {
            using (var memoryStream = new MemoryStream(bytes))
            {
                using (var deflateStream = new DeflateStream(memoryStream, CompressionMode.Decompress))
                {
                    // FileMode.Create truncates an existing file, so the file ends up holding
                    // exactly the decompressed bytes.
                    using (var fileStream = new FileStream(file, FileMode.Create))
                    {
                        deflateStream.CopyTo(fileStream);
                        fileStream.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Распаковка данных.
        /// </summary>
        /// <param name="bytes">Упакованные данные.</param>
        /// <returns>Строка текста.</returns>
        public static string UnpackToString(this byte[] bytes)
        {
            using (var memoryStream = new MemoryStream(bytes))
            {
                using (var deflateStream = new DeflateStream(memoryStream, CompressionMode.Decompress))
                {
                    using (var memoryStream2 = new MemoryStream())
                    {
                        deflateStream.CopyTo(memoryStream2);
                        // Decoded as ASCII, so any byte above 127 turns into '?'. The text comes
                        // back intact only if it was plain ASCII when packed.
                        return Encoding.ASCII.GetString(memoryStream2.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Получение считывателя из упакованного потока.
        /// </summary>
        /// <param name="bytes">Упакованные данные.</param>
        /// <param name="strEncoding">Кодировка целевого преобразования.</param>
        /// <returns>Считыватель, предоставляющий распаковщик потока.</returns>
        public static StreamReader GetStreamReader(this byte[] bytes, Encoding strEncoding)
        {
            // None of these objects are disposed here. The caller owns the returned reader, and
            // disposing it also closes the deflate stream and the memory stream beneath it.
            return new StreamReader(new DeflateStream(new MemoryStream(bytes), CompressionMode.Decompress), strEncoding);
        }
    }
}
