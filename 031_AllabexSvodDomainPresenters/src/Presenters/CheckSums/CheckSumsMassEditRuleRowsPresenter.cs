/*
 * Once a mass edit of check-sum rules is saved, this presenter reloads its own view and then
 * refreshes the matching check-sums window if one is open. The model's form link picks that
 * window: a nonzero link means the in-document kind for that form, and zero means the
 * between-documents kind with no form.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Core.Multithreading;

namespace Allabex.Svod.DomainPresenters.Presenters.CheckSums;

/// <summary>
/// <para>Презентер массового редактирования правил контрольных соотношений в окне контрольных соотношений</para>
/// </summary>
public class CheckSumsMassEditRuleRowsPresenter(SvodPresenterDeps<ICheckSumsMassEditRuleRowsView, CheckSumsMassEditRuleRowsModel> deps,
    IUiSeeker<CheckSumsPresenter> checkSumsPresenterSeeker)
        : BaseSvodPresenter<ICheckSumsMassEditRuleRowsView, CheckSumsMassEditRuleRowsModel>(deps)
{
    /// <summary>
    /// Делает перезагрузку окна контрольных соотношений
    /// </summary>
    protected override async Task OnSavedAsync(CompleteState completeState, IViewState? viewState, ISaveResult? saveResult, CancellationToken cancellationToken = default)
    {
        // Base save handling runs before both reloads.
        await base.OnSavedAsync(completeState, viewState, saveResult, cancellationToken);

        // перезачитаем текущую, поскольку правил может быть больше, чем n
        await ReloadAsync(cancellationToken: cancellationToken);

        // перезагружаем окно контрольных соотношений
        int formLink = Model.FormLink;
        // A FormLink of 12 gives "CHECK_SUMS_DOCUMENT_INSIDE" with form 12 in the identifier,
        // while 0 gives "CHECK_SUMS_BETWEEN_DOCUMENT" with a null form.
        string entityId = formLink != 0
            ? "CHECK_SUMS_DOCUMENT_INSIDE"
            : "CHECK_SUMS_BETWEEN_DOCUMENT";

        // A window matches only if its data source, entity ID and outcome identifier (empty second
        // part) all agree.
        CheckSumsPresenter? presenter = await checkSumsPresenterSeeker.FindPresenterAsync(k => k.DataSource.Equals(DataSource)
                && k.EntityID.Equals(entityId)
                && k.OutcomeIDEquals(new CheckSumsIdentifier(entityId, string.Empty, formLink != 0 ? formLink : null)),
                cancellationToken);

        // When no window matches, nothing more happens and no window is opened.
        if (presenter is not null) // если окно открыто, то перезагружаем
        {
            // Reloads the found window with the Activate show mode.
            await presenter.ReloadAsync(new ViewContextOverride { ViewShowMode = Allabex.Core.Views.Abstract.ViewContext.ViewShowMode.Activate }, cancellationToken: cancellationToken);
        }
    }
}
