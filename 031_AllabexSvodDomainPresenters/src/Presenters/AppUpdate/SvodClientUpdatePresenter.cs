/*
 * Runs the update dialog, which opens as a modal frame whose view context does not allow
 * cancelling. Each handler awaits one model operation and hands its result to the matching view
 * method. Connecting and checking run through TaskBuilder in the view context with a progress
 * title.
 */
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.Utils.Utils;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Svod.Views.UI.AppUpdate;
using Allabex.Core.Views.Abstract.Frame;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate;

/// <summary>
/// Презентер диалога обновлений
/// </summary>
[KnownViewContext(FrameType.Modal, CancelPolicy.Prohibited)]
public class SvodClientUpdatePresenter : BasePresenter<ISvodClientUpdateView, SvodClientUpdateModel>
{
    #region Methods

    /// <summary>
    /// Only forwards the dependencies to the base presenter.
    /// </summary>
    public SvodClientUpdatePresenter(BasePresenterDeps<ISvodClientUpdateView, SvodClientUpdateModel> deps) : base(deps)
    {
    }

    #endregion
    #region Event handlers

    private async Task View_ConnectToServerAsync(ISvodClientUpdateView sender, EventArgs args, CancellationToken token)
    {
        // The lambda ignores its own argument and passes the handler's token to the model instead.
        var result = await TaskBuilder.FromAsync(async _ => await Model.ConnectToServerAsync(token))
            .RunInViewContext(ViewContext, title: "Подключение...");
        // Runs only after the wrapped task completes, so the view gets the finished result.
        View.FinishConnect(result);
    }

    private async Task View_CheckUpdatesAsync(ISvodClientUpdateView sender, EventArgs args, CancellationToken token)
    {
        var result = await TaskBuilder.FromAsync(async _ => await Model.CheckUpdatesAsync(token))
            .RunInViewContext(ViewContext, title: "Поиск новых версий...");
        View.FinishCheckUpdates(result);
    }

    private async Task View_DownloadUpdatesAsync(ISvodClientUpdateView sender, EventArgs args, CancellationToken token)
    {
        // Unlike the other two handlers, this one calls the model directly, so no titled run goes
        // through the view context.
        var result = await Model.DownloadUpdatesAsync(token);
        View.FinishDownload(result);
    }

    #endregion
}
