using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Views.UI.Dictionary.UniDict;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict
{
    /// <summary>
    /// Класс представления Обновления данных с сервера.
    /// </summary>
    public class UniDictSyncServerPresenter : BaseSvodSimplePresenter<IUniDictSyncServerView, DomainModels.Dictionary.UniDict.UniDictSyncServerModel>
    {
        /// <summary>
        /// Обработчик сохранения.
        /// </summary>
        /// <param name="sender">Инициатор события.</param>
        /// <param name="args">Аргументы события.</param>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // Reload and refresh run only for a save with ErrorID 0, and any other result skips
            // both.
            if (args.SaveResult.ErrorID == 0)
            {
                // заказываем обновление данных на сервере
                BeginReload();
                // обновляем данные на экране когда мы находимся на одном и том же документе
                View.RefreshView(null);
            }

            // The base handler runs for every save result, failed saves included.
            base.OnSaved(sender, args);
        }
    }
}
