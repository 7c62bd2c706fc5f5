/*
 * Builds PostgreSQL query text from lists and optional clauses that are read again on every call.
 * GetQuery joins the select, from/join, where, order by and limit/offset sections with "\n" and
 * drops the empty ones. The extensions copy a builder and make a second query that counts the rows
 * without sorting or paging.
 */
using System.Text;

using Allabex.ServiceFias.Extensions;

namespace Allabex.ServiceFias.Data;

public class PgQueryBuilder
{
    private const string QUERY_NEW_LINE = "\n";
    private const string QUERY_NEW_LINE_TAB = "\n\t";

    public List<string> Select { get; } = new();
    public string? From { get; set; }
    public List<string> Join { get; } = new();
    public List<string> Where { get; } = new();

    public Dictionary<string, object> Parameters { get; } = new();

    public string? OrderBy { get; set; }

    public long? Limit { get; set; }
    public long? Offset { get; set; }

    /// <summary>
    /// The text is built again on every read, so changes made to the lists show up at once.
    /// </summary>
    public string? Query => GetQuery();

    public string? GetQuery()
    {
        List<string?> sections = new();

        string? querySelect = GetSelect();
        sections.Add(querySelect);

        string? queryFrom = GetFrom();
        sections.Add(queryFrom);

        string? queryWhere = GetWhere();
        sections.Add(queryWhere);

        string? queryOrderBy = GetOrderBy();
        sections.Add(queryOrderBy);

        string? queryLimitOffset = GetLimitOffset();
        sections.Add(queryLimitOffset);

        // Null and whitespace-only sections are left out, so a builder with no Where, OrderBy,
        // Limit or Offset gives only select and from.
        return string.Join(QUERY_NEW_LINE, sections
            .Where(i => !string.IsNullOrWhiteSpace(i)));
    }

    public string? GetSelect()
    {
        List<string> columns = Select.Where(f => !string.IsNullOrWhiteSpace(f)).ToList();
        string queryColumns = string.Join($",{QUERY_NEW_LINE_TAB}", columns);
        // Blank column entries are skipped. With no columns the section is just "select\n\t".
        return $"select{QUERY_NEW_LINE_TAB}{queryColumns}";
    }

    public string GetFrom()
    {
        StringBuilder queryFrom = new StringBuilder();
        // AppendLine adds Environment.NewLine, so the from section ends in a line break when there
        // are no joins.
        queryFrom.AppendLine($"from {From}");

        List<string> joins = Join.Where(j => !string.IsNullOrWhiteSpace(j)).ToList();
        if (joins.Count != 0)
        {
            string queryJoin = string.Join(QUERY_NEW_LINE, joins);
            queryFrom.Append(queryJoin);
        }

        return queryFrom.ToString();
    }

    public enum LogicOp { And, Or }

    /// <summary>
    /// Формирует <see cref="string"/> строку where в соответствии с параметром <paramref name="logicOp"/>
    /// </summary>
    /// <param name="logicOp">Логическая операция при указании более одного условия в строке запроса. Значение по умолчанию - И</param>
    /// <returns>Строка запроса</returns>
    public string? GetWhere(LogicOp logicOp = LogicOp.And)
    {
        // Each condition is wrapped in parentheses, so an "a or b" entry keeps its grouping when
        // joined with "and". ["x=1","y=2"] gives "where (x=1)\n\tand (y=2)".
        List<string> conditions = Where.Where(w => !string.IsNullOrWhiteSpace(w)).Select(w => "(" + w + ")").ToList();
        if (conditions.Count == 0) { return null; }

        string concatLogicOP = logicOp == LogicOp.And ? "and" : "or";
        string queryWhere = string.Join(QUERY_NEW_LINE_TAB + concatLogicOP + " ", conditions);
        return "where " + queryWhere;
    }

    public string? GetOrderBy()
    {
        if (string.IsNullOrWhiteSpace(OrderBy)) { return null; }
        return "order by " + OrderBy;
    }

    public string? GetLimitOffset()
    {
        // When both are null the section is dropped.
        if (Limit == null && Offset == null) { return null; }

        List<string> limitOffset = new();

        if (Limit != null) { limitOffset.Add($"limit {Limit}"); }
        // An offset of 0 is left out. Limit null with Offset 0 gives an empty string, which
        // GetQuery then drops.
        if (Offset != null && Offset != 0) { limitOffset.Add($"offset {Offset}"); }

        return string.Join(" ", limitOffset);
    }

    public override string ToString() => GetQuery() ?? string.Empty;
}

public static class PgQueryBuilderExtensions
{
    public static PgQueryBuilder Copy(this PgQueryBuilder queryBuilder)
    {
        PgQueryBuilder result = new PgQueryBuilder();

        result.Select.AddRange(queryBuilder.Select);
        result.From = queryBuilder.From;
        result.Join.AddRange(queryBuilder.Join);
        result.Where.AddRange(queryBuilder.Where);

        // Only the dictionary's entries are copied, so the copy gets its own dictionary.
        result.Parameters.AddRange(queryBuilder.Parameters);

        result.OrderBy = queryBuilder.OrderBy;
        result.Limit = queryBuilder.Limit;
        result.Offset = queryBuilder.Offset;

        return result;
    }

    public static string GetQueryWithCount(this PgQueryBuilder queryBuilder)
    {
        // Working on a copy leaves the caller's builder unchanged.
        PgQueryBuilder queryBuilderCount = queryBuilder.Copy();
        queryBuilderCount.Select.Clear();
        queryBuilderCount.Select.Add("count(*) as count");
        queryBuilderCount.OrderBy = null;
        queryBuilderCount.Limit = null;
        queryBuilderCount.Offset = null;

        // The count query comes first, then the original query, each ended with ";". Both keep the
        // same from, joins and where, so the count covers every row the paged query filters from.
        return $"{queryBuilderCount.Query};\n\n" +
            $"{queryBuilder.Query};\n";
    }
}
