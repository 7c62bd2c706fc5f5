/*
 * Exports dictionary schemes when the view raises DoExport, using the same flow as the dictionary
 * form export. A background command calls the model's Export with the view's checked links and
 * forwards progress to OnProgress. On success a message names the save directory from the model's
 * outcome identifier and the view closes. On failure the error is shown and logged. Both callbacks
 * clear the EOD temp folder.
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
  public class DictionaryEODExportPresenter : BaseSvodSimplePresenter<IDictionaryEODExportView, DictionaryEODExportModel>
  {
    public override void SubscribeToViewEvents()
    {
      base.SubscribeToViewEvents();
      View.DoExport += View_DoExport;
    }

    /// <summary>
    /// Removes the DoExport handler before calling the base unsubscribe, which reverses the order
    /// used in SubscribeToViewEvents.
    /// </summary>
    public override void UnsubscribeFromViewEvents()
    {
      View.DoExport -= View_DoExport;
      base.UnsubscribeFromViewEvents();
    }

    private void View_DoExport(IBaseDoExportView sender, ViewEventArgs args)
    {
      // The identifier is captured at click time, and its directory appears in the completion
      // message.
      var identifier = (DictionaryEODExportIdentifier) SimpleModel.OutcomeIdentifier;
      BeginBackgroundCommand("Экспорт схем...", new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
      {
        result = null;
        SimpleModel.Export(bgHandler, View.CheckedLinks);
        return true;
      }).OnCompleted((s2, e2) =>
      {
        // Cleanup runs before the state check, so it happens on every completion and not only on
        // Success.
        EODUtils.ClearTempFolder();
        if (e2 == CompleteState.Success)
        {
          // The view is closed only after this message box returns.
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
