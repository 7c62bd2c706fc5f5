using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.WebNext.ListCache.SqlFilter;
using Xunit;

namespace Allabex.ListCache.Tests;

/// <summary>
/// The WHERE text the list filters become on PostgreSQL: text values are upper-cased with their
/// quotes doubled, numbers are written with a point, and filters on unknown columns, with
/// values that are not numbers or of a kind a number cannot take are left out.
/// </summary>
public class SqlFilterTests
{
    [Theory]
    [InlineData("name", FilterType.Contains, "o'k", "toupper(t.name) like '%O''K%'")]
    [InlineData("num", FilterType.GreaterThan, "1,5", "t.num > 1.5")]
    [InlineData("num", FilterType.Equals, "x", "")]
    [InlineData("code", FilterType.Equals, "1", "")]
    [InlineData("num", FilterType.StartsWith, "1", "")]
    public void Filter_becomes_sql_text(string property, FilterType type, string value, string expected)
    {
        var columns = new TableSchema { ["name"] = new ColumnSchema("name"), ["num"] = new ColumnSchema(new System.Data.DataColumn("num", typeof(int))) }.Columns;
        var filters = new[] { new DocumentListSqlFilter { Property = property, Type = type, Value = value } };

        Assert.Equal(expected, SqlFilterBuilder.BuildSqlFilterString(DataSourceTypes.Postgre, filters, FilterUnion.AND, columns));
    }

    /// <summary>
    /// A filter on one column by several conditions, none of which gives a condition, is left out (it was "()").
    /// </summary>
    [Fact]
    public void Filter_by_conditions_that_give_none_is_left_out()
    {
        var columns = new TableSchema { ["num"] = new ColumnSchema(new System.Data.DataColumn("num", typeof(int))) }.Columns;
        var filters = new[]
        {
            new DocumentListSqlFilter { Property = "num", Type = FilterType.Union, SubFilters = new() { new DocumentListSqlFilter { Property = "num", Type = FilterType.Equals, Value = "x" } } }
        };

        Assert.Equal("", SqlFilterBuilder.BuildSqlFilterString(DataSourceTypes.Postgre, filters, FilterUnion.AND, columns));
    }
}
