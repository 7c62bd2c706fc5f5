/*
 * Builds Excel reports of BPMN routes. Each export first fetches an Excel template through the
 * BPMN proxy, then hands it to a generator created by the injected factory.
 * ExportReportToExcelAsync sends a table that the request already holds. ExportToExcelAsync
 * rebuilds the route and loads its router data. It then flattens the route into stage rows:
 * GetNextTask walks the connections from each start point and fills an analytic router with next
 * stages and their conditions, and AddAction, AddActionInterm and FillNextStep turn each stage
 * state into rows. The fields hold state for one export call, and the order of steps matters. The
 * replacement maps must be filled before the walk, because AddCondition reads them. The walk must
 * finish before any rows are written, because FillNextStep reads the router.
 */
using System.Text;
using Allabex.Archiver;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataSet.Table;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.ReportGenerator.Base.BpmnReport;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.SKCellConvert;
using Allabex.Utilities;
using Allabex.WebNext.Reports.Dto.BPMNReport;
using Allabex.WebNext.Reports.Utils;

using System.Data;
using Allabex.Core;
using Allabex.Core.WebNext.Models;

using System.Collections.Generic;
using Allabex.Core.DomainObjects.BPMS;

namespace Allabex.WebNext.Reports.Models;
public class BpmnReportModel : BaseModel
{
    /// <summary>
    /// Proxy used for both remote calls in this class: loading the Excel template by name and
    /// loading router data by numeric link.
    /// </summary>
    private readonly IProxy<BPMNAdapter> m_bpmnProxy;
    /// <summary>
    /// Creates a report generator bound to one template DataSet; GenerateAsync calls it once per
    /// export.
    /// </summary>
    private readonly Func<DataSet, BpmnReportGenerator> m_bpmnReportGeneratorFactory;
    /// <summary>
    /// Maps obj_code to (status_code_out to list of status_code), built from the request's route
    /// conditions; AddCondition uses it to swap a state code for the first code listed under an
    /// element on the walked path.
    /// </summary>
    private Dictionary<string, Dictionary<string, List<string>>> m_dictReplace;
    /// <summary>
    /// Status code to status name, taken from the same route conditions; only the first name seen
    /// for a code is kept.
    /// </summary>
    private Dictionary<string, string> m_dictReplaceName;
    /// <summary>
    /// Stages gathered by the connection walk in GetNextTask; FillNextStep finds a stage here by
    /// element code and reads the next stages of its actions.
    /// </summary>
    private BPMNAnaliticRouter m_analiticRouter;
    /// <summary>
    /// Keyed "sourceCode#recipCode" for every connection; the value holds the source element, the
    /// recipient element and the connection, in that order, and callers split the key on '#'.
    /// </summary>
    private Dictionary<string, object[]> m_dictPair;
    /// <summary>
    /// Element types at which the walk opens a stage or ends a path segment; other types (such as
    /// gateways) are passed through and only extend the path string.
    /// </summary>
    private List<BPMNElementType> m_listEndPoints;
    /// <summary>
    /// Codes of elements whose code contains "StartRouter" or "Ev_Interm_Bound_"; each one is a
    /// root of the connection walk.
    /// </summary>
    private List<string> m_listStartPoints;
    /// <summary>
    /// For each element code, the merged conditions of its outgoing connections; elements whose
    /// merge comes out empty are removed, so a missing key means no conditions.
    /// </summary>
    private Dictionary<string, BPMNActionCondition> m_conditions;
    /// <summary>
    /// Lists of two or more "+ condition" lines stored under keys "mckey_N", where N is the
    /// dictionary's count at insertion. The dictionary is not cleared between calls, so numbering
    /// continues across exports made on the same instance.
    /// </summary>
    private readonly Dictionary<string, List<string>> m_multiConditions = new();

    public BpmnReportModel(BaseModelDeps deps, Func<DataSet, BpmnReportGenerator> bpmnReportGeneratorFactory, IProxy<BPMNAdapter> bpmnProxy) : base(deps)
    {
        m_bpmnProxy = bpmnProxy;
        m_bpmnReportGeneratorFactory = bpmnReportGeneratorFactory;
    }

    /// <summary>
    /// Exports a table prepared by the caller. The first table is copied and extended with a
    /// "color" column. Column headers come from the request's column map, and the PNG picture is
    /// decoded from base64, so malformed base64 makes Convert throw before generation starts.
    /// </summary>
    public async Task<(GenerateStatusEnum resultCode, List<string> files, string error)> ExportReportToExcelAsync(BPMNReportExportRequestDto requestDto,
        string templateName,
        string sessionId,
        CancellationToken cancellationToken = default)
    {
        var filePath = GetFilePath(requestDto.objCode, sessionId);

        // Copy keeps the request's own table unchanged when the extra column is added; the request
        // must carry at least one table.
        var dataTable = requestDto.excelData.Data.Tables[0].Copy();
        // GetGrafDataTable skips this column by name, so it gets no header row.
        dataTable.Columns.Add("color");

        var dtGraf = GetGrafDataTable(dataTable.Columns, requestDto.columns);

        // Throws when the template cannot be loaded, before any report work is done.
        var template = await GetTemplateAsync(templateName, cancellationToken);

        var bpmnData = new BPMNDataList
        {
            DataList = new List<BPMNData>(1)
            {
                new()
                {
                    Data = dataTable,
                    Title = requestDto.reportName,
                    SubTitle = requestDto.reportPeriod,
                    Image = Convert.FromBase64String(requestDto.pngBase64)
                }
            },

            TreeData = dtGraf,
            File = requestDto.reportName + "_%N.xls"
        };

        // Only the template's DataSet is passed on; the outcome wrapper is dropped here.
        return await GenerateAsync(template.Data, bpmnData, filePath, cancellationToken);
    }

    /// <summary>
    /// Exports a route description: the route is rebuilt from the request, router data is loaded by
    /// the route's link, and the stage table is built. The fixed template "BpmnReport.xlt" is then
    /// filled, with header variables taken from the route info.
    /// </summary>
    public async Task<(GenerateStatusEnum resultCode, List<string> files, string error)> ExportToExcelAsync(BpmnReportExportListRequestDto requestDto,
        string sessionId,
        CancellationToken cancellationToken = default)
    {
        // RouterInfo supplies both the code used in the output file name and the link used to load
        // router data.
        var route = BpmnHelper.GetRoute(requestDto.RouteInfo, requestDto.RouteData);
        var code = route.RouterInfo.Code;
        var filePath = GetFilePath(code, sessionId);

        var infoByRouter = await GetInfoByRouterAsync(route.RouterInfo.Link, cancellationToken);

        // Also resets the replacement maps and runs the connection walk, so the shared fields
        // reflect this route only after this call.
        var dataTable = GetRouteInfoDataTable(route, infoByRouter, requestDto.RouteData.Conditions);

        var template = await GetTemplateAsync("BpmnReport.xlt", cancellationToken);

        var bpmnData = new BPMNDataList
        {
            DataList = new List<BPMNData>(1)
            {
                new()
                {
                    Data = dataTable,
                    Image = Convert.FromBase64String(requestDto.PngBase64)
                }
            },
            Variables = GetHeader(route.RouterInfo)
        };

        return await GenerateAsync(template.Data, bpmnData, filePath, cancellationToken);
    }

    /// <summary>
    /// Writes the rows for one element's state rows. For each state row, one row is built per
    /// action_stat group in noActionInfo, and a row is added only when ActionTable has actions of
    /// that group for the state. The last row built for the state then serves as the template for
    /// FillNextStep's next-step rows, and it is added itself when no group matched, so each state
    /// yields at least one row. Order is incremented on the local copy, and the caller's counter
    /// does not change.
    /// </summary>
    private void AddAction(BPMNElement element, BPMNElement elementParent, DataTable dtProperty, int section, int order, Dictionary<string, string> dictNextSteps,
        string nextPref, string nextTitle,
        string perf,
        string performers,
        List<string> indexActionNames = null)
    {
        // The keys are placed inside an SQL-style "in (...)" filter on action_stat, so the key
        // "4,2" matches either value; each value is the caption shown above that group's action
        // list.
        var noActionInfo = new Dictionary<string, string>
        {
            ["8"] = "Выполнение данного действия доступно только для документов, для которых выполняются следующие условия:",
            ["4,2"] = "При отправке документов по маршруту выполняется:",
            ["1"] = "Документ переводится далее по маршруту при выполнении следующих условий:",
            ["16"] = "В случае успешного продвижения по маршруту документ переводится:",
        };
        // An element with a null or empty StateTable produces no rows at all.
        if (element.StateTable?.Rows.Count > 0)
        {
            // One view is reused for every state and group; only RowFilter changes, and the sort
            // puts higher action_stat values first in each list.
            var dataView = new DataView(element.ActionTable) { Sort = "action_stat desc" };
            // Nested elements take the stage number and title of their parent task, so they print
            // under the parent's stage heading.
            var stageOrder = elementParent == null ? element.ElementProperty.Order : elementParent.ElementProperty.Order;

            // A start event gets an empty stage name in the table, because the null is replaced by
            // "" below.
            var stageName = element.BPMNElementType != BPMNElementType.StartEvent
                ? $"Этап {stageOrder}. {(elementParent == null ? element.Title : elementParent.Title)}"
                : null;
            // Performer caption, e.g. label "Исполнители:" and perf "A, B" give "Исполнители: A,
            // B"; no performers leaves the cell empty.
            var stagePerf = string.IsNullOrEmpty(perf) ? null : $"{performers} {perf}";

            // When the caller passes a list, the same list numbers the statuses of a task and of
            // its nested elements. For example, a task with states "A" and "B" gets orders 0 and
            // 1, and a nested element whose status is "A" reuses 0.
            indexActionNames ??= new List<string>();

            foreach (DataRow stateRow in element.StateTable.Rows)
            {
                DataRow dataRowAction = null;
                var isActionAdded = false;

                var actionOrder = 1;
                // Per state row, the caption order restarts at 1; for nested elements the state's
                // own caption takes 1, so the first matched group gets 2.
                foreach (var noActionKey in noActionInfo.Keys)
                {
                    // A fresh row is built for every group even if it is later discarded, and
                    // Order advances each time, so Order values can have gaps.
                    dataRowAction = dtProperty.NewRow();
                    dataRowAction["Order"] = order++;
                    dataRowAction["Section"] = section;

                    dataRowAction["StageNameOrder"] = stageOrder;
                    dataRowAction["StageName"] = stageName ?? "";
                    dataRowAction["StageNote"] = element.Note;
                    dataRowAction["StagePerformers"] = stagePerf ?? "";

                    if (elementParent == null)
                    {
                        // The action name falls back to status_name when status_action_name is
                        // empty.
                        var actionName = string.IsNullOrEmpty(stateRow["status_action_name"].ToString())
                            ? stateRow["status_name"].ToString()
                            : stateRow["status_action_name"].ToString();


                        if (!indexActionNames.Contains(actionName))
                        {
                            indexActionNames.Add(actionName);
                        }
                        dataRowAction["StageStatusOrder"] = indexActionNames.IndexOf(actionName);
                        dataRowAction["StageStatus"] = $"Действие \"{actionName}\"";

                    }
                    else
                    {
                        // For nested elements the plain status name is used, and the row shows it
                        // in brackets after the element title.
                        var actionName = stateRow["status_name"].ToString();
                        if (!indexActionNames.Contains(actionName))
                        {
                            indexActionNames.Add(actionName);
                        }
                        dataRowAction["StageStatusOrder"] = indexActionNames.IndexOf(actionName);

                        dataRowAction["StageStatus"] = $"{element.Title} ({actionName})";

                        var actionTitle = string.Empty;
                        // Rule name and variable joined and trimmed, e.g. "sum>" and "100" give
                        // "sum> 100"; when both are empty the status name is shown instead.
                        var actionName2 = $"{stateRow["rule_name"]} {stateRow["rule_var"]}".Trim();
                        if (string.IsNullOrEmpty(actionName2))
                        {
                            actionName2 = actionName;
                        }
                        // Only catch and boundary event types get a caption; the other listed
                        // types and any unlisted type leave the caption empty.
                        switch (element.BPMNElementType)
                        {
                            case BPMNElementType.EscalationIntermediateCatchEvent:
                                actionTitle = "Документ автоматически переводится далее по маршруту при выполнении следующего условия:";
                                break;
                            case BPMNElementType.TimerIntermediateCatchEvent:
                                actionTitle = "Документ автоматически переводится далее по маршруту по истечении установленного времени с момента поступления на этап:";
                                break;
                            case BPMNElementType.MessageIntermediateCatchEvent:
                                actionTitle = "Документ автоматически переводится далее по маршруту при получении сообщения:";
                                break;
                            case BPMNElementType.SignalIntermediateCatchEvent:
                                actionTitle = "Документ автоматически переводится далее по маршруту при получении сигнала:";
                                break;
                            case BPMNElementType.BoundaryEscalationEvent:
                                actionTitle = "Документ автоматически начинает движение по маршруту по дополнительной ветке при выполнении следующего условия:";
                                break;
                            case BPMNElementType.BoundaryTimerEvent:
                                actionTitle = "Документ автоматически начинает движение по маршруту по дополнительной ветке по расписанию:";
                                break;
                            case BPMNElementType.BoundaryMessageEvent:
                                actionTitle = "Документ автоматически начинает движение по маршруту по дополнительной ветке при получении сообщения:";
                                break;
                            case BPMNElementType.BoundarySignalEvent:
                                actionTitle = "Документ автоматически начинает движение по маршруту по дополнительной ветке при получении сигнала:";
                                break;
                            case BPMNElementType.IntermediateThrowEscalationEvent:
                                break;
                            case BPMNElementType.IntermediateMessageThrowEvent:
                                break;
                            case BPMNElementType.IntermediateThrowSignalEvent:
                                break;
                            case BPMNElementType.EscalationStartEvent:
                                break;
                            case BPMNElementType.MessageStartEvent:
                                break;
                            case BPMNElementType.SignalStartEvent:
                                break;
                        }

                        dataRowAction["StageActionTitleOrder"] = actionOrder++;
                        dataRowAction["StageActionTitle"] = actionTitle;
                        dataRowAction["StageAction"] = actionName2 ?? "";
                    }


                    dataRowAction["StageNextStepTitle"] = nextTitle;
                    dataRowAction["StageNextStepPref"] = nextPref;
                    // Looks up the element's next step by code prefix; an empty string is stored
                    // when nothing matches.
                    dataRowAction["StageNextStep"] = GetNextStep(dictNextSteps, element.Code, null) ?? "";

                    // The status code is quoted as text while the group key is inserted unquoted,
                    // e.g. status "s1" and key "4,2" give "status_code = 's1' and action_stat in
                    // (4,2)".
                    dataView.RowFilter = $"status_code = '{stateRow["status_code"]}' and action_stat in ({noActionKey})";
                    if (dataView.Count > 0)
                    {
                        isActionAdded = true;
                        var sb = new StringBuilder();
                        foreach (DataRowView rowView in dataView)
                        {
                            // Each action becomes one "— name" line; the trailing line break is
                            // trimmed below so the cell ends on the last action.
                            sb.AppendLine($"— {rowView["action_name"]}");
                        }

                        // Stores the group key itself, e.g. "4,2", so the template can tell the
                        // groups apart.
                        dataRowAction["StageActionStat"] = noActionKey;
                        dataRowAction["StageActionTitleOrder"] = actionOrder++;
                        dataRowAction["StageActionTitle"] = noActionInfo[noActionKey];
                        dataRowAction["StageAction"] = sb.ToString().TrimEnd(Environment.NewLine.ToCharArray());

                        dtProperty.Rows.Add(dataRowAction);
                    }
                }

                // Non-null for every state row, because noActionInfo always has entries; it holds
                // the row built for the last group.
                if (dataRowAction != null)
                {
                    // Next-step rows copy every value of this row, so the last group's caption and
                    // action text appear in them as well.
                    FillNextStep(dtProperty, dataRowAction, element.Code, stateRow["status_code"].ToString());
                    if (!isActionAdded)
                    {
                        dtProperty.Rows.Add(dataRowAction);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Records one connection's conditions under a stage. Conditions of the connection are prefixed
    /// "+", and conditions that the source has on other outgoing connections but not on this one
    /// are added as "- ". Two or more "+" lines are stored once in m_multiConditions and referenced
    /// by their key. The state code is then replaced when an element earlier on the path has a
    /// replacement entry for it.
    /// </summary>
    private void AddCondition(BPMNAnaliticStage stage, BPMNConnection connection, string path, BPMNElement recip = null)
    {
        var connCond = new Dictionary<string, List<string>>();
        // Falls back to an empty map when the source has no gathered conditions, so no "- " lines
        // are produced.
        if (m_conditions.TryGetValue(connection.Source, out var value))
        {
            connCond = value.Conditions;
        }

        // all: true keeps states that have no rule text, so each state code of the connection
        // becomes a next stage.
        var condition = GetConditions(connection, true);
        if (condition != null)
        {
            if (condition.Conditions.Count != 0)
            {
                foreach (var stateCode in condition.Conditions.Keys)
                {
                    var conds = new List<string>();
                    // Empty entries are dropped before prefixing; e.g. ["x", "", "y"] gives ["+
                    // x", "+ y"], which then goes to a shared key.
                    var tempList = condition.Conditions[stateCode].Where(s => !string.IsNullOrEmpty(s)).Select(s => $"+ {s}").ToList();
                    if (tempList.Count > 1)
                    {
                        // With three entries already stored, this list is saved under "mckey_3",
                        // and only that key goes into the stage's conditions.
                        var key = $"mckey_{m_multiConditions.Count}";
                        m_multiConditions[key] = tempList;
                        conds.AddRange(new List<string> { key });
                    }
                    else
                    {
                        conds.AddRange(tempList);
                    }
                    if (connCond.TryGetValue(stateCode, out var tempRecipCond))
                    {
                        // The difference is taken against the unfiltered list of this connection,
                        // e.g. source conditions {a, b} and connection {a} add "- b".
                        var except = tempRecipCond.Except(condition.Conditions[stateCode]).ToList();
                        if (except.Count != 0)
                            conds.AddRange(except.Select(s => $"- {s}"));
                    }

                    // Completed is set only when the recipient is an end-point element; the walk
                    // later removes next stages that never reached one.
                    var nextStage = new BPMNNextStage(stateCode, recip?.Title)
                    {
                        Path = path,
                        Conditions = conds,
                        RecipCode = connection.Recip,
                        SourceCode = connection.Source,
                        Completed = recip != null
                    };

                    var reStateCode = stateCode;
                    var stateName = condition.Names[stateCode];

                    // Path nodes are searched from the second-to-last back to the first. For
                    // example, "S/G/T" checks "G" and then "S", and the first node whose
                    // replacement map holds this state code wins.
                    if (!String.IsNullOrEmpty(path))
                    {
                        var add = false;
                        var pathNodes = path.Split('/');
                        for (int i = pathNodes.Length - 2; i >= 0; i--)
                        {
                            var currentState = pathNodes[i];
                            if (m_dictReplace.TryGetValue(currentState, out var value1))
                            {
                                foreach (var key in value1.Keys.Where(s => s == stateCode))
                                {
                                    // The first listed replacement code is used; its name is
                                    // always in m_dictReplaceName, because both maps are filled
                                    // from the same route rows.
                                    reStateCode = value1[key].First();
                                    stateName = m_dictReplaceName[reStateCode];
                                    nextStage.Code = reStateCode;
                                    add = true;
                                    break;
                                }
                            }
                            if (add)
                                break;
                        }
                    }
                    stage.Add(reStateCode, stateName, nextStage);
                }
            }
            else
            {
                // A connection without state rows is recorded only when it reaches an end-point
                // element.
                if (recip != null)
                {
                    stage.Add(connection.Source, connection.Recip, path, recip.Title);
                }
            }
        }
        else
        {
            // No conditions at all: the plain source-to-recipient step is recorded, with a null
            // title when the recipient is not an end point.
            stage.Add(connection.Source, connection.Recip, path, recip?.Title);
        }
    }

    /// <summary>
    /// Writes a single row for an event nested under a task. Only the first state row is used; with
    /// no state rows, the element title serves as the status. Timer events show their delay or
    /// schedule in place of the rule text. The row is added after FillNextStep has added any
    /// next-step rows copied from it.
    /// </summary>
    private void AddActionInterm(BPMNElement element, BPMNElement elementParent, DataTable dtProperty, int section, int order,
                                                string nextPref, string nextTitle,
                                                string perf,
                                                string performers,
                                                List<string> indexActionNames = null)
    {

        // Same stage numbering as AddAction, so nested rows share the parent's stage heading and
        // number.
        var stageOrder = elementParent == null ? element.ElementProperty.Order : elementParent.ElementProperty.Order;

        var stageName = element.BPMNElementType != BPMNElementType.StartEvent
            ? $"Этап {stageOrder}. {(elementParent == null ? element.Title : elementParent.Title)}"
            : null;
        var stagePerf = string.IsNullOrEmpty(perf) ? null : $"{performers} {perf}";

        indexActionNames ??= new List<string>();

        var dataRowAction = dtProperty.NewRow();
        dataRowAction["Order"] = order;
        dataRowAction["Section"] = section;

        dataRowAction["StageNameOrder"] = stageOrder;
        dataRowAction["StageName"] = stageName ?? "";
        dataRowAction["StageNote"] = element.Note;
        dataRowAction["StagePerformers"] = stagePerf ?? "";

        string actionName;
        var actionName2 = string.Empty;
        var actionCode = string.Empty;
        if (element.StateTable.Rows.Count > 0)
        {
            // Only the first state row counts, and its status code is what FillNextStep looks up,
            // unless a timer case below replaces it.
            var row = element.StateTable.Rows[0];
            actionCode = row["status_code"].ToString();
            actionName = row["status_name"].ToString();
            actionName2 = $"{row["rule_name"]} {row["rule_var"]}".Trim();
            dataRowAction["StageStatus"] = $"{element.Title} ({actionName})";
        }
        else
        {
            actionName = element.Title;
            dataRowAction["StageStatus"] = element.Title ?? "";
        }
        // Shares the status numbering with the parent task when the caller passes its list.
        if (!indexActionNames.Contains(actionName))
        {
            indexActionNames.Add(actionName);
        }
        dataRowAction["StageStatusOrder"] = indexActionNames.IndexOf(actionName);
        if (string.IsNullOrEmpty(actionName2))
        {
            actionName2 = actionName;
        }
        var actionTitle = string.Empty;
        switch (element.BPMNElementType)
        {
            case BPMNElementType.EscalationIntermediateCatchEvent:
                actionTitle = "Документ автоматически переводится далее по маршруту при выполнении следующего условия:";
                break;
            case BPMNElementType.TimerIntermediateCatchEvent:
                // For timers the next-step lookup uses the element code instead of a status code.
                actionCode = element.Code;
                actionTitle = "Документ автоматически переводится далее по маршруту по истечении установленного времени с момента поступления на этап:";
                if (element.TimerSchedule.Rows.Count > 0)
                {
                    var timer = element.TimerSchedule.Rows[0];
                    // delay_type 0 shows days only, e.g. "3 д. (...)"; 1 adds hours and minutes;
                    // any other value keeps the rule text or status name.
                    switch (Allabex.Utilities.Utils.ConvertToInt(timer["delay_type"]))
                    {
                        case 0:
                            actionName2 = $"{timer["delay_day"]} д. ({timer["cdelay_type"]})";
                            break;

                        case 1:
                            actionName2 = $"{timer["delay_day"]} д. {timer["delay_hour"]} ч. {timer["delay_minute"]} мин. ({timer["cdelay_type"]})";
                            break;
                    }
                }

                break;
            case BPMNElementType.MessageIntermediateCatchEvent:
                actionTitle = "Документ автоматически переводится далее по маршруту при получении сообщения:";
                break;
            case BPMNElementType.SignalIntermediateCatchEvent:
                actionTitle = "Документ автоматически переводится далее по маршруту при получении сигнала:";
                break;
            case BPMNElementType.BoundaryEscalationEvent:
                actionTitle = "Документ автоматически начинает движение по маршруту по дополнительной ветке при выполнении следующего условия:";
                break;
            case BPMNElementType.BoundaryTimerEvent:
                // Boundary timers also look up next steps by the element code.
                actionCode = element.Code;
                actionTitle = "Документ автоматически начинает движение по маршруту по дополнительной ветке по расписанию:";
                if (element.TimerSchedule.Rows.Count > 0)
                {
                    var timer = element.TimerSchedule.Rows[0];
                    // Only type_schedule 2 replaces the action text with sched_name; other
                    // schedule types keep the rule text.
                    switch (Allabex.Utilities.Utils.ConvertToInt(timer["type_schedule"]))
                    {
                        case 2:
                            actionName2 = $"{timer["sched_name"]}";
                            break;
                    }
                }

                break;
            case BPMNElementType.BoundaryMessageEvent:
                actionTitle = "Документ автоматически начинает движение по маршруту по дополнительной ветке при получении сообщения:";
                break;
            case BPMNElementType.BoundarySignalEvent:
                actionTitle = "Документ автоматически начинает движение по маршруту по дополнительной ветке при получении сигнала:";
                break;
            case BPMNElementType.IntermediateThrowEscalationEvent:
                break;
            case BPMNElementType.IntermediateMessageThrowEvent:
                break;
            case BPMNElementType.IntermediateThrowSignalEvent:
                break;
            case BPMNElementType.EscalationStartEvent:
                break;
            case BPMNElementType.MessageStartEvent:
                break;
            case BPMNElementType.SignalStartEvent:
                break;
        }


        dataRowAction["StageNextStepPref"] = nextPref;
        dataRowAction["StageNextStepTitle"] = nextTitle;

        // A nested row has exactly one caption, so its caption order is fixed at 1 and its group
        // stat at 0.
        dataRowAction["StageActionTitleOrder"] = 1;
        dataRowAction["StageActionTitle"] = actionTitle;
        dataRowAction["StageAction"] = actionName2 ?? "";
        dataRowAction["StageActionStat"] = 0;
        FillNextStep(dtProperty, dataRowAction, element.Code, actionCode);

        dtProperty.Rows.Add(dataRowAction);
    }

    /// <summary>
    /// Loads a named Excel template through the proxy and throws when nothing comes back or the
    /// result has no tables.
    /// </summary>
    private async Task<RelationalOutcome> GetTemplateAsync(string templateName, CancellationToken cancellationToken)
    {
        var dsTemplate = await m_bpmnProxy.ExecuteAsync(a => a.GetTemplateAsync(templateName, cancellationToken), cancellationToken).ConfigureAwait(false);

        if (dsTemplate == null || dsTemplate.Data.Tables.Count == 0)
        {
            throw new Exception("Не удалось найти шаблон Excel");
        }

        return dsTemplate;
    }

    /// <summary>
    /// Converts the link with ConvertToInt and returns the outcome's DataSet, whose tables GetDocs
    /// reads by index.
    /// </summary>
    private async Task<DataSet> GetInfoByRouterAsync(string link, CancellationToken cancellationToken)
    {
        var ds = await m_bpmnProxy.ExecuteAsync(a => a.GetInfoByRouterAsync(Allabex.Utilities.Utils.ConvertToInt(link), cancellationToken), cancellationToken).ConfigureAwait(false);
        return ds.Data;
    }

    /// <summary>
    /// Runs the generator for one export as Excel output, using a report task built with an empty
    /// Guid. A generator is created per call from the template. When the generator reports
    /// cancellation, the file list is replaced by null while the status and error are passed
    /// through.
    /// </summary>
    private async Task<(GenerateStatusEnum resultCode, List<string> files, string error)> GenerateAsync(DataSet template, BPMNDataList data,
        string filePath, CancellationToken cancellationToken)
    {
        var reportTask = new ReportTask(Guid.Empty);
        reportTask.ReportBaseParameters.ReportFormat = ReportFormatEnum.Excel;

        var generator = m_bpmnReportGeneratorFactory(template);
        var (resultCode, files, error) = await generator.GenerateAsync(data, reportTask, filePath, cancellationToken);

        return resultCode == GenerateStatusEnum.GENERATE_STATUS_CANCELED ? (resultCode, null, error) : (resultCode, files, error);
    }

    /// <summary>
    /// Builds the flat table the BPMN template reads, one row per printed line. Elements are
    /// grouped under their parent task by PairCode, the document list and replacement maps are
    /// prepared, and the connection walk runs. StartEvent and Task elements then write their rows,
    /// and nested elements follow their task.
    /// </summary>
    private DataTable GetRouteInfoDataTable(BPMNRoute route, DataSet docData, List<Dictionary<string, object>> dsRoute)
    {
        var dt = new DataTable();
        dt.Columns.Add("Order", typeof(int));
        dt.Columns.Add("Section", typeof(int));

        dt.Columns.Add("StageNameOrder", typeof(int));
        dt.Columns.Add("StageName", typeof(string));
        dt.Columns.Add("StageNote", typeof(string));
        dt.Columns.Add("StagePerformers", typeof(string));

        dt.Columns.Add("StageStatusOrder", typeof(int));
        dt.Columns.Add("StageStatus", typeof(string));

        dt.Columns.Add("StageActionTitleOrder", typeof(int));
        dt.Columns.Add("StageActionTitle", typeof(string));
        dt.Columns.Add("StageActionStat", typeof(string));
        dt.Columns.Add("StageAction", typeof(string));

        dt.Columns.Add("StageNextStepTitle", typeof(string));
        dt.Columns.Add("StageNextStepPref", typeof(string));
        dt.Columns.Add("StageNextStep", typeof(string));

        dt.Columns.Add("StageDocName", typeof(string));
        dt.Columns.Add("StageDocNote", typeof(string));

        dt.Columns.Add("DocName", typeof(string));
        dt.Columns.Add("DocNote", typeof(string));
        dt.Columns.Add("DocPerformers", typeof(string));

        dt.Columns.Add("AutoStart", typeof(string));
        dt.Columns.Add("ShowStageTable", typeof(int));

        // Passed to every row as the next-step prefix.
        var next = string.Empty;
        var order = 1;
        var subElements = new Dictionary<string, List<BPMNElement>>();
        foreach (var element in route.Elements)
        {
            var pairCode = element.ElementProperty.PairCode;
            // Elements without a PairCode, or paired to a "PointCondOR" element, are not nested
            // under a task.
            if (string.IsNullOrEmpty(pairCode) || pairCode.StartsWith("PointCondOR"))
                continue;

            if (subElements.TryGetValue(pairCode, out var value))
            {
                value.Add(element);
            }
            else
            {
                subElements[pairCode] = new List<BPMNElement>(1) { element };
            }
        }

        // Reads documents from table 1 and performers from table 3 of the router data.
        var (docs, autoStart) = GetDocs(docData);

        //заполнение для замены
        m_dictReplace = new();
        m_dictReplaceName = new();
        // Each entry must have obj_code, status_code_out, status_code and status_name. For
        // example, rows (E1, out1, s1) and (E1, out1, s2) give m_dictReplace["E1"]["out1"] = [s1,
        // s2].
        if (dsRoute != null)
        {
            foreach (var dictRow in dsRoute)
            {
                var objCode = dictRow["obj_code"].ToString();
                var stateCodeOut = dictRow["status_code_out"].ToString();
                var stateCode = dictRow["status_code"].ToString();
                var stateName = dictRow["status_name"].ToString();

                if (!m_dictReplaceName.ContainsKey(stateCode))
                {
                    m_dictReplaceName[stateCode] = stateName;
                }

                if (m_dictReplace.TryGetValue(objCode, out var value))
                {
                    if (value.TryGetValue(stateCodeOut, out var valueList))
                    {
                        valueList.Add(stateCode);
                    }
                    else
                    {
                        value[stateCodeOut] = new List<string>() { stateCode };
                    }
                }
                else
                {
                    m_dictReplace[objCode] = new()
                    {
                        [stateCodeOut] = new List<string>() { stateCode }
                    };
                }
            }
        }

        var dictNextSteps = GetNextTask(route);//заполнение для следующих шагов
        // Only StartEvent and Task elements write rows here; nested events are written from their
        // task, and other types show only as next steps.
        foreach (var actionElement in route.Elements)
        {
            switch (actionElement.BPMNElementType)
            {
                case BPMNElementType.StartEvent:
                    {
                        // Division names joined by ", ", e.g. "A" and "B" build "A, B, ", and
                        // TrimEnd then Trim(',') leave "A, B"; a null PerformerTable leaves perf
                        // null.
                        var perf =
                            actionElement.PerformerTable?.Rows.Cast<DataRow>().Aggregate(string.Empty, (current, row) => current + $"{row["division_name"]}, ")
                                .TrimEnd().Trim(',');
                        // Document rows and the auto-start note use section 1, and the start
                        // event's own state rows use section 2.
                        var section = 1;
                        if (docs != null)
                        {
                            foreach (var doc in docs)
                            {
                                var row = dt.NewRow();
                                row["Order"] = order++;
                                row["Section"] = section;

                                row["StageDocName"] = "Постановка документа на маршрут";
                                row["StageDocNote"] = string.IsNullOrEmpty(actionElement.Note)
                                    ? "Постановка на маршрут доступна пользователям из следующих подразделений:"
                                    : actionElement.Note;
                                // Name, note and performers in the order GetDocs builds them; the
                                // note slot is null there.
                                row["DocName"] = doc[0];
                                row["DocNote"] = doc[1];
                                row["DocPerformers"] = doc[2];

                                row["StageNextStepTitle"] = "В случае успешного продвижения по маршруту документ переводится:";
                                row["StageNextStepPref"] = next;
                                row["StageNextStep"] = GetNextStep(dictNextSteps, actionElement.Code, null) ?? "";

                                dt.Rows.Add(row);
                            }
                        }

                        // A single footnote row is added when any document has auto_start set to
                        // "1".
                        if (autoStart)
                        {
                            var row = dt.NewRow();
                            row["Order"] = order++;
                            row["Section"] = section;
                            row["StageDocName"] = "Постановка документов на маршрут";
                            row["AutoStart"] =
                                "* Постановка документов на маршрут осуществляется автоматически при сохранении новых документов";

                            dt.Rows.Add(row);
                        }

                        AddAction(actionElement, null, dt, 2, order, dictNextSteps,
                            next, "В случае успешного продвижения по маршруту документ переводится:",
                            perf, "Исполнители:"
                        );
                        break;
                    }
                case BPMNElementType.Task:
                    {
                        var section = 2;

                        // One list per task, shared with its nested elements, so their status
                        // orders continue the task's numbering.
                        var indexActionNames = new List<string>();
                        var perf =
                            actionElement.PerformerTable?.Rows.Cast<DataRow>().Aggregate(string.Empty, (current, row) => current + $"{row["division_name"]}, ")
                                .TrimEnd().Trim(',');
                        AddAction(actionElement, null, dt, section, order, dictNextSteps,
                            next, "В случае успешного продвижения по маршруту документ переводится:",
                            perf, "Исполнители:",
                            indexActionNames
                        );

                        // Nested elements are those whose PairCode equals this task's code.
                        if (subElements.TryGetValue(actionElement.Code, out var elements))
                        {
                            foreach (var element in elements)
                            {
                                AddActionInterm(element, actionElement, dt, section, order,
                                                next, "В случае успешного продвижения по маршруту документ переводится:",
                                                perf, "Исполнители:",
                                    indexActionNames);
                            }
                        }

                        break;
                    }
            }
        }

        return dt;
    }

    /// <summary>
    /// Prepares the walk state from the route: connection pairs, per-element conditions, start
    /// points and end-point types. It then walks from each start point into a new analytic router
    /// and removes next stages that never reached an end-point element. ToDictionary throws on
    /// duplicate element or connection codes, and a connection naming an unknown element throws on
    /// lookup.
    /// </summary>
    private Dictionary<string, string> GetNextTask(BPMNRoute route)
    {
        var dictElement = route.Elements.ToDictionary(el => el.Code);
        var dictConnection = route.Connections.ToDictionary(el => el.Code);

        var dictTasks = new Dictionary<string, string>();
        m_dictPair = new();
        foreach (var key in dictConnection.Keys)
        {
            var elSource = dictElement[dictConnection[key].Source];
            var elRecip = dictElement[dictConnection[key].Recip];
            // e.g. source "A" and recipient "B" give the key "A#B".
            var pairKey = $"{dictConnection[key].Source}#{dictConnection[key].Recip}";
            m_dictPair[pairKey] = new object[] { elSource, elRecip, dictConnection[key] };
        }


        // Reset before the loop, because GetConditions without all reads this map for the source
        // of each connection.
        m_conditions = new();

        m_listStartPoints = new();
        foreach (var element in route.Elements)
        {
            // Code substrings, not element types, decide which elements start a walk.
            if (element.Code.Contains("StartRouter") || element.Code.Contains("Ev_Interm_Bound_"))
            {
                m_listStartPoints.Add(element.Code);
            }
            m_conditions[element.Code] = new();
            // All connections leaving this element; each one's non-null conditions are merged into
            // the element's entry.
            var connections = route.Connections.Where(x => x.Source == element.Code).ToList();
            foreach (var additionalConditions in connections.Select(connection => GetConditions(connection))
                         .Where(additionalConditions => additionalConditions != null))
            {
                m_conditions[element.Code].Add(additionalConditions);
            }

            // Dropping empty entries lets later lookups treat the element as having no conditions.
            if (m_conditions[element.Code].Conditions.Count == 0)
            {
                m_conditions.Remove(element.Code);
            }
        }
        m_listEndPoints = new()
        {
            BPMNElementType.StartEvent,
            BPMNElementType.Task,
            BPMNElementType.EndEvent,
            BPMNElementType.IntermediateThrowSignalEvent,
            BPMNElementType.SignalStartEvent,
            BPMNElementType.Inclusive,
            BPMNElementType.AddTask,
            BPMNElementType.AddInclusive,
            BPMNElementType.OutIncClosure,
            BPMNElementType.IntermediateThrowMessageEvent,
            BPMNElementType.EscalationIntermediateCatchEvent,
            BPMNElementType.TimerIntermediateCatchEvent,
            BPMNElementType.MessageIntermediateCatchEvent,
            BPMNElementType.SignalIntermediateCatchEvent,
            BPMNElementType.BoundaryEscalationEvent,
            BPMNElementType.BoundaryTimerEvent,
            BPMNElementType.BoundaryMessageEvent,
            BPMNElementType.BoundarySignalEvent
        };
        // A new router per route, so stages from an earlier export do not remain.
        m_analiticRouter = new BPMNAnaliticRouter(string.Empty, string.Empty);
        foreach (var stage in m_listStartPoints)
            GetNextTask(null, stage, stage);

        foreach (var elStage in m_analiticRouter.Stages)
        {
            foreach (var action in elStage.Actions)
            {
                // Iterates a snapshot array, because Remove on the live collection inside its own
                // foreach would throw.
                var sss = action.NextStages.ToArray();
                foreach (var nextStage in sss)
                {
                    if (!nextStage.Completed)
                    {
                        action.NextStages.Remove(nextStage);
                    }
                }
            }
        }

        return dictTasks;
    }

    /// <summary>
    /// Recursive walk over the connections leaving taskCode. When the source is an end-point
    /// element, its own stage is opened at most once per call, and the walk skips it when the
    /// router already has it. When only the recipient is an end point, the step is recorded in the
    /// inherited stage and the walk continues from the recipient as a new root unless it is an
    /// EndEvent or already a stage. Otherwise the path simply grows. For example, end point S to
    /// gateway G to end point T records path "S/G/T" under stage S.
    /// </summary>
    private void GetNextTask(BPMNAnaliticStage stage, string taskCode, string taskCodeSum)
    {
        var queryRows = m_dictPair.Where(x => x.Key.Split('#')[0] == taskCode).ToList();
        BPMNAnaliticStage ownStage = null;

        foreach (var row in queryRows)
        {
            var elS = (BPMNElement)row.Value[0];
            var elR = (BPMNElement)row.Value[1];

            // The path passed to AddCondition always ends with the recipient's code.
            var taskCodeNew = $"{taskCodeSum}/{elR.Code}";
            var connection = (BPMNConnection)row.Value[2];
            if (m_listEndPoints.Contains(elS.BPMNElementType))
            {
                if (ownStage == null)
                {
                    // Check prevents a stage from being built twice, which also stops the walk
                    // from looping back through an element that already has a stage.
                    if (m_analiticRouter.Check(elS.Code))
                    {
                        continue;
                    }

                    ownStage = new BPMNAnaliticStage(elS.Code, elS.Title);
                    m_analiticRouter.Stages.Add(ownStage);
                }
                stage = ownStage;
                AddCondition(stage, connection, taskCodeNew, m_listEndPoints.Contains(elR.BPMNElementType) ? elR : null);
                // The path restarts at the recipient when it is an end point; otherwise it keeps
                // growing through gateways.
                GetNextTask(stage, elR.Code, m_listEndPoints.Contains(elR.BPMNElementType) ? elR.Code : taskCodeNew);
            }
            else if (m_listEndPoints.Contains(elR.BPMNElementType))
            {
                AddCondition(stage, connection, taskCodeNew, elR);

                if (!m_analiticRouter.Check(elR.Code) && elR.BPMNElementType != BPMNElementType.EndEvent)
                    GetNextTask(stage, elR.Code, elR.Code);
            }
            else
            {
                AddCondition(stage, connection, taskCodeNew);
                GetNextTask(stage, elR.Code, taskCodeNew);
            }
        }
    }

    /// <summary>
    /// Collects state conditions for a connection from one of three sources, in this order. The
    /// first is the connection's own state rows. The second, for sources with a gateway or boundary
    /// prefix, is the source element's state table. The third, unless all is set, is a copy of the
    /// source's merged entry in m_conditions. The result is null when none of them applies.
    /// </summary>
    private BPMNActionCondition GetConditions(BPMNConnection connection, bool all = false)
    {
        if (connection.StateConnTable?.Rows?.Count > 0)
        {
            var result = new BPMNActionCondition();

            for (var x = 0; x < connection.StateConnTable.Rows.Count; x++)
            {
                var row = connection.StateConnTable.Rows[x];

                var stateCode = row["status_code"].ToString();
                var stateName = row["status_name"].ToString();
                var cond = row["rule_name"].ToString();
                var condVar = row["rule_var"].ToString();
                // Not trimmed here, e.g. rule "X" with an empty variable gives "X ", while an
                // empty rule gives null.
                string actionName = $"{cond} {condVar}";
                if (string.IsNullOrEmpty(cond))
                    actionName = null;
                if (string.IsNullOrEmpty(stateName))
                {
                    // A "PointCondOR" row with no status name borrows the first state of the
                    // connection entering that gateway.
                    if (connection.Source.StartsWith("PointCondOR"))//извлекаем инфу из предыдущего условия, если этот пустой
                    {
                        // FirstOrDefault on the dictionary yields a pair with a null Key when no
                        // connection enters the gateway.
                        var outerPair = m_dictPair.FirstOrDefault(x => x.Key.Split('#')[1] == connection.Source);
                        if (outerPair.Key != null)
                        {
                            var outerTaskCode = outerPair.Key.Split('#')[0];
                            BPMNActionCondition outerConnCond = null;
                            var key = $"{outerTaskCode}#{connection.Source}";
                            if (m_dictPair.TryGetValue(key, out var o))
                            {
                                // all: true so that states without rule text are still found on
                                // the entering connection.
                                outerConnCond = GetConditions((BPMNConnection)o[2], true);
                            }
                            if (outerConnCond != null && outerConnCond.Conditions.Count != 0)
                            {
                                stateCode = outerConnCond.Conditions.First().Key;
                                stateName = outerConnCond.Names[stateCode];
                                result.Add(stateCode, stateName, actionName);
                            }
                        }
                    }
                }
                else
                {
                    // A row with a status name but no rule is kept only when all is set.
                    if (!string.IsNullOrEmpty(actionName) || all)
                        result.Add(stateCode, stateName, actionName);
                }
            }

            return result;
        }

        // Used only when the connection has no state rows; the source element's own states then
        // become the conditions.
        if ((connection.Source.StartsWith("PointRouter") || connection.Source.StartsWith("PointCondAND") || connection.Source.StartsWith("PointCondOR") || connection.Source.StartsWith("Ev_Interm_Bound_")))
        {
            var key = $"{connection.Source}#{connection.Recip}";
            if (m_dictPair.TryGetValue(key, out object[] value))
            {
                var s = (BPMNElement)value[0];
                if (s.StateTable.Rows.Count > 0)
                {
                    var result = new BPMNActionCondition();
                    foreach (DataRow row in s.StateTable.Rows)
                    {
                        var stateCode = row["status_code"].ToString();
                        // The incoming-action state is skipped here; FillNextStep also blanks the
                        // next step for this code.
                        if (stateCode == "sys_incoming_action")
                            continue;
                        var stateName = row["status_name"].ToString();
                        string cond = $"{row["rule_name"]} {row["rule_var"]}".Trim();
                        if (string.IsNullOrEmpty(cond))
                            cond = null;
                        result.Add(stateCode, stateName, cond);
                    }

                    return result;
                }
            }
        }

        // The fallback returns a copy, so callers can change the result without touching
        // m_conditions.
        if (!all && m_conditions.TryGetValue(connection.Source, out var condition))
        {
            var result = new BPMNActionCondition();
            CollectionUtils.AddRange(result.Conditions, condition.Conditions);
            CollectionUtils.AddRange(result.Names, condition.Names);
            return result;
        }

        return null;
    }

    /// <summary>
    /// Adds rows that list where a state leads next, each one a copy of the given row. Stages are
    /// grouped by their code, and the numbered prefix restarts per group. A stage with conditions
    /// gives one numbered block of rows, one row per condition, and a shared "mckey_" entry gives
    /// one block per stored alternative. A stage without conditions gives one blank row, but only
    /// when the group has no numbered block yet.
    /// </summary>
    private void FillNextStep(DataTable dtProperty, DataRow row, string elementCode, string actionCode)
    {
        // Rows for the incoming-action state keep no next-step caption and prefix, and no extra
        // rows are added.
        if (actionCode == "sys_incoming_action")
        {
            if (row != null)
            {
                row["StageNextStepTitle"] = null;
                row["StageNextStepPref"] = null;
            }

            return;
        }

        var stage = m_analiticRouter.Stages.Find(x => x.Code == elementCode);
        var action = stage?.GetAction(actionCode);

        // No stage for the element, or no action for the code, means no next-step rows are added.
        if (action == null)
            return;

        var code = new Dictionary<string, List<BPMNNextStage>>();

        // Next stages whose code equals their recipient code are left out.
        foreach (var step in action.NextStages.Where(stage => stage.Code != stage.RecipCode))
        {
            if (code.TryGetValue(step.Code, out var value))
            {
                value.Add(step);
            }
            else
            {
                code[step.Code] = new List<BPMNNextStage>(1) { step };
            }
        }

        foreach (var c in code.Keys)
        {
            var cnt = 0;
            foreach (var nextStage in code[c])
            {
                if (nextStage.Conditions.Count != 0)
                {
                    // e.g. conditions ["mckey_0", "- z"] with m_multiConditions["mckey_0"] = ["+
                    // a", "+ b"] give rows (1, "+ a"), (1, "- z"), (2, "+ b"), (2, "- z").
                    var mc = nextStage.Conditions.Where(s => s.StartsWith("mckey_")).ToList();
                    if (mc.Count != 0)
                    {
                        foreach (var s in mc)
                        {
                            foreach (var nextCond in m_multiConditions[s])
                            {
                                cnt++;
                                foreach (var cond in nextStage.Conditions)
                                {
                                    var newRow = dtProperty.NewRow();
                                    // Copying ItemArray carries every stage column of the template
                                    // row into the new row before the next-step cells are
                                    // overwritten.
                                    newRow.ItemArray = row.ItemArray;

                                    newRow["StageNextStepTitle"] = nextStage.Name;
                                    newRow["StageNextStepPref"] = cnt;
                                    newRow["StageNextStep"] = cond == s ? nextCond : cond;
                                    newRow["ShowStageTable"] = 1;

                                    dtProperty.Rows.Add(newRow);
                                }
                            }
                        }
                    }
                    else
                    {
                        cnt++;
                        foreach (var cond in nextStage.Conditions)
                        {
                            var newRow = dtProperty.NewRow();
                            newRow.ItemArray = row.ItemArray;

                            newRow["StageNextStepTitle"] = nextStage.Name;
                            newRow["StageNextStepPref"] = cnt;
                            newRow["StageNextStep"] = cond;
                            newRow["ShowStageTable"] = 1;

                            dtProperty.Rows.Add(newRow);
                        }
                    }
                }
                else
                {
                    // Skipped once a numbered block exists for this code; otherwise added with
                    // prefix 0 and a single space as its text.
                    if (cnt > 0)
                        continue;

                    var newRow = dtProperty.NewRow();
                    newRow.ItemArray = row.ItemArray;

                    newRow["StageNextStepTitle"] = nextStage.Name;
                    newRow["StageNextStepPref"] = cnt;
                    newRow["StageNextStep"] = " ";
                    newRow["ShowStageTable"] = 1;

                    dtProperty.Rows.Add(newRow);
                }

            }
        }

    }

    private static DataTable GetGrafDataTable(DataColumnCollection dtColumns, Dictionary<string, string> columns)
    {
        var dtGraf = new DataTable();
        dtGraf.Columns.Add("graf");
        dtGraf.Columns.Add("graf_n");
        dtGraf.Columns.Add("format");

        foreach (DataColumn dataColumn in dtColumns)
        {
            var colName = dataColumn.ColumnName;
            if (colName == "color" || !columns.ContainsKey(colName))
                continue;
            dtGraf.Rows.Add(dataColumn.ColumnName, columns[colName] + "@Ш/" + 18 + "/", "@");
        }

        return dtGraf;
    }

    /// <summary>
    /// Returns the value of the first key that starts with "taskCode#childCode". With a null
    /// childCode, the trailing '#' is trimmed, so "T1#" becomes the prefix "T1". When no key
    /// matches, the result is an empty string.
    /// </summary>
    private static string GetNextStep(Dictionary<string, string> dict, string taskCode, string childCode)
    {
        foreach (var key in dict.Keys.Where(key => key.StartsWith((taskCode + "#" + childCode).TrimEnd('#'))))
        {
            return dict[key];
        }

        return string.Empty;
    }

    /// <summary>
    /// The output name is "BPMN-Report_" plus the code plus ".xlt", placed under the session's
    /// unload folder by PathProvider.
    /// </summary>
    private static string GetFilePath(string code, string sessionId)
    {
        var fileName = "BPMN-Report_" + code + ".xlt";
        var path = PathProvider.EodUnloadFilePathPhis(sessionId, fileName);
        return path;
    }

    /// <summary>
    /// Reads documents from table 1 and performers from table 3, matched by link_up. The result is
    /// null with no auto-start when table 1 is empty. Rows with an empty link are skipped. A
    /// document with auto_start "1" gets "*" added to its name and sets the flag.
    /// </summary>
    private static (List<string[]> docs, bool autoStart) GetDocs(DataSet ds)
    {
        bool autoStart = false;
        if (ds.Tables[1].Rows.Count <= 0)
        {
            return (null, autoStart);
        }

        var result = new List<string[]>();
        foreach (DataRow row in ds.Tables[1].Rows)
        {
            var link = row["link"].ToString();
            if (string.IsNullOrEmpty(link))
                continue;
            // The link value goes unquoted into the filter, so it must be valid as a literal
            // there, e.g. a number; divisions are joined and trimmed as "A, B".
            var perf = ds.Tables[3].Select($"link_up = {row["link"]}")
                .Aggregate(string.Empty, (current, row2) => current + $"{row2["division_n"]}, ")
                .TrimEnd().Trim(',');
            string t;
            if (row["auto_start"].ToString() == "1")
            {
                autoStart = true;
                t = "*";
            }
            else
            {
                t = "";
            }
            // Name, a null note slot and performers; the start-event rows read these by position.
            result.Add(new string[3] { row["document_n"]?.ToString() + t, null, $"{perf}" });
        }

        return (result, autoStart);
    }

    /// <summary>
    /// Header variables for the route template, e.g. Day 2, Hour 4 and Minute 30 give RouteDuration
    /// "2/4/30 (дни/часы/минуты)".
    /// </summary>
    private static Dictionary<string, object> GetHeader(BPMNRouteInfo routeInfo)
    {
        var header = new Dictionary<string, object>
        {
            {"RouteCode", routeInfo.Code},
            {"RouteName", routeInfo.Name},
            {"RouteSName", routeInfo.SName},
            {"RouteNote", routeInfo.Note},
            {"Completed", "Завершено"},
            {"RouteDuration", $"{routeInfo.Day}/{routeInfo.Hour}/{routeInfo.Minute} (дни/часы/минуты)"}
        };

        return header;
    }
}
