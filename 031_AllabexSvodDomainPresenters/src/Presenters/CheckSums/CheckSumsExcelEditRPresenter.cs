/*
 * Once the check-sum rules edited in this spreadsheet view are saved, looks up the matching open
 * check-sums list presenter and reloads it in normal show mode. The model's form link decides
 * which list is meant.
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
    [KnownModelType(typeof(CheckSumsExcelEditRModel))]
    [KnownViewType(typeof(ICheckSumsExcelEditRView))]
    public class CheckSumsExcelEditRPresenter : BaseSvodSimplePresenter<ICheckSumsExcelEditRView, CheckSumsExcelEditRModel>
    {
        public override void OnSaved(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);
            int? formLink = SimpleModel.FormLink;

            

            // A null link compares unequal to 0, so it selects the inside-document view and is
            // passed on as null. A link of 0 selects the between-document view and becomes null in
            // the identifier, and a link such as 7 selects the inside view with FormLink 7.
            EntityIdentifier viewID = new EntityIdentifier(
                formLink != 0
                    ? "CHECK_SUMS_DOCUMENT_INSIDE"
                    : "CHECK_SUMS_BETWEEN_DOCUMENT");

            var presenter = this.ResolveSimplePresenter<CheckSumsPresenter>(viewID.Value,
                new CheckSumsIdentifier() { FormLink = formLink == 0 ? (int?)null : formLink});

            // Nothing is reloaded unless the resolved presenter has a view, a model and an
            // outcome.
            if (presenter != null && presenter.View != null && presenter.SimpleModel != null && presenter.SimpleModel.Outcome != null)
                presenter.BeginReload(new ViewContext.OverrideProperties { ViewShowMode = Allabex.Core.Views.Abstract.ViewContext.ViewShowMode.Normal});

           
        }
    }
}
