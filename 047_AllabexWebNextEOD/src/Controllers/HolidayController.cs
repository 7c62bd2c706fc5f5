/*
 * Loads holiday calendar days from the fixed CommonUrls.ImportNsiCalendarDays location through
 * LoadHolidaysModel and returns the resulting links and HTML result. The model is resolved for the
 * current DataSource without an identifier.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Exceptions;
using Allabex.Core.Multithreading;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.EOD.DomainModels.Models;
using Allabex.WebNext.EOD.Controllers.Dto;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.EOD.Controllers;

public   class HolidayController : BaseController
{
    private readonly ModelProvider<LoadHolidaysModel> holidayModelProvider;


    public HolidayController(
        BaseControllerDeps deps,
        ModelProvider<LoadHolidaysModel> holidayModelProvider
    ): base(deps)
    {
        this.holidayModelProvider = holidayModelProvider ?? throw new ArgumentNullException(nameof(holidayModelProvider));
    }

    /// <summary>
    /// The progress reporter has no handler attached, so progress reported during the load is not
    /// observed here.
    /// </summary>
    public async Task<IActionResult> Load(CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        string loadPath = CommonUrls.ImportNsiCalendarDays;
        var model = holidayModelProvider.ResolveModel(DataSource, null, null, cancellationToken);
        
        var result = await model
            .LoadHolidaysAsync(loadPath, new Progress<ProgressInfo>(), cancellationToken)
            .ConfigureAwait(false);

        // Only the Links and HtmlResult of the model's result reach the client.
        return Ok(new HolidayLoadResponse
        {
            links = result.Links,
            htmlResult = result.HtmlResult

        });
    }
}
