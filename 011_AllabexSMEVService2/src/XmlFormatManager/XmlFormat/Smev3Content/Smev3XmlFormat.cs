/*
 * Shared SMEV3 helpers for XML format handlers. They verify and save outgoing responses, read the
 * XML files inside a request's archived attachment, and append detected extensions to attachment
 * names. They also send responses, record their failures and open database clients. Each operation
 * gets a transport for a set of connection settings through Deps, and overloads without settings
 * use the ones in the current processing context. Attachment work runs inside a per-link temporary
 * folder that is emptied before the callback and deleted afterwards. Verification errors, and send
 * errors reported in results, are written as a ResponseRejected state on the related link rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Allabex.DbClient;
using Allabex.Core.Data;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainModels.Smev3;
using Allabex.SMEV.DomainModels.Smev3.Adapter;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Serialization;
using Allabex.SMEV.XML.XML;
using FileTypeChecker;
using Allabex.SMEV.Utils;
using Allabex.Utilities;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content
{
    public abstract partial class Smev3XmlFormat : XmlFormat
    {
        /// <summary>
        /// The deps argument is typed as Smev3XmlFormatDeps, which the cast in the Deps property
        /// relies on.
        /// </summary>
        protected Smev3XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps)
            : base(documentProcessing, parentFormat, element, deps)
        {
        }

        /// <summary>
        /// Hides the base property so derived formats get the SMEV3-specific dependencies without
        /// casting them themselves.
        /// </summary>
        public new Smev3XmlFormatDeps Deps => (Smev3XmlFormatDeps)base.Deps;

        protected async Task Smev3SetInfoTypeAsync(Smev3InfoType infoType, CancellationToken cancellationToken)
        {
            var transport = Deps.GetSmev3Transport(DocumentProcessing.ProcessingContext.СonnectionSettings);
            // The context link is parsed as an integer, so a non-numeric link throws
            // FormatException before the transport is called.
            await transport.SetInfoTypeAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), infoType, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Сохраняет отклонённый ответ и отправляет в SMEV3.
        /// </summary>
        /// <param name="linkInRequest">Связь входящего запроса.</param>
        /// <param name="rejectCode">Код отклонения.</param>
        /// <param name="rejectDescription">Понятное описание причины отказа для формирования в ответном сообщении.</param>
        protected async Task OutputResponseRejectSaveAndSendAsync(ConnectionSettings connectionSettings, int linkInRequest, Smev3RejectCode rejectCode, string rejectDescription, CancellationToken cancellationToken)
        {
            var transport = Deps.GetSmev3Transport(connectionSettings);
            // A rejection is saved straight through the transport with no XML verification, unlike
            // the response overloads below.
            await transport.OutputResponseSaveAsync(-1, linkInRequest, rejectCode, rejectDescription, true, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Overload chain: this one takes settings from the processing context, the next fixes
        /// UTF-8 encoding, and the private one does the work.
        /// </summary>
        protected async Task OutputResponseSaveAndSendAsync(int linkInRequest, IXml xml, string[] xsds, string fileName, CancellationToken cancellationToken)
        {
            await OutputResponseSaveAndSendAsync(DocumentProcessing.ProcessingContext.СonnectionSettings, linkInRequest, xml, xsds, fileName, cancellationToken).ConfigureAwait(false);
        }

        protected async Task OutputResponseSaveAndSendAsync(ConnectionSettings connectionSettings, int linkInRequest, IXml xml, string[] xsds, string fileName, CancellationToken cancellationToken)
        {
            await OutputResponseSaveAndSendAsync(connectionSettings, linkInRequest, xml, EncodingExtension.UTF8, xsds, fileName, cancellationToken).ConfigureAwait(false);
        }

        private async Task OutputResponseSaveAndSendAsync(ConnectionSettings connectionSettings, int linkInRequest, IXml xml, Encoding encoding, string[] xsds, string fileName, CancellationToken cancellationToken)
        {
            var transport = Deps.GetSmev3Transport(connectionSettings);

            // Verification comes before any save: only XML without errors is saved; otherwise the
            // XML is logged and the incoming request link is marked ResponseRejected.
            var xmlVerify = VerifyXml(xml, encoding, xsds);
            if (xmlVerify.HasErrors)
            {
                LogXmlErrors(xmlVerify, encoding, fileName);
                var state = GetOutputResponseErrorState(linkInRequest, xmlVerify);
                await transport.SetStateAsync(state, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                // The string held by the verification result is saved, not the original IXml, so
                // whatever text Verify produced is what gets sent.
                await transport.OutputResponseSaveAsync(-1, linkInRequest, xmlVerify.XmlString, true, cancellationToken).ConfigureAwait(false);
            }
        }

        private static Smev3SetState GetOutputResponseErrorState(int linkInRequest, XmlVerifyResult xmlVerifyResult)
        {
            var state = new Smev3SetState(linkInRequest, Smev3State.ResponseRejected, "Ошибка при отправке ответа.", GetOutputResponseErrorStateText(xmlVerifyResult));
            return state;
        }

        /// <summary>
        /// Builds the state detail as a heading line, one line per error, a blank line, then the
        /// full XML; errors e1 and e2 give heading, e1, e2, an empty line, XML.
        /// </summary>
        private static string GetOutputResponseErrorStateText(XmlVerifyResult xmlVerifyResult)
        {
            var sb = new StringBuilder();

            sb.AppendLine("Обнаружены ошибки при проверке XML ответа:");

            xmlVerifyResult.Errors.ForEach(error => sb.AppendLine(error));
            sb.AppendLine();
            sb.Append(xmlVerifyResult.XmlString);

            return sb.ToString();
        }

        private void LogXmlErrors(XmlVerifyResult xmlVerifyResult, Encoding encoding, string fileName)
        {
            // A missing or blank file name is replaced by a random GUID with an .xml extension, so
            // the logged file always has a name.
            if (string.IsNullOrWhiteSpace(fileName)) fileName = $"{Guid.NewGuid()}.xml";
            Logger.File("XML файл", fileName, xmlVerifyResult.XmlString, encoding); /// === Запись в лог === 
            Logger.Error(GetLogXmlErrorText(xmlVerifyResult, fileName)); /// === Запись в лог === 
            // Once any XML error is logged, the session log's save type is switched to AlwaysSave.
            Logger.SaveType = SessionLoggerSaveType.AlwaysSave;
        }

        /// <summary>
        /// Unlike the state text, this message leaves out the XML body, which has already been
        /// written to its own log file under fileName.
        /// </summary>
        private static string GetLogXmlErrorText(XmlVerifyResult xmlVerifyResult, string fileName)
        {
            var sb = new StringBuilder();

            sb.AppendLine($"Обнаружены ошибки при проверке XML ответа. Файл {fileName}:");
            xmlVerifyResult.Errors.ForEach(error => sb.AppendLine(error));

            return sb.ToString();
        }

        private XmlVerifyResult VerifyXml(IXml xml, Encoding encoding, params string[] xsds)
        {
            // A verifier is requested from the factory on each call rather than kept between
            // calls.
            var xmlVerify = Deps.XmlVerifyFactory();
            var result = xmlVerify.Verify(xml, encoding, xsds);
            return result;
        }

        protected static T DeserializeFromEmbeddedResource<T>(string embeddedResource, Type type = null)
        {
            return DeserializeFromEmbeddedResource<T>(embeddedResource, Encoding.UTF8, type);
        }

        protected static T DeserializeFromEmbeddedResource<T>(string embeddedResource, Encoding encoding, Type type = null)
        {
            // The string must be an absolute URI; a relative or malformed one makes the Uri
            // constructor throw UriFormatException.
            var uri = new Uri(embeddedResource);
            return DeserializeFromEmbeddedResource<T>(uri, encoding, type);
        }

        protected static T DeserializeFromEmbeddedResource<T>(Uri embeddedResourceUri, Encoding encoding, Type type = null)
        {
            // The URI host is loaded as the assembly name, and its path, stripped of leading
            // slashes and backslashes, names the resource read with the given encoding.
            var assembly = Assembly.Load(embeddedResourceUri.Host);
            var path = embeddedResourceUri.AbsolutePath.TrimStart('\\', '/');
            var xml = assembly.LoadString(path, encoding);
            // The text is deserialized into T, with type passed through to the serializer.
            return Serializer.DeserializeFromXmlString<T>(xml, type);
        }

        protected async Task<List<AttachmentData>> GetAttachmentXmlDocumentsAsync(int link, CancellationToken cancellationToken)
        {
            return await GetAttachmentXmlDocumentsAsync(DocumentProcessing.ProcessingContext.СonnectionSettings, link, cancellationToken).ConfigureAwait(false);
        }

        protected async Task<List<AttachmentData>> GetAttachmentXmlDocumentsAsync(ConnectionSettings connectionSettings, int link, CancellationToken cancellationToken)
        {
            // The whole download and read runs inside the per-link temp folder, which is removed
            // before the result is returned.
            var attachmentDatas = await WithTempPathAsync(link, async tempPath => await GetAttachmentXmlDocumentsAsync(connectionSettings, link, tempPath, cancellationToken).ConfigureAwait(false)).ConfigureAwait(false);
            return attachmentDatas;
        }

        private async Task<List<AttachmentData>> GetAttachmentXmlDocumentsAsync(ConnectionSettings connectionSettings, int link, string tempPath, CancellationToken cancellationToken)
        {
            var attachmentDatas = new List<AttachmentData>();

            var transport = Deps.GetSmev3Transport(connectionSettings);
            // Attachments are downloaded into the temp folder; with none, the empty list is
            // returned.
            var attachments = await transport.GetAttachmentsServiceAsync(link, tempPath, cancellationToken).ConfigureAwait(false);
            if (attachments.Count == 0) return attachmentDatas;

            // Only the first attachment returned is read, and its XML files are appended to the
            // list.
            await GetAttachmentXmlDocumentsAsync(attachments[0], attachmentDatas).ConfigureAwait(false);

            return attachmentDatas;
        }

        private static async Task GetAttachmentXmlDocumentsAsync(Smev3Attachment attachment, List<AttachmentData> attachmentDatas)
        {
            // The reader is chosen by the attachment name: a .zip extension in any case uses
            // ZipArchive, any other name, including one without extension, goes to the seven-zip
            // reader.
            var extension = Path.GetExtension(attachment.Name);
            // The stream is disposed when the chosen reader's task completes, so the reader must
            // be done with it by then.
            using var dataStream = attachment.GetDataStream();
            if (".zip".Equals(extension, StringComparison.OrdinalIgnoreCase))
            {
                await GetAttachmentZipXmlDocumentsAsync(dataStream, attachmentDatas).ConfigureAwait(false);
            }
            else
            {
                await GetAttachmentSevenZipXmlDocumentsAsync(dataStream, attachmentDatas).ConfigureAwait(false);
            }
        }

        private static async Task GetAttachmentZipXmlDocumentsAsync(Stream zipStream, List<AttachmentData> attachmentDatas)
        {
            using var archive = new ZipArchive(zipStream, ZipArchiveMode.Read);

            foreach (var entry in archive.Entries)
            {
                var extension = Path.GetExtension(entry.Name);

                // Only entries whose Name ends in .xml, in any case, are kept; folder entries have
                // an empty Name and are skipped.
                if (!".xml".Equals(extension, StringComparison.OrdinalIgnoreCase)) continue;

                using var entryStream = entry.Open();
                using var fileStream = new MemoryStream();
                await entryStream.CopyToAsync(fileStream).ConfigureAwait(false);
                fileStream.Position = 0;
                // FullName keeps the entry's folder path inside the archive, such as docs/a.xml,
                // while the filter above looks at Name only.
                var attachmentData = new AttachmentData() { FileName = entry.FullName, Data = fileStream.ToArray() };
                attachmentDatas.Add(attachmentData);
            }
        }

        protected async Task<TResult> WithTempPathAsync<TResult>(int link, Func<string, Task<TResult>> funcAsync)
        {
            // The folder is named after the link under the application temp path, so link 42 gives
            // ApplicationTempPath\42.
            var tempPath = PathHelper.Combine(Deps.SmevServicePath.ApplicationTempPath, link.ToString());
            try
            {
                // A leftover folder from an earlier run is deleted and recreated empty, and the
                // finally block removes it even if the callback throws.
                PathHelper.DeleteDirectory(tempPath);
                PathHelper.CreateDirectory(tempPath);

                var result = await funcAsync(tempPath).ConfigureAwait(false);

                return result;
            }
            finally
            {
                PathHelper.DeleteDirectory(tempPath);
            }
        }

        /// <summary>
        /// Same folder lifecycle as the generic overload, for callbacks that return no result.
        /// </summary>
        protected async Task WithTempPathAsync(int link, Func<string, Task> funcAsync)
        {
            var tempPath = PathHelper.Combine(Deps.SmevServicePath.ApplicationTempPath, link.ToString());
            try
            {
                PathHelper.DeleteDirectory(tempPath);
                PathHelper.CreateDirectory(tempPath);

                await funcAsync(tempPath).ConfigureAwait(false);
            }
            finally
            {
                PathHelper.DeleteDirectory(tempPath);
            }
        }

        protected async Task FixExtensionOfAttachmentsAsync(int link, CancellationToken ct)
        {
            await FixExtensionOfAttachmentsAsync(DocumentProcessing.ProcessingContext.СonnectionSettings, link, ct).ConfigureAwait(false);
        }

        protected async Task FixExtensionOfAttachmentsAsync(ConnectionSettings connectionSettings, int link, CancellationToken ct)
        {
            await WithTempPathAsync(link, async tempPath => await FixExtensionOfAttachmentsAsync(connectionSettings, link, tempPath, ct)).ConfigureAwait(false);
        }

        protected async Task FixExtensionOfAttachmentsAsync(ConnectionSettings connectionSettings, int link, string tempPath, CancellationToken ct)
        {
            var transport = Deps.GetSmev3Transport(connectionSettings);

            // Only attachments whose content type is recognised and whose current extension
            // differs from the detected one get a new name in the table.
            var attachments = await transport.GetAttachmentsServiceAsync(link, tempPath, ct).ConfigureAwait(false);
            if (attachments.Count == 0) return;

            var table = GetAttachmentNewNameTable();

            foreach (var attachment in attachments)
            {
                if (!FileTypeCheck(attachment.Data, out var extension)) continue;
                // The comparison ignores case, so "scan.PDF" with detected "pdf" keeps its name.
                if (CheckExistsExtension(attachment.Name, extension)) continue;
                // The detected extension is appended, never substituted: scan detected as pdf
                // becomes scan.pdf, and report.txt detected as pdf becomes report.txt.pdf.
                var newName = attachment.Name + "." + extension;
                AddAttachmentNewName(table, attachment.Link, newName);
            }

            // No database update is issued when no attachment needs renaming.
            if (table.Rows.Count == 0) return;

            await transport.UpdateAttachmentNamesAsync(table, ct).ConfigureAwait(false);
        }

        private static bool CheckExistsExtension(string fileName, string extension)
        {
            var fileExtension = Path.GetExtension(fileName);
            // A name with no extension, or one ending in a dot, counts as lacking the detected
            // extension, so it gets renamed.
            if (string.IsNullOrWhiteSpace(fileExtension)) return false;
            return fileExtension.TrimStart('.').Equals(extension, StringComparison.OrdinalIgnoreCase);
        }

        private static bool FileTypeCheck(byte[] data, out string extension)
        {
            // Unrecognised content yields false and a null extension, and the caller leaves that
            // attachment's name unchanged.
            if (!FileTypeValidator.IsTypeRecognizable(data))
            {
                extension = null;
                return false;
            }

            using var stream = new MemoryStream(data);
            // The bytes are wrapped in a stream because GetFileType reads the type from a stream.
            var fileType = FileTypeValidator.GetFileType(stream);
            extension = fileType.Extension;
            return true;
        }

        private static void AddAttachmentNewName(DataTable table, int link, string newName)
        {
            var row = table.NewRow();
            row["link"] = link;
            row["new_name"] = newName;
            table.Rows.Add(row);
        }

        private static DataTable GetAttachmentNewNameTable()
        {
            // The column names link and new_name are what UpdateAttachmentNamesAsync receives, and
            // AddAttachmentNewName fills rows by these names, so both must change together.
            var table = new DataTable("attachment_new_name");
            table.Columns.Add("link", typeof(int));
            table.Columns.Add("new_name", typeof(string));

            return table;
        }

        protected async Task SendResponseAsync(ConnectionSettings connectionSettings, string objCode, int link, CancellationToken cancellationToken)
        {
            // Wraps the single link in a list so both overloads share one path.
            var links = new List<int>() { link };
            await SendResponseAsync(connectionSettings, objCode, links, cancellationToken).ConfigureAwait(false);
        }

        protected async Task SendResponseAsync(ConnectionSettings connectionSettings, string objCode, List<int> links, CancellationToken cancellationToken)
        {
            // A null list is ignored; an empty list still reaches the adapter.
            if (links == null) return;

            var dataSource = new DataSource(connectionSettings);
            // Links are converted to strings because SendResponseArgs carries them as strings.
            var linksStr = links.Select(link => link.ToString()).ToList();
            var outRespDatas = await SendResponseAsync(dataSource, objCode, linksStr, cancellationToken).ConfigureAwait(false);

            await OutRespDataProcessingAsync(connectionSettings, outRespDatas, cancellationToken).ConfigureAwait(false);
        }

        private async Task<List<Smev3OutRespData>> SendResponseAsync(DataSource dataSource, string objCode, List<string> links, CancellationToken cancellationToken)
        {
            var args = new SendResponseArgs() { DataSource = dataSource, ObjCode = objCode, Links = links };
            // The adapter is chosen by the object code, and only its per-response output data is
            // kept.
            var result = await Deps.GetSmev3Adapter(args.ObjCode).SendResponseAsync(args, cancellationToken).ConfigureAwait(false);
            return result.OutDatas;
        }

        protected async Task OutRespDataProcessingAsync(ConnectionSettings connectionSettings, List<Smev3OutRespData> outRespDatas, CancellationToken cancellationToken)
        {
            // Only results flagged with errors change state; the others are left as the adapter
            // reported them.
            if (outRespDatas == null || outRespDatas.Count == 0) return;
            var transport = Deps.GetSmev3Transport(connectionSettings);
            foreach (var outRespData in outRespDatas)
            {
                if (!outRespData.HasErrors) continue;
                // LinkInt is the outgoing response's link, whose state becomes ResponseRejected
                // with the flattened protocol errors as detail.
                var state = GetSendResponseErrorState(outRespData.LinkInt, outRespData.Protocol);
                if (state != null)
                {
                    await transport.SetStateAsync(state, cancellationToken).ConfigureAwait(false);
                }
            }
        }
        private static Smev3SetState GetSendResponseErrorState(int linkOutResponse, Protocol protocol)
        {
            var stateText = GetSendResponseErrorStateText(protocol);
            var state = new Smev3SetState(linkOutResponse, Smev3State.ResponseRejected, "Ошибка при отправке ответа.", stateText);
            return state;
        }

        private static string GetSendResponseErrorStateText(Protocol protocol)
        {
            var sb = new StringBuilder();

            sb.AppendLine("Обнаружены ошибки при отправке ответа:");
            var errors = GetProtocolErrors(protocol);
            errors.ForEach(error => sb.AppendLine(error));

            return sb.ToString();
        }

        /// <summary>
        /// Flattens depth-first: a protocol's own errors come before those of each inner protocol
        /// in order, so root [a] with inners [b, with inner [c]] and [d] gives a, b, c, d.
        /// </summary>
        private static List<string> GetProtocolErrors(Protocol protocol)
        {
            var errors = new List<string>(protocol.Errors);
            foreach (var innerProtocol in protocol.InnerProtocols)
            {
                var innerErrors = GetProtocolErrors(innerProtocol);
                errors.AddRange(innerErrors);
            }
            return errors;
        }

        protected async Task<KsDbClientAsync> GetDbClientAsync(CancellationToken cancellationToken)
        {
            return await GetDbClientAsync(DocumentProcessing.ProcessingContext.СonnectionSettings, cancellationToken).ConfigureAwait(false);
        }

        protected async Task<KsDbClientAsync> GetDbClientAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken)
        {
            // The client comes from the shared factory in Deps for the chosen settings.
            return await Deps.DbClientFactory.GetDbClientAsync(connectionSettings, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// One XML file taken from an attachment archive: its entry path and raw bytes.
        /// </summary>
        public class AttachmentData
        {
            public string FileName { get; set; }
            public byte[] Data { get; set; }
            /// <summary>
            /// DataString and DataHash are recomputed on every read; DataHash returns a new 64-byte
            /// SHA-512 digest of Data each time.
            /// </summary>
            public string DataString => GetDataString(Data);
            private static string GetDataString(byte[] data)
            {
                return DataExtension.GetString(data);
            }
            public byte[] DataHash => ComputeHash(Data);
            private static byte[] ComputeHash(byte[] data)
            {
                using var computeHash = SHA512.Create();
                return computeHash.ComputeHash(data);
            }
        }
    }
}
