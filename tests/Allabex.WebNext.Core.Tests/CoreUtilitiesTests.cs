using System.Data;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.UploadService.Client;
using Allabex.WebNext.Core.Models;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// Helpers of the web core: the auto-calculation of a document's fields, the compressed JSON of
/// stored objects, the reading of the upload service's HTTP errors and the choice of the document
/// service by the kind of a document.
/// </summary>
public class CoreUtilitiesTests
{
    /// <summary>
    /// A field from another field of its row, and a field summing a column over all rows.
    /// </summary>
    [Fact]
    public void CalculatedFieldsAreFilledFromTheirFormulas()
    {
        var table = new DataTable("t") { Columns = { { "a", typeof(int) }, { "b", typeof(decimal) }, { "c", typeof(decimal) } } };
        table.Rows.Add(1, null, null);
        table.Rows.Add(2, null, null);
        var schema = new DocumentEditSchemaOutcome();
        ControlSchema2 Control(string column, string formula) => new()
        {
            Name = column, ColumnName = column, TableOrder = "1",
            Attributes = { ["calcfield"] = "1", ["autonumcalculation"] = formula }
        };
        schema.ControlSchemas["b"] = Control("b", "column(a)*2");
        schema.ControlSchemas["c"] = Control("c", "gridallrow(1.a)");

        new Calculator(new DocumentEditOutcome { Data = new DataSet { Tables = { table } } }, new ObjectAliases()).AutoCalc(schema);

        Assert.Equal(new object[] { 1, 4m, 3m }, new[] { table.Rows[0]["a"], table.Rows[1]["b"], table.Rows[1]["c"] }.Select(v => v is int ? v : Convert.ToDecimal(v)));
    }

    /// <summary>
    /// A field of the second table reading "1.a" takes the first table's row of the same index.
    /// </summary>
    [Fact]
    public void CalculatedFieldReadsTheRowOfTheNamedTable()
    {
        var head = new DataTable("h") { Columns = { { "a", typeof(int) } } };
        head.Rows.Add(10);
        head.Rows.Add(20);
        var rows = new DataTable("r") { Columns = { { "a", typeof(int) }, { "b", typeof(decimal) } } };
        rows.Rows.Add(1, null);
        rows.Rows.Add(2, null);
        var schema = new DocumentEditSchemaOutcome();
        schema.ControlSchemas["b"] = new ControlSchema2
        {
            Name = "b", ColumnName = "b", TableOrder = "2",
            Attributes = { ["calcfield"] = "1", ["autonumcalculation"] = "column(1.a)+column(a)" }
        };

        new Calculator(new DocumentEditOutcome { Data = new DataSet { Tables = { head, rows } } }, new ObjectAliases()).AutoCalc(schema);

        Assert.Equal(new[] { 11m, 22m }, rows.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["b"])));
    }

    [Fact]
    public void CompressedJsonKeepsTheTypesOfValues()
    {
        var text = new Dictionary<string, object> { ["report"] = new Allabex.Core.DomainObjects.Report.ReportObjectUser { Code = "R" } }.SerializeCompress();

        var back = text.DeserializeDecompressString<Dictionary<string, object>>();

        Assert.Equal("R", Assert.IsType<Allabex.Core.DomainObjects.Report.ReportObjectUser>(back["report"]).Code);
        Assert.Throws<FormatException>(() => "%".DeserializeDecompressString<object>());
    }

    /// <summary>
    /// A list page's summary sums a decimal column over the rows that have a value.
    /// </summary>
    [Fact]
    public void ListPageSummarySumsDecimalsAroundEmptyCells()
    {
        var table = new DataTable { Columns = { { "amount", typeof(decimal) } } };
        table.Rows.Add(1.5m);
        table.Rows.Add(DBNull.Value);

        var page = Allabex.WebNext.Core.Models.List.ListUtils.GetJsonDataPage2(table, "buffered", 2, null);

        Assert.Equal(1.5m, page.summaryData["amount"]);
    }

    /// <summary>
    /// A procedure parameter given as a lone quote keeps it; an address mask /0 takes in every address.
    /// </summary>
    [Fact]
    public void LoneQuoteParameterAndWholeAddressMaskAreRead()
    {
        Assert.Equal("'", Utils.StringDictionaryBySv("@cMode", "'")["@cMode"]);
        Assert.True(Utils.IsInRange("10.1.2.3", "0.0.0.0/0"));
    }

    /// <summary>
    /// The error's lines: the request, the translated status and the page up to its end.
    /// </summary>
    [Fact]
    public void HttpErrorOfTheUploadServiceIsRead()
    {
        var error = HttpErrors.GetHttpError(new HttpException("ProtocolError - failed.\r\nRequest: \"http://up/file\".\r\n(404) Not Found.\r\n<html>\r\n</html>\r\nstack"));

        Assert.Equal(("Request: \"http://up/file\". ", "404 - Не найден ресурс. Возможно удален или запрос некорректен", "<html>\r</html>\r"),
            (error.Request, error.HttpError, error.Text));
    }

    /// <summary>
    /// A wildcard entry in a rule of several kinds sends the kinds it matches to the rule's service.
    /// </summary>
    [Fact]
    public void WildcardEntryAmongSeveralKindsChoosesTheRulesService()
    {
        var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
        CustomSettings<SystemSettings, PlatformConfigSection>.Config = new PlatformConfigSection { ConfigurationRoot = new ConfigurationBuilder().Build() };
        try
        {
            CustomDoc.RegisterNodeTypes("archive", "Invoice,ArchAct*");

            Assert.Equal(("archive", "archive"), (CustomDoc.CheckIsServiceDoc("Invoice"), CustomDoc.CheckIsServiceDoc("ArchActOfWork")));
        }
        finally
        {
            CustomSettings<SystemSettings, PlatformConfigSection>.Config = config;
        }
    }
}
