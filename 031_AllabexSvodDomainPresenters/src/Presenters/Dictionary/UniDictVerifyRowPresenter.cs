/*
 * Loads the rows of a chosen dictionary for the view that verifies unmatched analytic rows, and
 * opens a dictionary on request. Row loading runs as a background command; a local DataTable
 * carries the result from the worker lambda to the completion lambda. Opening a dictionary goes to
 * UniDictTreePresenter with the presenter's DataSource.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
  /// <summary>
  /// Представление для вывода, подтверждения, сопоставления несопоставленных строк аналитики к классификаторам
  /// </summary>
  public class UniDictVerifyRowPresenter : BaseSvodSimplePresenter<IUniDictVerifyRowView, UniDictVerifyRowModel>
  {
    /// <summary>
    /// Подписывается на события представления
    /// </summary>
    public override void SubscribeToViewEvents()
    {
      base.SubscribeToViewEvents();
      View.GetUniDictRows += View_GetUniDictRows;
      View.OpenUniDict += View_OpenUniDict;
    }

    /// <summary>
    /// Отписывается от событий представления
    /// </summary>
    public override void UnsubscribeFromViewEvents()
    {
      View.GetUniDictRows -= View_GetUniDictRows;
      View.OpenUniDict -= View_OpenUniDict;
      base.UnsubscribeFromViewEvents();
    }

    private void View_GetUniDictRows(IUniDictVerifyRowView sender, GetUniDictRowsEventArgs args)
    {
      // Shared by both lambdas below: the background step assigns it, and OnCompleted passes it
      // on.
      DataTable table = null;
      BeginBackgroundCommand("Получение строк справочника...", new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] arguments) => {
        result = null;
        // The dictionary link comes from the event arguments, so each request can load a different
        // dictionary.
        table = SimpleModel.GetUniDictRows(args.DictionLink);
        return true;
      })
        .OnFailed((s2, e2) => {
          ErrorHelper.ShowAndLogError(e2.Message, e2);
        })
        .OnCompleted((s3, e3) => {
          // The rows go back to the view that raised the event, together with the model's
          // VisualSchema.
          sender.AfterUniDictRowLoaded(table, SimpleModel.VisualSchema);
        })
        );
    }

    private void View_OpenUniDict(IUniDictVerifyRowView sender, OpenUniDictEventArgs args)
    {
      var link = args.DictionLink;
      // Opening is synchronous and uses this presenter's DataSource, with no background command.
      UniDictTreePresenter.OpenDictionary(DataSource, link);
    }

  }
}
