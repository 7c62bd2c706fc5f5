/*
 * Builds a Word report by filling a template with data from an XML document. TablesCreate and then
 * AddingValues turn the XML into m_aspDataSet, a set of linked tables. GetMetaTemplateInfoAsync
 * loads the main template and records every DOWNLOAD_ATTACH or DOWNLOAD_GENERATE placeholder in
 * m_templateInfo. The later steps of Print fill each entry in turn: they download its files, merge
 * local sub-templates, merge the main document, then splice the results in at each placeholder.
 * Failures while splicing do not stop the report; they are written to Status and Protocol, or
 * printed in red in the document.
 */
using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.MailMerging;
using Allabex.Core.Data;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.Reports.Core.Enums;
using Allabex.WebNext.GZ.Models;
using Allabex.WebNext.GZ.Models.Adapters;
using Microsoft.Extensions.Logging;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Text.Json;
using System.Xml;

namespace GalmeLin
{
    public class FillByGalmeLin
    {
        private readonly UserSession m_user;
        private readonly IImagesListProvider m_imagesListProvider;
        private readonly GzXmlDocumentDataAdapter m_gzXmlDocumentDataAdapter;
        private readonly ILogger m_logger;
        private readonly string m_reportPath;

        /// <summary>
        /// Starts as SUCCESS, and InsertSubDocsInMainDoc sets it to ERROR when an insertion throws;
        /// nothing shown sets it back.
        /// </summary>
        public GenerateStatusEnum Status = GenerateStatusEnum.SUCCESS;
        public readonly Allabex.Reports.Core.Protocol Protocol = new();

        /// <summary>
        /// Holds one table for each XML element name that has element children, linked by
        /// relations; every Merge call merges against this same dataset.
        /// </summary>
        private readonly DataSet m_aspDataSet = new();
        /// <summary>
        /// Maps an element name to its table, so repeated elements with the same name, wherever
        /// they occur, add rows to one shared table.
        /// </summary>
        private readonly Dictionary<string, DataTable> m_tablesForDoc = new();

        /// <summary>
        /// Names of the two integer columns each table gets; a child row's parentID holds its
        /// parent row's currentID.
        /// </summary>
        private const string parentID = "parentID";
        private const string currentID = "currentID";

        /// <summary>
        /// One entry per download placeholder in the main template; entries are added across calls
        /// and never removed here.
        /// </summary>
        private readonly List<TemplateInformation> m_templateInfo = new();

        public FillByGalmeLin(UserSession user, IImagesListProvider imagesListProvider, GzXmlDocumentDataAdapter gzXmlDocumentDataAdapter, ILogger logger)
        {
            m_imagesListProvider = imagesListProvider;
            m_gzXmlDocumentDataAdapter = gzXmlDocumentDataAdapter;
            m_logger = logger;
            m_user = user;
            // The report folder is resolved once per user; temp files, sub-template searches and
            // the output file all live under it.
            m_reportPath = Allabex.Core.WebNext.Models.PathProvider.UserRepGenPhysical(m_user);
        }

        /// <summary>
        /// The steps must run in this order: columns must exist before values are added,
        /// placeholders must be collected before their files are fetched, and sub-documents are
        /// inserted after the main merge, so their content is never merged against m_aspDataSet.
        /// </summary>
        public async Task<(GenerateStatusEnum, Allabex.Reports.Core.Protocol)> Print(XmlDocument xmlDocument, string fileName, string documentCode, int link, string templateName,
            CommandArguments commandArguments,
            DbConnection connection,
            CancellationToken cancellationToken)
        {
            var reportFile = Path.Combine(m_reportPath, fileName);

            // TablesCreate must run before AddingValues, because AddingValues writes only to
            // tables and columns that already exist.
            TablesCreate(xmlDocument);
            AddingValues(xmlDocument);

            var document = await GetMetaTemplateInfoAsync(documentCode, link, templateName, commandArguments, connection: connection, cancellationToken: cancellationToken);

            await DownloadFromServiceAsync(cancellationToken);

            await MergeSubTemplates(connection, cancellationToken);

            await Merge(document, connection, cancellationToken);

            InsertSubDocsInMainDoc(document);

            document.Save(reportFile);

            return (Status, Protocol);

        }

        /// <summary>
        /// Loads the named template into memory, collects its download placeholders and asks the
        /// data adapter which files each one needs. Throws a SoftException if no template bytes are
        /// found or if the template contains macros.
        /// </summary>
        private async Task<Document> GetMetaTemplateInfoAsync(string documentCode, int link, string templateName, CommandArguments commandArguments,
            DbTransaction transaction = null, DbConnection connection = null, CancellationToken cancellationToken = default)
        {
            // A random file name in the report folder lets Aspose load the template from disk.
            var tempFile = Path.Combine(m_reportPath, Path.GetRandomFileName());
            var adapter = new TemplatesStorage(m_gzXmlDocumentDataAdapter);
            byte[] templateBuffer = await adapter.GetTemplateByNameAsync(Path.GetFileName(templateName),
                m_user, transaction, connection, cancellationToken);
            // A null or empty buffer writes nothing, so the file does not exist and the
            // SoftException below is thrown.
            if (templateBuffer is not null && templateBuffer.Length > 0)
            {
                var sourceStream = File.Open(tempFile, FileMode.OpenOrCreate);
                try
                {
                    // Seeking to the end appends; for a newly named file this is offset 0.
                    sourceStream.Seek(0, SeekOrigin.End);
                    await sourceStream.WriteAsync(templateBuffer, cancellationToken);
                    await sourceStream.DisposeAsync();
                }
                finally
                {
                    if (sourceStream is not null)
                        await sourceStream.DisposeAsync();
                }
            }

            Document document;

            if (File.Exists(tempFile))
            {
                // The Document is held in memory once loaded, so the temp file can be deleted at
                // once.
                document = new Document(tempFile);
                File.Delete(tempFile);
            }
            else
            {
                throw new SoftException("Ни в базе, ни на локальном сервере не найден шаблон ");
            }

            HashSet<string> downloadAttach = new() { "DOWNLOAD_ATTACH", "DOWNLOAD_GENERATE" };

            var mappedFields = document.MailMerge.GetFieldNames();
            foreach (var mappedField in mappedFields)
            {
                // Placeholder names look like COMMAND:FILECODE[:NEEDDOCCODE]. For example,
                // "download_attach:scan:passport" gives the command DOWNLOAD_ATTACH, fileCode SCAN
                // and needDocCode PASSPORT. Names without a colon are skipped.
                var fieldComponents = mappedField?.Split(':');
                if (fieldComponents?.Length > 1)
                {
                    var command = fieldComponents[0].ToUpper();

                    if (downloadAttach.Contains(command))
                    {
                        DocumentBuilder builder = new(document);
                        // The paragraph holding the merge field becomes the anchor; InsertDocument
                        // later replaces it with the fetched content.
                        builder.MoveToMergeField(mappedField);
                        var templateInformation = new TemplateInformation()
                        {
                            docCode = documentCode,
                            methodCode = command,
                            link = link,
                            insertNode = builder.CurrentParagraph,
                            fileCode = fieldComponents[1].ToUpper(),
                            needDocCode = fieldComponents.Length > 2 ? fieldComponents[2].ToUpper() : null,
                            servicepath = new(),
                            ufis = new(),
                            templateName = new(),
                            error = new(),
                            doc = new()
                        };
                        m_templateInfo.Add(templateInformation);
                    }
                }
            }

            foreach (TemplateInformation panel in m_templateInfo)
            {
                if (panel.methodCode == "DOWNLOAD_ATTACH" || panel.methodCode == "DOWNLOAD_GENERATE")
                {
                    // Each row of the first result table describes one file. Column 0 is a service
                    // path to download, column 2 is an error text to report, and when column 0 is
                    // empty, column 1 is the name of a local template to generate.
                    DataSet questionAnswer = await m_gzXmlDocumentDataAdapter.GetExistingFilesInfoAsync(
                        link: panel.link,
                        docCode: panel.docCode,
                        needDocCode: panel.needDocCode,
                        methodCode: panel.methodCode,
                        fileCode: panel.fileCode,
                        commandArguments: commandArguments,
                        connection: connection,
                        cancellationToken: cancellationToken);
                    var resTable = questionAnswer.Tables[0];

                    foreach (DataRow drow in resTable.Rows)
                    {
                        if (drow is null)
                        {
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(drow[0].ToString()))
                            {
                                panel.servicepath.Add(drow[0].ToString());
                                panel.error.Add(drow[2].ToString());
                            }
                            else
                            {
                                panel.templateName.Add(drow[1].ToString());
                            }
                        }
                    }
                }
            }
            // This check runs only after the placeholders have been collected, and only on the
            // main template.
            if (document.HasMacros)
            {
                throw new SoftException("Сформированная печатная форма не должна содержать макросы");
            }

            // Best-effort cleanup; in the normal path the temp file was already deleted right
            // after loading.
            try
            {
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
            }
            catch
            {
                // ignored
            }
            return document;
        }

        /// <summary>
        /// Downloads each service path on its own. A failed download is ignored, so ufis can hold
        /// fewer entries than servicepath; an empty ufis later leads to a fallback or a red
        /// warning.
        /// </summary>
        private async Task DownloadFromServiceAsync(CancellationToken cancellationToken)
        {
            foreach (TemplateInformation panel in m_templateInfo)
            {
                if (panel.methodCode == "DOWNLOAD_ATTACH" || panel.methodCode == "DOWNLOAD_GENERATE")
                {
                    foreach (string sPath in panel.servicepath)
                    {
                        try
                        {
                            var uFis = await m_imagesListProvider.DownloadFilesAsync(new string[] { sPath }, false, false, false, "", "", cancellationToken);

                            // Only the first file returned for each path is kept.
                            panel.ufis.Add(uFis[0]);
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
        /// Handles only DOWNLOAD_GENERATE entries for which nothing was downloaded. It finds the
        /// first listed template name anywhere under the report folder, merges it with the same
        /// dataset as the main document and stores the result in doc.
        /// </summary>
        private async Task MergeSubTemplates(DbConnection connection, CancellationToken cancellationToken)
        {
            foreach (TemplateInformation panel in m_templateInfo)
            {
                if (panel.methodCode == "DOWNLOAD_GENERATE" && panel.ufis.Count == 0)
                {
                    if (panel.templateName.Count > 0)
                    {
                        // The template name is used as a search pattern for Directory.GetFiles,
                        // and only the first match is used.
                        string[] dirs = Directory.GetFiles(m_reportPath, panel.templateName[0], System.IO.SearchOption.AllDirectories);
                        if (dirs.Length > 0)
                        {
                            string existingtemplatePath = dirs[0];
                            var mergeDocument = new Document(existingtemplatePath);

                            await Merge(mergeDocument, connection, cancellationToken);

                            panel.doc.Add(mergeDocument);
                        }
                        else
                        {
                            panel.error.Add("Искомый файл не обнаружен");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each entry it tries a downloaded attachment, then a generated or downloaded
        /// sub-document, and finally writes a warning at the anchor if nothing was obtained. Each
        /// insertion has its own try block, so one failure does not stop the other entries.
        /// </summary>
        private void InsertSubDocsInMainDoc(Document document)
        {
            foreach (TemplateInformation panel in m_templateInfo)
            {
                try
                {
                    if (panel.methodCode == "DOWNLOAD_ATTACH" && panel.ufis.Any())
                    {
                        // A path such as //srv//dir//f.docx becomes \srv\dir\f.docx after the two
                        // replacements and then /srv/dir/f.docx after the last one.
                        var filepath = panel.ufis[0].FilePath.Replace("//", "\\").Replace("\\\\", "\\"); // общая папка
                        Document doc = new(filepath.Replace('\\', '/'));
                        InsertDocument(panel.insertNode, doc);
                    }
                }
                catch (Exception e)
                {
                    // The message adds the error texts the adapter returned for this entry, for
                    // example " X Y" when error holds X and Y.
                    var error = $"METATEMPLATE ERROR (Для метода с кодом '{panel.methodCode}'. Ошибка {e.Message})";
                    foreach (string err in panel.error)
                    {
                        error += $" {err}";
                    }
                    Status = GenerateStatusEnum.ERROR;
                    Protocol.AddWithTimeStamp(error);
                }

                try
                {
                    // A locally generated sub-document takes priority over a downloaded file.
                    if (panel.methodCode == "DOWNLOAD_GENERATE" && panel.doc.Any())
                    {
                        InsertDocument(panel.insertNode, panel.doc[0]);
                    }
                    else if (panel.methodCode == "DOWNLOAD_GENERATE" && panel.ufis.Any())
                    {
                        var filepath = panel.ufis[0].FilePath.Replace("//", "\\").Replace("\\\\", "\\"); // общая папка
                        Document doc = new(filepath.Replace('\\', '/'));
                        InsertDocument(panel.insertNode, doc);
                    }
                }
                catch (Exception e)
                {
                    var error = $"METATEMPLATE ERROR (Для метода с кодом '{panel.methodCode}'. Ошибка {e.Message})";
                    Status = GenerateStatusEnum.ERROR;
                    Protocol.AddWithTimeStamp(error);
                }

                // In this case InsertDocument was never called, so the anchor paragraph is still
                // in the document and the warning lands where the placeholder was.
                if (panel.methodCode == "DOWNLOAD_ATTACH" && !panel.ufis.Any()
                   ||
                   panel.methodCode == "DOWNLOAD_GENERATE" && !panel.doc.Any() && !panel.ufis.Any())
                {
                    var errorMsg = $"METATEMPLATE WARNING (Для метода с кодом '{panel.methodCode}' не удалось получить искомый файл. Код(имя) файла {panel.fileCode})"; 
                    FileWriteError(document, panel.insertNode, errorMsg);
                }
            }
        }

        /// <summary>
        /// Writes the message in red at the given node and then restores the builder's previous
        /// font colour.
        /// </summary>
        private void FileWriteError(Document document, Node n, string errorMsg)
        {
            DocumentBuilder builder = new(document);
            builder.MoveTo(n);
            Color currentColor = builder.Font.Color;
            builder.Font.Color = Color.Red;
            builder.Write(errorMsg);
            builder.Font.Color = currentColor;
        }

        /// <summary>
        /// Prepares the document's merge fields, runs a mail merge with regions over m_aspDataSet
        /// and freezes IF fields. MergeSubTemplates calls it for sub-templates and Print calls it
        /// for the main document.
        /// </summary>
        private async Task Merge(Document mergeDocument,
                        DbConnection connection,
                        CancellationToken cancellationToken)
        {
            var templatesStorage = new TemplatesStorage(m_gzXmlDocumentDataAdapter);
            // A field such as "QR:code" is mapped to the data column "code", so the merge reads
            // that column's value for it.
            HashSet<string> commands = new() { "HYPERLINK", "MORPHER", "PROPIS", "DATEFORMAT", "FIRST_CHAR_TO_LOW", "QR", "BARCODE" };

            // A field with this command is replaced by a whole sub-template fetched from storage.
            HashSet<string> outerDocCmd = new() { "ATTACHABLE_DOC" };

            // Only Doc, Docx and Dotx sub-templates may be spliced in; any other format throws a
            // SoftException.
            HashSet<LoadFormat> allowedExt = new()
            {
                LoadFormat.Doc,
                LoadFormat.Docx,
                LoadFormat.Dotx
            };

            var mappedFields = mergeDocument.MailMerge.GetFieldNames();

            foreach (var mappedField in mappedFields)
            {
                var fieldName = mappedField;
                if (fieldName.StartsWith("IMAGE:", StringComparison.OrdinalIgnoreCase))
                {
                    // Strips the prefix: "IMAGE:QR:code" becomes "QR:code", so the command is QR
                    // and the column is "code".
                    fieldName = fieldName[6..];
                }
                var fieldComponents = fieldName?.Split(':');
                if (fieldComponents?.Length > 1)
                {
                    var command = fieldComponents[0].ToUpper();
                    if (outerDocCmd.Contains(command))
                    {
                        DocumentBuilder builder = new(mergeDocument);

                        string subTemplateName = Path.Combine(m_reportPath, Path.GetRandomFileName());

                        try
                        {
                            builder.MoveToMergeField(fieldName);
                            Paragraph insertNode = builder.CurrentParagraph;
                            // The template name is taken as written in the field, without the
                            // upper-casing applied to the command.
                            byte[] templateBuffer = await templatesStorage.GetTemplateByNameAsync(fieldComponents[1], m_user, null, connection, cancellationToken);
                            if (templateBuffer is not null && templateBuffer.Length > 0)
                            {
                                var sourceStream = File.Open(subTemplateName, FileMode.OpenOrCreate);
                                try
                                {
                                    sourceStream.Seek(0, SeekOrigin.End);
                                    await sourceStream.WriteAsync(templateBuffer, cancellationToken);
                                    await sourceStream.DisposeAsync();
                                }
                                finally
                                {
                                    if (sourceStream is not null)
                                        await sourceStream.DisposeAsync();
                                }
                            }


                            Document templateDocument;

                            if (File.Exists(subTemplateName))
                            {
                                templateDocument = new Document(subTemplateName);
                            }
                            else
                            {
                                throw new SoftException("Ни в базе, ни на локальном сервере не найден подшаблон ");
                            }

                            if (!allowedExt.Contains(templateDocument.OriginalLoadFormat))
                            {
                                throw new SoftException($"Недопустимый формат подшаблона '{fieldComponents[1]}'");
                            }

                            InsertDocument(insertNode, templateDocument);
                            // The continue skips the command mapping below; the finally block
                            // still removes the mapping and the temp file.
                            continue;
                        }
                        catch (FileNotFoundException)
                        {
                            // A missing file is reported as a SoftException that names the
                            // sub-template.
                            throw new SoftException($"Файл подшаблона '{fieldComponents[1]}' не найден.");
                        }
                        finally
                        {
                            // The mapping is removed whether the insertion succeeded or threw.
                            mergeDocument.MailMerge.MappedDataFields.Remove(fieldName);
                            try
                            {
                                if (File.Exists(subTemplateName))
                                {
                                    File.Delete(subTemplateName);
                                }
                            }
                            catch
                            {
                                // ignored
                            }
                        }
                    }

                    if (commands.Contains(command))
                    {
                        // Removing first leaves one mapping per field name even when the same name
                        // occurs twice.
                        mergeDocument.MailMerge.MappedDataFields.Remove(fieldName);
                        mergeDocument.MailMerge.MappedDataFields.Add(fieldName, fieldComponents[1]);
                    }
                }
            }
            mergeDocument.MailMerge.FieldMergingCallback = new HandleMergeFields(m_logger);
            // Region names match DataTable names, so a region for a repeated element produces one
            // copy per row. Fields and regions with no data are removed.
            mergeDocument.MailMerge.CleanupOptions = MailMergeCleanupOptions.RemoveUnusedFields | MailMergeCleanupOptions.RemoveUnusedRegions;
            mergeDocument.MailMerge.ExecuteWithRegions(m_aspDataSet);
            // UpdateFields runs before IF fields are turned into static text, so the frozen text
            // shows results computed from the merged values.
            mergeDocument.UpdateFields();
            FieldsHelper.ConvertFieldsToStaticText(mergeDocument, FieldType.FieldIf);
        }

        /// <summary>
        /// Walks the XML depth-first and decides on the table schema. An element with element
        /// children and no non-blank text becomes a table. Any other element becomes a string
        /// column on its parent's table, if that parent has one. For example,
        /// &lt;Doc&gt;&lt;Person&gt;&lt;Name&gt;Ann&lt;/Name&gt;&lt;/Person&gt;&lt;/Doc&gt; gives
        /// tables Doc and Person, and Person gets a Name column.
        /// </summary>
        private void TablesCreate(XmlDocument xmlDoc)
        {
            Stack<XmlNode> stack = new();
            stack.Push(xmlDoc.DocumentElement);

            while (stack.Count > 0)
            {
                // A node is always popped before its children, so a parent's table exists by the
                // time its children add columns to it.
                XmlNode node = stack.Pop();

                bool hasElementChildren = false;
                bool hasValue = true;
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element)
                    {
                        hasElementChildren = true;
                        hasValue = false;
                        stack.Push(child);
                    }
                    else if (child.NodeType == XmlNodeType.Text && !string.IsNullOrWhiteSpace(child.Value))
                    {
                        hasValue = true;
                    }
                }

                // Elements that mix child elements with text do not become tables; they are
                // treated as columns of their parent.
                if (hasElementChildren && !hasValue)
                {
                    // A later element with the same name reuses the existing table, so its table
                    // ends up with the columns of all its occurrences.
                    if (!m_tablesForDoc.ContainsKey(node.Name))
                    {
                        DataTable table = new(node.Name);
                        table.Columns.Add(currentID, typeof(int)).AutoIncrement = true;
                        table.Columns.Add(parentID, typeof(int));

                        m_tablesForDoc[node.Name] = table;
                        m_aspDataSet.Tables.Add(table);
                    }
                }
                else if (node.ParentNode is not null)
                {
                    if (m_tablesForDoc.TryGetValue(node.ParentNode.Name, out DataTable table))
                    {
                        if (!table.Columns.Contains(node.Name))
                        {
                            table.Columns.Add(node.Name, typeof(string));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Second pass over the XML that fills the tables created by TablesCreate. Each table
        /// element adds a row linked to the nearest enclosing row. Leaf text is stored in that
        /// enclosing row when its table has a matching column; values with nowhere to go are
        /// dropped.
        /// </summary>
        private void AddingValues(XmlDocument xmlDoc)
        {
            if (xmlDoc.DocumentElement is null)
                return;

            Stack<(XmlNode node, DataRow lastRow, DataTable lastTable)> stack = new();

            stack.Push((xmlDoc.DocumentElement, null, null));

            HashSet<string> tableRelations = new();
            int lastId = 0;

            while (stack.Count > 0)
            {
                // Each stack entry carries the row and table that the node's leaf values belong
                // to.
                var (node, currentRow, currentTable) = stack.Pop();
                if (node.NodeType != XmlNodeType.Element)
                    continue;

                DataRow newRow = null;
                DataTable newTable = null;
                bool hasElementChildren = false;
                bool hasValue = false;

                string value = null;

                // Only the first child decides the node's kind: text first means a value, and an
                // element first means a possible row.
                XmlNode child = node.FirstChild;
                if (child is not null)
                {
                    if (child.NodeType == XmlNodeType.Text)
                    {
                        hasValue = true;
                        // Text values are HTML-decoded, so entities such as &amp;quot; reach the
                        // merge as plain characters.
                        value = System.Web.HttpUtility.HtmlDecode(child.Value);
                    }
                    else if (child.NodeType == XmlNodeType.Element)
                    {
                        hasElementChildren = true;
                    }
                }

                // An element whose first child is an element but which has no table adds no row;
                // its children then attach to the current row.
                if (hasElementChildren && m_tablesForDoc.TryGetValue(node.Name, out newTable))
                {
                    newRow = newTable.NewRow();

                    if (currentRow is not null)
                    {
                        newRow[parentID] = currentRow[currentID];

                        string relationName = currentTable.TableName + '-' + newTable.TableName;

                        if (!tableRelations.Contains(relationName))
                        {
                            // The relation from the parent's currentID to the child's parentID is
                            // added once per pair of table names. The false argument means no
                            // constraints are created.
                            DataRelation dataRelation = new(relationName, currentTable.Columns[currentID], newTable.Columns[parentID], false);
                            m_aspDataSet.Relations.Add(dataRelation);
                            tableRelations.Add(relationName);
                        }
                    }
                    else
                    {
                        // Top-level rows get -1 as parentID, which matches no currentID because
                        // the ids start at 1.
                        newRow[parentID] = -1;
                    }

                    // currentID is set by hand, counting from 1 across all tables, instead of relying on
                    // AutoIncrement. Ids are 1, 2, 3… in the order met, unique over the whole dataset.
                    newRow[currentID] = ++lastId;
                    newTable.Rows.Add(newRow);
                }
                else if (hasValue && currentRow is not null && currentTable.Columns.Contains(node.Name))
                {
                    currentRow[node.Name] = value;
                }

                // Children are pushed in reverse so they are popped in document order. For
                // <Doc><Item/><Item/></Doc>, where both items are table elements, Doc gets id 1
                // and the items get 2 and 3, each with parent 1.
                for (int i = node.ChildNodes.Count - 1; i >= 0; i--)
                {
                    XmlNode childNode = node.ChildNodes[i];
                    if (childNode.NodeType == XmlNodeType.Element)
                    {
                        // A leaf child has no row of its own, so it inherits the enclosing row and
                        // table.
                        stack.Push((childNode, newRow ?? currentRow, newTable ?? currentTable));
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the anchor paragraph or table with the body content of every section of srcDoc,
        /// imported with its source formatting, in document order. Headers and footers are not
        /// copied.
        /// </summary>
        public static void InsertDocument(Node insertAfterNode, Document srcDoc)
        {
            if (!insertAfterNode.NodeType.Equals(NodeType.Paragraph) & !insertAfterNode.NodeType.Equals(NodeType.Table))
                throw new ArgumentException("Узел вставки должен быть параграфом или таблицей.");

            CompositeNode dstStory = insertAfterNode.ParentNode;
            Node nextNode = insertAfterNode.NextSibling;
            // Once the anchor is removed, its ParentNode is null; the first imported node is then
            // placed before the anchor's old next sibling, or appended at the end if it had none.
            insertAfterNode.Remove();
            NodeImporter importer = new(srcDoc, dstStory.Document, ImportFormatMode.KeepSourceFormatting);
            for (int sectionIndex = 0; sectionIndex < srcDoc.Sections.Count; sectionIndex++)
            {
                Section srcSection = srcDoc.Sections[sectionIndex];
                for (int nodeIndex = 0; nodeIndex < srcSection.Body.ChildNodes.Count; nodeIndex++)
                {
                    Node srcNode = srcSection.Body.ChildNodes[nodeIndex];
                    if (srcNode.NodeType == NodeType.Paragraph)
                    {
                        Paragraph copiedPar = (Paragraph)srcNode;
                        // Empty paragraphs that end a section are skipped, so no blank line is
                        // added for each source section.
                        if (copiedPar.IsEndOfSection && !copiedPar.HasChildNodes)
                            continue;
                    }

                    Node newNode = importer.ImportNode(srcNode, true);

                    if (insertAfterNode.ParentNode is null)
                    {
                        if (nextNode is not null)
                        {
                            newNode = dstStory.InsertBefore(newNode, nextNode);
                        }
                        else
                        {
                            newNode = dstStory.AppendChild(newNode);
                        }
                    }
                    else
                    {
                        dstStory.InsertAfter(newNode, insertAfterNode);
                    }
                    // Each inserted node becomes the new anchor, so the next node is inserted
                    // after it and the source order is kept.
                    insertAfterNode = newNode;
                }
            }
        }
    }
}
