/*
 * Presents one table of a saved report form and links the grid view to its SavedFormTableModel. On
 * open it checks the column structure. It then configures the table in a background command, or
 * skips that step for a subtable, and binds the grid and builds auto-calculation rules. Values
 * returned by child dialogs (spreadsheet, column assignment, RRO dictionaries, a nested subtable
 * presenter) are written back into model cells, and task parameters are filled in before
 * dictionary and subtable tasks run. BackgroundOperation sends view operation codes to handlers;
 * heavy handlers unbind the grid through the main-thread context, run model work in the
 * background, then rebind and re-attach save-button handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.ComponentModel;
using System.Threading;
using System.IO;
using System.Net;

using Allabex.Core.Collections;
using Allabex.Core.Events;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Services;

using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.Multithreading;

using Allabex.Core.Views.Abstract.Contextes;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.DomainModels.BatchLoad;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views.Abstract.ViewContext;

using Allabex.Svod.Utils;

using Allabex.Svod.DomainControllers.Abstract;

using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Common;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.SavedForm;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.Web;

using Allabex.Svod.DomainObjects.MetaData.Web;
using Allabex.Svod.DomainObjects.MetaData.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.Outcomes;
using Allabex.Svod.DomainObjects.SelectContexts;

using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.RRO;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;

using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.Views.UI.Abstract;

using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Core.Collections.Serialization.Bson;
using Allabex.Webservice.Lib.Client;
using Allabex.Core.Serializers.Json;
using Allabex.Core.Serialization.Json;
using Allabex.Core.DomainObjects.DataBase;
using Allabex.Svod.Utils.Validation;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainControllers;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Core.Serialization.Json.JavaScriptObjects;

using SvodTasks = Allabex.Svod.DomainModels.Tasks.Tasks;


namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    #region Собственно сам презентер

    /// <summary>
    /// Презентер таблицы отчета
    /// </summary>
    public partial class SavedFormTablePresenter : BaseDictionaryPresenterTemplate<ISavedFormTableView, SavedFormTableModel>
    {
        #region Настройка таблицы

        /// <summary>
        /// Использование постепенного отображения строк таблицы (используется для некоторых случаев)
        /// </summary>
        /// <returns>Значение использования</returns>
        public override bool IsProgressiveDraw()
        {
           // Always true, so the view draws this table's rows progressively instead of all at
           // once.
           return true;
        }

        /// <summary>
        /// Обработка события перед отображением таблицы
        /// </summary>
        public override void OnBuilt(object sender, BuildCompleteEventArgs args)
        {
            // Only a dialog frame is changed: a read-only saved form gets just a Cancel button, an
            // editable one gets no modal buttons. Other view contexts keep whatever the entity
            // description already holds. The description is updated before base.OnBuilt runs, so
            // the base handler already sees these buttons.
            if(ViewContext is FrameContext && ((FrameContext)ViewContext).FrameType == FrameType.Dialog)
	            SimpleModel.EntityDescription.ModalDialogButtons = SimpleModel.SavedFormModel.IsReadOnly ? Svod.Utils.Enums.SvodDialogButtons.Cancel : Svod.Utils.Enums.SvodDialogButtons.None;

            base.OnBuilt(sender, args);
        }

        /// <summary>
        /// Maps the relation ID requested by the view to the child presenter that should open. Any
        /// ID not listed here falls through to the base implementation.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch(selectingViewArgs.RelationID)
            {
                case "SPREADSHEET":
                    // The spreadsheet opens read-only as a dialog over the current ExcelContext.
                    // Its result comes back through the "SPREADSHEET" case of OnValuesSelected,
                    // which then requests "ASSIGN_COLUMNS".
                    return new SelectablePresenterKey(typeof(SpreadsheetPresenter), "SPREADSHEET",
                        new SpreadsheetIdentifier
                        {
                            ExcelContext = SimpleModel.ExcelContext,
                            ReadOnly = true
                        },
                        new FrameContext(FrameType.Dialog)
                    );

                case "ASSIGN_COLUMNS":
                    // The column-assignment dialog receives the same ExcelContext plus this
                    // table's columns under the "COLUMNS" key. Its result returns through the
                    // "ASSIGN_COLUMNS" case of OnValuesSelected, which performs the paste.
                    return new SelectablePresenterKey(typeof(AssignColumnsPresenter), 
                        "ASSIGN_COLUMNS",
                        new AssignColumnsIdentifier()
                        {
                            ExcelContext = SimpleModel.ExcelContext,
                            AdditionalParams = new SerializableDictionary<string, object>() {
                                { "COLUMNS", SimpleModel.Columns }
                            }
                        },
                        new FrameContext(FrameType.Dialog)
                    );

                // All four NPA relations share one list presenter; the relation ID is passed
                // through so it can tell which list is meant. Back in OnValuesSelected only the
                // FED, SUB and MO relations map to a target column.
                case "DICTIONARY_RRO_FED_NPA":
                case "DICTIONARY_RRO_SUB_NPA":
                case "DICTIONARY_RRO_MO_NPA":
                case "DICTIONARY_RRO_NPA_ZATO":
                    return new SelectablePresenterKey(typeof(DictionaryRROListPresenter), selectingViewArgs.RelationID);

                // The form 6/7 NPA dictionary gets its own presenter, and the relation ID is again
                // passed through unchanged.
                case "DICTIONARY_NPA_FORM_6_7":
                    return new SelectablePresenterKey(typeof(DictionaryNPAForm_6_7_Presenter), selectingViewArgs.RelationID);

                // A subtable opens in another instance of this same presenter class. Its edited
                // model is handed back through the "REPORT_TABLE" case of OnValuesSelected.
                case "REPORT_TABLE":
                    return new SelectablePresenterKey(typeof(SavedFormTablePresenter));
            }

            return base.GetSelectablePresenterKey(selectingViewArgs);
        }

        /// <summary>
        /// Окончательное открытие таблицы - вызов конфигурирования таблицы
        /// </summary>
        /// <param name="viewState">Состояние окна</param>
        public override void OnOpened(IViewState viewState)
        {
            // The base open runs first, so the model and view are ready before the structure check
            // below.
            base.OnOpened(viewState);

            // If any column carries error fields, the user is warned and the view closes. The
            // return skips table configuration and also the auto-calc subscription below, so
            // OnClosing removes a handler that was never added.
            if(SimpleModel.Columns.Where(c => c.ErrorFields != null && c.ErrorFields.Count > 0).ToList().Count > 0)
            {
                ChooseBox.Show("Обнаружены ошибки в структуре таблицы (подробнее в конструкторе форм). Таблица отчета будет закрыта", "Внимание", ChooseBoxButtons.OK, ChooseIcons.WaitOrHelp);
                View.CloseView();

                return;
            }

            // Only the first table's IsSubTable flag is checked. A subtable skips background
            // configuration and goes straight to completion as Successed with a null view state.
            if(!SimpleModel.Tables[0].IsSubTable)
                ConfigureTable(viewState);
            else
                OnConfigureTableCompleted(CompleteState.Successed, null);

            // Rows created by auto-calculation are repainted through this handler; OnClosing
            // removes the same subscription.
            SimpleModel.NewRowFromAutoCalcHandler += NewRowFromAutoCalc;
        }

        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            // After a reload, the service models of every subtable linked from this table are
            // cleared, so they no longer hold the old state. The table is then configured again
            // with no saved view state.
            base.OnReloaded(sender, args);

            List<int> subTableLinks = SimpleModel.GetSubTablesLinks();
            SimpleModel.SavedFormModel.ClearServiceModels(m => subTableLinks.Contains(m.OutcomeIdentifier.TableLink));

            ConfigureTable(null);
        }

        /// <summary>
        /// Receives values chosen in a child dialog. When the modifying context's Current is a task
        /// description, the values came from a dictionary task and go into the active cell or the
        /// active group. Otherwise the relation ID picks the handler, and RRO form tables then get
        /// their extra handling. The base implementation always runs last.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            if(modifyingContext.Current is Utils.Structures.Dictionary.SvodTaskDescription)
            {
                // Selecting from the groups container (owner compared case-insensitively) only
                // replaces the active group with one built from the first selected value; no cell
                // is touched.
                if(string.Equals(((Utils.Structures.Dictionary.SvodTaskDescription)modifyingContext.Current).Owner, "GroupsContainer_unidict", StringComparison.InvariantCultureIgnoreCase))
                    SimpleModel.ActiveGroup = new Utils.Structures.Report.SavedForm.ReportTableGroup(selectedValues[0]);
                else
                {
                    // Writing into a cell needs an active cell, a saved row link on it and a
                    // record found for that link; if any of these is missing, nothing changes.
                    var cell = View.ActiveCellDescription;
                    if(cell != null)
                    {
                        if(cell.SavedRowLink != null)
                        {
                            var dr = SimpleModel.GetRecord(cell.SavedRowLink.Value);
                            if(dr != null)
                            {
                                // When the sender is a simple presenter over a
                                // UniDictItemSelectModel, its base timestamp is cached under
                                // budget and organization 0/0. Its delta timestamp is cached under
                                // the task's budget and organization, and its data is cached under
                                // the cell column's dictionary link. BeforeExecuteTask later reads
                                // the timestamps back as "base_time_stamp" and "delta_time_stamp".
                                if(sender is Core.DomainControllers.Abstract.SimplePresenters.ISimplePresenter && 
                                    ((Core.DomainControllers.Abstract.SimplePresenters.ISimplePresenter)sender).SimpleModel is UniDictItemSelectModel)
                                {
                                    SimpleModel.AddTimeStamp(((UniDictItemSelectModel)((Core.DomainControllers.Abstract.SimplePresenters.ISimplePresenter)sender).SimpleModel).OutcomeIdentifier.DictionLink, 0, 0, ((UniDictItemSelectModel)((Core.DomainControllers.Abstract.SimplePresenters.ISimplePresenter)sender).SimpleModel).BaseTimeStamp);
                                    SimpleModel.AddTimeStamp(((UniDictItemSelectModel)((Core.DomainControllers.Abstract.SimplePresenters.ISimplePresenter)sender).SimpleModel).OutcomeIdentifier.DictionLink, SimpleModel.ReportTask.BudgetLink, SimpleModel.ReportTask.OrganizationLink, ((UniDictItemSelectModel)((Core.DomainControllers.Abstract.SimplePresenters.ISimplePresenter)sender).SimpleModel).DeltaTimeStamp);
                                    SimpleModel.AddDict(cell.Column.DictionLink.GetValueOrDefault(), ((UniDictItemSelectModel)((Core.DomainControllers.Abstract.SimplePresenters.ISimplePresenter)sender).SimpleModel).Data);
                                }

                                // The selected dictionary values are written into the cell's
                                // column of the found row.
                                SimpleModel.SetCellValueFromDict(dr, cell.ColumnKey, selectedValues);

                                // Group columns, sidewall columns and any column of a transform
                                // table need the row repainted. A code column also refreshes the
                                // subtable row filters first, but only when at least one column
                                // has a subtable. The repaint uses the link stored in the row's
                                // CloseCode column.
                                if(cell.Column.IsGroup || cell.Column.IsSidewall || SimpleModel.IsTransformTable)
                                {
                                    if(cell.Column.IsCode)
                                    {
                                        if(SimpleModel.Columns.Any(c => c.SubTable != null))
                                            SimpleModel.FillSubTableRowsFilters();
                                    }

                                    View.PaintRowByLink(Convert.ToInt32(dr[SimpleModel.CloseCode]));
                                }

                                // A code edit that completes the row's full code triggers
                                // auto-value calculation for that one row.
                                if(cell.Column.IsCode && SimpleModel.IsFullCode(dr))
                                    TryCalculateAutoValue(new List<DataRow> { dr });
                            }
                        }
                    }
                }
            }
            else
            {
                // Values here come from dialogs opened by relation ID, not from dictionary tasks.
                switch(modifyingContext.RelationID)
                {
                    case "SPREADSHEET":
                        // The spreadsheet returns its ExcelContext under "EXCEL_CONTEXT" in the
                        // first selected entry. The column-assignment dialog is requested at once,
                        // so the sequence runs SPREADSHEET, then ASSIGN_COLUMNS, then
                        // TryPasteFromExcel.
                        SimpleModel.ExcelContext = ((List<SerializableDictionary<string>>) selectedValues)[0].GetValueOrDefault("EXCEL_CONTEXT", (ExcelContext) null);
                        OnValuesSelecting(new SelectingViewEventArgs.Builder("ASSIGN_COLUMNS", null).Build());
                        break;

                    case "ASSIGN_COLUMNS":
                        // The updated ExcelContext from the column mapping replaces the model's
                        // copy and is pasted straight away.
                        SimpleModel.ExcelContext = ((List<SerializableDictionary<string>>)selectedValues)[0].GetValueOrDefault("EXCEL_CONTEXT", (ExcelContext)null);
                        TryPasteFromExcel(SimpleModel.ExcelContext);
                        break;

					case "REPORT_TABLE":
						// The sender here is the child SavedFormTablePresenter of a subtable.
						// Nothing is copied back unless the child's data has pending changes.
						SavedFormTableModel model = ((SavedFormTablePresenter)sender).SimpleModel;
						// для подчиненной таблицы выставляем связь группы
						if(model.Data.GetChanges() != null)
						{
							// The child's outcome is stored through Clone() into this form's
							// service model for the child's table link.
							SimpleModel.SavedFormModel.GetServiceModel(null, model.OutcomeIdentifier.TableLink, false).Outcome = (RelationalOutcome2)model.Outcome.Clone();
							if(model.OutcomeIdentifier.FilterCell != null)
							{
								if(model.OutcomeIdentifier.FilterCell.SavedRowLink != null)
								{
									// A negative DictionRowLink on the parent filter cell,
									// together with a child active group whose link is positive,
									// writes that group link into the parent row's
									// "LINK_DICTION_ROW".
									if(model.OutcomeIdentifier.FilterCell.DictionRowLink < 0 && model.ActiveGroup != null && model.ActiveGroup.DictionRowLink > 0)
									{
										ChangeCellValue(model.OutcomeIdentifier.FilterCell.SavedRowLink.Value, "LINK_DICTION_ROW", null, model.ActiveGroup.DictionRowLink);
									}
									// The parent filter cell then shows how many subrows the child
									// table holds, for example 3 subrows gives 3. With no subrows
									// it gets an empty string when the column's Type is true and 0
									// otherwise. A null old value is passed, so ChangeCellValue
									// adds no undo record.
									var subRows = SimpleModel.GetSubRowsFromTable(SimpleModel.GetRecord(model.OutcomeIdentifier.FilterCell.SavedRowLink.Value), model.OutcomeIdentifier.TableLink);
									ChangeCellValue(model.OutcomeIdentifier.FilterCell.SavedRowLink.Value, model.OutcomeIdentifier.FilterCell.ColumnKey, null, subRows != null && subRows.Length > 0 ? (object)subRows.Length : (model.OutcomeIdentifier.FilterCell.Column.Type ? string.Empty : (object)0));
								}
							}
						}
						break;
				}

                // For RRO form tables, Current holds an object array. Element 0 is the saved row
                // link; when it is null, DBNull or empty, element 2 is used as a row index into
                // ReportEditTable instead. An index at or beyond the row count leaves no target
                // row.
                if(SimpleModel.IsRROFormTable)
                {
                    // ошибки - для РРО все значения закидываются разом на одну строку + выбранные значения попадают в доп. параметры
                    object[] args = modifyingContext.Current as object[];
                    DataRow requestRow = null;
                    if(args != null)
                    {
                        if(!Core.Utils.Utils.IsNullOrDBNullOrEmpty(args[0]))
                        {
                            int savedRowLink = (int)args[0];
                            // The saved row link is matched with a "LINK_SAVED_ROW = n" filter
                            // expression, and the first match or null is taken.
                            requestRow = SimpleModel.ReportEditTable.Select(string.Format("{0} = {1}", "LINK_SAVED_ROW", savedRowLink)).FirstOrDefault();
                        }
                        else
                        {
                            int reportEditRowIndex = Convert.ToInt32(args[2]);
                            if(reportEditRowIndex < SimpleModel.ReportEditTable.Rows.Count)
                                requestRow = SimpleModel.ReportEditTable.Rows[reportEditRowIndex];
                        }
                    }

                    // Nothing is written unless a target row was found and at least one value was
                    // selected.
                    if(requestRow != null && selectedValues.Count > 0)
                    {
                        // The RRO list presenter's data table is passed on to UpdateRRORowData
                        // together with the selection.
                        var dt = ((DictionaryRROListPresenter)sender).SimpleModel.Data;

                        string rroColumnKey = string.Empty;
                        string npaType = string.Empty;

						// Only the FED, SUB and MO relations set a column key and an NPA type.
						// Every other relation ID leaves both empty, which skips the writes below.
						switch(modifyingContext.RelationID)
						{
							case "DICTIONARY_RRO_FED_NPA":
								rroColumnKey = SimpleModel.RROFedNpaColumn.Key;
								npaType = "FED";
								break;

							case "DICTIONARY_RRO_SUB_NPA":
								rroColumnKey = SimpleModel.RROSubNpaColumn.Key;
								npaType = "SUB";
								break;

							case "DICTIONARY_RRO_MO_NPA":
								rroColumnKey = SimpleModel.RROMoNpaColumn.Key;
								npaType = "MO";
								break;
						}

                        if(!Core.Utils.Utils.IsNullOrEmpty(rroColumnKey) && !Core.Utils.Utils.IsNullOrEmpty(npaType))
                        {
                            // The first selected value is written as an Edit action, and the row's
                            // RRO data is then updated for the chosen NPA type and column.
                            SimpleModel.ModifyReportCell(requestRow, rroColumnKey, selectedValues[0], Svod.Utils.Enums.SaveCellActionType.Edit);
                            SimpleModel.UpdateRRORowData(npaType, rroColumnKey, dt, requestRow, true);
                        }
                    }
                }
            }

            // The base handler runs after both branches, whichever one handled the selection.
            base.OnValuesSelected(sender, selectedValues, modifyingContext);
        }

        /// <summary>
        /// Настройка (создание/отображение) таблицы
        /// </summary>
        /// <param name="viewState">Состояние окна предыдущей величины</param>
        private void ConfigureTable(IViewState viewState)
        {            
            ((IActivateSaveButton)View).RemoveSaveButtonHandlers();

            // The view's save-button handlers have already been removed, so changes made while
            // configuring do not enable saving; both completion paths attach them again. Unbinding
            // is posted to the main-thread context because the view must be touched on the UI
            // thread. HTML tables are never unbound, and model configuration runs only when Data
            // exists.
            BeginBackgroundCommand("Настройка таблицы...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
            {
                result = null;
                if(!SimpleModel.IsHtmlTable)
                {
                    MainThreadSynchronizationContext.Post(s => {
                        ((IBaseDictionaryViewInheritable)View).UnBindData();
                    }, null);
                }

                if(SimpleModel.Data != null)
                    SimpleModel.ConfigureTable(h);

                return true;
            }).OnCompleted((s2, e2) =>
            {
                // Success and non-failure outcomes both go to OnConfigureTableCompleted, which
                // rebinds the grid and only configures the view when the state is Successed.
                OnConfigureTableCompleted(e2, viewState);
            }).OnFailed((s3, e3) =>
            {
                // The failure path repeats the rebinding and handler re-attachment of
                // OnConfigureTableCompleted, so the grid is not left unbound before the error is
                // shown.
                if(!SimpleModel.IsHtmlTable)
                    ((IBaseDictionaryViewInheritable)View).BindData();

                ((IActivateSaveButton)View).AttachSaveButtonHandlers();

                SvodTasks.SaveAndShowSvodError("Ошибка при настройке таблицы", e3);
            }).OnProgress(OnProgress));
        }

        /// <summary>
        /// Завершение настройки таблицы отчета
        /// </summary>
        /// <param name="state">Состояние завершения</param>
        private void OnConfigureTableCompleted(CompleteState state, IViewState viewState)
        {
            // A filter cell means this table was opened as a subtable for one parent cell. The
            // rows are then limited to that cell's group, for example DictionRowLink 42 gives
            // "[LINK_DICTION_ROW_GROUP]=42", and that group becomes the active group.
            var rowsFilter = SimpleModel.OutcomeIdentifier.FilterCell;
            if(rowsFilter != null)
            {
                SimpleModel.Data.DefaultView.RowFilter = string.Format("[{0}]={1}", "LINK_DICTION_ROW_GROUP", rowsFilter.DictionRowLink);
                SimpleModel.ActiveGroup = new Utils.Structures.Report.SavedForm.ReportTableGroup
                {
                    DictionRowLink = rowsFilter.DictionRowLink,
                    Code = rowsFilter.RowCode
                };
            }

            // Rebinding and re-attaching the save handlers happen whatever the completion state,
            // undoing the steps taken in ConfigureTable.
            if(!SimpleModel.IsHtmlTable)
            {
                ((IBaseDictionaryViewInheritable)View).BindData();
            }

            ((IActivateSaveButton)View).AttachSaveButtonHandlers();

            // The view applies the saved view state only on success. Auto-calculation rules are
            // built only outside the web client and only when the settings enable auto-calc. The
            // status bar is refreshed in every case.
            if(state == CompleteState.Successed)
            {
                View.ConfigureTable(viewState);

                if(!SvodApplication.IsWebClient)
                    if(SimpleModel.Settings.EnableAutoCalc)
                        CreateRules();
            }
            ((IBaseDictionaryViewInheritable)View).UpdateGridStatusBar();
        }

		/// <summary>
		/// Fills taskParams before a task runs; adding "TASK_CANCEL_KEY" with true and returning
		/// signals that the task should not run. The base runs first, and later steps add a key
		/// only when it is missing. The exception is "LINK_DICTION", which is overwritten for the
		/// sidewall and group owners.
		/// </summary>
		public override void BeforeExecuteTask(IBackgroundHandler bghandler, Utils.Structures.Dictionary.SvodTaskDescription taskInfo, Dictionary<string, object> taskParams)
		{
			base.BeforeExecuteTask(bghandler, taskInfo, taskParams);

			// Selecting from a universal dictionary is cancelled when the owner's cell properties,
			// looked up by its upper-cased name in the "NASTR" settings, are read-only, or when
			// the whole saved form is read-only.
			if(string.Equals("Svod.SelectDataFromUniDict", taskInfo.TaskName, StringComparison.InvariantCultureIgnoreCase))
			{
				// для справочников, имеющих смысл фильтрации, а следовательно имеющих конкретную колонку в SVOD3_SAVED_FORM_TABLE
				if(taskParams.ContainsKey("NASTR"))
				{
					string nastr = taskParams["NASTR"].ToString();
					var colPropertiesDict = SimpleModel.GetCellsProperties(nastr);
					if(colPropertiesDict.ContainsKey(taskInfo.Owner.ToUpper()))
					{
						if(colPropertiesDict[taskInfo.Owner.ToUpper()].IsReadOnly || SimpleModel.SavedFormModel.IsReadOnly)
						{
							taskParams.Add("TASK_CANCEL_KEY", true);
							return;
						}
					}
				}

				// For the owner's column, the timestamps cached by OnValuesSelected are passed on
				// unless the caller already supplied them. Base uses budget and organization 0/0
				// and delta uses the task's pair; empty values are not added. The column's visual
				// schema is added when one exists.
				var column = ReportTableModel.GetColumnDescription(SimpleModel, taskInfo.Owner);
				if(column != null)
				{
					if(!taskParams.ContainsKey("base_time_stamp"))
					{
						string baseTimeStamp = SimpleModel.GetTimeStamp(column.DictionLink.GetValueOrDefault(), 0, 0);
						if(!string.IsNullOrEmpty(baseTimeStamp))
							taskParams.Add("base_time_stamp", baseTimeStamp);
					}

					if(!taskParams.ContainsKey("delta_time_stamp"))
					{
						string deltaTimeStamp = SimpleModel.GetTimeStamp(column.DictionLink.GetValueOrDefault(), SimpleModel.ReportTask.BudgetLink, SimpleModel.ReportTask.OrganizationLink) ;
						if(!string.IsNullOrEmpty(deltaTimeStamp))
							taskParams.Add("delta_time_stamp", deltaTimeStamp);
					} 

					var visualSchema = SimpleModel.GetColumnDictionaryVisualSchema(column);
					if(visualSchema != null)
						taskParams.Add("visual_schema", visualSchema);
				}
			}

			// Budget and organization default to those of the report task when the caller gave
			// none.
			if(!taskParams.ContainsKey("LINK_BUDGET"))
				taskParams.Add("LINK_BUDGET", SimpleModel.ReportTask.BudgetLink);

			if(!taskParams.ContainsKey("LINK_ORGANIZATION"))
				taskParams.Add("LINK_ORGANIZATION", SimpleModel.ReportTask.OrganizationLink);

			// A dictionary filter is built only when the owner's column and the row of the active
			// cell are both found. It is computed from the column's DictionFilterValue against
			// that row, with the form's attributes dictionary as a table.
			if(!taskParams.ContainsKey("FILTER"))
			{
				var columnDesc = ReportTableModel.GetColumnDescription(SimpleModel, taskInfo.Owner);
				DataRow filterRow = null;
				var activeCell = View.ActiveCellDescription;
				if(activeCell != null)
				{
					if(activeCell.SavedRowLink != null)
						filterRow = SimpleModel.GetRecord(activeCell.SavedRowLink.Value);
				}

				if(filterRow != null && columnDesc != null)
				{
					var filters = SavedFormTableModel.GetColumnDictionaryFilters(bghandler, SimpleModel.SavedFormModel, SimpleModel, SimpleModel.SavedFormModel.AttributesDictionary.ToDataTable(), columnDesc.DictionFilterValue, filterRow);
					taskParams.Add("FILTER", filters);
				}
			}

			// The sidewall and group dictionary owners always use the table's own dictionary link,
			// replacing any "LINK_DICTION" the caller set.
			if(string.Equals("OPEN_SIDEWALL_DICT", taskInfo.Owner, StringComparison.InvariantCultureIgnoreCase))
			{
				if(taskParams.ContainsKey("LINK_DICTION"))
					taskParams["LINK_DICTION"] = SimpleModel.TableDescription.SidewallDictionLink;
				else
					taskParams.Add("LINK_DICTION", SimpleModel.TableDescription.SidewallDictionLink);
			}

			if(string.Equals("OPEN_GROUP_DICT", taskInfo.Owner, StringComparison.InvariantCultureIgnoreCase))
			{
				if(taskParams.ContainsKey("LINK_DICTION"))
					taskParams["LINK_DICTION"] = SimpleModel.TableDescription.GroupDictionLink;
				else
					taskParams.Add("LINK_DICTION", SimpleModel.TableDescription.GroupDictionLink);
			}

            // Opening a subtable needs "NASTR" settings that contain the owner. The task is
            // cancelled when the column has no subtable, when there is no active cell, or when the
            // active cell is not a subcell.
            if(string.Equals("Svod.OpenSavedFormSubTable", taskInfo.TaskName, StringComparison.InvariantCultureIgnoreCase) && taskParams.ContainsKey("NASTR") &&
                SimpleModel.GetCellsProperties(taskParams["NASTR"].ToString()).ContainsKey(taskInfo.Owner.ToUpper()))
            {
                var column = ReportTableModel.GetColumnDescription(SimpleModel, taskInfo.Owner);
                if(column.SubTable == null)
                {
                    taskParams.Add("TASK_CANCEL_KEY", true);

                    return;
                }

                var cell = View.ActiveCellDescription;

                if(cell == null)
                {
                    taskParams.Add("TASK_CANCEL_KEY", true);

                    return;
                }

                if(!SimpleModel.IsSubCell(cell.RowCode, cell.ColumnKey))
                {
                    taskParams.Add("TASK_CANCEL_KEY", true);

                    return;
                }

                // The subtable is matched by its Order against the column's SubTable value. The
                // identifier carries the form link and subtable link, and the active cell as
                // FilterCell, which later limits the child's rows in OnConfigureTableCompleted.
                var subTable = SimpleModel.SavedFormModel.Tables.Find(t => t.Order == column.SubTable.Value);
                taskParams.Add("identifier", new SavedFormTableIdentifier
                {
                    ObjectLinks = new List<int> { SimpleModel.OutcomeIdentifier.SavedFormLink, subTable.TableLink },

                    FilterCell = cell
                });
            }
        }

        /// <summary>
        /// The base handles the operation first. Codes not listed go to OnGroupEdit only when they
        /// appear in AvailableGroupDataOperations; any other code is ignored.
        /// </summary>
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            base.BackgroundOperation(args);

            switch(args.OperationCode)
            {
                case "SHOW_ALL_ROWS":
                    ShowAllRows(args);

                    break;
                    
                case "HIDE_EMPTY_ROWS":
                    HideEmptyRows();

                    break;

                case "GROUP_BY_CODE_PART":
                    GroupRows(args);

                    break;

                case "DELETE_ROWS":
                    DeleteRows();
                    
                    break;

                case "CLEAN_COLUMN":
                    CleanColumn(args);

                    break;

                case "COPY_COLUMN":
                    CopyColumn(args);

                    break;

                case "DELETE_GROUP":
                    // The group link to delete is the first of the object links.
                    DeleteGroup(args.ObjectLinks[0]);

                    break;

                case "LOAD_TREE":
                    LoadGroupsTree(args);

                    break;

                case "LOAD_COLUMN_RIGHTS":
                    LoadColumnsRights(args);

                    break;

                case "SAVE_COLUMN_RIGHTS":
                    SaveColumnsRights(args);

                    break;

                case "SAVE_RAND_RIGHTS":
                    SaveRandRights(args);

                    break;

                case "PASTE_FROM_EXCEL":
                    TryPasteFromExcel(SimpleModel.ExcelContext);

                    break;

                case "CHANGE_CELL_VALUE":
                    // A single cell edit reads the saved row link, column key, old value and new
                    // value from the Additional dictionary.
                    ChangeCellValue(Convert.ToInt32(((Dictionary<string, object>)args.Additional)["LINK_SAVED_ROW"]),
                        ((Dictionary<string, object>)args.Additional)["COL"].ToString(),
                        ((Dictionary<string, object>)args.Additional)["OLD_VALUE"],
                        ((Dictionary<string, object>)args.Additional)["NEW_VALUE"]);

                    break;

                case "TRY_CALC_AUTOVALUE":
                    // Auto values are calculated for the records that match the given object
                    // links.
                    TryCalculateAutoValue(SimpleModel.GetRecords(SimpleModel.Data, args.ObjectLinks));

                    break;

                case "AUTO_CALCULATE":
                    LoadAutoCalc(args);

                    break;

                case "VALIDATE":
                    ValidateTable(args);

                    break;

                case "UNDO":
                    ExecuteUndo(args);

                    break;

                case "REDO":
                    ExecuteRedo(args);

                    break;

                case "GET_DATA_BY_DADATA":
                    GetDataByDadata(args);

                    break;

                case "SAVE_FILE":
                    SaveFile(args);

                    break;

                case "CLEAR_DISABLED_CELLS_VALUES":
                    ClearAllDisabledCellsValues(args);

                    break;

                case "CHECK_ROWS_RAND":
                case "DENY_ROWS_RAND":
                    SaveCheckRandRows(args);

                    break;

                default:
                    if(ReportTableModel.AvailableGroupDataOperations.Contains(args.OperationCode))
                        OnGroupEdit(args);

                    break;
            }
        }

		private void OnGroupEdit(ObjectGroupOperationEventArgs args)
		{
            // Columns come from the "COL" list in Additional when present. Otherwise every data
            // column whose Type is false is used.
            var savedRowsLinks = args.ObjectLinks;
            var columns = args.Additional != null && ((Dictionary<string, object>)args.Additional).ContainsKey("COL") ? (List<string>)((Dictionary<string, object>)args.Additional)["COL"] : SimpleModel.Columns.GetDataColumns().Where(c => !c.Type).Select(c => c.Key).ToList();
            // Between 1 and 99 rows run on the calling thread with no handler. For example, 50
            // rows run directly, while 150 rows, or an empty list, go to a background command with
            // progress. Both paths call NewUndoRecord before the model edit and IsEmptyUndoRecord
            // after it, in the same order.
            if(savedRowsLinks.Count > 0 && savedRowsLinks.Count < 100)
            {
                SimpleModel.NewUndoRecord();
                SimpleModel.OnGroupEdit(null, args.OperationCode, savedRowsLinks, columns);
                SimpleModel.IsEmptyUndoRecord();
            }
            else
            {
                BeginBackgroundCommand("Расчет данных...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
                {
                    result = null;
                    SimpleModel.NewUndoRecord();
                    SimpleModel.OnGroupEdit(h, args.OperationCode, savedRowsLinks, columns);
                    SimpleModel.IsEmptyUndoRecord();

                    return true;
                }).OnProgress(OnProgress).OnCompleted((s2, e2) =>
                {

                }).OnFailed((s, e) =>
                {
                    SvodTasks.SaveAndShowSvodError("Ошибка при расчете данных", e);
                }));
            }
		}

        /// <summary>
        /// Показ всех строк таблицы (в том числе тех строк, для которых заданы имя и код графы)
        /// </summary>
        /// <param name="args">Аргументы</param>
        private void ShowAllRows(ObjectGroupOperationEventArgs args)
        {
            // The save handler is detached before the grid is unbound. If loading all rows throws,
            // the load is tried once more. If the second attempt also throws, the grid is rebound
            // before the rethrow, so the failure callback runs with a bound grid.
            BaseSvodPresenterUtils.RemoveSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
            BeginBackgroundCommand("Чтение списка всех строк таблицы...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
            {
                result = null;
                MainThreadSynchronizationContext.Post(s => {
                    ((IBaseDictionaryViewInheritable)View).UnBindData();
                }, null);

                try
                {
                    SimpleModel.LoadAllRows(h);
                    MainThreadSynchronizationContext.Post(s => {
                        ((IBaseDictionaryViewInheritable)View).BindData();
                    }, null);
                } 
                catch
                {
                    try
                    {
                        SimpleModel.LoadAllRows(h);

                        MainThreadSynchronizationContext.Post(s => {
                            ((IBaseDictionaryViewInheritable)View).BindData();
                        }, null);
                    }
                    catch
                    {
                        MainThreadSynchronizationContext.Post(s =>
                        {
                            ((IBaseDictionaryViewInheritable)View).BindData();
                        }, null);
                        throw;
                    }
                }
                return true;
            
            }).OnCompleted((s2, e2) =>
            {
                // The save handler is removed and added again against SimpleModel.Data as it
                // stands after the load.
                BaseSvodPresenterUtils.RemoveSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
                BaseSvodPresenterUtils.AddSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
                // The grid is repainted only when a sidewall outcome exists. A cell passed under
                // "CELL" is activated again, so the user's position is kept after the rows change.
                if(SimpleModel.SidewallOutcome != null)
                {
                    ((IBaseDictionaryViewInheritable)View).UpdateGridStatusBar();
                    ((IBaseDictionaryViewInheritable)View).PaintGrid();

                    if(args.Additional != null && ((Dictionary<string, object>)args.Additional).ContainsKey("CELL"))
                        View.ActivateTableCell((Utils.Structures.Report.SavedForm.ReportTableCell)((Dictionary<string, object>)args.Additional)["CELL"]);
                }
            }).OnFailed((s3, e3) =>
            {
                BaseSvodPresenterUtils.RemoveSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
                BaseSvodPresenterUtils.AddSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
                SvodTasks.SaveAndShowSvodError("Ошибка при чтении всех строк таблицы", e3);
            }).OnProgress(OnProgress).OnTerminate((s4) => {
                MainThreadSynchronizationContext.Post(s => {
                    ((IBaseDictionaryViewInheritable)View).BindData();
                }, null);
                DataLoaderModel.AbortLoading(SimpleModel.DataLoader, SimpleModel.LoadCommandIdentifier, DataSource);

                return TerminationType.Force;
            }));
        }

        /// <summary>
        /// Скрыть пустые строки
        /// </summary>
        private void HideEmptyRows()
        {
            // The same unbind, work and rebind pattern as ShowAllRows, but with no retry. Both the
            // success and failure callbacks rebind and re-attach the save handler.
            BaseSvodPresenterUtils.RemoveSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
            BeginBackgroundCommand("Скрытие пустых строк...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
            {
                result = null;
                MainThreadSynchronizationContext.Post(s => {
                    ((IBaseDictionaryViewInheritable)View).UnBindData();
                }, null);
                SimpleModel.HideEmptyRows(h);
                return true;

            }).OnCompleted((s2, e2) =>
            {
                ((IBaseDictionaryViewInheritable)View).BindData();
                BaseSvodPresenterUtils.RemoveSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
                BaseSvodPresenterUtils.AddSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
                ((IBaseDictionaryViewInheritable)View).UpdateGridStatusBar();
            }).OnFailed((s3, e3) =>
            {
                ((IBaseDictionaryViewInheritable)View).BindData();
                BaseSvodPresenterUtils.RemoveSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
                BaseSvodPresenterUtils.AddSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);

                SvodTasks.SaveAndShowSvodError("Ошибка при скрытии пустых строк", e3);
            }));
        }

        /// <summary>
        /// Группировка строк по части кода
        /// </summary>
        private void GroupRows(ObjectGroupOperationEventArgs args)
        {
            // The settings come from "GROUP_BY_CODE_SETTINGS". If that entry is not a
            // GroupByCodeSettings, nothing is prepared, yet the command still completes and the
            // view continues its operation.
            BeginBackgroundCommand("Группировка строк...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
            {
                result = null;
                
                var settings = ((Dictionary<string, object>)args.Additional)["GROUP_BY_CODE_SETTINGS"] as ReportTableModel.GroupByCodeSettings;
                if(settings != null)
                    SimpleModel.PrepareGroupByCode(settings);

                return true;
            }).OnCompleted((s2, e2) =>
            {
                // The view continues the operation only when the background command succeeded.
                if(e2 == CompleteState.Successed)
                    ((IBaseDictionaryViewInheritable)View).AfterBackgroundOperation(args);
            }).OnFailed((s3, e3) =>
            {
                SvodTasks.SaveAndShowSvodError("Ошибка при группировке строк", e3);
            }));
        }

        /// <summary>
        /// Удаление строк
        /// </summary>
        private void DeleteRows()
		{
			// Deletes the rows checked in the grid, with size handling left to the overload below.
			var rows = View.GetCheckedRows();
			DeleteRows(rows);
		}
			
		private void DeleteRows(List<DataRow> rows)
		{
			// An empty list does nothing. Fewer than 100 rows are deleted on the calling thread
			// with no handler; 100 or more are deleted in the background while the grid is
			// unbound, and rebound on success or failure.
			if(rows.Count > 0)
			{
				if(rows.Count < 100)
				{
					SimpleModel.DeleteRows(null, rows);
					((IBaseDictionaryViewInheritable)View).UpdateGridStatusBar();
				}
				else
				{
					BeginBackgroundCommand("Удаление строк...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
						{
							result = null;
							MainThreadSynchronizationContext.Post(s => {
								((IBaseDictionaryViewInheritable)View).UnBindData();
							}, null);
							SimpleModel.DeleteRows(h, rows);
							return true;
						}).OnProgress(OnProgress).OnCompleted((s2, e2) =>
						{
							((IBaseDictionaryViewInheritable)View).BindData();
							((IBaseDictionaryViewInheritable)View).UpdateGridStatusBar();
						}).OnFailed((s3, e3) =>
						{
							((IBaseDictionaryViewInheritable)View).BindData();
							((IBaseDictionaryViewInheritable)View).UpdateGridStatusBar();

							SvodTasks.SaveAndShowSvodError("Ошибка при удалении строк", e3);
						}));
				}
			}
		}

        /// <summary>
        /// Очистка графы
        /// </summary>
        /// <param name="args">Аргументы</param>
        private void CleanColumn(ObjectGroupOperationEventArgs args)
        {
            // Rows come from "ROW" and the column from "COL". An empty row list means every row of
            // Data, for example a 500-row table, so the background path is taken.
            var rows = (List<DataRow>)((Dictionary<string, object>)args.Additional)["ROW"];
            var col = (ColumnDescription)((Dictionary<string, object>)args.Additional)["COL"];

            if(rows.Count == 0) 
                rows = SimpleModel.Data.Select().ToList();
            
            if(rows.Count < 100)
            {
                SimpleModel.ClearColumn(null, rows, col);
            }
            else
            {
                BeginBackgroundCommand("Удаление строк...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
                {
                    result = null;
                    SimpleModel.ClearColumn(h, rows, col);
                    return true;
                }).OnProgress(OnProgress).OnCompleted((s2, e2) =>
                {

                }).OnFailed((s3, e3) =>
                {
                    SvodTasks.SaveAndShowSvodError("Ошибка при очистке графы", e3);
                }));
            }
        }

        /// <summary>
        /// Копирование столбца в другой столбец
        /// </summary>
        /// <param name="args">Аргументы</param>
        private void CopyColumn(ObjectGroupOperationEventArgs args)
        {
            // Source column from the "LINK" entry and target columns from the "LINKS" list, all
            // resolved by column link. An empty row list means every row, with the same 100-row
            // threshold as CleanColumn.
            var rows = (List<DataRow>)((Dictionary<string, object>)args.Additional)["ROWS"];
            var sourceCol = ReportTableModel.GetColumnDescription(SimpleModel, Convert.ToInt32(((Dictionary<string, object>)args.Additional)["LINK"]));
            var destinationColumns = ((List<int>)((Dictionary<string, object>)args.Additional)["LINKS"]).Select(l => ReportTableModel.GetColumnDescription(SimpleModel, l)).ToList();
            if(rows.Count == 0) 
                rows = SimpleModel.Data.Select().ToList();

            if(rows.Count < 100)
            {
                SimpleModel.CopyColumn(null, rows, sourceCol, destinationColumns);
            }
            else
            {
                BeginBackgroundCommand("Копирование значений...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
                {
                    result = null;
                    SimpleModel.CopyColumn(h, rows, sourceCol, destinationColumns);
                    return true;
                }).OnProgress(OnProgress).OnCompleted((s2, e2) =>
                {

                }).OnFailed((s3, e3) =>
                {
                    SvodTasks.SaveAndShowSvodError("Ошибка при копировании значений", e3);
                }));
            }
        }

        /// <summary>
        /// Удаление группы строк
        /// </summary>
        /// <param name="groupLink">Ссылка на группу строк, которую надо удалить</param>
        private void DeleteGroup(int groupLink)
        {
            // Picks every row of the group, for example group 7 gives the filter
            // "[LINK_DICTION_ROW_GROUP] = 7", and hands them to DeleteRows, which picks the
            // synchronous or background path by count.
            List<DataRow> rowsToDelete = SimpleModel.GetRecords(SimpleModel.Data, null, string.Format("[{0}] = {1}", "LINK_DICTION_ROW_GROUP", groupLink));

			DeleteRows(rowsToDelete);
        }

        /// <summary>
        /// Загрузка списка групп
        /// </summary>
        /// <param name="args">Аргументы</param>
        private void LoadGroupsTree(ObjectGroupOperationEventArgs args)
        {
            // Loads the groups in the background; the view gets the operation back only on success
            // to build its tree.
            BeginBackgroundCommand("Загрузка списка групп...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
            {
                result = null;
                SimpleModel.LoadGroups(h);

                return true;
            }).OnCompleted((s2, e2) =>
            {
                if(e2 == CompleteState.Successed)
                    ((IBaseDictionaryViewInheritable)View).AfterBackgroundOperation(args);
            }).OnFailed((s3, e3) =>
            {
                SvodTasks.SaveAndShowSvodError("Ошибка при загрузке списка групп", e3);
            }));
        }

        /// <summary>
        /// Загрузка информации о редактируемых графах пользователя
        /// </summary>
        /// <param name="args">Аргументы</param>
        private void LoadColumnsRights(ObjectGroupOperationEventArgs args)
        {
            // A negative saved-form link returns before any loading, and the view gets no
            // callback. The access table is captured in a local across threads and replaces
            // Additional under "DATA".
            if(SimpleModel.OutcomeIdentifier.SavedFormLink < 0) return;

            System.Data.DataTable dt = null;
            BeginBackgroundCommand("Загрузка прав на колонки", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
            {
                result = null;
                dt = SimpleModel.GetColumnsAccessTable();
                return true;

            }).OnCompleted((s2, e2) =>
            {
                if(e2 == CompleteState.Successed && dt != null)
                {
                    args.Additional = new SerializableDictionary<string>() { { "DATA", dt } };
                    ((IBaseDictionaryViewInheritable)View).AfterBackgroundOperation(args);
                }
            }).OnFailed((s3, e3) =>
            {
                SvodTasks.SaveAndShowSvodError("Ошибка при получении прав на колонки", e3);
            }));
        }

        /// <summary>
        /// Сохранение информации о редактируемых графах пользователя
        /// </summary>
        /// <param name="args">Аргументы</param>
        private void SaveColumnsRights(ObjectGroupOperationEventArgs args)
        {
            // On a result with ErrorID 0, every row is configured again on the background thread
            // so the new column rights take effect. The view receives "SAVE_RESULT" whenever a
            // result exists, including error results.
            Utils.Structures.SvodSaveResult saveResult = null;
            BeginBackgroundCommand("Сохранение прав на колонки", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
            {
                result = null;
                saveResult = SimpleModel.SetColumnsAccessTable(bgHandler, (DataTable)((Dictionary<string, object>)args.Additional)["DATA"], (Svod.Utils.Enums.DenyColumnsMode) ((Dictionary<string, object>) args.Additional)["TMODE"]);
				if(saveResult != null && saveResult.ErrorID == 0)
				{
					SimpleModel.Data.Select().ToList().ForEach(r => SimpleModel.ConfigureRow(r));

				}

				return true;

			}).OnCompleted((s2, e2) =>
            {
                if(e2 == CompleteState.Successed && saveResult != null)
                {
                    ((Dictionary<string, object>)args.Additional).Add("SAVE_RESULT", saveResult);
                    ((IBaseDictionaryViewInheritable)View).AfterBackgroundOperation(args);
                }
            }).OnFailed((s3, e3) =>
            {
                SvodTasks.SaveAndShowSvodError("Ошибка при сохранении прав на колонки", e3);
            }));
        }

        /// <summary>
        /// Сохранение прав на область действия для колонок
        /// </summary>
        /// <param name="args">Аргументы</param>
        private void SaveRandRights(ObjectGroupOperationEventArgs args)
        {
            // The data set and mode are read up front. After saving, a non-zero ErrorID is
            // reported through OnOutcomeSaved; a null result or ErrorID 0 lets the view continue
            // the operation.
            var ds = (DataSet)((Dictionary<string, object>)args.Additional)["DATA"];
            var mode = (Svod.Utils.Enums.DenyColumnsMode)((Dictionary<string, object>)args.Additional)["TMODE"];

            Utils.Structures.SvodSaveResult saveResult = null;
            BaseSvodPresenterUtils.RemoveSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
            BeginBackgroundCommand("Сохранение прав на область", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
            {
                result = null;
                saveResult = SimpleModel.SaveRandPermissions(h, ds, mode);

                return true;
            }).OnCompleted((s2, e2) =>
            {
                BaseSvodPresenterUtils.RemoveSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
                BaseSvodPresenterUtils.AddSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
                if(e2 == CompleteState.Successed)
                {
                    if(saveResult != null && saveResult.ErrorID != 0)
                        ((IDataActualizationView)View).OnOutcomeSaved(saveResult);
                    else
                        ((IBaseDictionaryViewInheritable)View).AfterBackgroundOperation(args);
                }
            }).OnFailed((s3, e3) =>
            {
                BaseSvodPresenterUtils.RemoveSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
                BaseSvodPresenterUtils.AddSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Data);
                SvodTasks.SaveAndShowSvodError("Ошибка при сохранении прав на область", e3);
            }));
        }

        /// <summary>
        /// Попытка вставки данных из Excel-файла
        /// </summary>
        /// <param name="excelContext">Excel-контекст</param>
        private void TryPasteFromExcel(ExcelContext excelContext)
        {
            // The data set is built from the context on the calling thread; analysis runs in the
            // background. For each row of the first analyzed table a new record is created. Each
            // column with cell properties that are not read-only is written through OnCellEdit, so
            // columns without properties or read-only ones are skipped.
            SvodRelationalOutcome ds = null;
            var dataSet = Svod.DomainModels.ModelUtils.CreateDataSet(excelContext);
            BeginBackgroundCommand("Анализ данных...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
            {
                result = null;
                ds = SimpleModel.AnalyzeExcelData(h, dataSet);
                
                if(ds != null && Svod.Utils.Utils.DataSetUtils.HasTables(ds.Data))
                {
                    foreach(DataRow dr in ds.Data.Tables[0].Rows)
                    {
                        var newNewRecord = SimpleModel.CreateNewRecord();
                        foreach(DataColumn dc in ds.Data.Tables[0].Columns)
                        {
                            var cellProps = SimpleModel.GetCellProperties(newNewRecord, dc.ColumnName);
                            if(cellProps != null)
                            {
                                if(!cellProps.IsReadOnly)
                                    SimpleModel.OnCellEdit(newNewRecord, dc.ColumnName, dr[dc.ColumnName]);
                            }
                        }
                    }
                }
                
                return true;
            }).OnCompleted((s2, e2) =>
            {
                if(e2 == CompleteState.Successed)
                {
                    // An analysis result with no tables means nothing could be pasted. Its load
                    // message goes into the context, Pasted is cleared and the spreadsheet opens
                    // again, starting the SPREADSHEET to ASSIGN_COLUMNS sequence anew.
                    if(ds != null && (ds.Data == null || ds.Data.Tables.Count == 0))
                    {
                        if(excelContext != null)
                        {
                            excelContext.PasteResultMessage = ds.LoadMessage;
                            excelContext.Pasted = false;
                            View.OpenSpreadsheet(CreateModifyingContext("SPREADSHEET"));
                        }
                    }
                    else
                        excelContext.Pasted = true;
                }
            }).OnFailed((s3, e3) =>
            {
                SvodTasks.SaveAndShowSvodError("Ошибка при анализе данных", e3);
            }));
        }
        
        /// <summary>
        /// Edits one cell by saved row link; an unknown link does nothing. An undo record is added
        /// only when an old value is given.
        /// </summary>
        private void ChangeCellValue(int savedRowLink, string columnKey, object oldValue, object newValue)
        {
            var dr = SimpleModel.GetRecord(savedRowLink);
            if(dr == null)
                return;

            if(oldValue != null)
                SimpleModel.AddUndoRecord(dr, columnKey, oldValue, newValue);

            SimpleModel.OnCellEdit(dr, columnKey, newValue);

            var cellProps = SimpleModel.GetCellProperties(dr, columnKey);
            // The error state is read before ConfigureRow and, if clean, read again after it. The
            // row is repainted when it is in error either before or after the edit, so a row that
            // leaves the error state is redrawn too.
            bool rowInError = cellProps != null && SimpleModel.TableProperties.IsCellError(cellProps);

            SimpleModel.ConfigureRow(dr);

            if(!rowInError)
            {
                cellProps = SimpleModel.GetCellProperties(dr, columnKey);
                rowInError = cellProps != null && SimpleModel.TableProperties.IsCellError(cellProps);
            }

            if(rowInError)
                 View.PaintRowByLink(savedRowLink);

            // A code edit that completes the row's full code triggers auto-value calculation for
            // that row, but only when some column has an auto value.
            var column = ReportTableModel.GetColumnDescription(SimpleModel, columnKey);
            if(column != null && column.IsCode && ReportTableModel.IsFullCode(SimpleModel, dr))
            {
                if(SimpleModel.Columns.Any(c => c.HasAutoValue))
                    TryCalculateAutoValue(new List<DataRow> { dr });
            }
        }

        /// <summary>
        /// Repaints the row whose saved link arrives as the event data, once auto-calculation has
        /// added it.
        /// </summary>
        private void NewRowFromAutoCalc(object sender, DataEventArgs<int> e)
        {
            View.PaintRowByLink(e.Data);
        }

        private void LoadAutoCalc(ObjectGroupOperationEventArgs args)
        {
            // Rules are built on the calling thread first when neither the settings nor the model
            // have auto-calculation enabled. The background step then flips the state: enabled
            // becomes disabled, otherwise it is enabled with the handler.
            if(!SimpleModel.Settings.EnableAutoCalc && !SimpleModel.IsAutoCalculateEnable)
                CreateRules();

            BeginBackgroundCommand("Загрузка контрольных соотношений...",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler handler, out object result, object[] arguments) =>
                {
                    result = null;

                    if(SimpleModel.IsAutoCalculateEnable)
                        SimpleModel.DisableAutoCalculate();

                    else
                        SimpleModel.EnableAutoCalculate(handler);

                    return true;
                }).OnProgress(OnProgress).OnCompleted((object s, CompleteState cs) =>
                {
                    View.AfterBackgroundOperation(args);
                }).OnFailed((object s2, Exception e2) =>
                {
                    // On failure the check sums are cleared and the reason is logged, and the user
                    // is told that auto-calculation is not supported for this table and form.
                    SimpleModel.CheckSums = null;

                    ErrorHelper.LogError(string.Format("Не удалось создать правила контрольных соотношений. Автодосчет невозможен. Причина: {0}", e2.Message), e2);
                    ChooseBox.Show(string.Format("Автодосчет для таблицы [{0}] формы [{1}] не поддерживается", SimpleModel.TableDescription.Name, SimpleModel.ReportTask.FormCode),
                        "Внимание", ChooseBoxButtons.OK, ChooseIcons.WaitOrHelp);
                }));
        }

        private void ValidateTable(ObjectGroupOperationEventArgs args)
        {
            SavedFormValidateResult validateResult = null;
            Utils.Structures.Report.SavedForm.ReportValidateSettings settings = null;

            // Validation settings are optional and are read from "SETTINGS" when Additional holds
            // them.
            if(args.Additional != null && ((Dictionary<string, object>)args.Additional).ContainsKey("SETTINGS"))
                settings = (Utils.Structures.Report.SavedForm.ReportValidateSettings)((Dictionary<string, object>)args.Additional)["SETTINGS"];
                
            BeginBackgroundCommand("Проверка таблицы...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] pqr) =>
            {
                result = null;

				validateResult = SimpleModel.Validate(h, settings);

                return true;

            }).OnCompleted((s2, e2) =>
            {
                if(e2 == CompleteState.Successed && validateResult != null)
                {
                    // The result is stored under "RESULT" in Additional, which is created when missing.
                    if(args.Additional == null)
                        args.Additional = new SerializableDictionary<string>();

                    if(((Dictionary<string, object>)args.Additional).ContainsKey("RESULT"))
                        ((Dictionary<string, object>)args.Additional)["RESULT"] = validateResult;
                    else
                        ((Dictionary<string, object>)args.Additional).Add("RESULT", validateResult);

                    // A valid result whose level is Error still shows the HTML protocol before the
                    // view continues.
                    if(validateResult.IsValid)
                    {
                        if(validateResult.Result == Svod.Utils.Enums.ValidateResult.Error)
                            View.ShowHtmlProtocol(validateResult.Message.ToString());

                        View.AfterBackgroundOperation(args);
                    }
                    else
                    {
                        // For an invalid result, EXISTS_ERRORS and NO_ERRORS let the view
                        // continue. The missing-analytics, missing-explanatory and empty-rows
                        // codes activate the offending cell and show the message, and any other
                        // code only shows the message.
                        switch(validateResult.ErrorCode)
                        {
                            case SavedFormValidateErrorCode.EXISTS_ERRORS:
                            case SavedFormValidateErrorCode.NO_ERRORS:
                                View.AfterBackgroundOperation(args);

                                break;

                            case SavedFormValidateErrorCode.NO_ANALITICS:
                            case SavedFormValidateErrorCode.NO_EXPLANATORY:
                            case SavedFormValidateErrorCode.EMPTY_ROWS_EXISTS:
                            {
                                View.ActivateTableCell(validateResult.TableCell);
                                ChooseBox.Show(validateResult.GetMessageForChooseBox(), "Внимание", ChooseBoxButtons.OK, ChooseIcons.WaitOrHelp);

                                break;
                            }
                            default:
                            {
                                ChooseBox.Show(validateResult.GetMessageForChooseBox(), "Внимание", ChooseBoxButtons.OK, ChooseIcons.WaitOrHelp);

                                break;
                            }
                        }
                    }
                }
            }).OnFailed((s3, e3) =>
            {
                SvodTasks.SaveAndShowSvodError("Ошибка при проверке таблицы отчета", e3);
            }));
        }
        
        private void ExecuteUndo(ObjectGroupOperationEventArgs args)
        {
            // The model's pre-check decides whether undo may run. Selecting the affected cells is
            // posted to the main-thread context, because Undo runs on the background thread.
            if(SimpleModel.PreCheckOperation("UNDO"))
            {
                Utils.Structures.Report.SavedForm.UndoManager records = null;
                BeginBackgroundCommand("Выполнение операции...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
                {
                    result = null;
                    records = SimpleModel.Undo();
                    if(records != null)
                        MainThreadSynchronizationContext.Post(s2 => {
                            View.SelectTableCell(records);
                        }, null);
                    return true;
                }).OnProgress(OnProgress).OnCompleted((s2, e2) =>
                {

                }).OnFailed((s3, e3) =>
                {
                    SvodTasks.SaveAndShowSvodError("Ошибка при выполнении операции", e3);
                }));
            }
        }

        private void ExecuteRedo(ObjectGroupOperationEventArgs args)
        {
            // Mirrors ExecuteUndo with Redo: checked first, run in the background, and the
            // returned records selected on the main thread.
            if(SimpleModel.PreCheckOperation("REDO"))
            {
                Utils.Structures.Report.SavedForm.UndoManager records = null;
                BeginBackgroundCommand("Выполнение операции...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
                {
                    result = null;
                    records = SimpleModel.Redo();
                    if(records != null)
                        MainThreadSynchronizationContext.Post(s2 => {
                            View.SelectTableCell(records);
                        }, null);
                    return true;
                }).OnProgress(OnProgress).OnCompleted((s2, e2) =>
                {

                }).OnFailed((s3, e3) =>
                {
                    SvodTasks.SaveAndShowSvodError("Ошибка при выполнении операции", e3);
                }));
            }
        }

        private void GetDataByDadata(ObjectGroupOperationEventArgs args)
        {
            // An empty active-cell text returns at once, without a background command or a view
            // callback.
            var active_cell_text = Core.Utils.Utils.ConvertToString(((Dictionary<string, object>)args.Additional)["ACTIVE_CELL_TEXT"]);
            if(string.IsNullOrEmpty(active_cell_text))
                return;

            // The result table always has two string columns, "display" for the text shown and
            // "value" for the value to use.
            DataTable result = new DataTable();
            result.Columns.Add("display", typeof(string));
            result.Columns.Add("value", typeof(string));

            BeginBackgroundCommand("Выполнение операции...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object _result, object[] parameters) =>
            {
                _result = null;
                
                var settings = new List<string>() { "DADATA_URL", "DADATA_AUTH_TOKEN" };
                // The service address and token are read from calculated options for the model's
                // data source. If either is empty, only a "Не указаны настройки подключения!" row
                // with value "error" is returned.
                var dr = Svod.DomainModels.Abstract.LoadDataModel2.GetCalculatedOptionsValues(h, settings, new Svod.DomainModels.Abstract.LoadDataContext2(SimpleModel.DataSource));

                var dadataUrl = SvodOptionsModel.GetStringValue(dr, "DADATA_URL");
                var dadataToken = SvodOptionsModel.GetStringValue(dr, "DADATA_AUTH_TOKEN");

                if(!string.IsNullOrEmpty(dadataUrl) && !string.IsNullOrEmpty(dadataToken))
                {
                    var request = (HttpWebRequest)WebRequest.Create(dadataUrl);
                    request.Proxy = ServiceHelper.DefineProxy(null);
                    request.Method = "POST";
                    request.KeepAlive = true;
                    request.ReadWriteTimeout = 30000000;
                    // With Expect100Continue off, the body is sent at once instead of waiting for
                    // a 100 Continue reply. The response timeout is 30000 ms, that is 30 seconds.
                    request.ServicePoint.Expect100Continue = false;
                    request.Timeout = 30000;
                    request.ContentType = "application/json";
                    request.Accept = "application/json";
                    // The configured token is sent in the Authorization header after the word
                    // "Token".
                    request.Headers.Add(HttpRequestHeader.Authorization, "Token " + dadataToken);

                    var js = new JavaScriptObject();
                    // The request body is a JSON object with a single "query" field holding the
                    // cell text.
                    js.Set("query", active_cell_text);

                    var sb = new StringBuilder();
                    sb.Append(js);
                    // ContentLength comes from the UTF-8 byte count, not the string length; each
                    // Cyrillic letter takes two bytes.
                    var bytes = Encoding.UTF8.GetBytes(sb.ToString());
                    request.ContentLength = bytes.Length;

                    try
                    {
                        using(Stream requestStream = Svod.Utils.Utils.NetUtils.GetRequestStream(request))
                        {
                            requestStream.Write(bytes, 0, bytes.Length);
                        }
                        using(WebResponse response = Svod.Utils.Utils.NetUtils.GetResponse(request))
                        {
                            using(var responseStream = Svod.Utils.Utils.NetUtils.GetResponseStream(response))
                            {
                                using(var reader = new StreamReader(responseStream, Encoding.UTF8))
                                {
                                    var resp = reader.ReadToEnd();
                                    if(!Core.Utils.Utils.IsNullOrEmpty(resp))
                                    {
                                        var obj = DictionaryHelper.DictionaryFromJson(resp);
                                        // Each entry of the "suggestions" array gives a full name
                                        // with legal form, INN, OGRN and address. The row's value
                                        // is just the name.
                                        var suggestions = obj.GetValueOrDefault<JavaScriptArray>("suggestions", null);
                                        if(suggestions != null)
                                        {
                                            foreach(JavaScriptObject el in suggestions)
                                            {
                                                var ds = el.GetObjectProperty<JavaScriptObject>("data");
                            
                                                var name = ds.GetObjectProperty<JavaScriptObject>("name").GetObjectProperty<JavaScriptString>("full_with_opf");
                                                var inn = ds.GetObjectProperty<JavaScriptString>("inn");
                                                var ogrn = ds.GetObjectProperty<JavaScriptString>("ogrn");
                                                var address = ds.GetObjectProperty<JavaScriptObject>("address").GetObjectProperty<JavaScriptString>("value");

                                                var display = string.Format("{0}\r\nИНН: {1} ОГРН: {2} Адрес: {3}", name, inn, ogrn, address);

                                                result.Rows.Add(display, name);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch( Exception ex )
                    {
                        // Any exception while sending or reading adds one "error" row and shows
                        // the error, so the view still receives a table.
                        result.Rows.Add("Подсказки недоступны... Обратитесь к администратору комплекса!", "error");

                        SvodTasks.SaveAndShowSvodError("Ошибка: ", ex);
                    }

                    // No suggestions at all gives a single "empty" row. The table is then stored
                    // under "DATA" in Additional before the view is called back.
                    if(result.Rows.Count == 0)
                        result.Rows.Add("Вариантов не найдено...", "empty");
                }
                else
                    result.Rows.Add("Не указаны настройки подключения!", "error");

                ((Dictionary<string, object>)args.Additional).Add("DATA", result);
				
                return true;
            }).BGHandlerType(BGHandlerTypes.Default).OnProgress(OnProgress).OnCompleted((s2, e2) =>
            {
                View.AfterBackgroundOperation(args);
            }).OnFailed((s3, e3) =>
            {
                SvodTasks.SaveAndShowSvodError("Ошибка: ", e3);
            }));
        }

		/// <summary>
		/// Detaches the auto-calc row handler added in OnOpened before the base closing runs.
		/// </summary>
		public override void OnClosing()
		{
			SimpleModel.NewRowFromAutoCalcHandler -= NewRowFromAutoCalc;
			base.OnClosing();
		}

        /// <summary>
        /// The file is looked up by "LINK" in the form's cell files and saved to "PATH". A missing
        /// file table or no match returns silently; otherwise the first match builds the load
        /// arguments.
        /// </summary>
        void SaveFile(ObjectGroupOperationEventArgs args)
        {
            int link = Convert.ToInt32(((Dictionary<string, object>)args.Additional)["LINK"]);
            string path = ((Dictionary<string, object>)args.Additional)["PATH"].ToString();

            var files = SimpleModel.SavedFormModel.SavedFormCellFiles?.Select(string.Format("[{0}]={1}", "LINK_FILE", link));
            if(files == null || files.Length == 0)
                return;

            var fileRow = files[0];
            var loadArguments = Svod.DomainModels.Report.SavedForm.SavedFormModel.GetFileLoadArguments(SimpleModel.SavedFormModel.Identifier.SavedFormLink, Svod.Utils.Utils.DataSetUtils.ToDictionary(fileRow), null, path);

            BaseSvodPresenterUtils.LoadFile(this, View, new List<SvodLoadFileArguments>() { loadArguments });
        }
        /// <summary>
        /// Clears every disabled cell's value in the background and then lets the view continue its
        /// operation.
        /// </summary>
        void ClearAllDisabledCellsValues(ObjectGroupOperationEventArgs args)
        {
            BeginBackgroundCommand("Выполнение операции...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object result, object[] parameters) =>
            {
                result = null;
                SimpleModel.ClearAllDisabledCellsValues();
                return true;
            }).OnProgress(OnProgress).OnCompleted((s2, e2) => { View.AfterBackgroundOperation(args); }).OnFailed((s3, e3) =>
            {
                SvodTasks.SaveAndShowSvodError("Ошибка при выполнении операции", e3);
            }));
        }
        /// <summary>
        /// The data set and mode are read with defaults of null and false. On success a reload
        /// starts before the view continues the operation.
        /// </summary>
        private void SaveCheckRandRows(ObjectGroupOperationEventArgs args)
        {
            BeginBackgroundCommand("Согласование строк", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
            {
                result = null;
                SimpleModel.SaveCheckRandRows(bgHandler, args.GetAdditional<DataSet>("DATA", null), args.GetAdditional<bool>("TMODE", false));

                return true;
            }).OnCompleted((s2, e2) =>
            {
                if(e2 == CompleteState.Successed)
                {
                    // Необходимо для создания учёта сделанных изменений в строках согласованности.
                    BeginReload();

                    View.AfterBackgroundOperation(args);
                }
            }).OnFailed((s3, e3) =>
            {
                SvodTasks.SaveAndShowSvodError(e3.Message, e3);
            }));
        }

        #endregion
    }
    #endregion
}
