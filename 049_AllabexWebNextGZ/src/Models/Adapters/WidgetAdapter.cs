/*
 * Runs the stored procedures behind desktop widgets: fetching a widget's data, listing the report
 * widgets under one catalog node, counting a widget's filtered items and removing a filter from a
 * tasks widget. Each method opens its own connection and disposes it when the method ends. For
 * widget data, optional object parameters are written as system values under a fresh request Guid
 * before the call. They are deleted afterwards on the same connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;

namespace Allabex.WebNext.GZ.Models.Adapters;

public class WidgetAdapter : BaseDataAdapter
{
    public WidgetAdapter(IAdapterContext context) : base(context)
    {
    }
    
    public async Task<DataSet> LoadReportDataAsync(int link, WidgetType widgetType,string childCode, SerializableStringDictionary objectParameters, CancellationToken cancellationToken)
    {
        // A new Guid per call ties the inserted system values, the data procedure and the cleanup
        // together, so concurrent calls do not see each other's values.
        DbParameter pRid = Param("PRID", Guid.NewGuid());

        var parameters = new[]
        {
            Param("nLink", link),
            Param("cObjCode", widgetType.ToString("G")),
            Param("cChildCode", childCode),
            pRid
        };

        // The insert, the query and the delete all run on this one connection, which is disposed
        // only after the finally block.
        await using var connection = await GetOpenConnectionAsync(cancellationToken);
        
        // System values are written only when the parameters are non-null and hold at least one
        // entry.
        if (objectParameters is { Dictionary.Count: > 0 })
        {
            await InsertSysValuesAsync(connection, pRid, objectParameters, cancellationToken);
        }

        try
        {
            return await ExecuteDataSetAsync(connection, CommandType.StoredProcedure,"dbo.web_widget_get_data", 1, cancellationToken, parameters);
        }
        finally
        {
            // The delete runs even when the procedure throws, and also when nothing was inserted.
            await DeleteSysValuesAsync(connection, pRid, cancellationToken);
        }
    }

    
    /// <summary>
    /// Получения списка виджетов.
    /// </summary>
    public async Task<DataSet> LoadReportWidgetListAsync(CancellationToken cancellationToken = default)
    {
        var parameters = new[]
            { Param("cParentNode", "DESKTOP_CATALOG"), Param("cClsFilter", "WI_REPORT_CLASS") };

        await using var connection = await GetOpenConnectionAsync(cancellationToken);

        return await ExecuteDataSetAsync(connection, CommandType.StoredProcedure,
            "dbo.WEB_WIDGET_GET_WIDGET_LIST_BY_NODE", 1, cancellationToken, parameters);
    }
    
    /// <summary>
    /// Получение кол-во выходных документов из DQM
    /// </summary>
    public async Task<DataSet> LoadOutcomeWorksAsync(string link, CancellationToken cancellationToken)
    {
        // The widget link is passed as a string here, unlike the integer links the other methods
        // take.
        await using var connection = await GetOpenConnectionAsync(cancellationToken);
        return await ExecuteDataSetAsync(connection, CommandType.StoredProcedure,
            "dbo.GZW_WIDGET_FILTER_COUNT", 20, cancellationToken,  Param("nWidgetLink", link));
    }
    
    public async Task RemoveFilterFromTasksWidgetAsync(int filterLink, int widgetLink, CancellationToken cancellationToken = default)
    {
        DbParameter[] parameters =
        {
            Param("nFilterLink", filterLink), Param("nWidgetLink", widgetLink)
        };

        await using var connection = await GetOpenConnectionAsync(cancellationToken);
        // Nothing is returned, so a missing filter or widget is not reported to the caller.
        await ExecuteNonQueryAsync(connection, CommandType.StoredProcedure, "dbo.gzw_widget_tasks_by_filter_remove_filter", cancellationToken,
            parameters);
    }
}
