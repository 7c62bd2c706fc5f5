/*
 * Prints report makets and handles clicks on system-field cells in an already printed report.
 * PrintReportMaket hashes and serializes the user's maket state and asks the print proxy for
 * templates. It then either returns the template table for the user to choose from, or starts a
 * long print through the print provider. PrintBySystemFieldElement restores the compressed
 * PrintResultOutputParams that session storage holds under the task id and finds the clicked book.
 * GetExecSqueryParams turns the clicked element into ExecSqueryParams. The result then either goes
 * to ExecSqueryMethodPrint for a squery print or to PrintDocMenu, which returns a DTO describing
 * the document to open.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Calculator;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers;
using Allabex.Core.WebNext.Services.Long;
using Allabex.Json;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.Reports.DomainObjects.ReportManager.Enums;
using Allabex.Reports.DomainObjects.ReportManager.Structures;
using Allabex.Reports.DomainObjects.ReportManager.TaskArguments;
using Allabex.Reports.DomainObjects.Report;
using Allabex.Reports.Core.Enums;
using Allabex.Services.Common;
using Allabex.Services.Common.SslPolicy;
using Allabex.Utilities;
using Allabex.WebNext.Reports.Dto;
using Allabex.WebNext.Reports.Dto.ReportMaket;
using Allabex.WebNext.Reports.Extensions;
using Allabex.WebNext.Reports.Utils;
using Allabex.Webservice.Client;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Reports.Providers;

public class PrintMaketProvider(
    IUserSessionAccessor userSessionAccessor,
    ISessionStorage sessionStorage,
    ILogger<PrintMaketProvider> logger,
    IServerCertificateValidator serverCertificateValidator,
    IProxy<PrintAdapter> printProxy,
    IPrintProvider printProvider,
    BusinessPeriodProvider businessPeriodProvider,
    ModelProvider<RegistrationModel> registrationModelProvider,
    PrintAdapter printAdapter,
    Func<ReportClassDataLocal> reportClassDataLocalFactory,
    ServiceHelper serviceHelper)
{
    /// <summary>
    /// Read from the accessor on every access; PrintBySystemFieldElement copies it into a local
    /// once so all its steps use the same session.
    /// </summary>
    private UserSession UserSession => userSessionAccessor.UserSession;

    public async Task<LongTaskInfo> PrintBySystemFieldElement(MenuItemElementDto element,
        ReportTask task,
        string bookId, bool polling = false,
        CancellationToken cancellationToken = default)
    {
        // Completed plus Canceled is the shared "nothing to do" result, returned for missing
        // session data, for EXEC_TASK elements and after any caught exception.
        LongTaskInfo defaultResult = new()
        {
            Completed = true,
            Canceled = true
        };

        try
        {
            UserSession userSession = UserSession;

            string taskId = task.ReportBaseParameters.TaskId.ToString();
            // The value is keyed by client id and task id; a missing or empty value means there is
            // no saved result to drill into, so the default result is returned.
            string previousDetalizationString = sessionStorage.Get<string>(userSession.ClientId, taskId);
            if (string.IsNullOrEmpty(previousDetalizationString))
            {
                return defaultResult;
            }

            PrintResultOutputParams printResultOutputParams =
                JsonUtils.DecompressDeserializeFromString<PrintResultOutputParams>(
                    previousDetalizationString);

            // Find yields null when no book has this RealFileName; the exception
            // GetExecSqueryParams then raises ends in the catch below.
            SimpleBook reportBook =
                printResultOutputParams.ResultReportBooksSimple.Find(book => book.RealFileName == bookId);

            (ExecSqueryParams exParams, SKCellConvert.Types.SystemFieldElement selectedElement) =
                GetExecSqueryParams(reportBook, element, task);

            // EXEC_TASK elements are not run from here and simply come back as canceled.
            if (exParams.Method == ExecSqueryParams.MethodEnum.EXEC_TASK)
            {
                return defaultResult;
            }

            if (exParams.Method == ExecSqueryParams.MethodEnum.SQUERY)
            {
                return await ExecSqueryMethodPrint(userSession, exParams, printResultOutputParams, task, polling,
                    cancellationToken);
            }

            // GetExecSqueryParams only produces EXEC_TASK, SQUERY or PRINT_DOC, so reaching this
            // line means PRINT_DOC.
            return await PrintDocMenu(selectedElement, exParams, cancellationToken);
        }
        catch (Exception ex)
        {
            // Any failure, including bad sheet, row, cell or item indexes, is logged here and the
            // caller gets the default canceled result.
            logger.LogError(ex, "Ошибка при печати с расшифровкой");
        }

        return defaultResult;
    }


    /// <summary>
    /// The steps run in a fixed order: hash the state, serialize it, look up templates, stop if the
    /// user must choose, gather multi-data params, prepare the template, then start the long print.
    /// </summary>
    public async Task<LongTaskInfo> PrintReportMaket(MaketSettingsOutcome outcome,
        string objCode,
        List<DataSet> datasets = null,
        bool? preview = null,
        bool isList = false,
        List<VariousDbItem> variousDbItems = null,
        bool polling = false,
        List<string> docLinks = null,
        int? linkTemplate = null,
        CancellationToken cancellationToken = default)
    {
        UserSession user = UserSession;

        int? variantLink = null;
        ReportObjectUser xmlState = outcome.ReportObjectUser;
        // The hash is set before PrepareUserXML serializes xmlState, so the serialization sees the
        // value recomputed from the current state and structure.
        xmlState.Variant.Hash = ReportUtils2.CalcHashMaket(xmlState, outcome.ReportObjectStruct, true);
        if (!xmlState.Variant.Link.IsNullOrEmpty())
        {
            // Link is text; it is converted only when non-empty, otherwise variantLink stays null
            // in the template request.
            variantLink = xmlState.Variant.Link.ConvertToInt();
        }

        string xml = ReportUtils.PrepareUserXML(xmlState, true);
        if (xmlState.Variant.MaketMode is 1 or 2)
        {
            // For MaketMode 1 or 2 everything before the first "<nastrs>" tag is dropped; if the
            // tag is missing, IndexOf returns -1 and the range throws.
            xml = xml[xml.IndexOf("<nastrs>", StringComparison.Ordinal)..];
        }

        PrintOutcome printOutcome = await printProxy.ExecuteAsync(a => a.GetNameShablonsAsync(new ShablonNameArgs
        {
            ObjCode = objCode,
            Shablon = xmlState.Variant.AltReport,
            Title = xmlState.Variant.Name,
            IsReport = true,
            ReportVariantLink = variantLink,
            ReportXml = xml,
            UseReportXml = true
        }, cancellationToken), cancellationToken);

        // When SelectTemplates reports that the user must pick a template, the template table is
        // returned as the result and nothing is printed.
        bool userSelectRequired = printOutcome.SelectTemplates(linkTemplate);

        if (userSelectRequired)
        {
            LongTaskInfo resultTaskInfo = new LongTaskInfo()
            {
                Result = printOutcome.DataTemplate,
                Completed = true
            };
            return resultTaskInfo;
        }

        // The maket outcome is wrapped in a ReportOutcome because the helper takes that type.
        List<PrintMultiDataParam> printMultiDataParams = await VariousDbHelper.GetMultiDataParams(
            registrationModelProvider, variousDbItems, user.ConnectionSettings,
            new ReportOutcome { MaketSettingsOutcome = outcome }, printOutcome, serviceHelper,
            serverCertificateValidator);

        printAdapter.PrepareTemplate(printOutcome);

        BusinessPeriodOutcome businessPeriod = await businessPeriodProvider.GetBusinessPeriodAsync(cancellationToken);


        SerializableStringDictionary dict = new SerializableStringDictionary();
        if (isList)
        {
            dict.Add("cParams", $"@dDate1 ='{businessPeriod.BeginDate:yyyyMMdd}',@dDate2 ='{businessPeriod.CurrentDate:yyyyMMdd}'");
        }

        // The possibly trimmed XML from above replaces whatever ReportXml the proxy returned.
        printOutcome.ReportXml = xml;

        if (preview is not null)
        {
            // A null preview keeps the viewer chosen by the template; true maps to Native and
            // false to FineReader.
            printOutcome.TaskArguments.ReportBaseParameters.Viewer = preview.Value ? Viewer.Native : Viewer.FineReader;
        }

        // An empty or null datasets list is sent as null Data; the variant's ParentName fills the
        // argument that the other LongPrint calls fill with a title or variant name.
        LongTaskInfo taskInfo = await printProvider.LongPrint(new PrintServiceParam(PrintTypeEnum.PRINT,
            user.DataSource)
        {
            Data = (datasets is { Count: > 0 }) ? datasets : null,
            PrintOutcome = printOutcome,
            MultiDataParams = printMultiDataParams,
            BusinessPeriod = businessPeriod,
            DocLinks = docLinks,
        }, xmlState.Variant.ParentName, polling, cancellationToken);
        return taskInfo;
    }

    /// <summary>
    /// Only PrintDocMenuItem values 0 to 4 produce a MaketPrintDocMenuDto; any other value gives a
    /// completed, canceled result.
    /// </summary>
    private async Task<LongTaskInfo> PrintDocMenu(SKCellConvert.Types.SystemFieldElement selectedElement,
        ExecSqueryParams exParams,
        CancellationToken cancellationToken)
    {
        if ((int)selectedElement.PrintDocMenuItem is >= 0 and <= 4)
        {
            if (string.IsNullOrEmpty(exParams.DocCode))
            {
                // Without a document code, the server resolves LinkDoc: the returned Code becomes
                // ObjectLink, replacing any "obj" group value, and Message becomes DocCode.
                QueryResult result =
                    await printProxy.ExecuteAsync(a => a.GetDocLinkObjectAsync(exParams.LinkDoc, cancellationToken),
                        cancellationToken);
                exParams.ObjectLink = result.Code.ToString();
                exParams.DocCode = result.Message;
            }

            // The group values are copied into a serializable dictionary for the DTO; when there
            // are none, ObjDictionary stays null.
            SerializableStringDictionary dictionary = null;
            if (exParams.GroupValues is { Count: > 0 })
            {
                dictionary = new SerializableStringDictionary();
                foreach (KeyValuePair<string, string> groupValue in exParams.GroupValues)
                {
                    dictionary.Add(groupValue.Key, groupValue.Value);
                }
            }

            return new LongTaskInfo
            {
                Completed = true,
                Result = new MaketPrintDocMenuDto
                {
                    Link = exParams.LinkDoc,
                    Code = exParams.DocCode,
                    ObjLink = exParams.ObjectLink,
                    ObjDictionary = dictionary,
                    PrintDocMenu = selectedElement.PrintDocMenuItem
                }
            };
        }

        return new LongTaskInfo { Completed = true, Canceled = true };
    }

    /// <summary>
    /// Maps the clicked sheet, row and column to the cell's system field id, then finds the
    /// SystemFields key with that id and loads its detail XML. It parses the XML into elements and
    /// picks one by ItemIndex. ExecSqueryParams is then built from that element, the task's base
    /// parameters and the clicked row's group and cell values.
    /// </summary>
    private Tuple<ExecSqueryParams, SKCellConvert.Types.SystemFieldElement> GetExecSqueryParams(SimpleBook book,
        MenuItemElementDto element, ReportTask task)
    {
        int? sysFieldId = book.Pages[element.Sheet].Rows[element.Row].Cells[element.Col].SystemFieldId;
        // When no system field has this id, FirstOrDefault gives a default pair whose Key is null.
        string key = book.SystemFields.FirstOrDefault(x => x.Value == sysFieldId).Key;

        // A key with no detail entry yields empty XML text, which later affects how
        // ExecSqueryMethodPrint prints.
        string detailXmlText = book.DetalizationDict.TryGetValue(key, out string value) ? value : string.Empty;

        List<SKCellConvert.Types.SystemFieldElement> systemFieldElements =
            ReportXHelper.GetSystemFieldElements(detailXmlText);
        // ItemIndex indexes the parsed list directly, so an index past its end throws and is
        // handled by the caller's catch.
        SKCellConvert.Types.SystemFieldElement selectedElement = systemFieldElements[element.ItemIndex];
        selectedElement.DetailXmlText = detailXmlText;
        selectedElement.ColumnIndex = element.Col;
        selectedElement.RowIndex = element.Row;
        selectedElement.SheetIndex = element.Sheet;

        ReportClassDataLocal task_ReportSQLite = task.ReportSqlite;
        Dictionary<string, string> bookNastrVariables = book.NastrVariables;
        int? svodReportLink = task.ReportBaseParameters.SvodReportLink;
        int? reportVariantLink = task.ReportBaseParameters.VariantLink;
        string objCode = task.ReportBaseParameters.DocumentCode;
        string squeryCode = task.ReportBaseParameters.ReportCode;

        // Only a case-insensitive "EXEC_TASK" gives EXEC_TASK here; every other method name starts
        // as SQUERY.
        ExecSqueryParams exParams = new ExecSqueryParams
        {
            DetailXmlText = selectedElement.DetailXmlText,
            Method = selectedElement.Method.Equals("EXEC_TASK", StringComparison.CurrentCultureIgnoreCase)
                ? ExecSqueryParams.MethodEnum.EXEC_TASK
                : ExecSqueryParams.MethodEnum.SQUERY,
            SvodReportLink = svodReportLink,
            ReportVariantLink = reportVariantLink
        };

        // These three names, matched ignoring case, so "open_doc" counts, override the method to
        // PRINT_DOC and carry the menu item through.
        if (new[] { "PRINT_DOC", "PRINT_DOC_OBJCODE", "OPEN_DOC" }
            .Any(x => x.Equals(selectedElement.Method, StringComparison.OrdinalIgnoreCase)))
        {
            exParams.Method = ExecSqueryParams.MethodEnum.PRINT_DOC;
            exParams.PrintDocMenuItem = selectedElement.PrintDocMenuItem;
        }

        int by = selectedElement.RowIndex;
        int ct = selectedElement.ColumnIndex;
        // 14.05.2019: так как нужно выбрать строку где обработано свёрнуто-развёрнутое, 
        //                          то если у нас в кеше сквери уже загружен - нужно сбросить его перед выборкой
        task_ReportSQLite ??= reportClassDataLocalFactory();
        // The factory-made instance only fills the local variable; the task's own ReportSqlite is
        // left unchanged.
        task_ReportSQLite.ResetSelectRowReader();
        SimpleRow item = book.Pages[selectedElement.SheetIndex].Rows[by];

        exParams.Nastr = bookNastrVariables;
        // Group values start from the row's group fields as strings, or an empty dictionary; cell
        // values are written over them below, so a cell value wins over a group value with the
        // same key.
        exParams.GroupValues = item.GroupFieldValues != null
            ? new DataVariables(item.GroupFieldValues.ToDictionary(x => x.Key, x => x.Value)).GetStringDictionary()
            : new Dictionary<string, string>();
        if (item.Cells.TryGetValue(ct, out SimpleCell cell) && cell?.CellFieldValues != null)
        {
            foreach (string cellTitle in cell.CellFieldValues.Keys)
            {
                exParams.GroupValues[cellTitle] = cell.CellFieldValues.GetStringValue(cellTitle);
            }
        }

        // 16.06.2018: Так как теперь передаём только код задачи, 
        //                       то получается информацию о объекте отчёта и вариации 
        //                       будем брать из параметров задачи пришедших с рабочего места
        exParams.ObjCode = objCode;
        exParams.CurrentSqueryCode = squeryCode;
        exParams.SqueryCode = selectedElement.SqueryCode;
        exParams.AddNastr = selectedElement.AddNastr;
        exParams.AddGroup = selectedElement.AddGroup;
        // AddValues is set only when non-empty; its "obj_code" entry becomes DocCode, and it wins
        // over ObjCodeField because that is consulted only while DocCode is still empty.
        if (selectedElement.AddValueDict is { Count: > 0 })
        {
            exParams.AddValues = selectedElement.AddValueDict;
            if (exParams.AddValues.TryGetValue("obj_code", out string addObjCode))
            {
                exParams.DocCode = addObjCode;
            }
        }

        // When a LinkField is named, the row must carry that group value; otherwise an exception
        // naming the row index and the field stops the drill-down.
        if (selectedElement.LinkField != null)
        {
            if (exParams.GroupValues.TryGetValue(selectedElement.LinkField, out string linkDoc))
            {
                exParams.LinkDoc = linkDoc;
                // The "obj" group value, when present, becomes ObjectLink; PrintDocMenu may later
                // overwrite it.
                if (exParams.GroupValues.TryGetValue("obj", out string obj))
                {
                    exParams.ObjectLink = obj;
                }

                if (string.IsNullOrEmpty(exParams.DocCode))
                {
                    if (!string.IsNullOrEmpty(selectedElement.ObjCodeField) &&
                        exParams.GroupValues.TryGetValue(selectedElement.ObjCodeField, out string docCode))
                    {
                        exParams.DocCode = docCode;
                    }
                }
            }
            else
                throw new Exception(
                    $"На {by} строке отчёта нет необходимого поля группировки '{selectedElement.LinkField}'");
        }

        return Tuple.Create(exParams, selectedElement);
    }

    /// <summary>
    /// Base-parameter codes from the task take priority over the codes in exParams; the report XML
    /// comes from the "xml" entry of Nastr when there is one.
    /// </summary>
    private async Task<LongTaskInfo> ExecSqueryMethodPrint(
        UserSession userSession,
        ExecSqueryParams exParams,
        PrintResultOutputParams printResultOutputParams,
        ReportTask task,
        bool polling = false,
        CancellationToken cancellationToken = default)
    {
        ShablonNameArgs shablonNameArgs = new ShablonNameArgs
        {
            ObjCode = task.ReportBaseParameters.ObjectCode ?? exParams.ObjCode,
            SqueryCode = task.ReportBaseParameters.SqueryCode ?? exParams.SqueryCode,
            ExecSqueryParams = exParams,
            IsReport = true,
            CreateTemplateOnly = false,
            Format = ReportManagerFormatOverwriteSettings.OverwriteSqueryFormat,
            UserId = userSession.Id,
            ReportVariantLink = exParams.ReportVariantLink,
            SvodReportLink = exParams.SvodReportLink,
            ReportXml = exParams.Nastr != null && exParams.Nastr.TryGetValue("xml", out string xmlValue) ? xmlValue : null,
            UseReportXml = userSession.ProjectClass.UseReportXml
        };

        PrintOutcome printOutcome = await printProxy.ExecuteAsync(
            a => a.GetNameShablonsAsync(shablonNameArgs, cancellationToken), cancellationToken);

        printAdapter.PrepareTemplate(printOutcome);

        // The viewer is forced to Native whatever the template set.
        printOutcome.TaskArguments.ReportBaseParameters.Viewer = Viewer.Native;
        PrintServiceParam param = new PrintServiceParam(PrintTypeEnum.PRINT, userSession.DataSource)
        {
            UserId = userSession.Id,
            ExecSqueryParams = exParams,
            PrintOutcome = printOutcome,
            VariousDBMode = DocumentReportEnum.VariousDBMode.None,
            SvodReportLink = printOutcome.SvodReportLink,
            BusinessPeriod = await businessPeriodProvider.GetBusinessPeriodAsync(cancellationToken)
        };

        // Any non-empty detail XML switches the print to FULLREPORT.
        if (!string.IsNullOrEmpty(exParams.DetailXmlText))
        {
            param.PrintType = PrintTypeEnum.FULLREPORT;
        }

        // The three LongPrint calls differ only in MultiDataParams. Stored params are attached
        // only when the detail XML is null or contains expand value="row", and the saved result
        // has them. Empty text "" is not null and lacks the marker, so it prints without them.
        if (exParams.DetailXmlText != null && !exParams.DetailXmlText.Contains("expand value=\"row\""))
        {
            return await printProvider.LongPrint(param, printOutcome.TaskArguments.ReportBaseParameters.VariantName,
                polling, cancellationToken);
        }

        if (printResultOutputParams.MultiDataParams == null)
        {
            return await printProvider.LongPrint(param, printOutcome.TaskArguments.ReportBaseParameters.VariantName,
                polling, cancellationToken);
        }

        param.MultiDataParams = printResultOutputParams.MultiDataParams;
        return await printProvider.LongPrint(param, printOutcome.TaskArguments.ReportBaseParameters.VariantName,
            polling, cancellationToken);
    }
}
