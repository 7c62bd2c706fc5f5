/*
 * Checks the column-description table that HtmlReportUtils.XMLColumns builds from a caption,
 * column headers and a comma-separated group list.
 */
using System.Collections.Generic;
using System.Linq;
using Allabex.SMU.DomainObjects.Utils;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class HtmlReportUtilsTests
    {
        [Fact]
        public void XMLColumns_TypesShownFieldsByCodeAndJoinsGroupFields()
        {
            var table = HtmlReportUtils.XMLColumns("Отчёт", new List<HtmlReportUtils.XmlColumnHeader>
            {
                new HtmlReportUtils.XmlColumnHeader("sumDate", "a"),
                new HtmlReportUtils.XmlColumnHeader("summa", "b"),
                new HtmlReportUtils.XmlColumnHeader("total_sum", "c")
            }, "x,y");

            var rows = table.Rows.Cast<System.Data.DataRow>().ToList();
            // Rows come in a fixed order: one data description, one group-fields row, then one
            // shown-field row per header in header order. That makes rows[1] the group row.
            Assert.Equal(new[] { "cDataDesc", "cGroupFields", "cShowFields", "cShowFields", "cShowFields" }, rows.Select(r => (string)r["code"]));
            // The comma list x,y is stored joined by a vertical bar.
            Assert.Equal("x|y", rows[1]["value"]);
            // The type is chosen from the field code: sumDate gives d, summa gives f and total_sum
            // gives c.
            Assert.Equal(new[] { "d", "f", "c" }, rows.Skip(2).Select(r => (string)r["type"]));
        }
    }
}
