/*
 * Refreshes the related check sums view after the mass-edit rules form is saved. The base save
 * handling runs first, then this presenter reloads its own model. The model's form link then
 * selects a check sums kind, and the seeker finds an open check sums presenter for the same data
 * source and identifier. If one is found, it is reloaded.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Identifiers;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Views.Abstract.ViewContext;
using System;
using System.Threading.Tasks;
using Allabex.Core.Multithreading;

namespace Allabex.Svod.DomainPresenters.Presenters.CheckSums
{
    /// <summary>
    /// Домен-презентер формы правил массового редактирования контрольных соотношений.
    /// </summary>
    public class CheckSumsMassEditRulesPresenter : BaseSvodPresenter<ICheckSumsMassEditRulesView, CheckSumsMassEditRulesModel>
    {
        /// <summary>
        /// Seeker used only after a save, to locate the check sums presenter that shows the
        /// affected data.
        /// </summary>
        private readonly IUiSeeker<CheckSumsPresenter> m_checkSumsPresenterSeeker;

        /// <summary>
        /// Конструктор домен-презентера формы правил массового редактирования контрольных соотношений.
        /// </summary>
        public CheckSumsMassEditRulesPresenter(SvodPresenterDeps<ICheckSumsMassEditRulesView, CheckSumsMassEditRulesModel> deps, IUiSeeker<CheckSumsPresenter> checkSumsPresenterSeeker)
            : base(deps)
        {
            m_checkSumsPresenterSeeker = checkSumsPresenterSeeker;
        }

        protected override async Task OnSavedAsync(CompleteState completeState, IViewState viewState, ISaveResult saveResult, System.Threading.CancellationToken cancellationToken = default)
        {
            await base.OnSavedAsync(completeState, viewState, saveResult, cancellationToken);

            // Reloads after base save handling, so Model.FormLink below is read from the reloaded
            // model.
            await ReloadAsync(cancellationToken: cancellationToken);

            int formLink = Model.FormLink;
            // Nonzero link selects in-document sums: FormLink 5 gives "CHECK_SUMS_DOCUMENT_INSIDE"
            // and form 5 in the identifier; FormLink 0 gives "CHECK_SUMS_BETWEEN_DOCUMENT" and a
            // null form.
            string entityId = formLink != 0 ? "CHECK_SUMS_DOCUMENT_INSIDE" : "CHECK_SUMS_BETWEEN_DOCUMENT";

            CheckSumsPresenter checkSumsPresenter = await m_checkSumsPresenterSeeker.FindPresenterAsync(
                kf => kf.DataSource.Equals(DataSource) && kf.EntityID.Equals(entityId)
                && kf.OutcomeIDEquals(new CheckSumsIdentifier(entityId, string.Empty, formLink != 0 ? formLink : default(int?), null)), cancellationToken);
            // A null result means no matching presenter was found, so there is nothing to refresh.
            if (checkSumsPresenter != null)
            {
                await checkSumsPresenter.ReloadAsync(new ViewContextOverride() { ViewShowMode = ViewShowMode.KeepLegacy }, cancellationToken: cancellationToken);
            }
        }
    }
}
