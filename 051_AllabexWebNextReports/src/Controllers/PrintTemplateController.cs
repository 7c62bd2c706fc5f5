/*
 * Returns print templates for a request. The action checks model validation, asks the injected
 * print provider for the templates, then copies them into a DataSet with one table named
 * "Templates", so callers get tabular rows instead of the provider's DTO.
 */
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Reports.Core.BackgroundTasks;
using Allabex.WebNext.Reports.Providers;
using Microsoft.AspNetCore.Mvc;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Reports.Controllers;

public class PrintTemplateController : BaseController
{
    private readonly IPrintProvider _printProvider;

    public PrintTemplateController(BaseControllerDeps deps, IPrintProvider printProvider) : base(deps)
    {
        _printProvider = printProvider;
    }

    public async Task<ActionResult<DataSet>> GetPrintTemplates([FromBody] GetPrintTemplatesRequest requestDto, CancellationToken cancellationToken)
    {
        // An invalid body returns the model-state error before the provider is called.
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var result = await this._printProvider.GetPrintTemplatesAsync(requestDto, cancellationToken);

        var dataSetResult = BuildDataSet(result);
        return dataSetResult;
    }

    private static DataSet BuildDataSet(PrintTemplatesDto printTemplatesDto)
    {
        var responseDataSet = new DataSet();
        var dataTable = new DataTable("Templates");

        // Column names and types set the shape callers read, so renaming one breaks consumers.
        dataTable.Columns.Add("link", typeof(int));
        dataTable.Columns.Add("obj_name", typeof(string));
        dataTable.Columns.Add("shablon", typeof(string));

        // An empty Templates list still yields the table with its three columns and no rows.
        foreach (var printTemplateDto in printTemplatesDto.Templates)
        {
            var row = dataTable.NewRow();
            // Link is converted because the column is typed int; a value that cannot convert
            // throws and fails the whole response.
            row["link"] = System.Convert.ToInt32(printTemplateDto.Link);
            row["obj_name"] = printTemplateDto.TemplateName;
            row["shablon"] = printTemplateDto.FileName;
            dataTable.Rows.Add(row);
        }

        responseDataSet.Tables.Add(dataTable);

        return responseDataSet;
    }

}
