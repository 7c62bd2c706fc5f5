/*
 * Runs dialog operations that set column rights for many rows at once and exports the model's form
 * changes. A group operation writes one value into the chosen columns of every row in the given
 * tables inside a background command. Before writing, column rights on the model's first two
 * tables are switched off. After either success or failure they are configured again and the view
 * is told the operation finished.
 */
using System;
using System.Data;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.User;
using Allabex.Svod.Views.UI.User;

namespace Allabex.Svod.DomainPresenters.Presenters.User
{
    /// <summary>
    /// Presenter to display dialog to configure column rights
    /// </summary>
    public class UserFormTableRightsPresenter : BaseSvodSimplePresenter<IUserFormTableRightsView, UserFormTableRightsModel>
    {
        /// <summary>
        /// Subscribe to events
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.GroupOperation += View_GroupOperation;
            View.ExportChanges += View_ExportChanges;
        }
        /// <summary>
        /// Unsubscribe from events
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.GroupOperation -= View_GroupOperation;
            View.ExportChanges -= View_ExportChanges;
            base.UnsubscribeFromViewEvents();
        }
        /// <summary>
        /// Обработчик выгрузки изменений
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="args">Аргументы</param>
        private void View_ExportChanges(IUserFormTableRightsView sender, Core.Views.Events.ViewEventArgs args)
        {
            // Export runs synchronously on the calling thread, unlike the group operation.
            SimpleModel.ExportFormChanges();
        }
        /// <summary>
        /// Handle event GroupOperation
        /// </summary>
        /// <param name="sender">View</param>
        /// <param name="args">Argunments</param>
        private void View_GroupOperation(IUserFormTableRightsView sender, UserGroupOperationEventArgs args)
        {
            BackgroundCommand command = (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
            {
                result = null;
                // Rights are disabled before any write, so bulk changes are not blocked by
                // per-column restrictions during the loop.
                UserFormTableRightsModel.DisableColumnRights(SimpleModel.Outcome.Data.Tables[0], SimpleModel.Outcome.Data.Tables[1]);
                foreach (DataTable dt1 in args.Tables)
                {
                    // Requested columns missing from this table are dropped, because indexing a
                    // DataRow by an unknown column name throws.
                    var columnsInTable = args.Columns.Where(c => dt1.Columns.Contains(c)).ToList();
                    foreach (DataRow dr in dt1.Rows)
                    {
                        // Every row gets the same args.Value in each matching column.
                        columnsInTable.ForEach(c => dr[c] = args.Value);
                    }
                    if (dt1.Rows.Count > 0)
                    {
                        // Only the last row is ended explicitly; an empty table is skipped so
                        // Rows[Count - 1] is never read at index -1.
                        dt1.Rows[dt1.Rows.Count - 1].EndEdit();
                    }
                }
                return true;
            };
            OnCompletedCommand completed = (s2, e2) =>
            {
                // Rights are restored after the bulk write so normal per-column rules apply again.
                UserFormTableRightsModel.ConfigureColumnRights(SimpleModel.Outcome.Data.Tables[0], SimpleModel.Outcome.Data.Tables[1]);
                // The notification is skipped when View is null by the time the command finishes.
                if (View != null)
                {
                    View.AfterGroupOperation(args.OperationCode);
                }
            };
            OnFailedCommand failed = (s3, e3) =>
            {
                // The failure path restores rights as well, so an exception midway does not leave
                // them disabled.
                UserFormTableRightsModel.ConfigureColumnRights(SimpleModel.Outcome.Data.Tables[0], SimpleModel.Outcome.Data.Tables[1]);
                ErrorHelper.ShowAndLogError(e3.Message, e3);
                if (View != null)
                {
                    View.AfterGroupOperation(args.OperationCode);
                }
            };              
            BeginBackgroundCommand("Выполнение операции...",
                new BackgroundHandlerInViewContextBuilder(command).OnCompleted(completed).OnFailed(failed));            
        }
    }
}
