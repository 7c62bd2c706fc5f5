/*
 * Builds print forms for records and attaches them to records. Each record's data XML names a
 * .dotx template and a file name; PrintGenerator merges the XML into the template under a numbered
 * unique name in the user's common folder. When that print succeeded and the file kind is
 * attachable, the file is uploaded to the images storage and recorded through
 * GzPrimaryFilesAdapter. Generate works in one of four modes. One instance keeps one Outcome
 * across all calls, so Files keeps growing while Status and Protocol reflect only the last print.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Aspose.Words;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.Utilities;
using Allabex.WebNext.GZ.Models.Adapters;
using Allabex.WebNext.GZ.Models.Utils;
using Allabex.WebNext.GZ.Service.PrintDocument;

namespace Allabex.WebNext.GZ.Models
{
    /// <summary>
    /// Makes the print forms (documentation) of records: the data XML of each record from
    /// GZW_SELECT_DOC_TYPE is merged into its template by the print generator, in the user's folder,
    /// and the file is attached to the record when its kind is attachable.
    /// </summary>
    public class DocumentationGenerator
    {
        private readonly SettingsAdapter m_settingsAdapter;
        private readonly GzXmlDocumentDataAdapter m_gzXmlDocumentDataAdapter;
        private readonly IImagesListProvider m_imagesListProvider;
        private readonly HtmlReportAdapter m_htmlReportAdapter;
        private readonly GzPrimaryFilesAdapter m_gzPrimaryFilesAdapter;
        /// <summary>
        /// Not readonly, because LoadXmlAndGenerate swaps it for a fresh generator after every
        /// print.
        /// </summary>
        private PrintGenerator m_printGenerator;
        private readonly string m_reportPath;

        /// <summary>
        /// Files maps each unique on-disk name to the name shown to the user.
        /// </summary>
        public DocumentationGeneratorOutcome Outcome { get; set; }

        public DocumentationGenerator(SettingsAdapter settingsAdapter, GzXmlDocumentDataAdapter gzXmlDocumentDataAdapter, IImagesListProvider imagesListProvider,
            HtmlReportAdapter htmlReportAdapter, GzPrimaryFilesAdapter gzPrimaryFilesAdapter, UserSession user, PrintGenerator printGenerator)
        {
            m_settingsAdapter = settingsAdapter;
            m_gzXmlDocumentDataAdapter = gzXmlDocumentDataAdapter;
            m_imagesListProvider = imagesListProvider;
            m_htmlReportAdapter = htmlReportAdapter;
            m_gzPrimaryFilesAdapter = gzPrimaryFilesAdapter;
            m_printGenerator = printGenerator;
            // The print generator saves its documents in the user's common folder.
            m_reportPath = GzPathProvider.UserCommon(user);
            // Starts as Ok with no files. Each print then overwrites Status and Protocol.
            Outcome = new DocumentationGeneratorOutcome
            {
                Files = new Dictionary<string, string>(),
                Protocol = new Protocol(),
                Status = GenerateStatusEnum.Ok
            };
        }

        /// <summary>
        /// Makes the print form of the first record, with no attaching; the name of the file made.
        /// </summary>
        public async Task<string> GenerateDocumentation(DocumentationGeneratorIdentifier identifier, CancellationToken cancellationToken = default)
        {
            // Only the first link is used, so an empty LinkList throws here.
            var link = identifier.LinkList[0];
            var xmlSchema = await LoadXmlSchema(link, identifier, cancellationToken);
            var (unicueFileName, _, _) = await LoadXmlAndGenerate(identifier, link, xmlSchema, cancellationToken);
            return unicueFileName;
        }

        /// <summary>
        /// Makes the print forms of the records in the identifier's mode and attaches them.
        /// </summary>
        public async Task<DocumentationGeneratorOutcome> Generate(DocumentationGeneratorIdentifier identifier, CancellationToken cancellationToken = default)
        {
            switch (identifier.GenerateMode)
            {
                // In this mode one query, for the first link, returns every record at once. Table
                // 0 holds one row per record, with its link in "link" and its data XML in column
                // 2. The other tables make up the control report.
                case "CONTROL":
                {
                    DataSet dataSet = await GetDocumentTypeAsync(identifier.LinkList[0], identifier.CodeFile, identifier.GenerateMode, identifier.LinkList,
                        identifier.DocumentCode, identifier.TemplateLink, null, null, cancellationToken);
                    DataTable dataTable = dataSet.Tables[0].Copy();
                    // Table 0 is taken out so that only the remaining tables go to the HTML
                    // report. The copy keeps the record rows usable after the removal.
                    dataSet.Tables.Remove(dataSet.Tables[0]);

                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        var link = Allabex.Utilities.Utils.ConvertToInt(dataRow["link"]);
                        var (unicueFileName, fileName, _) = await LoadXmlAndGenerate(identifier, link, dataRow[2].ToString(), cancellationToken);
                        // CONTROL uploads pass no template link.
                        await SendFileToUploadAsync(unicueFileName, fileName, link, identifier.CodeFile, identifier.DocumentCode, null, cancellationToken);
                    }

                    HtmlResult htmlCode = await m_htmlReportAdapter.GetHtmlCodeAsync(null, dataSet, cancellationToken);
                    Outcome.Status = GenerateStatusEnum.Ok;
                    // LoadXmlAndGenerate replaces Protocol on each print, so the HTML is added to
                    // the last print's protocol.
                    Outcome.Protocol.Add(htmlCode.HtmlCode);
                    break;
                }

                case "MULTI_DOC_GEN_DECLARED_IN_SCRIPT":
                {
                    var dataSet = await GetDocumentTypeAsync(identifier.LinkList[0], identifier.CodeFile, identifier.GenerateMode, identifier.LinkList,
                        identifier.DocumentCode, identifier.TemplateLink, null, null, cancellationToken);
                    // Here the first cell holds a control XML, not a print form's data. It lists
                    // the documents to make and the flags stopWork and multiDocInOne.
                    var xml = dataSet.Tables[0].Rows[0][0].ToString();
                    if (string.IsNullOrEmpty(xml)) throw new SoftException("Отсутствуют данные для формирования печатной формы");

                    var structure = DeserializeStruct(xml);
                    if (structure.docs == null || structure.docs.Length == 0)
                        return new DocumentationGeneratorOutcome { Message = structure.stopWork ? "STOP_WORK" : "WE_HAVENT_GOT_ANYTHING_TO_DO" };

                    var printParamsList = new List<PrintParams>();
                    foreach (var doc in structure.docs)
                    {
                        // The identifier is changed in place and shared by the loop. A document
                        // without outerName or fileName inherits the value set by the previous
                        // document, or the caller's value.
                        identifier.FileName = string.IsNullOrEmpty(doc.outerName) ? identifier.FileName : doc.outerName;
                        identifier.PhysFileName = string.IsNullOrEmpty(doc.fileName) ? identifier.PhysFileName : doc.fileName;
                        identifier.CodeFile = doc.codeFile;
                        identifier.DocumentCode = doc.docCode;
                        // Clearing the mode makes LoadXmlSchema fetch each document's own data
                        // XML, not the control XML again.
                        identifier.GenerateMode = "";
                        var xmlSchema = await LoadXmlSchema(Allabex.Utilities.Utils.ConvertToInt(doc.link), identifier, cancellationToken);
                        var (unicueFileName, fileName, xmlDocument) = await LoadXmlAndGenerate(identifier, Allabex.Utilities.Utils.ConvertToInt(doc.link), xmlSchema, cancellationToken);

                        // Outcome.Status now holds this document's print result, so a failed print
                        // is skipped and the loop goes on.
                        if (Outcome.Status != GenerateStatusEnum.Ok) continue;

                        // outLinks in the data XML is a comma list of target records. Unparsable
                        // entries become 0. With "12,x,15" the parsed values are 12, 0 and 15.
                        IEnumerable<int> outLinks = xmlDocument.DocumentElement?["outLinks"]?.InnerText.Split(',').Select(links => { int.TryParse(links, out var result); return result; });
                        string outDocumentCode = xmlDocument.DocumentElement?["outDocCode"]?.InnerText ?? identifier.DocumentCode;
                        // Without outLinks, the target is doc.outLink, then doc.link, then 0.
                        // outDocCode, when present, overrides the document code for the upload.
                        outLinks ??= new List<int> { doc.outLink ?? doc.link ?? 0 };

                        // Only positive links get an upload, so in the example above only 12 and
                        // 15 do, and a 0 fallback gives none.
                        printParamsList.AddRange(outLinks.Where(link => link > 0).Select(link => new PrintParams
                        {
                            Link = link, UnicueFileName = unicueFileName, FileName = fileName, CodeFile = identifier.CodeFile,
                            DocumentCode = outDocumentCode, TemplateLink = doc.templateLink
                        }));
                    }

                    // Merging replaces all pending uploads with a single one. It keeps the first
                    // entry's link, codes and template, with the merged file's names.
                    if (structure.multiDocInOne && printParamsList.Count > 0)
                    {
                        var printParams = printParamsList[0];
                        var (unicueFileName, fileName) = PairGenerateDocuments();
                        printParamsList = new List<PrintParams>
                        {
                            new PrintParams
                            {
                                Link = printParams.Link, UnicueFileName = unicueFileName, FileName = fileName, CodeFile = printParams.CodeFile,
                                DocumentCode = printParams.DocumentCode, TemplateLink = printParams.TemplateLink
                            }
                        };
                    }

                    foreach (var printParams in printParamsList)
                        await SendFileToUploadAsync(printParams.UnicueFileName, printParams.FileName, printParams.Link, printParams.CodeFile, printParams.DocumentCode,
                            printParams.TemplateLink, cancellationToken);
                    break;
                }

                // Each link is printed once. The same file is then attached to every record listed
                // in its data XML's outLinks, and a missing outLinks element throws.
                case "ATTACH_TO_MULTI_DOCS":
                {
                    foreach (var link in identifier.LinkList)
                    {
                        var xmlSchema = await LoadXmlSchema(link, identifier, cancellationToken);
                        var (unicueFileName, fileName, xmlDocument) = await LoadXmlAndGenerate(identifier, link, xmlSchema, cancellationToken);

                        if (Outcome.Status != GenerateStatusEnum.Ok) continue;

                        // Unparsable entries become 0 here too. Unlike the multi-document mode,
                        // nothing filters out those zero links.
                        List<int> outLinks = xmlDocument.DocumentElement?["outLinks"]?.InnerText.Split(',').Select(links => { int.TryParse(links, out var result); return result; }).ToList()
                                             ?? throw new ArgumentNullException("outLinks");
                        string outDocumentCode = xmlDocument.DocumentElement?["outDocCode"]?.InnerText;

                        foreach (var outLink in outLinks)
                            await SendFileToUploadAsync(unicueFileName, fileName, outLink, identifier.CodeFile, outDocumentCode ?? identifier.DocumentCode, identifier.TemplateLink, cancellationToken);
                    }
                    break;
                }

                default:
                {
                    // Default mode: each link gets its own print, attached to the same record
                    // under the identifier's codes.
                    foreach (var link in identifier.LinkList)
                    {
                        var xmlSchema = await LoadXmlSchema(link, identifier, cancellationToken);
                        var (unicueFileName, fileName, _) = await LoadXmlAndGenerate(identifier, link, xmlSchema, cancellationToken);
                        await SendFileToUploadAsync(unicueFileName, fileName, link, identifier.CodeFile, identifier.DocumentCode, identifier.TemplateLink, cancellationToken);
                    }
                    break;
                }
            }
            return Outcome;
        }

        /// <summary>
        /// Whether a file of the kind is attached to records of the document ("1").
        /// </summary>
        public async Task<bool> AttachableDocAsync(int? link, string codeFile, string docCode, CancellationToken cancellationToken = default)
        {
            // Any answer other than "1", including null, counts as not attachable.
            var ok = await m_gzXmlDocumentDataAdapter.GetTagFileAttachableAsync(link, codeFile, docCode, null, cancellationToken);
            return ok == "1";
        }

        /// <summary>
        /// Puts the file into the attachment storage and records it as a file of the record.
        /// </summary>
        public async Task SaveGenerateFileAsync(string path, string fileName, int? link, int? templateLink = default, string codeFile = default, string documentCode = default,
            CancellationToken cancellationToken = default)
        {
            // The file is uploaded before the record is written, so a failed upload leaves no
            // record row. The size comes from the local file and is cast to int.
            var filePath = await m_imagesListProvider.UploadFileAsync(path, cancellationToken);
            var size = (int)new FileInfo(path).Length;
            await m_gzPrimaryFilesAdapter.SaveFilePathAsync(link, filePath, fileName, codeFile, templateLink, documentCode, size, cancellationToken);
        }

        private async Task<DataSet> GetDocumentTypeAsync(int creditLink, string codeFile, string generateMode, List<int> links, string docCode, int templateLink,
            string paramNames, string paramValues, CancellationToken cancellationToken)
        {
            var result = await m_gzXmlDocumentDataAdapter.GetDocumentTypeAsync(creditLink, codeFile, generateMode, links, docCode, templateLink, paramNames, paramValues, cancellationToken);
            // Guarantees table 0 has at least one row, so callers can read Rows[0] without
            // checking.
            if (result.Tables.Count == 0 || result.Tables[0].Rows.Count == 0) throw new SoftException("Отсутствует шаблон генерации печатной формы.");
            return result;
        }

        private async Task<string> LoadXmlSchema(int link, DocumentationGeneratorIdentifier identifier, CancellationToken cancellationToken)
        {
            var documentType = await GetDocumentTypeAsync(link, identifier.CodeFile, identifier.GenerateMode, identifier.LinkList, identifier.DocumentCode,
                identifier.TemplateLink, identifier.ParamNames, identifier.ParamValues, cancellationToken);
            // The value is the record's data XML, read from row 0, column 0.
            var xmlSchema = documentType.Tables[0].Rows[0][0];
            if (xmlSchema == null || xmlSchema == DBNull.Value) throw new SoftException("Пустой шаблон генерации печатной формы");
            return xmlSchema.ToString();
        }

        /// <summary>
        /// Merges the data XML into its template: the XML's first element names the template, the
        /// second the file (unless the identifier names it and the setting NASTR_GZW_DS_USE_SHABL_NAME
        /// is 1). The file gets a number that makes its name unique in the user's folder.
        /// </summary>
        private async Task<(string, string, XmlDocument)> LoadXmlAndGenerate(DocumentationGeneratorIdentifier identifier, int link, string xmlSchema, CancellationToken cancellationToken)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xmlSchema);

            string fileName;
            // The setting is read only when the identifier has a file name. Otherwise the name is
            // the data XML's second child plus Extension. A missing child gives a null InnerText,
            // so the name is just the extension.
            if (!string.IsNullOrEmpty(identifier.FileName) && await m_gzXmlDocumentDataAdapter.GetShablNameSettingsAsync(m_settingsAdapter, cancellationToken) == 1)
                fileName = identifier.FileName.Contains(identifier.Extension) ? identifier.FileName : $"{identifier.FileName}{identifier.Extension}";
            else
                fileName = xmlDocument.DocumentElement?.ChildNodes[1]?.InnerText + identifier.Extension;

            // PhysFileName, when set, overrides the template named by the XML's first child.
            // ".dotx" is always appended.
            string templateName = !string.IsNullOrEmpty(identifier.PhysFileName) ? $"{identifier.PhysFileName}.dotx" : $"{xmlDocument.DocumentElement?.ChildNodes[0]?.InnerText}.dotx";

            if (string.Equals(xmlDocument.DocumentElement?.ChildNodes[2]?.InnerText, "DOCUMENTS_GZW_PROTOCOL"))
            {
                // For a protocol document, the fourth child sets identifier.CodeFile. Callers that
                // read identifier.CodeFile afterwards, for uploads and attachability checks, get
                // this code. The file name is taken from the XML even when the identifier names
                // one.
                identifier.CodeFile = xmlDocument.DocumentElement?.ChildNodes[3]?.InnerText;
                fileName = xmlDocument.DocumentElement?.ChildNodes[1]?.InnerText + identifier.Extension;
            }

            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            string fileExtension = Path.GetExtension(fileName);
            // Numbering starts at 1, so even the first file carries a number. With "Act.docx", the
            // name is "Act(1).docx", or "Act(2).docx" if that file already exists in the folder.
            // An empty base name gives "(1).docx".
            int i = 0;
            string unicueFileName;
            do
            {
                i++;
                unicueFileName = $"{fileNameWithoutExtension}({i}){fileExtension}";
            } while (File.Exists(Path.Combine(m_reportPath, unicueFileName)));

            var (status, protocol) = await m_printGenerator.Print(xmlDocument, unicueFileName, identifier.DocumentCode, link, templateName, cancellationToken);
            // A generator serves one print (its data set fills during it): the next record gets a new one.
            m_printGenerator = m_printGenerator.CreateNext();

            Outcome.Protocol = protocol;
            Outcome.Status = status;
            // Dictionary.Add throws if this unique name is already a key from an earlier print of
            // this instance.
            Outcome.Files.Add(unicueFileName, fileName);
            return (unicueFileName, fileName, xmlDocument);
        }

        private static SysStruct DeserializeStruct(string xml)
        {
            var document = new XmlDocument();
            document.LoadXml(xml);
            // The root name is taken from the XML itself, so the control XML can use any root
            // element name and still map onto SysStruct.
            var serializer = new XmlSerializer(typeof(SysStruct), new XmlRootAttribute(document.DocumentElement!.Name));
            using var reader = new StringReader(xml);
            return (SysStruct)serializer.Deserialize(reader);
        }

        /// <summary>
        /// Joins the documents made into the first one, which keeps its names; the others are deleted.
        /// </summary>
        private (string, string) PairGenerateDocuments()
        {
            Document finalDoc = null;
            string finalOuterFileName = null;
            string finalFileName = null;

            // Every file in Outcome.Files is joined, including those from earlier prints of this
            // instance, not only the entries of the current upload list.
            foreach (var file in Outcome.Files)
            {
                if (finalDoc == null)
                {
                    finalOuterFileName = file.Value;
                    finalFileName = file.Key;
                    finalDoc = new Document(Path.Combine(m_reportPath, file.Key));
                    continue;
                }

                var unicueFileName = Path.Combine(m_reportPath, file.Key);
                var docBuilder = new DocumentBuilder(finalDoc);
                docBuilder.MoveToDocumentEnd();
                // Each later document is appended at the end of the growing first document, after
                // the paragraph the builder ends on.
                m_printGenerator.InsertDocument(docBuilder.CurrentParagraph, new Document(unicueFileName));

                if (File.Exists(unicueFileName))
                    File.Delete(unicueFileName);
            }

            // The merged result overwrites the first file under its unique name. With no files,
            // nothing is saved and both names are null.
            finalDoc?.Save(Path.Combine(m_reportPath, finalFileName));
            return (finalFileName, finalOuterFileName);
        }

        private async Task SendFileToUploadAsync(string unicueFileName, string fileName, int? link, string codeFile, string documentCode, int? templateLink, CancellationToken cancellationToken)
        {
            // The status check uses the last print's result, which is the print of this file when
            // called right after LoadXmlAndGenerate.
            if (Outcome.Status == GenerateStatusEnum.Ok && await AttachableDocAsync(link, codeFile, documentCode, cancellationToken))
                await SaveGenerateFileAsync(Path.Combine(m_reportPath, unicueFileName), fileName, link, templateLink, codeFile, documentCode, cancellationToken);
        }

        /// <summary>
        /// One pending upload: the merged file, or a print and one target record.
        /// </summary>
        private class PrintParams
        {
            public string UnicueFileName;
            public string FileName;
            public int Link;
            public string CodeFile;
            public string DocumentCode;
            public int? TemplateLink;
        }
    }
}
