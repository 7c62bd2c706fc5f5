/*
 * Backs the universal-dictionary edit screen. It sends child-dictionary selection to a tree
 * presenter and reloads the model after a successful save when the model asks for it. It also maps
 * background operation codes to handlers. Each handler runs model or data-source work inside
 * BeginBackgroundCommand, then tells the view through AfterBackgroundOperation, or saves and shows
 * an error on failure. Rows-hierarchy versions are cached as tables in the model's local SQLite
 * paging file: loading is skipped when the table already exists, and the table is dropped if
 * loading fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.UniDict;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Objects;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Collections;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Exceptions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using ExceptionUtils = Allabex.Svod.Utils.Utils.ExceptionUtils;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict
{
    /// <summary>
    /// TModel must derive from UniDictEditModel, so every handler here reaches the
    /// dictionary-specific members through SimpleModel.
    /// </summary>
    public class UniDictEditPresenter<TModel> : BaseDictionaryPresenterTemplate<IUniDictEditView, TModel>
        where TModel : UniDictEditModel
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Picking child dictionaries opens UniDictTreePresenter. Every other relation keeps
            // the base presenter's choice.
            if (selectingViewArgs.RelationID == "SELECT_CHILD_DICTION")
            {
                return new SelectablePresenterKey(typeof(UniDictTreePresenter));
            }
            return base.GetSelectablePresenterKey(selectingViewArgs);
        }

        /// <summary>
        /// The base save handling runs first. The reload below happens only for an SvodSaveResult
        /// whose ErrorID is 0, so a failed save, a null result or another result type never
        /// triggers it.
        /// </summary>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);
            var result = args.SaveResult as SvodSaveResult;
            if (result != null && result.ErrorID == 0)
            {
                if (SimpleModel.ReloadAfterSave)
                {
                    // The flag is cleared before the reload starts, so it acts once: a later
                    // successful save reloads only if the model sets the flag again.
                    SimpleModel.ReloadAfterSave = false;
                    this.BeginReload();
                }
            }
        }
        /// <summary>
        /// Child-dictionary selections are applied asynchronously, after the dictionary list has
        /// been loaded. All other relations go straight to the base handler.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues,
                                              BaseSelectModifyingContext modifyingContext)
        {
            if (modifyingContext.RelationID == "SELECT_CHILD_DICTION")
            {
                this.BeginBackgroundCommand("Загрузка списка справочников", BghBuilder.FromAction(bgHandler =>
                {
                    this.SimpleModel.TryLoadDictionList(bgHandler);
                }).OnCompleted((s2, e2) =>
                {
                    // A selection is added to the code structure only when that structure table
                    // has already been loaded. Only the first selected value is added.
                    if (this.SimpleModel.TabDictionCodeStructure != null)
                    {
                        this.SimpleModel.AddDictToCodeStructure(selectedValues[0]);
                    }
                    // The view applies the selection whether or not the code structure existed.
                    View.Select(sender, selectedValues, modifyingContext, SimpleModel);
                }).OnFailed((s3, e3) =>
                {
                    ExceptionUtils.SaveAndShowError("Ошибка при загрузке списка справочников", e3);
                }));

                // Returning here keeps the base handler from processing the same child-dictionary
                // selection a second time.
                return;
            }
            base.OnValuesSelected(sender, selectedValues, modifyingContext);
        }

        #region BackgroundOperation
        /// <summary>
        /// Known operation codes map one-to-one to the private handlers below. Any other code falls
        /// through to the base presenter.
        /// </summary>
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case "BUILD_DICTIONARY":
                    this.OnBuildDictionary(args);
                    break;
                case "LOAD_UNIDICT_ROWS_HIERARCHY_LIST":
                    this.OnLoadRowsHierarchyList(args);
                    break;
                case "LOAD_UNIDICT_ROWS_HIERARCHY":
                    this.OnLoadRowsHierarchy(args);
                    break;
                case "LOAD_UNIDICT_STRUCTURE":
                    this.OnLoadUnidictStructure(args);
                    break;
                case "LOAD_BUDGET_TREE":
                    this.OnLoadBudgetTree(args);
                    break;
                case "GROUP_EDIT":
                    this.OnGroupEdit(args);
                    break;
                case "CLOSE_CODES":
                    this.OnCloseCodes(args);
                    break;
                default:
                    base.BackgroundOperation(args);
                    break;
            }
        }

        /// <summary>
        /// The view is notified only when the completion state is Complite. Any other completion
        /// state leaves the view without a callback.
        /// </summary>
        private void OnBuildDictionary(ObjectGroupOperationEventArgs args)
        {
            this.BeginBackgroundCommand("Построение справочника...", BghBuilder.FromAction(bgHandler =>
            {
                this.SimpleModel.BuildDiction(bgHandler);
            }).OnCompleted((s2, e2) =>
            {
                if (e2 == CompleteState.Complite)
                {
                    View.AfterBackgroundOperation(args);
                }
            }).OnFailed((s3, e3) =>
            {
                ExceptionUtils.SaveAndShowError("Ошибка при построении справочника", e3);
            }));
        }

        private void OnLoadRowsHierarchyList(ObjectGroupOperationEventArgs args)
        {
            this.BeginBackgroundCommand("Загрузка списка версий иерархий строк справочника", BghBuilder.FromAction(bgHandler =>
            {
                // The list of hierarchy versions is fetched for the dictionary that the model's
                // outcome identifier points to, and it replaces the previous list.
                this.SimpleModel.TabDictionRowHierarchyHistory = LoadDataModel2.GetUniDictRowsHierarchyList(bgHandler,
                                                                         DataSource,
                                                                         this.SessionContext,
                                                                         this.SimpleModel.OutcomeIdentifier.DictionLink);
            }).OnCompleted((s2, e2) =>
            {
                if (e2 == CompleteState.Complite)
                {
                    View.AfterBackgroundOperation(args);
                }
                // The dirty flag is cleared on every completion, even when the state is not
                // Complite and the view was not notified.
                this.SimpleModel.IsRowsHierarchyDirty = false;
            }).OnFailed((s3, e3) =>
            {
                ExceptionUtils.SaveAndShowError("Ошибка при загрузке списка версий иерархий строк справочника", e3);
            }));
        }

        /// <summary>
        /// ObjectLinks[0] picks the hierarchy version, and the local table name is derived from it.
        /// The same name drives the existence check, the write, the indexes, the column script and
        /// the drop on failure.
        /// </summary>
        private void OnLoadRowsHierarchy(ObjectGroupOperationEventArgs args)
        {
            var tableName = this.SimpleModel.GetRowsHierarchyTableName(args.ObjectLinks[0]);
            // Looks the table up in sqlite_master inside the paging file. If a row comes back, the
            // version is already cached locally, so the view is notified at once and no background
            // command is started.
            var tables = LocalDbUtils.ExecuteLocalDbQuery(null, SimpleModel.LocalDbOutcome.PagingFileName,
                string.Format("select * from [sqlite_master] where [type]='table' and [name] = '{0}'", tableName));
            if (tables.Tables.Count > 0 && tables.Tables[0].Rows.Count > 0)
            {
                this.View.AfterBackgroundOperation(args);
                return;
            }
            this.BeginBackgroundCommand("Загрузка иерархии строк справочника", BghBuilder.FromAction(bgHandler =>
            {
                // The version's DATE from the history description is passed to the data source
                // along with the version link and the dictionary link.
                var date = (DateTime)this.SimpleModel.GetRowsHierarchyHistoryDescription(args.ObjectLinks[0])["DATE"];
                var data = LoadDataModel2.GetUniDictRowsHierarchy(bgHandler,
                                                                 DataSource,
                                                                 this.SessionContext,
                                                                 args.ObjectLinks[0],
                                                                 this.SimpleModel.OutcomeIdentifier.DictionLink,
                                                                 date);
                // Writes the fetched rows into the bracket-quoted table and builds two indexes
                // whose names come from the table name. For a table T they are [Tlink] on
                // LINK_DICTION_ROW and [Tlinkself] on LINK_SELF.
                LocalDbUtils.WriteTableToLocalBase(null,
                                                   new LocalDbTableWriteContext() {
                                                       Data = data,
                                                       LocalDbPath = this.SimpleModel.LocalDbOutcome.PagingFileName,
                                                       TableName =
                                                           string.Format(
                                                               "[{0}]",
                                                               this.SimpleModel.GetRowsHierarchyTableName(args.ObjectLinks[0])
                                                           ),
                                                       Indexes =
                                                           new List<string>() {
                                                               string.Format(
                                                                   "create index [{0}link] on [{0}] ({1});",
                                                                   this.SimpleModel.GetRowsHierarchyTableName(args.ObjectLinks[0]),
                                                                   "LINK_DICTION_ROW"
                                                               ),
                                                               string.Format(
                                                                   "create index [{0}linkself] on [{0}] ({1});",
                                                                   this.SimpleModel.GetRowsHierarchyTableName(args.ObjectLinks[0]),
                                                                   "LINK_SELF"
                                                               )
                                                           }
                                                   });
                // The dictionary list is loaded before the script below, which fills diction_name
                // from [dict_list] in the same local file.
                SimpleModel.TryLoadDictionList(bgHandler);
                // Adds the checked, upd and del columns with a default of 0, plus three text
                // columns. diction_name takes the short name of the row's dictionary, begin_date
                // the earliest date of enabled history rows, and end_date the latest end date.
                // When a subquery matches no row, SQL writes NULL over the empty-string default.
                LocalDbUtils.ExecuteLocalDbQuery(null, SimpleModel.LocalDbOutcome.PagingFileName, string.Format(@"
alter table [{0}] add column [checked] boolean default 0;
alter table [{0}] add column [upd] boolean default 0;
alter table [{0}] add column [del] boolean default 0;
alter table [{0}] add column [diction_name] text default '';
alter table [{0}] add column [begin_date] text default '';
alter table [{0}] add column [end_date] text default '';
update [{0}] set [diction_name] = (select [name_short] from [dict_list] where [dict_list].[link_diction] = [{0}].[link_diction] limit 1);
update [{0}] set [begin_date] = (select min([date]) from [tabDictionRowHistory] where [tabDictionRowHistory].[link_diction_row] = [{0}].[link_diction_row] and [tabDictionRowHistory].[is_disable] = 0);
update [{0}] set [end_date] = (select max([end_date]) from [tabDictionRowHistory] where [tabDictionRowHistory].[link_diction_row] = [{0}].[link_diction_row] and [tabDictionRowHistory].[is_disable] = 0);
",
                    tableName));
            }).OnCompleted((s2, e2) =>
            {
                View.AfterBackgroundOperation(args);
            }).OnFailed((s3, e3) =>
            {
                ExceptionUtils.SaveAndShowError("Ошибка при получении иерархии строк справочника", e3);
                // Drops the partly built table after a failure. Otherwise the existence check
                // above would find it on the next attempt and skip loading.
                LocalDbUtils.ExecuteLocalDbQuery(null, SimpleModel.LocalDbOutcome.PagingFileName,
                    string.Format("drop table if exists [{0}];", tableName));
            }));
        }

        private void OnLoadUnidictStructure(ObjectGroupOperationEventArgs args)
        {
            this.BeginBackgroundCommand("Загрузка структуры справочника", BghBuilder.FromAction(bgHandler =>
            {
                // The code structure and the auto-value table are loaded in sequence for the same
                // dictionary link.
                this.SimpleModel.TabDictionCodeStructure = LoadDataModel2.GetUniDictCodeStructure(bgHandler,
                                                                    DataSource,
                                                                    this.SessionContext,
                                                                    this.SimpleModel.OutcomeIdentifier.DictionLink);
                var tableAutoValue = LoadDataModel2.GetUniDictAutoValue(bgHandler,
                                                                    DataSource,
                                                                    this.SessionContext,
                                                                    this.SimpleModel.OutcomeIdentifier.DictionLink);
                // The auto-value table is renamed and put into a new DataSet, which replaces
                // whatever DataSet the model held before.
                tableAutoValue.TableName = "TabCodeNameFormula";
                this.SimpleModel.DictionAutoValue = new DataSet();
                this.SimpleModel.DictionAutoValue.Tables.Add(tableAutoValue);
                // The dictionary list is loaded only when the structure has at least one row. An
                // empty structure skips that request.
                if (this.SimpleModel.TabDictionCodeStructure.Rows.Count > 0)
                {
                    this.SimpleModel.TryLoadDictionList(bgHandler);
                }
            }).OnCompleted((s2, e2) =>
            {
                View.AfterBackgroundOperation(args);
                // The structure is marked clean only after the view has been notified, and this
                // happens on every completion state.
                this.SimpleModel.IsStructureDirty = false;
            }).OnFailed((s3, e3) =>
            {
                ExceptionUtils.SaveAndShowError("Ошибка при загрузке структуры справочника", e3);
            }));
        }

        private void OnLoadBudgetTree(ObjectGroupOperationEventArgs args)
        {
            // When version data is loaded, the reload is skipped if the first tree row's
            // LINK_HISTORY equals the history link that the versions give for UniDictDate. For
            // example, a tree loaded for link 7 with a date that maps to link 7 is reused. A
            // different link leads to a fresh load.
            if (this.SimpleModel.BudgetTreeVersions != null)
            {
                if (this.SimpleModel.UniDictDate.HasValue &&
                    this.SimpleModel.Tree != null &&
                     this.SimpleModel.Tree.Rows.Count > 0 &&
                     Convert.ToInt32(this.SimpleModel.Tree.Rows[0]["LINK_HISTORY"]) ==
                         BudgetHierarchyModel2.GetHistoryLink(this.SimpleModel.BudgetTreeVersions,
                            this.SimpleModel.UniDictDate.Value))
                {
                    View.AfterBackgroundOperation(args);
                    return;
                }
            }

            // Without UniDictDate nothing is loaded and the view receives no
            // AfterBackgroundOperation for this request.
            if (this.SimpleModel.UniDictDate.HasValue)
            {
                this.BeginBackgroundCommand("Загрузка дерева организаций и бюджетов", BghBuilder.FromAction(bgHandler =>
                {
                    this.SimpleModel.LoadBudgetTree(bgHandler);
                }).OnCompleted((s2, e2) =>
                {
                    View.AfterBackgroundOperation(args);
                }).OnFailed((s3, e3) =>
                {
                    ExceptionUtils.SaveAndShowError("Ошибка при загрузке дерева организаций и бюджетов", e3);
                })
                );
            }
        }
        #endregion

        public override void MarkDataTableCompleted(BatchCheckedEventArgs e, RefreshGridState refreshGridState)
        {
            base.MarkDataTableCompleted(e, refreshGridState);
            // The base class marks the batch first. Changing any column other than CHECKED
            // (compared case-insensitively) switches the view to edit state, while ticking CHECKED
            // only changes the selection.
            if (!string.Equals("CHECKED", e.CheckedColumn, StringComparison.InvariantCultureIgnoreCase))
            {
                View.SetEditState(true);
            }
        }

        private void OnGroupEdit(ObjectGroupOperationEventArgs args)
        {
            BeginBackgroundCommand("Редактирование справочника...", BghBuilder.FromAction(bgHandler =>
            {
                // Additional must hold "LINKS" as a list of int/nullable-int pairs and "DATA" as a
                // SerializableDictionary<string>. The casts assume exactly these types.
                SimpleModel.GroupEdit((List<KeyValuePair<int, int?>>)args.Additional["LINKS"], (SerializableDictionary<string>)args.Additional["DATA"]);
            }).OnCompleted((s2, e2) =>
            {
                View.AfterBackgroundOperation(args);
            }).OnFailed((s3, e3) =>
            {
                // Unlike the other handlers, a failure also calls AfterBackgroundOperation, before
                // the error is shown, so the view finishes the operation either way.
                View.AfterBackgroundOperation(args);
                ExceptionUtils.SaveAndShowError("Ошибка при редактировании справочника", e3);
            }));
        }

        private void OnCloseCodes(ObjectGroupOperationEventArgs args)
        {
            BeginBackgroundCommand("Закрытие кодов...", BghBuilder.FromAction(bgHandler =>
            {
                // Additional["DATA"] must be a DataTable holding the codes to close.
                SimpleModel.CloseCodes(bgHandler, ((DataTable)args.Additional["DATA"]));
            }).OnCompleted((s2, e2) =>
            {
                // After any completion the view enters edit state and the dictionary is rebuilt.
                // The rebuild gets new arguments that carry only the BUILD_DICTIONARY code, so the
                // view's rebuild callback receives those arguments rather than the caller's.
                View.SetEditState(true);
                OnBuildDictionary(new ObjectGroupOperationEventArgs() { OperationCode = "BUILD_DICTIONARY" });
            }).OnFailed((s3, e3) =>
            {
                ExceptionUtils.SaveAndShowError("Ошибка при закрытии кодов", e3);
            }));
        }
    }
}
