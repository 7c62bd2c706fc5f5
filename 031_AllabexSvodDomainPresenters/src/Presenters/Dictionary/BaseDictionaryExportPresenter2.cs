/*
 * Runs a dictionary export when the view raises DoExport. The model's Export does the work in a
 * background command, using the links the view has checked and reporting progress through
 * OnProgress. On success the user sees the target directory and the view closes. On failure the
 * error is shown and logged. The EOD temp folder is cleared in both the completion and the failure
 * callbacks.
 */
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
  /// <summary>
  /// Представление экспорта справочника
  /// </summary>
  public class BaseDictionaryExportPresenter2 : BaseSvodSimplePresenter<IBaseDictionaryExportView2, BaseDictionaryExportModel2>
  {
    public override void SubscribeToViewEvents()
    {
      base.SubscribeToViewEvents();
      View.DoExport += View_DoExport;
    }

    /// <summary>
    /// Detaches in the reverse order of SubscribeToViewEvents, so the handler added there does not
    /// stay attached after unsubscribe.
    /// </summary>
    public override void UnsubscribeFromViewEvents()
    {
      View.DoExport -= View_DoExport;
      base.UnsubscribeFromViewEvents();
    }

    private void View_DoExport(IBaseDoExportView sender, ViewEventArgs args)
    {
      // The identifier is read before the background work starts, and its DirectotyToSave is only
      // used later in the success message.
      var identifier = (BaseDictionaryExportIdentifier2) SimpleModel.OutcomeIdentifier;
      BeginBackgroundCommand("Экспорт форм...", new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
      {
        // The handler returns no result; the output exists only as files the model writes.
        result = null;
        SimpleModel.Export(bgHandler, View.CheckedLinks);
        return true;
      }).OnCompleted((s2, e2) =>
      {
        // The temp folder is cleared whatever the completion state, before the success check.
        EODUtils.ClearTempFolder();
        // Only the Success state shows the message and closes the view; for any other state the
        // view stays open.
        if (e2 == CompleteState.Success)
        {
          ChooseBox.Show($"Экспорт успешно завершен. Файлы сохранены в директории {identifier.DirectotyToSave}", "Экспорт", ChooseBoxButtons.Ok, ChooseIcons.Closed);
          View.CloseView();
        }
      }).OnFailed((s3, e3) =>
      {
        EODUtils.ClearTempFolder();
        ErrorHelper.ShowAndLogError(e3.Message, e3);
      }).OnProgress(OnProgress));
    }
  }
}
