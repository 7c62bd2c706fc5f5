/*
 * Builds a printable Word document from a stored template and an XML data file. The XML is first
 * turned into a DataSet schema (a table for each element that holds child elements, a string
 * column for each leaf) and then filled with rows linked by parent and child ids. The main
 * template is fetched by name, and its DOWNLOAD_ATTACH and DOWNLOAD_GENERATE fields are collected
 * as insertion points. Their files are then downloaded or generated, the main template is
 * mail-merged with the DataSet, and the collected documents are spliced in at those fields before
 * saving. Failures while splicing don't throw; they set the returned status to Error and add a
 * line to the protocol.
 */
using System.Data;
using System.Drawing;
using System.Xml;
using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.MailMerging;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.Reports.Core;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.WebNext.GZ.HostedService;
using Allabex.WebNext.GZ.Models;
using Allabex.WebNext.GZ.Models.Adapters;
using Allabex.WebNext.GZ.Models.Utils;
using Microsoft.Extensions.Logging;
using FileMode = System.IO.FileMode;
using HandleMergeFields = Allabex.WebNext.GZ.Service.PrintDocument.HandleMergeFields;
using HttpUtility = System.Web.HttpUtility;

namespace Allabex.WebNext.GZ.Service.PrintDocument;

using Document = Aspose.Words.Document;

/// <summary>
/// Holds per-print state (DataSet, collected insertion points, status, protocol) that no method
/// resets, so one instance serves one Print call, and CreateNext gives a fresh one on the same
/// services.
/// </summary>
public class PrintGenerator
{
    #region Declare
    #region Private
    private IImagesListProvider imagesListProvider;
    private FileCleanupService fileCleanupService;
    private GzXmlDocumentDataAdapter gzXmlDocumentDataAdapter;
    private ILogger<PrintGenerator> logger;
    private IUserSessionAccessor sessionAccessor;
    #endregion
    #region Public
    /// <summary>
    /// Per-user folder taken from the session: the saved print goes here, temporary copies of
    /// templates go here, and this tree is searched for DOWNLOAD_GENERATE templates.
    /// </summary>
    private readonly string m_userDirectory;
    /// <summary>
    /// CreateDataSet fills the schema and LoadDataSet fills the rows and relations; every Merge
    /// call, including those for generated sub-documents, runs against this one DataSet.
    /// </summary>
    private readonly DataSet m_dataSet;
    /// <summary>
    /// Starts Ok and is set to Error only in InsertSubDocsInMainDoc, when splicing a document in
    /// fails.
    /// </summary>
    private GenerateStatusEnum m_status = GenerateStatusEnum.Ok;
    /// <summary>
    /// Collects timestamped error lines from splicing and is returned together with the status.
    /// </summary>
    private readonly Protocol m_protocol;
    /// <summary>
    /// One entry per DOWNLOAD_ATTACH or DOWNLOAD_GENERATE field of the main template, filled step
    /// by step by the methods that Print calls in order.
    /// </summary>
    private readonly List<TemplateInformation> m_templateInfo;
    #endregion
    #region Const var
    /// <summary>
    /// Column names added to every table: CURRENT_ID holds a row's id, and PARENT_ID holds the id
    /// of the enclosing row, or -1 at the top.
    /// </summary>
    private const string PARENT_ID = "parentID";
    private const string CURRENT_ID = "currentID";

    #endregion
    #endregion

    public PrintGenerator(IUserSessionAccessor sessionAccessor, IImagesListProvider imagesListProvider, FileCleanupService fileCleanupService, GzXmlDocumentDataAdapter gzXmlDocumentDataAdapter, ILogger<PrintGenerator> logger)
    {
        this.imagesListProvider = imagesListProvider;
        this.fileCleanupService = fileCleanupService;
        this.gzXmlDocumentDataAdapter = gzXmlDocumentDataAdapter;
        this.logger = logger;
        this.sessionAccessor = sessionAccessor;
        m_userDirectory = GzPathProvider.UserCommon(sessionAccessor?.UserSession);
        m_dataSet = new DataSet();
        m_status = GenerateStatusEnum.Ok;
        m_protocol = new Protocol();
        m_templateInfo = new List<TemplateInformation>();
    }

    /// <summary>
    /// A new generator on the same services, for the next print.
    /// </summary>
    public PrintGenerator CreateNext() => new PrintGenerator(sessionAccessor, imagesListProvider, fileCleanupService, gzXmlDocumentDataAdapter, logger);

    #region Методы

    /// <summary>
    /// Создание печатной формы
    /// </summary>
    /// <param name="xmlDocument">Xml с данными для типографа</param>
    /// <param name="fileName">Наименование докумета Word для сохранения</param>
    /// <param name="documentCode">Код документа</param>
    /// <param name="link">Ссылка</param>
    /// <param name="templateName">Наименование метатемплейт</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="SoftException"></exception>
    public async Task<(GenerateStatusEnum status, Protocol protocol)> Print(XmlDocument xmlDocument, string fileName, string documentCode, int link, string templateName, CancellationToken cancellationToken)
    {
        //получим xml и преобразуем его в DataSet(вдруг надо будет отладить данные)
        string path = Path.Combine(m_userDirectory, fileName);
        // CreateDataSet must run before LoadDataSet, because the loader writes only into tables
        // and columns that the schema pass created and drops anything that has none.
        CreateDataSet(xmlDocument);
        //Заргузить данные Xml в DataSet
        LoadDataSet(xmlDocument);
        //Получаем метатемплейт
        var document = await GetMetaTemplateInfoAsync(documentCode, link, templateName, cancellationToken);
        //Получение документов из сервиса и синхронная преобразование в формат Aspose.Words.Document
        await DownloadFromServiceAsync(cancellationToken);
        //Созадние Aspose.Words.Document из подшаблонов
        await MergeSubTemplates(cancellationToken);
        //Слияние основного шаблона с данными
        await Merge(document, cancellationToken);
        // Splicing runs after the main merge, so attached files go in as they are, and generated
        // ones carry only the merge they got in MergeSubTemplates.
        InsertSubDocsInMainDoc(document);
        //Сохраняем документ
        document.Save(path);
        //Регистрируем файл на удаление
        fileCleanupService.AddFile(path);
        // Only status and protocol are returned; the saved file is at fileName inside the user
        // directory and is already registered for cleanup.
        return (m_status, m_protocol);
    }

    /// <summary>
    /// Вставка документа в другой документ
    /// </summary>
    /// <param name="insertAfterNode">Место вставки документа</param>
    /// <param name="srcDoc">Вставляемый документ</param>
    /// <exception cref="ArgumentException">Сообщение об ошибке</exception>
    public void InsertDocument(Node insertAfterNode, Document srcDoc)
    {
        // Only a paragraph or a table can anchor the insert, because the block nodes of the source
        // body become its siblings.
        if (!insertAfterNode.NodeType.Equals(NodeType.Paragraph) & !insertAfterNode.NodeType.Equals(NodeType.Table))
            throw new ArgumentException("Узел вставки должен быть параграфом или таблицей.");
        var insertAfterNodeParentNode = insertAfterNode.ParentNode;
        var insertBeforeNode = insertAfterNode.NextSibling;
        // The anchor paragraph, which holds the merge field, is detached first. Its sibling and
        // parent are captured beforehand, so the first node takes its old place.
        insertAfterNode.Remove();
        // KeepSourceFormatting brings the source styles along with the nodes, so inserted content
        // keeps its own look in the target document.
        var importer = new NodeImporter(srcDoc, insertAfterNodeParentNode.Document, ImportFormatMode.KeepSourceFormatting);
        // The body content of every source section is copied in order into this one place;
        // headers, footers and section settings of the source are not copied.
        for (var sectionIndex = 0; sectionIndex < srcDoc.Sections.Count; sectionIndex++)
        {
            var srcSection = srcDoc.Sections[sectionIndex];
            var srcDocBodyNodeCol = srcSection.Body.GetChildNodes(NodeType.Any, false);
            for (var nodeIndex = 0; nodeIndex < srcDocBodyNodeCol.Count; nodeIndex++)
            {
                var srcNode = srcDocBodyNodeCol[nodeIndex];
                if (srcNode.NodeType.Equals(NodeType.Paragraph))
                {
                    var para = (Paragraph)srcNode;
                    // The empty closing paragraph that ends a section is skipped, so no blank line
                    // is added for each source section.
                    if (para.IsEndOfSection && !para.HasChildNodes)
                        continue;
                }
                var importedNode = importer.ImportNode(srcNode, true);
                // After the anchor is removed its ParentNode is null, so only the first imported
                // node goes before the captured next sibling, or to the end of the parent when the
                // anchor was last. From then on insertAfterNode is the last imported node, and
                // each further node goes after it, so source nodes A, B, C land as A, B, C.
                if (insertAfterNode.ParentNode == null)
                {
                    if (insertBeforeNode != null)
                    {
                        importedNode = insertAfterNodeParentNode.InsertBefore(importedNode, insertBeforeNode);
                    }
                    else
                    {
                        importedNode = insertAfterNodeParentNode.AppendChild(importedNode);
                    }
                }
                else
                {
                    insertAfterNodeParentNode.InsertAfter(importedNode, insertAfterNode);
                }
                insertAfterNode = importedNode;
            }
        }
    }


    /// <summary>
    /// Метод получения метатемплейта
    /// </summary>
    /// <param name="documentCode">Код документа</param>
    /// <param name="link">Ссылка</param>
    /// <param name="templateName">Наименование метатемплейт</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="SoftException"></exception>
    private async Task<Document> GetMetaTemplateInfoAsync(string documentCode, int link, string templateName, CancellationToken cancellationToken = default)
    {
        // A random file name keeps this temporary copy of the template apart from other files in
        // the user directory.
        string tempFile = Path.Combine(m_userDirectory, Path.GetRandomFileName());
        var templateBuffer =
            await new TemplatesStorage(gzXmlDocumentDataAdapter).GetTemplateByNameAsync(Path.GetFileName(templateName), cancellationToken);
        // An empty or missing buffer writes nothing, so the File.Exists check below then throws
        // SoftException.
        if (templateBuffer != null && templateBuffer.Length > 0)
        {
            await using (FileStream sourceStream = File.Open(tempFile, FileMode.OpenOrCreate))
            {
                sourceStream.Seek(0, SeekOrigin.End);
                await sourceStream.WriteAsync(templateBuffer, cancellationToken);
            }
        }

        Document document;
        if (File.Exists(tempFile))
        {
            document = new Document(tempFile);
        }
        else
        {
            throw new SoftException("Ни в базе, ни на локальном сервере не найден шаблон ");
        }

        HashSet<string> downloadAttach = new HashSet<string> { "DOWNLOAD_ATTACH", "DOWNLOAD_GENERATE" };
        string[] mappedFields = document.MailMerge.GetFieldNames();
        foreach (string fieldName in mappedFields)
        {
            // Field names are split on ':' as COMMAND:FILECODE with an optional third part; for
            // example DOWNLOAD_ATTACH:abc:d1 gives MethodCode DOWNLOAD_ATTACH, FileCode ABC and
            // NeedDocCode D1, while names with one part or other commands are skipped.
            string[] fieldComponents = fieldName?.Split(':');

            if (fieldComponents?.Length > 1)
            {
                string command = fieldComponents[0].ToUpper();
                if (downloadAttach.Contains(command))
                {
                    // The anchor is the paragraph holding the field; InsertDocument later replaces
                    // it with the fetched content, or FileWriteError writes a warning there.
                    var documentBuilder = new DocumentBuilder(document);
                    documentBuilder.MoveToMergeField(fieldName);
                    var templateInformation = new TemplateInformation()
                    {
                        DocCode = documentCode,
                        MethodCode = command,
                        Link = link,
                        InsertNode = documentBuilder.CurrentParagraph,
                        FileCode = fieldComponents[1].ToUpper(),
                        NeedDocCode = fieldComponents.Length > 2 ? fieldComponents[2].ToUpper() : null,
                        ServicePath = new List<string>(),
                        Ufis = new List<Allabex.Core.WebNext.Dto.UploadFileInfo>(),
                        TemplateName = new List<string>(),
                        Error = new List<string>(),
                        Doc = new List<Document>()
                    };
                    m_templateInfo.Add(templateInformation);
                }
            }
        }

        // Files for each entry are looked up by link, document code, needed document code, method
        // and file code. A row with a non-empty column 0 gives a service path, and its column 2
        // text goes into Error, which is appended to the protocol line if attaching fails. A row
        // with an empty column 0 names a local template in column 1 instead.
        foreach (TemplateInformation info in m_templateInfo)
        {
            if (info.MethodCode == "DOWNLOAD_ATTACH" || info.MethodCode == "DOWNLOAD_GENERATE")
            {
                DataSet filesInfo = await gzXmlDocumentDataAdapter.GetExistingFilesInfoAsync(info.Link, info.DocCode, info.NeedDocCode, info.MethodCode, info.FileCode, cancellationToken);
                // Only the first table of the lookup result is read.
                DataTable resTable = filesInfo.Tables[0];
                foreach (DataRow drow in resTable.Rows)
                {
                    if (drow == null)
                    {
                        continue;
                    }

                    if (!string.IsNullOrEmpty(drow[0].ToString()))
                    {
                        info.ServicePath.Add(drow[0].ToString());
                        info.Error.Add(drow[2].ToString());
                    }
                    else
                    {
                        info.TemplateName.Add(drow[1].ToString());
                    }
                }
            }
        }

        // The check runs after the temp file is written, so the file is registered for cleanup
        // before it throws.
        if (document.HasMacros)
        {
            fileCleanupService.AddFile(tempFile);
            throw new SoftException("Сформированная печатная форма не должна содержать макросы");
        }

        // On success the temporary copy is also registered for cleanup; the document has already
        // been loaded from it.
        fileCleanupService.AddFile(tempFile);
        return document;
    }

    /// <summary>
    /// Загрузка документов из сервиса
    /// </summary>
    /// <param name="cancellationToken">Метод отмены</param>
    private async Task DownloadFromServiceAsync(CancellationToken cancellationToken)
    {
        // Each service path is downloaded on its own, and only the first returned file info is
        // kept for it.
        foreach (TemplateInformation info in m_templateInfo)
        {
            if (info.MethodCode == "DOWNLOAD_ATTACH" || info.MethodCode == "DOWNLOAD_GENERATE")
            {
                foreach (string servicePath in info.ServicePath)
                {
                    // A failed download is swallowed and leaves Ufis shorter than ServicePath. An
                    // entry left with no Ufis later falls back to a local template (GENERATE) or
                    // gets a red warning in the document (ATTACH).
                    try
                    {
                        var uFis = await imagesListProvider.DownloadFilesAsync(new[] { servicePath }, false, false, false, "", "", cancellationToken);
                        info.Ufis.Add(uFis[0]);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }
    }

    /// <summary>
    /// Метод создания мета шаблонов
    /// </summary>
    /// <param name="cancellationToken">Метод отмены</param>
    private async Task MergeSubTemplates(CancellationToken cancellationToken)
    {
        foreach (TemplateInformation info in m_templateInfo)
        {
            // Only generate entries that got no downloaded file are built locally; downloaded ones
            // are spliced in as they are.
            if (info.MethodCode == "DOWNLOAD_GENERATE" && info.Ufis.Count == 0)
            {
                if (info.TemplateName.Count > 0)
                {
                    // The first template name is used as a search pattern over the user directory
                    // and all its subfolders, and the first match is used; further names in
                    // TemplateName are ignored.
                    string[] dirs = Directory.GetFiles(m_userDirectory, info.TemplateName[0], SearchOption.AllDirectories);
                    if (dirs.Length != 0)
                    {
                        //Загружаем шаблон, проводим слияние данных
                        string existingtemplatePath = dirs[0];
                        Document mergeDocument = new Document(existingtemplatePath);
                        // The sub-document is merged against the same DataSet as the main
                        // document, and this merge may itself pull in ATTACHABLE_DOC
                        // sub-templates.
                        await Merge(mergeDocument, cancellationToken);
                        info.Doc.Add(mergeDocument);
                    }
                    else
                    {
                        // With no match, Doc and Ufis both stay empty, so InsertSubDocsInMainDoc
                        // writes a red warning at this entry's field.
                        info.Error.Add("Искомый файл не обнаружен");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Вставка подшаблонов в основной шаблон
    /// </summary>
    /// <param name="document">Основной шаблон</param>
    private void InsertSubDocsInMainDoc(Document document)
    {
        // Each entry goes through two guarded blocks, one per method, and then a warning check; a
        // failure in one entry sets Error and is logged, but the remaining entries are still
        // processed.
        foreach (TemplateInformation information in m_templateInfo)
        {
            try
            {
                if (information.MethodCode == "DOWNLOAD_ATTACH")
                {
                    if (information.Ufis.Any())
                    {
                        // The download path is normalised: '//' and doubled backslashes collapse
                        // to one backslash, then every backslash turns into '/'. For example
                        // files//a\\b.docx becomes files\a\b.docx and then files/a/b.docx.
                        var filePath = information.Ufis[0].FilePath.Replace("//", "\\").Replace("\\\\", "\\");
                        Document document1 = new Document(filePath.Replace('\\', '/'));
                        InsertDocument(information.InsertNode, document1);
                    }
                }
            }
            catch (Exception dd)
            {
                // Attach failures carry the entry's Error texts from the lookup, appended after
                // the exception message.
                var sbuilder = $"METATEMPLATE ERROR (Для метода с кодом '{information.MethodCode}'. Ошибка {dd.Message})";
                foreach (var message in information.Error)
                {
                    sbuilder += ($" {message}");
                }

                m_status = GenerateStatusEnum.Error;
                m_protocol.AddWithTimeStamp(sbuilder);
            }

            try
            {
                // A locally generated document is used before a downloaded one; MergeSubTemplates
                // fills Doc only when Ufis is empty, so at most one of the two branches has
                // content.
                if (information.MethodCode == "DOWNLOAD_GENERATE" && information.Doc.Any())
                {
                    InsertDocument(information.InsertNode, information.Doc[0]);
                }
                else if (information.MethodCode == "DOWNLOAD_GENERATE" && information.Ufis.Any())
                {
                    var filePath = information.Ufis[0].FilePath.Replace("//", "\\").Replace("\\\\", "\\");
                    Document document1 = new Document(filePath.Replace('\\', '/'));
                    InsertDocument(information.InsertNode, document1);
                }
            }
            catch (Exception dd)
            {
                var sbuilder = $"METATEMPLATE ERROR (Для метода с кодом '{information.MethodCode}'. Ошибка {dd.Message})";
                m_status = GenerateStatusEnum.Error;
                m_protocol.AddWithTimeStamp(sbuilder);
            }

            // The warning covers only entries where nothing was obtained. A file that was obtained
            // but failed to load or insert is reported in the protocol, not in the document.
            if (information.MethodCode == "DOWNLOAD_ATTACH" && !information.Ufis.Any() ||
                information.MethodCode == "DOWNLOAD_GENERATE" && !information.Doc.Any() && !information.Ufis.Any())
            {
                string errorMsg = $"METATEMPLATE WARNING (Для метода с кодом '{information.MethodCode}' не удалось получить искомый файл. Код(имя) файла {information.FileCode})";
                FileWriteError(document, information.InsertNode, errorMsg);
            }
        }
    }

    /// <summary>
    /// Запись предупреждения в шаблон
    /// </summary>
    /// <param name="document">Документ</param>
    /// <param name="n">Нода</param>
    /// <param name="errorMsg">Сообщение об ошибке</param>
    private void FileWriteError(Document document, Node n, string errorMsg)
    {
        // Writes the message in red at the given node and then restores the builder's colour; it
        // changes only the document, not the status or the protocol.
        var builder = new DocumentBuilder(document);
        builder.MoveTo(n);
        Color oldColor = builder.Font.Color;
        builder.Font.Color = Color.Red;
        builder.Write(errorMsg);
        builder.Font.Color = oldColor;
    }
    /// <summary>
    /// Слияние данных с заготовкой
    /// </summary>
    /// <param name="mergeDocument">Документ word</param>
    /// <param name="cancellationToken">Метод отмены</param>
    /// <exception cref="SoftException"></exception>
    private async Task Merge(Document mergeDocument, CancellationToken cancellationToken)
    {
        var templatesStorage = new TemplatesStorage(gzXmlDocumentDataAdapter);

        // For fields named COMMAND:column with one of these commands, the field is mapped to the
        // data column after the first colon; for example DATEFORMAT:SignDate:x reads column
        // SignDate.
        HashSet<string> commands = new HashSet<string> { "HYPERLINK", "MORPHER", "PROPIS", "DATEFORMAT", "FIRST_CHAR_TO_LOW", "QR", "BARCODE" };
        HashSet<string> outerDocCmd = new HashSet<string> { "ATTACHABLE_DOC" };
        // A sub-template loaded in any other format is rejected with SoftException.
        HashSet<LoadFormat> allowedExt = new HashSet<LoadFormat>
        {
            LoadFormat.Docx,
            LoadFormat.Doc,
            LoadFormat.Dotx,
        };
        string[] mappedFields = mergeDocument.MailMerge.GetFieldNames();
        foreach (string field in mappedFields)
        {
            var fieldName = field;
            // The six-character IMAGE: prefix is stripped before parsing, so IMAGE:QR:Code is
            // handled as command QR with column Code.
            if (fieldName.StartsWith("IMAGE:", StringComparison.OrdinalIgnoreCase))
            {
                fieldName = fieldName[6..];
            }

            string[] fieldComponents = fieldName.Split(':');
            if (fieldComponents.Length < 1)
            {
                continue;
            }

            string command = fieldComponents[0].ToUpper();

            // ATTACHABLE_DOC:name puts the named stored template in place of the field's paragraph
            // before the merge runs, so the fields inside it are merged with the same data. The
            // list of field names was read before the insert, though, so command fields inside the
            // sub-template get no remapping in this pass.
            if (outerDocCmd.Contains(command))
            {
                var builder = new DocumentBuilder(mergeDocument);
                //Для подшаблонов используем случайные имена файлов
                string subTemplateName = Path.Combine(m_userDirectory, Path.GetRandomFileName());
                try
                {
                    builder.MoveToMergeField(fieldName);
                    Paragraph n = builder.CurrentParagraph;
                    var templateBuffer =
                        await templatesStorage.GetTemplateByNameAsync(fieldComponents[1], cancellationToken);
                    if (templateBuffer != null && templateBuffer.Length > 0)
                    {
                        await using (FileStream sourceStream = File.Open(subTemplateName, FileMode.OpenOrCreate))
                        {
                            sourceStream.Seek(0, SeekOrigin.End);
                            await sourceStream.WriteAsync(templateBuffer, cancellationToken);
                        }
                    }

                    //Загружаем подшаблон
                    Document templateDocument;
                    if (File.Exists(subTemplateName))
                    {
                        templateDocument = new Document(subTemplateName);
                    }
                    else
                    {
                        throw new SoftException("Ни в базе, ни на локальном сервере не найден подшаблон ");
                    }

                    // OriginalLoadFormat comes from the loaded content, not from the random
                    // temporary name, so this checks the format that was actually stored.
                    if (!allowedExt.Contains(templateDocument.OriginalLoadFormat))
                    {
                        throw new SoftException($"Недопустимый формат подшаблона '{fieldComponents[1]}'");
                    }
                    InsertDocument(n, templateDocument);
                }
                catch (FileNotFoundException)
                {
                    // A missing file is reported as SoftException naming the sub-template.
                    throw new SoftException($"Файл подшаблона '{fieldComponents[1]}' не найден.");
                }
                finally
                {
                    // The mapping is removed and the temporary path is registered for cleanup
                    // whether or not the insert succeeded, even when nothing was written to that
                    // path.
                    mergeDocument.MailMerge.MappedDataFields.Remove(fieldName);
                    fileCleanupService.AddFile(subTemplateName);
                }
            }

            if (commands.Contains(command))
            {
                // Removing before adding lets the mapping be set even when this field name is
                // already mapped.
                mergeDocument.MailMerge.MappedDataFields.Remove(fieldName);
                mergeDocument.MailMerge.MappedDataFields.Add(fieldName, fieldComponents[1]);
            }
        }
        mergeDocument.MailMerge.FieldMergingCallback = new HandleMergeFields(logger);
        // Regions with no matching rows and fields with no matching data are removed from the
        // result.
        mergeDocument.MailMerge.CleanupOptions = MailMergeCleanupOptions.RemoveUnusedRegions | MailMergeCleanupOptions.RemoveUnusedFields;
        // ExecuteWithRegions merges each region with the table of the same name and uses the
        // DataSet relations to nest child regions under their parent rows.
        mergeDocument.MailMerge.ExecuteWithRegions(m_dataSet);
        // Fields are updated after the merge so they see the merged values, and IF fields are then
        // frozen as static text.
        mergeDocument.UpdateFields();
        FieldsHelper.ConvertFieldsToStaticText(mergeDocument, FieldType.FieldIf);
    }

    /// <summary>
    /// Создание DataSet из Xml
    /// </summary>
    /// <param name="xmlDoc">Xml документ, в который данные для типографа </param>
    private void CreateDataSet(XmlDocument xmlDoc)
    {
        // An explicit stack visits every element once without recursion. A parent is handled
        // before its children are pushed, so its table already exists when they add their columns.
        Stack<XmlNode> stack = new Stack<XmlNode>();
        stack.Push(xmlDoc.DocumentElement);

        while (stack.Count > 0)
        {
            XmlNode node = stack.Pop();

            // Because hasText is cleared at each element child, only non-blank text that follows
            // the last element child keeps a node from becoming a table.
            bool hasChildElements = false;
            bool hasText = true;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    hasChildElements = true;

                    hasText = false;

                    stack.Push(childNode);

                    continue;
                }

                if (childNode.NodeType == XmlNodeType.Text && !string.IsNullOrWhiteSpace(childNode.Value))
                {
                    hasText = true;
                }
            }

            // Tables are keyed by element name, so elements with the same name anywhere in the
            // file share one table. For example,
            // <Root><Order><Num>1</Num><Item><Name>x</Name></Item></Order></Root> yields tables
            // Root, Order and Item, with column Num on Order and column Name on Item.
            if (hasChildElements && !hasText)
            {
                if (!m_dataSet.Tables.Contains(node.Name))
                {
                    var newTable = new DataTable(node.Name);
                    newTable.Columns.Add(CURRENT_ID, typeof(int)).AutoIncrement = true;
                    newTable.Columns.Add(PARENT_ID, typeof(int));
                    m_dataSet.Tables.Add(newTable);
                }

                continue;
            }

            if (node.ParentNode == null)
            {
                continue;
            }

            // A leaf whose parent has no table adds no column, so LoadDataSet drops its value.
            string parentName = node.ParentNode.Name;
            DataTable parentTable = m_dataSet.Tables[parentName];

            if (parentTable == null)
            {
                continue;
            }

            if (!parentTable.Columns.Contains(node.Name))
            {
                parentTable.Columns.Add(node.Name, typeof(string));
            }
        }
    }

    /// <summary>
    /// Заргузить данные Xml в DataSet
    /// </summary>
    /// <param name="xmlDoc">Xml документ, в который данные для типографа </param>
    private void LoadDataSet(XmlDocument xmlDoc)
    {
        // Without a root element the DataSet gets no rows.
        if (xmlDoc.DocumentElement == null)
        {
            return;
        }

        // Each stack entry carries the nearest enclosing row and its table, so leaf values land in
        // the row of the closest ancestor that owns a table.
        var stack = new Stack<(XmlNode Node, DataRow ParentRow, DataTable Table)>();
        stack.Push((xmlDoc.DocumentElement, null, null));

        var relationHashSet = new HashSet<string>();
        var lastId = 0;

        while (stack.Count > 0)
        {
            var (node, parentRow, parentTable) = stack.Pop();

            if (node.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            DataRow dataRow = null;

            bool hasElementChild = false;
            bool hasTextChild = false;
            string text = null;
            // Whether an element starts a row or holds a value is judged by its first child only:
            // an element child means a row, and a text child means a value.
            XmlNode firstChild = node.FirstChild;

            if (firstChild != null)
            {
                if (firstChild.NodeType == XmlNodeType.Text)
                {
                    hasTextChild = true;
                    // HtmlDecode runs on text the XML parser has already decoded, so &amp;lt; in
                    // the source becomes &lt; after parsing and < in the data.
                    text = HttpUtility.HtmlDecode(firstChild.Value);
                }
                else if (firstChild.NodeType == XmlNodeType.Element)
                {
                    hasElementChild = true;
                }
            }

            DataTable currentTable = m_dataSet.Tables[node.Name];
            // Rows are created only for elements whose table CreateDataSet built.
            if (hasElementChild && currentTable != null)
            {
                dataRow = currentTable.NewRow();
                if (parentRow != null)
                {
                    dataRow[PARENT_ID] = parentRow[CURRENT_ID];

                    // One relation per parent–child table pair, named Parent-Child; with
                    // createConstraints set to false, no foreign key constraint is added.
                    string relationName = $"{parentTable.TableName}-{currentTable.TableName}";
                    if (!relationHashSet.Contains(relationName))
                    {
                        var dataRelation = new DataRelation(relationName,
                            parentTable.Columns[CURRENT_ID],
                            currentTable.Columns[PARENT_ID], false);

                        m_dataSet.Relations.Add(dataRelation);
                        relationHashSet.Add(relationName);
                    }
                }
                else
                {
                    // Top-level rows get -1, a value no row id takes, because ids start at 1.
                    dataRow[PARENT_ID] = -1;
                }

                // Ids count from 1 across all tables in document order, so a table reached from two
                // parent tables relates each row to its own parent. The counter does not rely on the
                // column's AutoIncrement.
                dataRow[CURRENT_ID] = ++lastId;
                currentTable.Rows.Add(dataRow);
            }
            else if (hasTextChild && parentRow != null)
            {
                // Update the already created row
                if (parentTable.Columns.Contains(node.Name))
                {
                    // A value whose parent table lacks a matching column is dropped.
                    parentRow[node.Name] = text;
                }
            }

            // Children are pushed last-first so they pop in document order, which keeps the ids in
            // document order.
            for (int i = node.ChildNodes.Count - 1; i >= 0; i--)
            {
                XmlNode childNode = node.ChildNodes[i];
                if (childNode?.NodeType == XmlNodeType.Element)
                {
                    stack.Push((childNode, dataRow ?? parentRow, currentTable ?? parentTable));
                }
            }
        }
    }
    #endregion
}
