/*
 * Runs two background commands for the import view. New passes the event's string to the model's
 * Analyze and then tells the view to bind its grid, saying whether analysis completed. Import runs
 * the model's Import and, on a save result with no error, shows its protocol in the dictionary
 * tree view, reloads that tree and closes the import view. Handlers are attached before the base
 * subscriptions and detached the same way.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.UniDict;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
 
namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict
{
    // Импорт из Универсального справочника
    public class UniDictImportPresenter : BaseSvodSimplePresenter<IUniDictImportView, UniDictImportModel>
    {
        // Подписка на события
        public override void SubscribeToViewEvents()
        {
            View.Import += ViewOnImport;
            View.New += ViewOnNew;
            base.SubscribeToViewEvents();
        }

        // Отписка от событий
        public override void UnsubscribeFromViewEvents()
        {
            View.Import -= ViewOnImport;
            View.New -= ViewOnNew;
            base.UnsubscribeFromViewEvents();
        }

        // Выполнение импорта
        private void ViewOnImport(IBaseSvodImportView sender, Core.Views.Events.ViewEventArgs<string> args)
        {
            // The event argument is not used here, and Import is wrapped without arguments.
            BeginBackgroundCommand(
                "Импорт справочников...",
                BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(SimpleModel.Import))
                    .OnCompleted(delegate(object sender2, CompleteState completeState)
                    {
                        if (completeState != CompleteState.Completed) 
                            return;
                        // The result is taken from the handler passed as sender2. It is null when
                        // it is not a SvodSaveResult.
                        var svodSaveResult = ((BackgroundHandler)sender2).Result as Utils.Structures.SvodSaveResult;

                        // A missing result or a nonzero ErrorID leaves the import view open with
                        // no protocol shown.
                        if (svodSaveResult == null || svodSaveResult.ErrorID != 0)
                            return;

                        var allSiPresenter = this.ResolveSimplePresenter<UniDictTreePresenter>();
                        var allSiView = allSiPresenter.View;

                        // If the tree view is null, the protocol is not shown and nothing is
                        // reloaded, but the import view still closes.
                        if (allSiView != null)
                        {
                            allSiView.ShowHtmlProtocol(svodSaveResult.Protocol);
                            allSiPresenter.BeginReload();
                        }

                        View.CloseView();
                    })
                    .OnProgress(OnProgress));
        }

        // Выполнение анализа
        private void ViewOnNew(IBaseSvodImportView sender, Core.Views.Events.ViewEventArgs<string> e)
        {
            BeginBackgroundCommand(
                "Анализ файла...",
                BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(SimpleModel.Analyze), e.Data)
                    .OnCompleted(delegate(object sender2, CompleteState completeState)
                                            {
                        // View is null-checked because it may be gone when the callback runs.
                        // BindGrid is called for every end state, with true only on Completed.
                        var view = View;
                        if (view != null) 
                            view.BindGrid(completeState == CompleteState.Completed);
                    })
                    .OnProgress(OnProgress));
        }
    }
}
