/*
 * Presenter pairing the sidewall column select view with its model; all of its behaviour comes
 * unchanged from the dictionary presenter base.
 */
using Allabex.Svod.DomainModels.Selection;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Selection;

namespace Allabex.Svod.DomainPresenters.Presenters.Selection
{
    public class SelectionSidewallColumnSelectPresenter : BaseDictionaryPresenterTemplate<ISelectionSidewallColumnSelectView,SelectionSidewallColumnSelectModel>
    { }
}
