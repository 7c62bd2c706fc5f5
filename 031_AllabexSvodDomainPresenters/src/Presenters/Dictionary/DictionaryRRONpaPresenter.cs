/*
 * Presenter for a dictionary view that runs view-supplied scripts, exports the grid to Excel and
 * fills in an organization picked from the budget hierarchy. Script runs and exports happen in
 * background commands, and completion and failure callbacks finish the work afterwards. A script
 * run reloads the data only if the view asks for it. When an organization is picked, the link and
 * its looked-up name are written into the current row, and the row is saved at once. Handlers are
 * attached after the base subscription and detached before the base teardown, so the two methods
 * mirror each other.
 */
#region

using System;
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.Utils.Utils.OfficeUtils;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Core.Utils;
using Allabex.Svod.Utils.Utils;

#endregion

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    public class DictionaryRRONpaPresenter : BaseSvodSimplePresenter<IDictionaryRRONpaView, DictionaryRRONpaModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.ExcelExport += View_ExcelExport;
            View.ExecuteQuery += View_ExecuteQuery;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.ExcelExport -= View_ExcelExport;
            View.ExecuteQuery -= View_ExecuteQuery;
            base.UnsubscribeFromViewEvents();
        }

        private void View_ExecuteQuery(IDictionaryRRONpaView sender, ExecuteQueryEventArgs args)
        {
            // A null or empty message from the view falls back to the default progress text.
            var message = String.IsNullOrEmpty(args.Message) ? "Выполение скрипта ..." : args.Message;
            BeginBackgroundCommand(message, new BackgroundHandlerInViewContextBuilder(
                (bgHandler, out result, parameters) =>
                {
                    // The script runs inside the background handler, and a null result with true
                    // is all the completion callback needs.
                    SimpleModel.ExecuteScript(args.Script);
                    result = null;
                    return true;
                }).OnCompleted((s, e) =>
                {
                    // The reload starts only after the script has finished, because it is in the
                    // completion callback, and only when the view set NeedReload.
                    if (args.NeedReload)
                        BeginReload();
                }));
        }

        /// <summary>
        /// Экспорт в Excel
        /// </summary>
        private void View_ExcelExport(IDictionaryRRONpaView sender, RRODictionaryExcelExportEventArgs args)
        {
            BeginBackgroundCommand("Вывод в документ Excel ...", new BackgroundHandlerInViewContextBuilder(
                (bgHandler, out result, parameters) =>
                {
                    // The title block holds one line, the model caption, so PositionY = 1 + 1 = 2
                    // puts the table one row below it.
                    var headerText = new List<string>
                    {
                        $"{SimpleModel.Caption}"
                    };
                    var tableSheetProperties = new TableSheetProperties
                    {
                        HeaderHeight = 1,
                        PositionY = headerText.Count + 1,
                        AdditionalTitle = headerText
                    };

                    // Every grid schema column except the CHECKED selection column goes to the
                    // sheet, keeping its caption and key, with Width 0.
                    foreach (var pair in SimpleModel.GridVisualSchema)
                        if (!pair.Key.Equals("CHECKED"))
                            tableSheetProperties.Columns.Add(new TableSheetColumn
                            {
                                Caption = pair.Value,
                                Key = pair.Key,
                                Width = 0
                            });

                    OfficeUtils.DataTable2Excel(SimpleModel.DataTable, args.OutputStream, tableSheetProperties);
                    // The stream is closed here on success and again in OnFailed on failure, so
                    // the caller's stream is closed on both paths.
                    args.OutputStream.Close();
                    result = null;
                    return true;
                }).OnFailed((s, e) =>
                {
                    args.OutputStream.Close();
                    ErrorHelper.ShowAndLogError(e.Message, e);
                }));
        }

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Only the LINK_ORGANIZATION relation opens the budget hierarchy picker, and every
            // other relation uses the base choice.
            if (selectingViewArgs.RelationID.Equals("LINK_ORGANIZATION"))
                return new SelectablePresenterKey(typeof(BudgetHierarchy.BudgetHierarchyPresenter));
            return base.GetSelectablePresenterKey(selectingViewArgs);
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues,
            BaseSelectModifyingContext modifyingContext)
        {
            // An empty selection changes nothing, and from a non-empty one only the first value is
            // used.
            if (selectedValues.Count == 0) return;
            if (modifyingContext.RelationID.Equals("LINK_ORGANIZATION"))
            {
                // The modifying context's Current is cast to a DataRow, so this path expects the
                // grid to pass a data row.
                var row = (System.Data.DataRow)modifyingContext.Current;
                row["LINK_ORGANIZATION"] = selectedValues[0]["LINK_ORGANIZATION"];
                // The (int) unboxing cast needs the stored link to be a boxed int, since the name
                // is looked up from the value just written.
                row["ORG_NAME"] = SimpleModel.GetOrganizationName((int) row["LINK_ORGANIZATION"]);
                // Each pick is saved at once rather than waiting for a general save.
                SimpleModel.SaveNpaItem(row);
            }
        }
    }
}
