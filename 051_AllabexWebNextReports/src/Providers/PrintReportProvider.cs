/*
 * Starts a long print of a report and returns template choices first when a choice is still open.
 * A PrintOutcome comes either from explicit ShablonNameArgs or from saving and restoring the
 * outcome and then resolving its templates. The viewer is applied next. Multi-data params and the
 * business period are then gathered for the print provider.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers;
using Allabex.Core.WebNext.Services.Long;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.ReportManager.Enums;
using Allabex.Reports.Core.Enums;
using Allabex.Services.Common.SslPolicy;
using Allabex.WebNext.Reports.Extensions;
using Allabex.WebNext.Reports.Utils;
using Allabex.Webservice.Client;

namespace Allabex.WebNext.Reports.Providers;

public class PrintReportProvider(
    IUserSessionAccessor userSessionAccessor,
    IPrintProvider printProvider,
    IServerCertificateValidator serverCertificateValidator,
    BasePrintProvider basePrintProvider,
    BasePrintDataProvider basePrintDataProvider,
    BusinessPeriodProvider businessPeriodProvider,
    ServiceHelper serviceHelper)
{
    private UserSession UserSession => userSessionAccessor.UserSession;

    public async Task<LongTaskInfo> PrintReportAsync(ReportOutcome outcome,
        ReportIdentifier identifier,
        List<VariousDbItem>? variousDbItems,
        ModelProvider<RegistrationModel> registrationModelProvider = null,
        List<string> docLinks = null,
        int? linkTemplate = null,
        ShablonNameArgs shablonNameArgs = null,
        Viewer viewer = Viewer.FromXml,
        bool polling = false,
        CancellationToken cancellationToken = default)
    {
        // Stays null on the ShablonNameArgs path, so the multi-data helper gets no report outcome
        // and the print title is null.
        ReportOutcome reportOutcome = null;
        PrintOutcome printOutcome;
        if (shablonNameArgs != null)
        {
            shablonNameArgs.UseReportXml = UserSession.ProjectClass.UseReportXml;
            printOutcome =
                await basePrintProvider.GetNamedShablonsAsync(shablonNameArgs, cancellationToken: cancellationToken);
        }
        else
        {
            // The outcome is saved before it is restored, and the template lookup uses the
            // restored copy, not the one passed in.
            await basePrintProvider.SaveAsync(outcome, cancellationToken);
            reportOutcome = await basePrintDataProvider.RestoreOutcomeAsync(outcome, identifier, false, cancellationToken);
            printOutcome = await basePrintProvider.GetNameShablons(reportOutcome, linkTemplate);
        }

        // The outcome's viewer wins unless the outcome is null or its viewer is FromXml; FromXml
        // in both leaves the template's viewer untouched. For example, an outcome with FromXml and
        // an argument of Native sets Native.
        Viewer paramViewer = outcome is not null && outcome.Viewer != Viewer.FromXml
            ? outcome.Viewer 
            : viewer;
        if (paramViewer != Viewer.FromXml)
        {
            printOutcome.TaskArguments.ReportBaseParameters.Viewer = paramViewer;
        }

        // If DataTemplate is null, the lifted comparison is false and printing continues; more
        // than one template row with no linkTemplate returns the table for selection.
        if (printOutcome.DataTemplate?.Tables[0].Rows.Count > 1 && !linkTemplate.HasValue)
        {
            return new LongTaskInfo()
            {
                Result = printOutcome.DataTemplate,
                Completed = true,
                Description = "Необходим выбор шаблона"
            };
        }

        List<PrintMultiDataParam> printMultiDataParams =
            await VariousDbHelper
                .GetMultiDataParams(registrationModelProvider, variousDbItems, UserSession.ConnectionSettings,
                    reportOutcome, printOutcome, serviceHelper, serverCertificateValidator);

        // SvodReportLink is filled only on the ShablonNameArgs path; otherwise it is null.
        return await printProvider.LongPrint(new PrintServiceParam(PrintTypeEnum.PRINT, UserSession.DataSource)
        {
            PrintOutcome = printOutcome,
            DocLinks = docLinks,
            MultiDataParams = printMultiDataParams,
            BusinessPeriod = await businessPeriodProvider.GetBusinessPeriodAsync(cancellationToken),
            SvodReportLink = shablonNameArgs?.SvodReportLink
        }, reportOutcome?.ReportControls?.Title, polling, cancellationToken);
    }
}
