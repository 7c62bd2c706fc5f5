/*
 * After a spreadsheet edit of check-sum rules is saved, finds the open check-sums list for the
 * same form and reloads it in normal show mode. The form link chooses between the inside-document
 * and between-document lists.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Core.Identifiers;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;

namespace Allabex.Svod.DomainPresenters.Presenters.CheckSums
{
    [KnownModelType(typeof(CheckSumsExcelEditModel))]
    [KnownViewType(typeof(ICheckSumsExcelEditView))]
    public class CheckSumsExcelEditPresenter : BaseSvodSimplePresenter<ICheckSumsExcelEditView, CheckSumsExcelEditModel>
    {
        public override void OnSaved(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);
            // A lifted comparison makes a null link unequal to 0, so null picks the
            // inside-document view and stays null in the identifier. A link of 0 picks the
            // between-document view with FormLink null, and a link of 5 picks the inside view with
            // FormLink 5.
            int? formLink = SimpleModel.FormLink;

            EntityIdentifier viewID = new EntityIdentifier(
                formLink != 0
                    ? "CHECK_SUMS_DOCUMENT_INSIDE"
                    : "CHECK_SUMS_BETWEEN_DOCUMENT");

            var presenter = this.ResolveSimplePresenter<CheckSumsPresenter>(viewID.Value,
                new CheckSumsIdentifier() { FormLink = formLink == 0 ? (int?)null : formLink });

            // The reload runs only when a presenter was resolved and its view, model and outcome
            // all exist.
            if (presenter != null && presenter.View != null && presenter.SimpleModel != null && presenter.SimpleModel.Outcome != null)
                presenter.BeginReload(new ViewContext.OverrideProperties { ViewShowMode = Allabex.Core.Views.Abstract.ViewContext.ViewShowMode.Normal });




        }
    }
}
