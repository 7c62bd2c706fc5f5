/*
 * Handles the form-access view's background-operation event. For the group-rights load code, it
 * passes the first object link to the user model's LoadFormAccessForGroupAsync through
 * RunInViewContext, then calls AfterBackgroundOperation on the view. Any failure is saved and
 * shown with ExceptionUtils.
 */
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using System.Threading.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin;

public class FormSFAcessPresenter : BaseSvodPresenter<IFormSFAccessView, FormSFAccessModel>
{
    public FormSFAcessPresenter(SvodPresenterDeps<IFormSFAccessView, FormSFAccessModel> deps) : base(deps)
    {
    }

    protected override void SubscribeToViewEvents()
    {
        base.SubscribeToViewEvents();
        View.BackgroundOperationAsync += OnBackgroundOperationAsync;
    }

    protected override void UnsubscribeFromViewEvents()
    {
        View.BackgroundOperationAsync -= OnBackgroundOperationAsync;
        base.UnsubscribeFromViewEvents();
    }

    async Task OnBackgroundOperationAsync(IFormSFAccessView sender, ObjectGroupOperationEventArgs args, System.Threading.CancellationToken cancellationToken)
    {
        // The code is lowercased before the comparison, so any casing matches. Any other code
        // falls through, and nothing is done.
        if (args.OperationCode.ToLowerInvariant() == "load_group_rights")
        {
            try
            {
                // Only the first link is used. An empty collection throws here and is caught
                // below, so the view is not notified.
                var groupLink = args.ObjectLinks[0];
                await TaskBuilder.FromAsync(async (ct) =>
                {
                    await Model.UserModel.LoadFormAccessForGroupAsync(groupLink, ct);
                }).RunInViewContext(ViewContext, "Загрузка прав на формы для группы...");

                // This is reached only when the load did not throw.
                View.AfterBackgroundOperation(args);
            }
            catch (System.Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при загрузке прав на формы", ex);
            }
        }
    }
}
