/*
 * Exposes widget endpoints that pass each request on to WidgetAdapter or DesktopTreeAdapter.
 * Settings come from DesktopTreeAdapter, injected per action, only after model validation passes.
 * Report lists and report data return the first table of the adapter's result, or an empty
 * DataTable when there is none, so the client always gets a table. Outcome works use only the link
 * of the posted widget query, and filter removal returns an empty HtmlResult once the adapter
 * finishes.
 */
using Allabex.Core.Collections;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.WebNext.GZ.Models.Adapters;
using Microsoft.AspNetCore.Mvc;
using Allabex.Core.DomainObjects.Adapters.Desktop;

namespace Allabex.WebNext.GZ.Controllers;

public class GzWidgetController : BaseController
{
    private readonly WidgetAdapter widgetAdapter;

    public GzWidgetController(BaseControllerDeps deps, WidgetAdapter widgetAdapter) : base(deps: deps)
    {
        this.widgetAdapter = widgetAdapter;
    }

    /// <summary>
    /// Надстройка над соответствующим методом Core
    /// </summary>
    /// <returns><see cref="WidgetSetting"></see></returns>
    public async Task<object> LoadSettings(
        [FromBody] WidgetSqueryRequestDto requestDto,
        [FromServices] DesktopTreeAdapter desktopTreeAdapter,
        CancellationToken cancellationToken)
    {
        // Invalid request bodies get the model-state error response and never reach the adapter.
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        // Only the Data part of the outcome is sent back; the schema is dropped.
        SchemableRelationalOutcome outcome = await desktopTreeAdapter.WiShowAsync(requestDto.widgetSquery, cancellationToken);
        return outcome.Data;
    }

    /// <summary>
    /// Загружает дочерние отчеты
    /// </summary>
    public async Task<object> LoadReportWidgetList(CancellationToken cancellationToken)
    {
        var outcome = await widgetAdapter.LoadReportWidgetListAsync(cancellationToken);
        // Returns an empty table instead of null or an index error when the adapter yields no
        // tables.
        return outcome.Tables.Count > 0 ? outcome.Tables[0] : new System.Data.DataTable();
    }

    /// <summary>
    /// Загружает дочерние исходящие
    /// </summary>
    public async Task<object> LoadOutcomeWorks([FromBody] WidgetSqueryRequestDto requestDto, CancellationToken cancellationToken)
    {
        var widgetSquery = requestDto.widgetSquery;
        // Only Link from the posted query is used; requestDto or widgetSquery being null throws
        // here.
        return await widgetAdapter.LoadOutcomeWorksAsync(widgetSquery.Link, cancellationToken);
    }

    /// <summary>
    /// Загружает данные отчета
    /// </summary>
    /// <param name="childCode">Объектный код дочернего отчета</param>
    /// <param name="link">Древовидная ссылка отчета</param>
    /// <param name="widgetType">Тип виджета</param>
    /// <param name="dateBegin">Начальная дата</param>
    /// <param name="dateEnd">Конечная дата</param>
    public async Task<object> LoadReportData(
        string childCode,
        int link,
        WidgetType widgetType,
        DateTime dateBegin,
        DateTime dateEnd,
        CancellationToken cancellationToken)
    {
        // Asks for page 0 with up to 1000 rows in the given date range, with @needCache set to 0.
        SerializableStringDictionary objectParameters =
            new SerializableStringDictionary
            {
                Dictionary =
                {
                    { "@nPage", 0 },
                    { "@nRowsPerPage", 1000 },
                    { "@dateBegin", dateBegin },
                    { "@dateEnd", dateEnd },
                    { "@needCache", 0 },
                }
            };
        var outcome = await widgetAdapter.LoadReportDataAsync(link, widgetType, childCode, objectParameters, cancellationToken);
        // Same fallback as LoadReportWidgetList: an empty DataTable when no tables come back.
        return outcome.Tables.Count > 0 ? outcome.Tables[0] : new System.Data.DataTable();
    }

    /// <summary>
    /// Any exception from the adapter propagates; the empty HtmlResult is returned only after the
    /// removal finishes.
    /// </summary>
    public async Task<HtmlResult> RemoveFilterFromTasksWidget(int filterLink, int widgetLink, CancellationToken cancellationToken = default)
    {
        await widgetAdapter.RemoveFilterFromTasksWidgetAsync(filterLink, widgetLink, cancellationToken);
        return new HtmlResult();
    }
}
