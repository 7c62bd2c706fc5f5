/*
 * Edits one check-sum rule. View events for part items, reordering and copying go straight to
 * CheckSumsEditorModel, while the row-code check runs as a background command that reports back to
 * the view when it completes. Dictionary picks are routed to a selection presenter by relation ID.
 * The chosen values are written into the first row of the DataSet held by the modifying context.
 * Save errors are reduced to their message text, and a plan-build error flag in the save result is
 * shown as a warning.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Core.DomainControllers.Abstract.Select;


namespace Allabex.Svod.DomainPresenters.Presenters.CheckSums
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    public class CheckSumsEditorPresenter : BaseSvodSimplePresenter<ICheckSumsEditorView,CheckSumsEditorModel>
    {
        /// <summary>
        /// Subscribes to view events.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
           
            // Base subscriptions come first here, and UnsubscribeFromViewEvents detaches the same
            // seven handlers before calling the base last, mirroring this order.
            base.SubscribeToViewEvents();
            View.ValidateRowCode += view_ValidateRowCode;
            View.ModifyPartItem += ViewOnModifyPartItem;
            View.DeletePartItem += ViewOnDeletePartItem;
            View.Up += ViewOnUp;
            View.Down += ViewOnDown;
            View.Copy += ViewOnCopy;
            View.CopySidewall += ViewOnCopySidewall;
        }

        /// <summary>
        /// Unsubscribes from view events.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.ValidateRowCode -= view_ValidateRowCode;

            View.ModifyPartItem -= ViewOnModifyPartItem;
            View.DeletePartItem -= ViewOnDeletePartItem;
            View.Up -= ViewOnUp;
            View.Down -= ViewOnDown;
            View.Copy -= ViewOnCopy;
            View.CopySidewall -= ViewOnCopySidewall;
            base.UnsubscribeFromViewEvents();
        }

        protected override void OnBuildFailed(object sender, Exception error)
        {
            // Build failures go to the shared report-structure handler, which gets this
            // presenter's view, the sender and the error.
            ReportStructPresenter.ProcessBuildFailedMessage(this.View, sender, error);
        }

        private void view_ValidateRowCode(ICheckSumsEditorView sender, ValidateRowCodeEventArgs args)
        {
            // Both lambdas capture these locals: the background command fills them and the
            // completion callback reads them, so the view gets the values only after validation
            // has run.
            bool codeCorrect = false;
            int dictionRowLink = 0;
            BeginBackgroundCommand("Проверка кода строки",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] arguments) =>
                    {

                        // The model checks the code against the dictionary named by
                        // args.DictionLink and returns the matching dictionary row link through
                        // the out parameter. The command produces no result object and reports
                        // success by returning true.
                        codeCorrect = this.SimpleModel.ValidateRowCode(
                        bghandler, args.DictionLink, args.Code, out dictionRowLink);
                        result = null;
                        return true;
                    }).OnCompleted(
                    (s, e) => sender.AfterValidateRowCode(codeCorrect, dictionRowLink, args.TermControl)));
        }

        private void ViewOnModifyPartItem(ICheckSumsEditorView sender, ModifyPartItemEventArgs e)
        {
            // The part, term description and column values from the event reach the model
            // unchanged.
            SimpleModel.ModifyPartItem(e.Part, e.TermDescription, e.PartItemColumns);
        }

        private void ViewOnDeletePartItem(ICheckSumsEditorView sender, ViewEventArgs<List<int>> e)
        {
            // The list of integers carried by the event is passed to the model as is.
            SimpleModel.DeletePartItem(e.Data);
        }

        private void ViewOnUp(ICheckSumsEditorView sender, ViewEventArgs<byte, int> e)
        {
            // The byte and int from the event are passed straight through, and ViewOnDown hands
            // MoveDown the same pair.
            SimpleModel.MoveUp(e.Item1, e.Item2);
        }

        private void ViewOnDown(ICheckSumsEditorView sender, ViewEventArgs<byte, int> e)
        {
            SimpleModel.MoveDown(e.Item1, e.Item2);
        }

        private void ViewOnCopySidewall(ICheckSumsEditorView sender, CopyCheckSumSidewallEventArgs e)
        {
            // A sidewall copy passes null for the part and supplies the sidewall dictionary row
            // link and code instead. ViewOnCopy does the reverse, passing the part and leaving out
            // the sidewall arguments.
            SimpleModel.CopyPartItem(e.RowType, e.RowLink, null, e.LinkDictionRowSidewall, e.CodeSidewall);
        }

        private void ViewOnCopy(ICheckSumsEditorView sender, CopyCheckSumEventArgs e)
        {
            SimpleModel.CopyPartItem(e.RowType, e.RowLink, e.Part);
        }


        /// <summary>
        /// Gets key to select presenter.
        /// </summary>
        /// <param name="selectingViewEventArgs"> The SelectingViewEventArgs.  </param>
        /// <returns>
        /// Constructed SelectablePresenterKey.
        /// </returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            // The two named relation IDs get dedicated dictionary presenters keyed with that ID.
            // Any other ID, including the table row, table group and form relations handled in
            // OnValuesSelected, falls to the universal dictionary item selector, whose key carries
            // no relation ID.
            switch (selectingViewEventArgs.RelationID)
            {
                case "DICTIONARY_FORM_GROUP":
                    return new SelectablePresenterKey(typeof(ReportStructGroupsDictionaryPresenter), selectingViewEventArgs.RelationID);
                case "DICTIONARY_UCHR":
                    return new SelectablePresenterKey(typeof(OrganizationsDictionaryPresenter), selectingViewEventArgs.RelationID);
                default:
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter));
            }
        }

        /// <summary>
        /// Executes when dicionary item selected.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="selectedValues">Selected values.</param>
        /// <param name="modifyingContext">Modified identifier.</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            // The context's current object must be a DataSet, and only the first row of its first
            // table is edited, whatever relation was picked.
            DataSet data = (DataSet)modifyingContext.Current;
            DataRow row = data.Tables[0].Rows[0];
            switch (modifyingContext.RelationID)
            {
                // Picking a form group writes nothing into the row; only the EndEdit below runs.
                case "DICTIONARY_FORM_GROUP":
                    {
                        break;
                    }

                case "DICTIONARY_TABLE_ROWS":

                    // The first selected value fills the row's sidewall link, converted to int,
                    // and its sidewall code.
                    row["LINK_DICTION_ROW_SIDEWALL"] = Convert.ToInt32(selectedValues[0]["LINK_DICTION_ROW"]);
                    row["CODE_SIDEWALL"] = selectedValues[0]["CODE"];
                    // Extra selections go to the selectedRowCodes table, which is emptied first so
                    // earlier picks do not linger. Choosing three rows puts the first into the
                    // main row and adds two rows here, for selections 1 and 2.
                    DataTable selectedRowCodes = data.Tables["selectedRowCodes"];
                    if (selectedRowCodes != null)
                        selectedRowCodes.Rows.Clear();
                    if (selectedValues.Count > 1)
                    {
                        for (int i = 1; i < selectedValues.Count; i++)
                        {
                            DataRow addingRow = selectedRowCodes.NewRow();
                            addingRow["LINK_DICTION_ROW_SIDEWALL"] = selectedValues[i]["LINK_DICTION_ROW"];
                            addingRow["CODE_SIDEWALL"] = selectedValues[i]["CODE"];
                            selectedRowCodes.Rows.Add(addingRow);
                        }
                    }

                    break;

                case "DICTIONARY_TABLE_GROUPS":
                    {
                        // Only the first selected group is used, and any further selections are
                        // ignored.
                        row["LINK_DICTION_ROW_GROUP"] = Convert.ToInt32(selectedValues[0]["LINK_DICTION_ROW"]);
                        row["CODE_GROUP"] = selectedValues[0]["CODE"];
                        break;
                    };

                case "DICTIONARY_FORM":
                    {
                        int linkForm = Convert.ToInt32(selectedValues[0]["LINK_FORM"]);
                        object code = selectedValues[0]["CODE"];
                        
                        // Form structure and description are cached per form link in the model, so
                        // each form is loaded from the data source only the first time it is
                        // picked and later picks reuse both entries.
                        if (!SimpleModel.FormStructures.ContainsKey(linkForm))
                        {
                            DataSet formData = Svod.DomainModels.Abstract.LoadDataModel2.GetFormStructureForDesigner(null, linkForm, new Svod.DomainModels.Abstract.LoadDataContext2(DataSource, false));
                            SimpleModel.FormStructures.Add(linkForm, formData);
                            
                            // The description is the first row returned for that form link. Both
                            // dictionaries get the key together, so the ContainsKey check on
                            // structures also guards this Add.
                            SimpleModel.FormDescriptions.Add(linkForm,
                                Svod.DomainModels.Abstract.LoadDataModel2.GetDictForms(null, linkForm, new Svod.DomainModels.Abstract.LoadDataContext2(DataSource, false)).Rows[0]
                                );
                        }

                        row["LINK_FORM"] = linkForm;
                        row["FORM_CODE"] = code;
                        break;
                    }

                case "DICTIONARY_UCHR":
                    {
                        // Only the organization code is stored; no link is written for this
                        // relation.
                        row["CODE_ORGANIZATION"] = selectedValues[0]["CODE"];
                        break;
                    }
            }

            // EndEdit commits the pending row edits for every relation, including IDs the switch
            // does not list.
            row.EndEdit();
        }

 		/// <summary>
		/// Called when "Save" task started
		/// </summary>
		/// <param name="viewContextOverride">Overrided BGHandler view context properties</param>
		/// <param name="viewState">ViewState for saving</param>
		/// <returns></returns>
		public override System.Threading.EventWaitHandle BeginSave(Allabex.Core.Views.Abstract.ViewContext.ViewContext.OverrideProperties viewContextOverride, Allabex.Core.Views.ViewStates.IViewState viewState)
		{
            // Outside the Allabex database, a changed rule is always saved with IS_SYSTEM
            // cleared, unless its row is deleted; reading fields of a deleted row would throw.
            if (!SvodApplication.IsAllabexDb)
            {
                DataSet outcome = this.SimpleModel.Outcome.Data;
                // GetChanges returns null when nothing was modified, so an unchanged rule is saved
                // without its flag being touched.
                if (outcome.GetChanges() != null)
                {
                    DataRow row = outcome.Tables["tabRule"].Rows[0];
                    if (row.RowState != DataRowState.Deleted)
                        if (Convert.ToBoolean(row["IS_SYSTEM"]))
                            row["IS_SYSTEM"] = false;
                }
            }
			return base.BeginSave(viewContextOverride, viewState);
		}

        protected override void OnSaveFailed(object sender, Exception error)
        {
            // Only the first 30 characters are searched for the P0001: marker, so a marker further
            // into the message leaves the error as it is.
            string head = error.Message.Length > 30 ? error.Message.Substring(0, 30) : error.Message;
            if (head.Contains("P0001:"))
            {
                string message = error.Message;
                // The text after the six-character marker is kept and cut before the first \r\n@
                // found past its start. For example, "P0001: rule is invalid\r\n@ details" becomes
                // "rule is invalid" once trimmed, then gets a #MSG# prefix, with the original
                // error kept as the inner exception.
                message = message.Substring(message.IndexOf("P0001:")+6);
                int footer = message.IndexOf("\r\n@");
                if(footer > 0)
                    message = message.Substring(0, footer);
                error = new ApplDbException("#MSG#" + message.Trim(), error);
            }
            // Every save failure, rewritten or not, is stored and shown under the same heading.
            Tasks.SaveAndShowSvodError("Возникла ошибка при сохранении", error);
        }

        public override void OnSaved(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.SaveCompleteEventArgs args)
        {
            SvodSaveResult result = args.SaveResult as SvodSaveResult;
            // An ErrorID of 1 on a SvodSaveResult is shown as a warning with the result's output
            // message. It is then reset to 0 before base.OnSaved runs, so the base handler sees
            // the cleared value. Other results pass through unchanged.
            if (result != null && result.ErrorID == 1)
            {
                result.ErrorID = 0;
                View.ErrorBox("Ошибка создания плана расчета. Проверьте правило.\n\r" + result.OutputMessage, "Предупреждение");
            }
            base.OnSaved(sender, args);
        }
    }
}
