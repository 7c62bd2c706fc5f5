/*
 * Loads a report outcome through the report adapter proxy, and can rebuild that outcome so that
 * the user's earlier choices carry over. GetSqueryObjectsAsync first changes the passed identifier
 * in place: it sets the user, the business period, the filter settings and the template flags. It
 * then clears the link and name lists of each list tree in the result. RestoreOutcomeAsync calls
 * GetSqueryObjectsAsync for a fresh outcome. It then copies the variant, link, viewer, control
 * values, save user and query checks from the old outcome, matched by code or key. Both methods
 * read the same user session from the accessor.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Reports.Providers
{
    /// <summary>
    /// Базовый провайдер данных для печати
    /// </summary>
    /// <remarks>
    /// Класс описывает провайдер базовых данных для печати
    /// </remarks>
    /// <param name="userSessionAccessor"></param>
    /// <param name="reportProxy"></param>
    /// <param name="businessPeriodProvider"></param>
    public class BasePrintDataProvider(
        IUserSessionAccessor userSessionAccessor,
        IProxy<ReportAdapter> reportProxy,
        BusinessPeriodProvider businessPeriodProvider)
    {
        /// <summary>
        /// Сессия пользователя
        /// </summary>
        private UserSession UserSession => userSessionAccessor.UserSession;

        /// <summary>
        /// Метод получения объекта отчета с отбором и настройкой отбора
        /// </summary>
        /// <param name="identifier">Идентификатор запрашиваемого отчета</param>
        /// <param name="filter">Флаг, указывающий, что это фильтр</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns></returns>
        public async Task<ReportOutcome> GetSqueryObjectsAsync(ReportIdentifier identifier, bool? filter = false, CancellationToken cancellationToken = default)
        {
            // && binds tighter than ||, so this reads (admin and UserID == 0) or non-admin. A
            // non-admin always gets the session Id, even if the caller passed 42. An admin keeps a
            // nonzero UserID such as 42, and falls back to the session Id only for 0.
            if (UserSession.IsAdmin && identifier.UserID == 0 || !UserSession.IsAdmin)
            {
                identifier.UserID = UserSession.Id;
            }

            // Any business period already on the identifier is overwritten by the provider's value
            // before the load.
            identifier.BusinessPeriod = await businessPeriodProvider.GetBusinessPeriodAsync(cancellationToken);

            // Null and false both skip this block, so only an explicit true switches the request
            // to the filter class, the search toolbar and navigator mode.
            if (filter.HasValue && filter.Value)
            {
                identifier.BaseDocumentClass = "SQUERY_FILTER_CLASS";
                identifier.ToolbarCode = "SQUERY_SEARCH_TOOLBAR_OBJECT";
                identifier.FromNavigator = true;
            }

            // This guard stops StartsWith from running on a null code.
            if (!string.IsNullOrEmpty(identifier.ObjectCode))
            {
                // The prefix match ignores case under the current culture, so "maket_x" and
                // "Sys_Maket_Y" both match. Because this block runs after the filter block, its
                // toolbar code wins when both apply.
                if (identifier.ObjectCode.StartsWith("MAKET_", System.StringComparison.CurrentCultureIgnoreCase)
                    || identifier.ObjectCode.StartsWith("SYS_MAKET_", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    identifier.IsXMLReport = true;
                    identifier.ToolbarCode = "MAKET_GENERATOR";
                }
            }

            // The outcome may come back null, so the check below is null-conditional and a null
            // outcome is returned as is.
            var outcome = await reportProxy.ExecuteAsync(a => a.LoadOutcomeAsync(identifier, cancellationToken), cancellationToken);
            if (outcome?.ReportControls != null)
            {
                // Each list tree loses its ListLinks and ListNames before the outcome reaches the
                // caller.
                foreach (var listTree in outcome.ReportControls.ListTrees)
                {
                    listTree.ListLinks = null;
                    listTree.ListNames = null;
                }
            }

            return outcome;
        }

        /// <summary>
        /// Метод обновления объекта
        /// </summary>
        /// <param name="outcome">Объект</param>
        /// <param name="identifier">Объект для перезапроса</param>
        /// <param name="filter">Флаг для фильтра</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns></returns>
        /// <exception cref="CoreException"></exception>
        public async Task<ReportOutcome> RestoreOutcomeAsync(ReportOutcome outcome, ReportIdentifier identifier, bool? filter = null, CancellationToken cancellationToken = default)
        {
            // A null identifier means nothing can be reloaded, so the old outcome is returned
            // unchanged.
            if (identifier != null)
            {
                // The filter flag is passed through; here its default is null, which
                // GetSqueryObjectsAsync treats the same as false.
                var recreatedOutcome = await GetSqueryObjectsAsync(identifier, filter, cancellationToken);
                // A non-empty Error aborts the restore with a SoftException before anything is
                // copied.
                if (!string.IsNullOrEmpty(recreatedOutcome.Error))
                {
                    throw new SoftException(recreatedOutcome.Error);
                }

                // The active variant, variant code, link and viewer come from the old outcome, so
                // the reloaded report keeps the user's view.
                recreatedOutcome.ReportControls.ActiveVariant = outcome.ReportControls.ActiveVariant;
                recreatedOutcome.ReportControls.VariantCode = outcome.ReportControls.VariantCode;
                recreatedOutcome.ReportControls.Link = outcome.ReportControls.Link;
                recreatedOutcome.Viewer = outcome.Viewer;

                // Controls are matched by Code. An old control with no match in the new list is
                // dropped, and a new control with no match keeps its loaded value. A matched
                // control is flagged IsChanged, and its Source is copied only when non-empty, so
                // an empty old source never wipes the loaded one.
                foreach (var commonControl in outcome.ReportControls.ListCommonControls)
                {
                    var ctrl = recreatedOutcome.ReportControls.ListCommonControls.Find(c => c.Code == commonControl.Code);
                    if (ctrl != null)
                    {
                        ctrl.Value = commonControl.Value;
                        ctrl.IsChanged = true;
                        if (!string.IsNullOrEmpty(commonControl.Source))
                        {
                            ctrl.Source = commonControl.Source;
                        }
                    }
                }

                // System controls follow the same matching by Code, but only Value and IsChanged
                // are copied.
                foreach (var commonControl in outcome.ReportControls.ListSystemControls)
                {
                    var ctrl = recreatedOutcome.ReportControls.ListSystemControls.Find(c => c.Code == commonControl.Code);
                    if (ctrl != null)
                    {
                        ctrl.Value = commonControl.Value;
                        ctrl.IsChanged = true;
                    }
                }

                // This mirrors the user rule for identifiers: an admin keeps the old SaveUser, and
                // anyone else is forced to their own session Id.
                recreatedOutcome.ReportControls.SaveUser = UserSession.IsAdmin ? outcome.ReportControls.SaveUser : UserSession.Id;

                // Each reloaded query takes its Check from the old query with the same Key, or
                // false when there is none. If the old list is null, checks stay as loaded.
                if (outcome.ReportControls.ListSquerys != null)
                {
                    foreach (var squery in recreatedOutcome.ReportControls.ListSquerys)
                    {
                        squery.Check = outcome.ReportControls.ListSquerys.Find(x => x.Key == squery.Key)?.Check ?? false;
                    }
                }

                return recreatedOutcome;
            }

            return outcome;
        }
    }
}
