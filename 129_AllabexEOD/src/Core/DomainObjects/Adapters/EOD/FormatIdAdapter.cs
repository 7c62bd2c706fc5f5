using System.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.EOD.Core.Models;

namespace Allabex.Core.DomainObjects.Adapters.EOD;

/// <summary>
/// Exchange formats (format ids) of the objects' documents (dbo.eod_formats), each in force from
/// date_from to date_to (none: with no end).
/// </summary>
public class FormatIdAdapter : BaseAdapter
{
    public FormatIdAdapter(IAdapterContext context) : base(context)
    {
    }

    /// <summary>
    /// The object's formats in force on the day, by format id.
    /// </summary>
    public async Task<List<EodFormat>> GetFormatIdsAsync(string objCode, DateTime day, CancellationToken cancellationToken)
    {
        var dbAccess = DbAccess;
        var pObj = dbAccess.CreateParameter("objCode", objCode);
        var pDay = dbAccess.CreateParameter("day", day.Date);
        string o = dbAccess.GetParameterPlaceholder(pObj.ParameterName), d = dbAccess.GetParameterPlaceholder(pDay.ParameterName);
        var table = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text,
            $"select format_id, title, date_from, date_to from dbo.eod_formats where obj_code = {o} and date_from <= {d} and (date_to is null or date_to >= {d}) order by format_id",
            cancellationToken, pObj, pDay).ConfigureAwait(false);
        return table.Rows.Cast<DataRow>().Select(row => new EodFormat
        {
            FormatId = (string)row["format_id"],
            Title = row["title"] as string,
            DateFrom = ToDate(row["date_from"]).Value,
            DateTo = ToDate(row["date_to"])
        }).ToList();
    }

    /// <summary>
    /// A date column's value: servers give a date as DateTime or as DateOnly; null for NULL.
    /// </summary>
    private static DateTime? ToDate(object value)
    {
        return value switch
        {
            DateOnly date => date.ToDateTime(TimeOnly.MinValue),
            DBNull => null,
            _ => Convert.ToDateTime(value)
        };
    }
}
