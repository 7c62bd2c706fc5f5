/*
 * Turns database-held XML templates into generated report files and attaches them to records.
 * Generate opens one connection and picks a path by the request's generate mode. Each path loads
 * the template XML, renders it to a uniquely named file in the user's report folder with
 * FillByGalmeLin, and uploads and links the file through SendFileToUploadAsync. The shared Outcome
 * collects the status, protocol and generated files of the latest render. An upload happens only
 * while Outcome.status is SUCCESS, so the order of render then upload matters. One instance keeps
 * its Outcome between calls, so files from earlier runs stay in Outcome.files.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Aspose.Words;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.Exceptions;
using Allabex.DbClient;
using Allabex.Reports.Core;
using Allabex.Reports.Core.Enums;
using Allabex.Utilities;
using Allabex.Utilities.Serialization;
using Allabex.WebNext.GZ.Models.Adapters;
using Allabex.WebNext.GZ.Dto.Request;
using Microsoft.Extensions.Logging;
using Allabex.Core.Data;

namespace GalmeLin
{
    /// <summary>
    /// Holds per-run state in Outcome, so one instance serves one Generate call for one user
    /// session.
    /// </summary>
    public class DocumentationGenerator
    {
        
        private readonly SettingsAdapter m_settingsAdapter;
        private readonly GzXmlDocumentDataAdapter m_gzXmlDocumentDataAdapter;
        private readonly IImagesListProvider m_imagesListProvider;
        private readonly HtmlReportAdapter m_htmlReportAdapter;
        private readonly ILogger m_logger;
        private readonly GzPrimaryFilesAdapter m_gzPrimaryFilesAdapter;
        private readonly string m_reportPath;
        private readonly UserSession m_user;
        /// <summary>
        /// Shared result of the run: status and Protocol are overwritten by each render, while
        /// files keeps growing, mapping each unique on-disk name to its display name.
        /// </summary>
        public DocumentationGeneratorOutcome Outcome { get; set; }
        
        public DocumentationGenerator(SettingsAdapter settingsAdapter, GzXmlDocumentDataAdapter gzXmlDocumentDataAdapter, IImagesListProvider imagesListProvider, HtmlReportAdapter htmlReportAdapter, ILogger logger, GzPrimaryFilesAdapter gzPrimaryFilesAdapter,
            UserSession user)
        {
            m_settingsAdapter = settingsAdapter;
            m_gzXmlDocumentDataAdapter = gzXmlDocumentDataAdapter;
            m_imagesListProvider = imagesListProvider;
            m_htmlReportAdapter = htmlReportAdapter;
            m_logger = logger;
            m_gzPrimaryFilesAdapter = gzPrimaryFilesAdapter;
            m_user = user;
            // Folder where rendered files are written, looked up, merged and deleted; resolved
            // once for the session user.
            m_reportPath = PathProvider.UserRepGenPhysical(m_user, null);
            // Starts as SUCCESS with empty files and protocol, so a run that renders nothing still
            // reports success.
            Outcome = new DocumentationGeneratorOutcome
            {
                files = new Dictionary<string, string>(),
                Protocol = new Protocol(),
                status = GenerateStatusEnum.SUCCESS
            };
        }
        
        public async Task<string> CheckDocPubStateAsync(int link, string codeFile, CommandArguments arguments, DbConnection connection = null,
            CancellationToken token = default)
        {
            return await m_gzXmlDocumentDataAdapter.CheckDocPubStateAsync(link, codeFile, arguments, connection, token);
        }
        
        public async Task<string> GetDocumentationFileExtensionAsync(CommandArguments arguments, DbTransaction transaction, DbConnection connection = null,
            CancellationToken token = default)
        {
            var result = await m_gzXmlDocumentDataAdapter.GetFileExtensionSettingsAsync(arguments, transaction, connection, token);
            // The setting is a '#'-separated list whose first item is the index of the item to
            // return, e.g. "2#.doc#.docx" splits into ["2", ".doc", ".docx"] and gives ".docx".
            var splitedRes = result.Split('#');
            var position = Convert.ToInt32(splitedRes[0]);
            var finalResult = splitedRes[position];
            return finalResult;
        }
        
        public async Task<DataSet> GetDocumentTypeAsync(int creditLink, string codeFile, string generateMode, List<int> cLinks, string cDocCode, int templateLink, string paramNames, string paramValues, CommandArguments arguments, System.Data.Common.DbConnection connection = null,
            CancellationToken token = default)
        {
            var result = await m_gzXmlDocumentDataAdapter.GetDocumentTypeAsync(creditLink, codeFile, generateMode, cLinks, cDocCode, templateLink, paramNames, paramValues, arguments, connection, token);
            // An answer with no tables means no template is configured, which is reported as a
            // user-level SoftException instead of failing later on Tables[0].
            if (result.Tables.Count == 0) { throw new SoftException("Отсутствует шаблон генерации печатной формы."); }
            return result;
        }
        
        public async Task<string> GetFileTypeNameByCodeAsync(string code, CommandArguments arguments, System.Data.Common.DbTransaction transaction, System.Data.Common.DbConnection connection = null,
            System.Threading.CancellationToken cancellationToken = default)
        {
            return await m_gzXmlDocumentDataAdapter.GetFileTypeNameByCodeAsync(code, arguments, transaction, connection, cancellationToken);
        }
        
        private async Task<string> LoadXmlSchema(int creditLink, string codeFile, string generateMode, List<int> cLinks, string cDocCode, int templateLink, string paramNames, string paramValues, CommandArguments arguments, System.Data.Common.DbConnection connection, CancellationToken cancellationToken)
        {
            var getDocType = await GetDocumentTypeAsync(creditLink, codeFile, generateMode, cLinks, cDocCode, templateLink, paramNames, paramValues, arguments, connection, cancellationToken);
            // The template XML is read from the first cell of the first row of the first table.
            var xmlSchema = getDocType.Tables[0].Rows[0][0].ToString();
            if (string.IsNullOrEmpty(xmlSchema)) throw new SoftException("Пустой шаблон генерации печатной формы");
            return xmlSchema;
        }
        
        /// <summary>
        /// Renders one document and returns its unique file name, its display name and the parsed
        /// template, which callers read for outLinks and outDocCode.
        /// </summary>
        private async Task<(string, string, XmlDocument)> LoadXmlAndGenerate(DocumentationGeneratorIdentifier identifier, int link, string xmlSchema, CommandArguments commandArguments, DbConnection connection, CancellationToken cancellationToken = default)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xmlSchema);
            
            string? fileName;
            // A caller-supplied file name is used only when the name setting returns 1; otherwise
            // the display name is the template's second child node text plus the extension.
            if (!string.IsNullOrEmpty(identifier.fileName) && await GetShablNameSettingsAsync(commandArguments, connection: connection, token: cancellationToken) == 1)
                fileName = identifier.fileName.Contains(identifier.extension) ? identifier.fileName : $"{identifier.fileName}{identifier.extension}";
            else
                fileName = xmlDocument.DocumentElement?.ChildNodes[1].InnerText + identifier.extension;
            
            // The template name comes from physFileName when given, else from the first child
            // node, and in both cases gets ".dotx" appended.
            string templateName = !string.IsNullOrEmpty(identifier.physFileName) ? $"{identifier.physFileName}.dotx" : $"{xmlDocument.DocumentElement?.ChildNodes[0].InnerText}.dotx";
            
            // When the third child node holds this marker, the fourth child node replaces codeFile
            // on the shared identifier and the display name is reset to the template default,
            // ignoring any caller-supplied name.
            if (string.Equals(xmlDocument.DocumentElement?.ChildNodes[2]?.InnerText, "DOCUMENTS_GZW_PROTOCOL"))
            {
                identifier.codeFile = xmlDocument.DocumentElement?.ChildNodes[3].InnerText;
                fileName = xmlDocument.DocumentElement?.ChildNodes[1].InnerText + identifier.extension;
            }
            
            // The counter starts at 1 and rises until no file of that name exists in the report
            // folder, e.g. "Act.docx" gives "Act(1).docx", or "Act(2).docx" if the first is taken;
            // the display name keeps no counter.
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            string fileExtension = Path.GetExtension(fileName);
            int i = 0;
            string unicueFileName;
            do 
            {
                i++;
                unicueFileName = $"{fileNameWithoutExtension}({i}){fileExtension}";
            } while (File.Exists(Path.Combine(m_reportPath, unicueFileName)));

            
            (GenerateStatusEnum generateStatusEnum, Protocol protocol) = await new FillByGalmeLin(m_user, m_imagesListProvider, m_gzXmlDocumentDataAdapter, m_logger)
                .Print(xmlDocument, unicueFileName, identifier.documentCode, link, templateName, commandArguments, connection, cancellationToken);

            // These assignments overwrite the status of any earlier render in the same run, so
            // callers must check Outcome.status right after each call.
            Outcome.Protocol = protocol;
            Outcome.status = generateStatusEnum;
            // Every render is recorded here whatever its status; PairGenerateDocuments later
            // merges from this map.
            Outcome.files.Add(unicueFileName, fileName);
            return (unicueFileName, fileName, xmlDocument);
        }
        
        /// <summary>
        /// Dispatches on identifier.generateMode; all database work in the run shares the one
        /// connection opened here and disposed when the method ends.
        /// </summary>
        public async Task<DocumentationGeneratorOutcome> Generate(DbAccessProvider dbAccessProvider, DataSource dataSource, GZDocumentIdentifierDocumentationRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            DocumentationGeneratorIdentifier identifier = requestDto.identifier;
            var arguments = new CommandArguments(dataSource);
            await using var connection = await dbAccessProvider.ResolveDbAccess(arguments).GetOpenConnectionAsync(arguments.ConnectionSettings, cancellationToken);
            switch (identifier.generateMode)
            {
                // Renders one document per row of the first result table, then turns the remaining
                // tables of the same DataSet into HTML for the protocol.
                case "CONTROL":
                {
                    // The first entry of linkList doubles as the credit link for the template
                    // query.
                    DataSet dataSet =
                        await GetDocumentTypeAsync(identifier.linkList[0], identifier.codeFile, identifier.generateMode, identifier.linkList, identifier.documentCode, identifier.templateLink,
                            null, null, arguments, connection, cancellationToken);
                    // The first table is copied and then removed so that only the other tables
                    // reach the HTML adapter below.
                    DataTable dataTable = dataSet.Tables[0].Copy();
                    dataTable.Columns.Add("href", typeof(string));
                    dataSet.Tables.Remove(dataSet.Tables[0]);

                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        if (dataRow != null)
                        {
                            // Each row supplies its own record link in column "link" and its
                            // template XML in column index 2.
                            var (unicueFileName, fileName, _ ) = 
                                await LoadXmlAndGenerate(identifier, Utils.ConvertToInt(dataRow["link"]), dataRow[2].ToString(), arguments, connection,
                                    cancellationToken);
                            await  SendFileToUploadAsync(unicueFileName, fileName, Utils.ConvertToInt(dataRow["link"]), identifier.codeFile, identifier.documentCode, null, arguments, cancellationToken: cancellationToken);
                        }
                    }
                    
                    HtmlResult htmlCode = await m_htmlReportAdapter.GetHtmlCodeAsync(arguments, null, dataSet, cancellationToken);
                    
                    // Status is forced back to SUCCESS after the loop, so a failed row render
                    // doesn't change the result of this mode.
                    Outcome.status = GenerateStatusEnum.SUCCESS;
                    Outcome.Protocol.Add(htmlCode.HtmlCode);
                    break;
                }
                
                // A script answers with a sys_struct listing the documents to produce; each one is
                // rendered, its upload targets are gathered, and optionally all are merged into
                // one file before upload.
                case "MULTI_DOC_GEN_DECLARED_IN_SCRIPT":
                {
                    var dataSet =
                        await GetDocumentTypeAsync(identifier.linkList[0], identifier.codeFile, identifier.generateMode, identifier.linkList, identifier.documentCode, identifier.templateLink,
                            null, null, arguments, connection, cancellationToken);
                    var xml = dataSet.Tables[0].Rows[0][0].ToString();
                    if (string.IsNullOrEmpty(xml)) throw new SoftException("Отсутствуют данные для формирования печатной формы");

                    var structure = XmlSerializationUtils.XmlDeserialize<sys_struct>(xml);
                    // With no documents, a new Outcome carrying only a message is returned, and
                    // the instance's Outcome is left as it was.
                    if (Utils.IsNullOrEmpty(structure.docs))
                    {
                        if (structure.stopWork)
                            return new DocumentationGeneratorOutcome { message = "STOP_WORK" };
                        return new DocumentationGeneratorOutcome { message = "WE_HAVENT_GOT_ANYTHING_TO_DO" };
                    }
                    
                    List<PrintParams> printParamsList = new List<PrintParams>();

                    // The loop mutates the shared identifier; fileName and physFileName are
                    // replaced only by non-empty values, so an earlier document's values carry
                    // over to later documents that don't set them.
                    foreach (var doc in structure.docs)
                    {
                        identifier.fileName = string.IsNullOrEmpty(doc.outerName) ? identifier.fileName : doc.outerName;
                        identifier.physFileName = string.IsNullOrEmpty(doc.fileName) ? identifier.physFileName : doc.fileName;
                        identifier.codeFile = doc.codeFile;
                        identifier.documentCode = doc.docCode;
                        // Clearing the mode makes the per-document template query run as a plain
                        // request instead of the script mode.
                        identifier.generateMode = "";
                        var xmlSchema = await LoadXmlSchema(Utils.ConvertToInt(doc.link), identifier.codeFile, identifier.generateMode, identifier.linkList, identifier.documentCode, identifier.templateLink, identifier.ParamNames, identifier.ParamValues, arguments, connection, cancellationToken);
                        var (unicueFileName, fileName, xmlDocument) = await LoadXmlAndGenerate(identifier, Utils.ConvertToInt(doc.link), xmlSchema, arguments, connection, cancellationToken);
                        
                        // A failed render adds no upload targets, though its file stays listed in
                        // Outcome.files.
                        if (Outcome.status != GenerateStatusEnum.SUCCESS) continue;
                        
                        // Each comma-separated entry is parsed with TryParse, so text that isn't a
                        // number becomes 0 and is then dropped by the link > 0 check below.
                        IEnumerable<int>? outLinks = xmlDocument?.DocumentElement?["outLinks"]?.InnerText.Split(',').Select(links => { int.TryParse(links, out var result); return result; });
                        string outDocumentCode = xmlDocument?.DocumentElement?["outDocCode"]?.InnerText ?? identifier.documentCode; // (It's not buggy variable outDocumentCode is used in sendFileToUpload after this loop)
                        // Without an outLinks node the target falls back to doc.outLink, then to
                        // doc.link, and to 0 if neither is set, which adds no target.
                        if (outLinks == null)
                        {
                            int result = 0;
                            if (doc.outLink.HasValue) int.TryParse(doc.outLink.ToString(), out result);
                            else if (doc.link.HasValue) int.TryParse(doc.link.ToString(), out result);
                            outLinks = new List<int>() { result };
                        }

                        foreach (var link in outLinks)
                        {
                            if (link > 0)
                                printParamsList.Add(new PrintParams
                                {
                                    Link = link, 
                                    UnicueFileName = unicueFileName,
                                    FileName = fileName,
                                    CodeFile = identifier.codeFile,
                                    DocumentCode = outDocumentCode,
                                    TemplateLink = doc.templateLink
                                });
                        }
                    }

                    // In single-file mode every file in Outcome.files is merged into the first
                    // one, and only one upload is sent, using the first target's link, codes and
                    // template link.
                    if ((structure.multiDocInOne) && (printParamsList.Count > 0))
                    {
                        var printParams = printParamsList[0];
                        var (unicueFileName, fileName) = PairGenerateDocuments();
                            
                        printParamsList = new List<PrintParams>()
                        {
                            new PrintParams
                            {
                                Link = printParams.Link, 
                                UnicueFileName = unicueFileName,
                                FileName = fileName,
                                CodeFile = printParams.CodeFile,
                                DocumentCode = printParams.DocumentCode,
                                TemplateLink = printParams.TemplateLink
                            }
                        };
                    }

                    // Each upload still checks Outcome.status, which reflects only the last render
                    // in the loop above.
                    foreach (var printParams in printParamsList)
                    {
                        await  SendFileToUploadAsync(printParams.UnicueFileName, printParams.FileName, printParams.Link, printParams.CodeFile, printParams.DocumentCode,
                            printParams.TemplateLink, arguments, cancellationToken: cancellationToken);
                    }
                    
                    break;
                }

                // Each link is rendered once, and the same file is then attached to every record
                // listed in the template's outLinks.
                case "ATTACH_TO_MULTI_DOCS":
                {
                    foreach (var link in identifier.linkList)
                    {
                        var xmlSchema = await LoadXmlSchema(link, identifier.codeFile, identifier.generateMode, identifier.linkList, identifier.documentCode, identifier.templateLink, identifier.ParamNames, identifier.ParamValues, arguments, connection, cancellationToken);
                        var (unicueFileName, fileName, xmlDocument) = await LoadXmlAndGenerate(identifier, link, xmlSchema, arguments, connection, cancellationToken);

                        if (Outcome.status != GenerateStatusEnum.SUCCESS) continue;

                        // The template must provide an outLinks node, otherwise
                        // ArgumentNullException stops the run; entries that fail to parse become 0
                        // and are still sent to upload.
                        List<int> outLinks = xmlDocument?.DocumentElement?["outLinks"]?.InnerText.Split(',').Select(links => { int.TryParse(links, out var result); return result; }).ToList()
                                             ?? throw new ArgumentNullException("outLinks");
                        string? outDocumentCode = xmlDocument?.DocumentElement?["outDocCode"]?.InnerText;

                        foreach (var outLink in outLinks)
                        {
                            await  SendFileToUploadAsync(unicueFileName, fileName, outLink, identifier.codeFile, outDocumentCode ?? identifier.documentCode, identifier.templateLink, arguments, cancellationToken: cancellationToken);
                        }
                    }

                    break;
                }
                // Any other mode renders one document per link and uploads it against that same
                // link.
                default:
                {
                    foreach (var link in identifier.linkList)
                    {
                        var xmlSchema = await LoadXmlSchema(link, identifier.codeFile, identifier.generateMode, identifier.linkList, identifier.documentCode, identifier.templateLink, identifier.ParamNames, identifier.ParamValues, arguments, connection, cancellationToken);
                        var (unicueFileName, fileName, _) = await LoadXmlAndGenerate(identifier, link, xmlSchema, arguments, connection, cancellationToken);
                        
                        await  SendFileToUploadAsync(unicueFileName, fileName, link, identifier.codeFile, identifier.documentCode, identifier.templateLink, arguments, cancellationToken: cancellationToken);
                    }

                    break;
                }
            }
            return Outcome;
        }

        /// <summary>
        /// Upload target gathered in the script mode: which file, under which name, goes to which
        /// record.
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
        
        /// <summary>
        /// Appends every generated file to the first file in Outcome.files, deletes the appended
        /// files, saves the result under the first file's name and returns its unique and display
        /// names.
        /// </summary>
        private (string, string) PairGenerateDocuments()
        {
            Document finalDoc = null;
            string? finalOuterFileName = null;
            string? finalFileName = null;

            foreach (var ind in Outcome.files)
            {
                // The first enumerated entry becomes the base document and supplies the returned
                // names.
                if (finalDoc == null)
                {
                    finalOuterFileName = ind.Value;
                    finalFileName = ind.Key;
                    finalDoc = new Document(Path.Combine(m_reportPath, ind.Key));
                    continue;
                }
                
                var unicueFileName = Path.Combine(m_reportPath, ind.Key);
                Document doc2 = new Document(unicueFileName);
                DocumentBuilder docBuilder = new DocumentBuilder(finalDoc);
                // Each next document is inserted after the paragraph at the current end of the
                // merged document, so the files follow one another in enumeration order.
                docBuilder.MoveToDocumentEnd();

                Node marker = docBuilder.CurrentParagraph;
                FillByGalmeLin.InsertDocument(marker, doc2);

                // Deletion errors are swallowed, so a file that can't be removed leaves the merge
                // going on.
                try
                {
                    if (File.Exists(unicueFileName))
                    {
                        File.Delete(unicueFileName);
                    }
                }
                catch{}
            }
            
            // With no files the names stay null and nothing is saved; the only caller reaches here
            // only when it has at least one target, so at least one render happened.
            if (finalDoc != null)
            {
                finalDoc.Save(Path.Combine(m_reportPath, finalFileName));
            }

            return (finalFileName, finalOuterFileName);
        }
        
        /// <summary>
        /// Uploads a rendered file only when the latest render succeeded and the record accepts
        /// attachments; callers here pass no transaction or connection, so both reach the adapter
        /// as null.
        /// </summary>
        private async Task SendFileToUploadAsync(string unicueFileName, string fileName, int? link, string codeFile, string documentCode, int? templateLink, CommandArguments arguments, DbTransaction transaction = null, DbConnection connection = null, CancellationToken cancellationToken = default)
        {
            bool doSave = (Outcome.status == GenerateStatusEnum.SUCCESS) && await AttachableDocAsync(link, codeFile, documentCode, arguments, connection, cancellationToken);
            
            if (doSave)
            {
                var path = Path.Combine(m_reportPath, unicueFileName);
                await SaveGenerateFileAsync(arguments, path, fileName, link, templateLink, codeFile, documentCode, transaction, connection, cancellationToken);    
            }
        }
        
        public async Task<bool> AttachableDocAsync(int? link, string codeFile, string docCode, CommandArguments arguments, DbConnection connection = null, CancellationToken token = default)
        {
            var ok = await m_gzXmlDocumentDataAdapter.GetTagFileAttachableAsync(link, codeFile, docCode, null, arguments, connection, token);
            // Only the exact string "1" means the document may be attached; any other answer, null
            // included, gives false.
            return ok == "1";
        }
        
        /// <summary>
        /// Its result decides in LoadXmlAndGenerate whether a caller-supplied file name is used (1)
        /// or the template's default name.
        /// </summary>
        private Task<int> GetShablNameSettingsAsync(CommandArguments commandArguments, DbTransaction transaction = null, DbConnection connection = null, CancellationToken token = default) =>  m_gzXmlDocumentDataAdapter.GetShablNameSettingsAsync(m_settingsAdapter, commandArguments, transaction, connection, token);

        /// <summary>
        /// Uploads the local file at pass, then records the returned stored path with the display
        /// name, record link, codes and the byte size of the local file.
        /// </summary>
        public async Task SaveGenerateFileAsync(CommandArguments commandArguments, string pass, string fileName, int? link, int? templateLink = default, string objCode = default, string documentCode = default, DbTransaction transaction = null, DbConnection connection = null, CancellationToken cancellationToken = default)
        {
            var filePass = await m_imagesListProvider.UploadFileAsync(pass, cancellationToken);
            var fileInfo = new FileInfo(pass);
            int size = (int)fileInfo.Length;
            await m_gzPrimaryFilesAdapter.SaveFilePathAsync(link, filePass, fileName, objCode, templateLink, documentCode, size, commandArguments, transaction, connection, cancellationToken);
        }
    }
}
