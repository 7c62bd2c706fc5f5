/*
 * Serves document-related HTTP actions that connect the session's database with the report folders
 * on disk. The printable-form actions build a DocumentationGenerator for each request from the
 * injected adapters. They share one open connection across its calls: check the publication state,
 * read the template XML, transform it with XSLT into a file, then either attach that file to the
 * document record or return a virtual path for download. Other actions load an uploaded Excel
 * sheet into a bind data set, export a stored procedure result to an xlsx file, or pass date and
 * analytic-sign queries to the XML document adapter. IsInsideFolder guards the actions that take a
 * client-supplied file name.
 */
using System.IO;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.GZ.Controllers;

using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Xsl;
using Allabex.Core;
using Allabex.Core.Exceptions;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Adapters.MacroAdapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.DomainObjects.OutcomeFilters;
using Allabex.DbClient.DataSchema;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Models.Providers.ImageListProviders;
using Allabex.WebNext.GZ.Dto.Request;
using Allabex.WebNext.GZ.Models.Adapters;
using Allabex.WebNext.GZ.Models.GridImport;
using Allabex.WebNext.GZ.Models.Utils;
using GalmeLin;
using Microsoft.AspNetCore.Mvc;

public class GZDocumentController : BaseController<GZDocumentController>
{
    /// <summary>
    /// The four adapters are injected once and passed into every DocumentationGenerator the actions
    /// create, so generator calls and direct adapter calls use the same instances.
    /// </summary>
    private readonly GzXmlDocumentDataAdapter m_gzXmlDocumentDataAdapter;
    private readonly HtmlReportAdapter m_htmlReportAdapter;
    private readonly GzPrimaryFilesAdapter m_gzPrimaryFilesAdapter;
    private readonly SettingsAdapter m_settingsAdapter;
    public GZDocumentController(
        ILoggerFactory loggerFactory,
        IUserSessionAccessor userSessionAccessor,
        GzXmlDocumentDataAdapter gzXmlDocumentDataAdapter,
        HtmlReportAdapter htmlReportAdapter,
        GzPrimaryFilesAdapter gzPrimaryFilesAdapter,
        SettingsAdapter settingsAdapter)
        : base(loggerFactory, userSessionAccessor)
    {
        m_gzXmlDocumentDataAdapter = gzXmlDocumentDataAdapter;
        m_htmlReportAdapter = htmlReportAdapter;
        m_gzPrimaryFilesAdapter = gzPrimaryFilesAdapter;
        m_settingsAdapter = settingsAdapter;
    }

    /// <summary>
    /// Сформировать печатную форму документа
    /// </summary>
    public async Task<ActionResult> GenerateDocumentation([FromBody] GZDocumentIdentifierDocumentationRequestDto requestDto, [FromServices] IImagesListProvider imagesListProvider, CancellationToken cancellationToken)
    {
        XmlDocument newXmlDoc = new XmlDocument();
        var commandArguments = new CommandArguments(UserSession.DataSource);
        // The connection is disposed when the action ends, after the generator's last database
        // call, and each generator call below reuses it.
        await using var connection = await DataProvider.GetOpenConnectionAsync(commandArguments.ConnectionSettings, cancellationToken);
        var documentGenerator = new DocumentationGenerator(m_settingsAdapter, m_gzXmlDocumentDataAdapter, imagesListProvider, m_htmlReportAdapter, Logger, m_gzPrimaryFilesAdapter, UserSession);
        // Only linkList[0] identifies the document, so an empty linkList throws here. Any state
        // other than "0" is sent back as the JSON result and no file is produced.
        string pubState = await documentGenerator.CheckDocPubStateAsync(requestDto.identifier.linkList[0], requestDto.identifier.codeFile, commandArguments, connection, cancellationToken);
        if (pubState != "0")
        {
            return Json(pubState);
        }
        string extension = await documentGenerator.GetDocumentationFileExtensionAsync(commandArguments, connection: connection, cancellationToken: cancellationToken);
        var ds = await documentGenerator.GetDocumentTypeAsync(requestDto.identifier.linkList[0], requestDto.identifier.codeFile, null, null, null, null, null, commandArguments, connection, cancellationToken);
        // An empty first table means no generation template is stored for this document, and the
        // SoftException reports that instead of failing on Rows[0].
        if (ds.Tables[0].Rows.Count == 0)
        {
            throw new SoftException("Отсутствуют данные шаблона генерации печатной формы!");
        }

        // The first column of the first row holds the template XML text.
        string val = ds.Tables[0].Rows[0][0].ToString();
        newXmlDoc.LoadXml(val ?? throw new InvalidOperationException());
        string reportFolderPath = PathProvider.UserRepGenPhysical(UserSession, Logger);
        // The XmlTemplate subfolder is created on demand because both the saved XML and the
        // generated document are written there.
        if (!Directory.Exists(Path.Combine(reportFolderPath, "XmlTemplate"))) Directory.CreateDirectory(Path.Combine(reportFolderPath, "XmlTemplate"));
        // Child nodes of the template root are read by position. Node 0 names the stylesheet under
        // templates/xslt in the web root, node 1 gives the base name shared by the saved XML and
        // the output, and node 3 later gives the file name shown to the user. For example, node 1
        // = "order" with extension ".docx" yields XmlTemplate/order.xml and
        // XmlTemplate/order.docx.
        string xsltFile = Path.Combine(BaseServiceContext.WebRootPath, "templates", "xslt", newXmlDoc.DocumentElement.ChildNodes[0].InnerText + ".xslt");
        string xmlFile = Path.Combine(reportFolderPath, "XmlTemplate", newXmlDoc.DocumentElement.ChildNodes[1].InnerText + ".xml");
        string docFileName = Path.Combine(reportFolderPath, "XmlTemplate", newXmlDoc.DocumentElement.ChildNodes[1].InnerText + extension);
        string virtPath = PathProvider.UserRepGenVirtual(UserSession) + "\\" + @"XmlTemplate" + "\\" + newXmlDoc.DocumentElement.ChildNodes[1].InnerText + extension;
        // The template XML is saved beside the output before the transform runs.
        newXmlDoc.Save(xmlFile);
        var xslDoc = new XslTransform();
        xslDoc.Load(xsltFile);
        // The transform writes to the output path exactly as docFileName gives it.
        using var xmlTextWriter = new XmlTextWriter(docFileName, Encoding.Default);
        // The whole template document is the transform input, with no stylesheet arguments. Close
        // flushes the output before the file is attached or its path returned.
        xslDoc.Transform(newXmlDoc, null, xmlTextWriter);
        xmlTextWriter.Close();

        string fileName = newXmlDoc.DocumentElement.ChildNodes[3].InnerText + extension;
        // For an attachable document the generated file is stored against the document and the
        // physical path is returned. Otherwise only the virtual path and the display name go back.
        if (await documentGenerator.AttachableDocAsync(requestDto.identifier.linkList[0], requestDto.identifier.codeFile, requestDto.identifier.documentCode, commandArguments, connection, cancellationToken))
        {
            string path = docFileName;
            await documentGenerator.SaveGenerateFileAsync(commandArguments, path, fileName, requestDto.identifier.linkList[0], null, requestDto.identifier.codeFile, requestDto.identifier.documentCode, null, connection, cancellationToken);
            return Json(new { repGenFile = path });
        }

        // Collapses doubled backslashes and turns the rest into forward slashes so the client gets
        // a URL-style path, e.g. rep\\XmlTemplate\order.docx becomes rep/XmlTemplate/order.docx.
        virtPath = virtPath.Replace("\\\\", "\\").Replace("\\", "/");
        return Json(new { repGenFile = virtPath, fileName });
    }

    /// <summary>
    /// Attaches a file already in the user's report folder to a document. When linkList is empty,
    /// the attachable check and the save are both skipped, but the path check still runs and the
    /// result is still true.
    /// </summary>
    public async Task<ActionResult> AttachPrintFiles([FromBody] GZDocumentIdentifierDocumentationRequestDto requestDto, [FromServices] IImagesListProvider imagesListProvider, CancellationToken token)
    {
        var commandArguments = new CommandArguments(UserSession.DataSource);
        await using var connection = await DataProvider.GetOpenConnectionAsync(commandArguments.ConnectionSettings, token);
        var documentationGenerator = new DocumentationGenerator(m_settingsAdapter, m_gzXmlDocumentDataAdapter, imagesListProvider, m_htmlReportAdapter, Logger, m_gzPrimaryFilesAdapter, UserSession);
        // A non-attachable document returns false before the file name is examined.
        if (requestDto.identifier.linkList.Count != 0 && !await documentationGenerator.AttachableDocAsync(requestDto.identifier.linkList[0], requestDto.identifier.codeFile, requestDto.identifier.documentCode, commandArguments, connection, token))
        {
            return Json(false);
        }
        // The stored name is the file type name looked up by codeFile plus the extension of the
        // supplied file. For example, type name "Contract" and "tmp123.pdf" give "Contract.pdf".
        var extension = Path.GetExtension(requestDto.identifier.fileName);
        var repGenFolder = PathProvider.UserRepGenPhysical(UserSession, Logger);
        var phisPath = Path.Combine(repGenFolder, requestDto.identifier.fileName);
        // Rejects names such as ..\other\x.pdf that resolve outside the report folder once
        // combined with it.
        if (!IsInsideFolder(repGenFolder, phisPath))
            throw new SoftException("Неверное имя файла");
        string fileName = await documentationGenerator.GetFileTypeNameByCodeAsync(requestDto.identifier.codeFile, commandArguments, connection: connection, cancellationToken: token);
        if (requestDto.identifier.linkList.Count != 0)
            await documentationGenerator.SaveGenerateFileAsync(commandArguments, phisPath, fileName + extension, requestDto.identifier.linkList[0], null, requestDto.identifier.codeFile, requestDto.identifier.documentCode, null, connection, token);
        return Json(true);
    }

    /// <summary>
    /// Exports the search-document result for a link as an xlsx file in the user's report folder
    /// and returns ["PRINT", virtual path]. Any failure, including an unsupported Is223, is logged
    /// and returned as a JSON error string rather than an error response.
    /// </summary>
    public async Task<ActionResult> Searchdoc(CancellationToken cancellationToken, int Link, string ResultMethod,
        int Is223)
    {
        try
        {
            var arguments = new CommandArguments(UserSession.DataSource);
            
            var parameters = new DbParameter[]
            {
                DataProvider.CreateParameter(arguments.ConnectionSettings, "t_Link", Link),
                DataProvider.CreateParameter(arguments.ConnectionSettings, "t_ResultMethod", ResultMethod)
            };

            // Is223 picks the procedure variant. Values other than 0 and 1 throw, and the catch
            // below converts that into the error string.
            string sqLMethod = Is223 switch
            {
                0 => "GZW_GENERATE_SEARCH_DOC",
                1 => "GZW_GENERATE_SEARCH_DOC_223",
                _ => throw new ArgumentOutOfRangeException(nameof(Is223), Is223, null)
            };

            var reaDataSet = await DataProvider.ExecuteDataSetAsync(arguments.ConnectionSettings, null,
                CommandType.StoredProcedure, sqLMethod, 3, cancellationToken, parameters);
            // The procedure's second result table holds the rows, and the third holds one row
            // whose col_names value is a pipe-separated list of column titles.
            var dataTable = reaDataSet.Tables[1];
            var header = reaDataSet.Tables[2].Rows[0]["col_names"];

            // A GUID in the name keeps concurrent exports from colliding in the shared folder.
            string fileName = $"grid-{Guid.NewGuid()}.xlsx";
            string phisPath = PathProvider.UserRepGenPhysical(UserSession, Logger) + "\\" + fileName;
            string virtPath = PathProvider.UserRepGenVirtual(UserSession) + "\\" + fileName;

            var tableHeader = new ExportTable
            {
                Name = "Table",
                Title = "Table1",
                Columns = new List<ExportColumn>(),
            };

            // Titles map to data columns by position, so "Name|Sum" labels columns 0 and 1. More
            // titles than data columns throws IndexOutOfRangeException, caught below, and data
            // columns beyond the title count get no header entry.
            string[] arrayHdr = ((string)header).Split('|');

            for (int i = 0; i < arrayHdr.Length; i++)
            {
                tableHeader.Columns.Add(new ExportColumn
                {
                    Title = arrayHdr[i],
                    ColumnType = ExportColumnType.String,
                    Name = dataTable.Columns[i].ColumnName
                });
            }

            await using var s = new FileStream(phisPath, FileMode.OpenOrCreate);

            new XlsxTableGenerator().WriteTable(tableHeader, new DataTableWrapper(dataTable), s);

            return Json(new[]
            {
                "PRINT",
                virtPath
            });
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Ошибка вызова GZW_GENERATE_SEARCH_DOC");
            return Json("Ошибка вызова GZW_GENERATE_SEARCH_DOC");
        }
    }

    public async Task<ActionResult> CheckUseTemplateList([FromBody] GZDocumentCheckUseTemplateListRequestDto requestDto, CancellationToken cancellationToken)
    {
        var arguments = new CommandArguments(UserSession.DataSource);
        // Forwards link, code and documCode with the fixed value 2 and returns the adapter's
        // string unchanged as JSON.
        string procedureName = await m_gzXmlDocumentDataAdapter.GetTagFileAttachableAsync(requestDto.link, requestDto.code, requestDto.documCode, 2, arguments, cancellationToken: cancellationToken);
        return Json(procedureName);
    }

    public async Task<dynamic> CheckDocEditAnaliticState([FromBody] GZDocumentCheckDocEditAnaliticStateRequestDto requestDto, CancellationToken cancellationToken)
    {
        var arguments = new CommandArguments(UserSession.DataSource);
        return await m_gzXmlDocumentDataAdapter.CheckDocEditAnaliticStateAsync(requestDto.link, requestDto.doc, arguments, cancellationToken: cancellationToken);
    }

    public async Task<dynamic> ChangeAnalitCode([FromBody] GZDocumentChangeAnalitCodeRequestDto requestDto, CancellationToken cancellationToken)
    {
        // Any failure is rethrown as a plain Exception whose message combines objCode, links,
        // modeCode and the original message, so the caller can see which request failed.
        try
        {
            var arguments = new CommandArguments(UserSession.DataSource);
            return await m_gzXmlDocumentDataAdapter.ChangeAnalitycSignAsync(requestDto.links, requestDto.objCode, requestDto.modeCode, requestDto.comment, requestDto.rejectReason, arguments, m_htmlReportAdapter, cancellationToken: cancellationToken);
        }
        catch (Exception ex)
        {
            var message = $"Ошибка ChangeAnalitCode({requestDto.objCode},{requestDto.links},{requestDto.modeCode}) \r\n [{ex.Message}]";
            throw new Exception(message);
        }
    }

    public async Task<dynamic> GenerateDocumentationToWord([FromBody] GZDocumentIdentifierDocumentationRequestDto requestDto, [FromServices] IImagesListProvider imagesListProvider, CancellationToken cancellationToken)
    {
        // Leaves the whole generation to the generator's Generate method, passing only the data
        // source and the request.
        var documentGenerator = new DocumentationGenerator(m_settingsAdapter, m_gzXmlDocumentDataAdapter, imagesListProvider, m_htmlReportAdapter, Logger, m_gzPrimaryFilesAdapter, UserSession);
        return await documentGenerator.Generate(UserSession.DataSource, requestDto, cancellationToken);
    }

    /// <summary>
    /// Reads an uploaded Excel sheet into the identifier's document data and runs the bind adapter
    /// over it.
    /// </summary>
    public async Task<dynamic> BindDSSVXls([FromBody] GZDocumentBindDSSVXlsRequestDto requestDto, [FromServices] BindDSAdapter bindDsAdapter, CancellationToken cancellationToken)
    {
        if (requestDto.identifier == null)
            throw new ArgumentNullException(nameof(requestDto.identifier));

        // Values from AddInitParams are applied before DocCode and Mode are checked below.
        if (requestDto.AddInitParams != null)
            requestDto.identifier.Initialize(requestDto.AddInitParams);

        string uploadsFolder = PathProvider.GetCommonPhysicalToUploads();
        string path = Path.Combine(uploadsFolder, requestDto.uid, requestDto.filename);
        // FilterData is cast to DocumentFilterData, so any other filter type throws
        // InvalidCastException here.
        if (Utils.IsStringEmpty(((DocumentFilterData)requestDto.identifier.FilterData).DocCode))
            throw new SoftException("Неверный параметр вызова - не определен код документа");
        if (Utils.IsStringEmpty(requestDto.identifier.Mode))
            throw new SoftException("Неверный параметр вызова - не определен cMode");
        // The upload path is uploads/uid/filename, and both the containment check and the
        // existence check must pass.
        if (!IsInsideFolder(uploadsFolder, path) || !File.Exists(path))
            throw new SoftException("Отсутствует файл загрузки");

        // Null collections are created so the sheet can be added, while existing ones are kept and
        // appended to.
        requestDto.identifier.TempTableNames ??= new Dictionary<string, string>();
        requestDto.identifier.FilterData.TableSchema ??= new TableSchemaCollection();
        requestDto.identifier.FilterData.DocumentData ??= new DataSet();

        await using var stream = new FileStream(path, FileMode.Open);

        var xlsTable = XlsxTableGenerator.ToTable(stream);
        // Registers the sheet under "#XlsData". Dictionary.Add throws ArgumentException if that
        // key is already present.
        requestDto.identifier.TempTableNames.Add("#XlsData", "*");
        requestDto.identifier.FilterData.DocumentData.Tables.Add(xlsTable);

        // TableAliases receives the new table count, comma-separated from any existing aliases.
        // For example, "1" with one table already present becomes "1,2", and an empty value
        // becomes "1".
        if (!string.IsNullOrEmpty(requestDto.identifier.TableAliases))
            requestDto.identifier.TableAliases += ",";

        requestDto.identifier.TableAliases += requestDto.identifier.FilterData.DocumentData.Tables.Count.ToString();

        return await bindDsAdapter.LoadOutcomeAsync(new CommandArguments(UserSession.DataSource), requestDto.identifier, cancellationToken);
    }

    public async Task<dynamic> GetNewDate([FromBody] GZDocumentGetNewDateRequestDto requestDto, CancellationToken cancellationToken)
    {
        // Flag 3 answers 0 without calling the database.
        if (requestDto.flag == 3)
            return Json(0);

        var arguments = new CommandArguments(UserSession.DataSource);

        object res = await m_gzXmlDocumentDataAdapter.GetNewDateForOrderAsync(requestDto.date, requestDto.day, requestDto.flag, requestDto.flag2, requestDto.objectParameters, arguments, cancellationToken: cancellationToken);
        // A null from the adapter becomes an exception rather than an empty response.
        if (res == null) throw new Exception("Сервер не вернул данные [GetNewDate]");
        return res;
    }

    public async Task<dynamic> GetBetweenDays([FromBody] GZDocumentGetBetweenDaysRequestDto requestDto, CancellationToken cancellationToken)
    {
        var arguments = new CommandArguments(UserSession.DataSource);
        // Uses the same adapter method as GetNewDate, but without flag2 and without the flag-3
        // shortcut.
        object res = await m_gzXmlDocumentDataAdapter.GetNewDateForOrderAsync(requestDto.date, requestDto.day, requestDto.flag, objectParameters: requestDto.objectParameters, arguments: arguments, cancellationToken: cancellationToken);
        if (res == null) throw new Exception("Сервер не вернул данные [GetBetweenDays]");
        return res;
    }

    public async Task<dynamic> GetDaysWithoutWKND([FromBody] GZDocumentGetDaysWithoutWKNDRequestDto requestDto, CancellationToken cancellationToken = default)
    {
        var arguments = new CommandArguments(UserSession.DataSource);
        // Counts between two dates through GetWorkDaysBetweenAsync, and a null result also throws.
        object res = await m_gzXmlDocumentDataAdapter.GetWorkDaysBetweenAsync(requestDto.date1, requestDto.date2, requestDto.flag, objectParameters: requestDto.objectParameters, arguments: arguments, cancellationToken: cancellationToken);
        if (res == null) throw new Exception("Сервер не вернул данные [GetBetweenDays]");
        return res;
    }

    [Obsolete("Obsolete")]
    public string Encrypt([FromBody] GZDocumentEncryptParamsRequestDto requestDto)
    {
        // Both obsolete actions pass data and password straight to CryptoManager and return its
        // string.
        return CryptoManager.Encrypt(requestDto.data, requestDto.password);
    }

    [Obsolete("Obsolete")]
    public string Decrypt([FromBody] GZDocumentEncryptParamsRequestDto requestDto)
    {
        return CryptoManager.Decrypt(requestDto.data, requestDto.password);
    }

    /// <summary>
    /// Returns true only when path, after "." and ".." segments are resolved, lies under
    /// baseFolder. An empty baseFolder means the current directory.
    /// </summary>
    private static bool IsInsideFolder(string baseFolder, string path)
    {
        string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
        // The trailing separator stops a sibling such as C:\rep2\a from matching root C:\rep, and
        // the comparison ignores case.
        if (!root.EndsWith(Path.DirectorySeparatorChar) && !root.EndsWith(Path.AltDirectorySeparatorChar))
            root += Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

}
