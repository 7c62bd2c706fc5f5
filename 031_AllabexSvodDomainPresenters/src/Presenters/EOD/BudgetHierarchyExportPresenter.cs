/*
 * Exports the organization and budget tree. The view's DoExport event starts one background
 * command, which calls the model's Export2 with the view's checked links. Both outcome handlers
 * clear the EOD temp folder. A successful run reports the target directory and closes the view,
 * and a failure is saved and shown through the shared error routine.
 */
using System;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.Adapters.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Views.UI.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class BudgetHierarchyExportPresenter : BaseSvodSimplePresenter<IBudgetHierarchyExportView, BudgetHierarchyExportModel>
    {
        public override void SubscribeToViewEvents()
        {
            // Base subscriptions are attached before DoExport and removed after it, so the two
            // methods mirror each other.
            base.SubscribeToViewEvents();

            View.DoExport += View_DoExport;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.DoExport -= View_DoExport;

            base.UnsubscribeFromViewEvents();
        }

        private void View_DoExport(Svod.Views.UI.Abstract.IBaseDoExportView sender, EventArgs args)
        {
            // The cast happens in the event handler before any background work, so a wrong
            // identifier type throws InvalidCastException and nothing is exported; the captured
            // identifier provides DirectotyToSave for the message.
            var identifier = (BudgetHierarchyExportIdentifier)SimpleModel.OutcomeIdentifier;

            BeginBackgroundCommand("Экспорт дерева организаций и бюджетов...", BghInViewContextBuilder.FromBackgroundCommand(
                                                (IBackgroundHandler bgHandler, out Object result, Object[] arguments) =>
                                                    {
                                                        // The out result must be assigned; the body returns
                                                        // true once Export2 returns without throwing.
                                                        result = null;
                                                        SimpleModel.Export2(bgHandler, View.CheckedLinks);
                                                        return true;
                                                    })
                                                    .OnCompleted(
                                                        (s, e) =>
                                                        {
                                                            // Cleanup runs for every complete state; only
                                                            // Successful shows the message and closes the view,
                                                            // leaving it open otherwise.
                                                            EODUtils.ClearTempFolder();
                                                            if (e == CompleteState.Successful)
                                                            {
                                                                ChooseBox.Show(String.Format("Экспорт успешно завершен. Файлы сохранены в директории {0}", identifier.DirectotyToSave),"Экспорт",ChooseBoxButtons.Ok, ChooseIcons.Information);
                                                                View.CloseView();
                                                            }
                                                        })
                                                    .OnFailed((s, e) =>
                                                              {
                                                                  // On failure the temp folder is cleared as well,
                                                                  // then the exception and its message are passed to
                                                                  // the shared error routine.
                                                                  EODUtils.ClearTempFolder();
                                                                  Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
                                                              }).OnProgress(OnProgress));
            
        }
    }
}
