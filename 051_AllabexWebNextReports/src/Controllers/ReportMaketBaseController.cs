/*
 * Base for report layout controllers that loads a ReportOutcome from one of two sources. It uses
 * the layout search provider for list searches and the report adapter proxy otherwise, and rejects
 * any outcome that lacks layout settings data.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.Core.WebNext.Models.Providers;
using Allabex.Core.DomainObjects.Report;
using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Controllers
{
    public abstract class ReportMaketBaseController : PrintController<MaketSettingsAdapter>
    {
        private readonly IProxy<ReportAdapter> _reportProxy;
        protected readonly IMaketSearchProvider MaketSearchProvider;

        protected ReportMaketBaseController(AdapterControllerDeps<MaketSettingsAdapter> deps, ICacheStorage cacheStorage, IProxy<ReportAdapter> reportProxy, IMaketSearchProvider maketSearchProvider, BusinessPeriodProvider businessPeriodProvider)
            : base(deps, cacheStorage)
        {
            _reportProxy = reportProxy;
            BusinessPeriodProvider = businessPeriodProvider;
            MaketSearchProvider = maketSearchProvider;
        }

        protected BusinessPeriodProvider BusinessPeriodProvider { get; }

        /// <summary>
        /// With isListSearch, only MaketSettingsOutcome is filled. Otherwise the caller's
        /// identifier is completed in place and loaded through the report adapter, so the caller
        /// sees the changed fields.
        /// </summary>
        protected async Task<ReportOutcome> GetReportOutcome(ReportIdentifier identifier, DocumentListIdentifier listIdentifier, bool isListSearch = false, bool isMaket = false, CancellationToken cancellationToken = default)
        {
            ReportOutcome outcome;

            if (isListSearch)
            {
                var mso = await MaketSearchProvider.GetMaketSettingsOutcomeAsync(identifier, listIdentifier, cancellationToken);
                outcome = new ReportOutcome
                {
                    MaketSettingsOutcome = mso
                };
            }
            else
            {
                var user = UserSession;
                if (!isMaket)
                {
                    // An ObjectCode starting with MAKET_ marks the load as an XML report even when
                    // isMaket was passed as false.
                    isMaket = identifier.ObjectCode.StartsWith("MAKET_");
                }

                // Non-admins always load under their own user id; admins keep a given UserID
                // unless it is 0.
                if (!user.IsAdmin || (identifier.UserID == 0))
                {
                    identifier.UserID = user.Id;
                }

                identifier.BusinessPeriod = await BusinessPeriodProvider.GetBusinessPeriodAsync(cancellationToken);
                identifier.InitCode = identifier.ObjectCode;
                identifier.IsXMLReport = isMaket;

                outcome = await _reportProxy.ExecuteAsync<ReportOutcome>(a => a.LoadOutcomeAsync(identifier, cancellationToken), cancellationToken);
            }

            // Checked for both branches: missing settings, or settings whose ReportObjectStruct
            // and ReportObjectUser are both null, raise a SoftException.
            if (outcome?.MaketSettingsOutcome is null ||
                (outcome.MaketSettingsOutcome.ReportObjectStruct is null && outcome.MaketSettingsOutcome.ReportObjectUser is null))
            {
                throw new SoftException(LocalizableResources.ReportMaketBaseController_GetReportOutcome_Ошибка_получения_отчета_, LocalizableResources.ReportMaketBaseController_GetReportOutcome_Нет_данных_);
            }

            return outcome;
        }
    }
}
